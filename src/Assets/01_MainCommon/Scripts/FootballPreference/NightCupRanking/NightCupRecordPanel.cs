/*
 * Fills one row of a night-cup ranking list from a ranking entry and lets the viewer invite that
 * club to a match. SetData is the entry point: with a user it writes the club name, record,
 * points, hometown, league rank, emblem and medal image, then calls SetupInvitingButton; without a
 * user it turns the row into an empty bordered slot. The invite button is created at runtime and
 * routes its click to OnClickButton, which asks the scene to send the invitation. CallbackInviting
 * then removes the button when the invitation succeeds.
 */
using UnityEngine;

public class NightCupRecordPanel : MonoBehaviour {
	public Label				 labelName		= null;
	public Label				 labelRecord	= null;
	public Label				 labelRank		= null;
	public Label				 labelLevel		= null;
	public GameObject			 imgEmblem		= null;
	public GameObject			 imgRank		= null;
	public GameObject			 buttonPos		= null;
	public LabelButton			 buttonPrefab	= null;
	/// <summary>
	/// Invite button created at runtime, or null when none is shown; it is destroyed after a
	/// successful invitation or when the row shows the player or a friend.
	/// </summary>
	private LabelButton			 buttonObject	= null;
	private NightCupRankingInfo  info			= null;
	private int					 rank			= 0;
	private int					 schedule_id	= 0;
	private NightRepresentationGameScene scene	= null;
	public GameObject[]			removeObjects	= null;

	private readonly string[] RANK_IMAGE_PATH	= {
														"RepresentationGame/uiRepresentationGameRankMedalGold",
														"RepresentationGame/uiRepresentationGameRankMedalSilver",
														"RepresentationGame/uiRepresentationGameRankMedalBronze",
														"RepresentationGame/uiRepresentationGameRankMedalNormal"};
	private readonly string RANK_OUT_IMAGE_PATH		= "TopPage_uiRepresentationGameRankOut";
	private readonly string WIN_BY_DEFAULT_IMAGE_PATH =	"TopPage_uiTopWinByDefault";
	private readonly string BORDAR_IMAGE_PATH	= "uiRepresentationBoder";

	// Use this for initialization
	void Awake () {
		// The scene is looked up once, so OnClickButton does nothing if no such scene existed when
		// this row woke.
		scene = FindObjectOfType (typeof(NightRepresentationGameScene)) as NightRepresentationGameScene;
	}
	void Start () {}

	// Update is called once per frame
	void Update () {}

	/// <summary>
	/// Null data leaves the row untouched; the _rank argument is not used, and the medal rank comes
	/// from the entry's phase_ranking instead.
	/// </summary>
	public void SetData(int _rank, NightCupRankingInfo _data, int _schedule_id) {
		if (_data != null) {
			info = _data;
			rank = info.phase_ranking;
			schedule_id = _schedule_id;

			// The locale bundle fetched here is released at the end of both the owner and the
			// empty-slot branches.
			AssetBundle commonAB = ResourceLoaderCache.Instance.getCacheData (AssetBundleData.Type.LOCALE.GetLabel()).bundle;

			UserData owner = info.user;
			if( owner != null )
			{
				labelName.Text = owner.club_name;
				
				int win_cnt		= 0;
				int lose_cnt	= 0;
				int draw_cnt	= 0;
				int point		= 0;
				int score_diff	= 0;
				
				// With a schedule id of 0 or no result info, every count stays 0 and passed stays
				// LOSE, so the row falls through to the rank-based image.
				NightCupResultInfo.PASSED passed = NightCupResultInfo.PASSED.LOSE;
				if (schedule_id != 0) {
					NightCupScheduleData sData = NightCupScheduleDataManager.Get (schedule_id);
					NightCupResultInfo res = info.info;
					if (res != null) {
						win_cnt		= res.win_cnt;
						lose_cnt	= res.lose_cnt;
						draw_cnt	= res.draw_cnt;
						// Three points per win and one per draw, for example 1 win and 2 draws
						// gives 5.
						point		= win_cnt * 3 + draw_cnt;
						score_diff	= res.score_diff;
						passed		= res.passed;
					}
				}
				
				labelLevel.Text		= string.Format(TextDataManager.Change("C_CUP_VALUE_RECORD2"), "Lv."+owner.level, point, score_diff);// Lv.30 勝ち点5 得失点+3
				labelRecord.Text	= string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_RECORD2"), win_cnt, lose_cnt, draw_cnt, score_diff);

				HometownData hd		= HometownDataManager.Get(_data.user.hometown_id);
				labelRank.Text		= hd.name;
				if( _data.league_ranking > 0 ) {
					labelRank.Text	+= " " + string.Format( TextDataManager.Change("C_CUP_VALUE_RANK"), _data.league_ranking);
				}else {
					labelRank.Text	+= " " + TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
				}
				EmblemData e = EmblemDataManager.Get(owner.emblem_id);
				if(e != null) {
					imgEmblem.renderer.material.mainTexture = e.LoadIcon();
				}

				// Ranks 1 to 3 pick gold, silver or bronze (rank 2 gives index 1); rank 0,
				// negative ranks and ranks of 4 or more use the last, normal medal.
				int rankNum	= (rank > 0 && rank < RANK_IMAGE_PATH.Length) ? (rank-1) : RANK_IMAGE_PATH.Length-1;
				// Win by default takes priority over any rank; the bundle images are scaled to
				// 0.35 of their pixel size, while Resources medals use full size.
				if( passed == NightCupResultInfo.PASSED.WIN_BY_DEFAULT ) {
					if( commonAB != null ) {
						imgRank.renderer.material.mainTexture = commonAB.Load (WIN_BY_DEFAULT_IMAGE_PATH)	as Texture2D;
					}
					imgRank.transform.localScale = new Vector3(imgRank.renderer.material.mainTexture.width * 0.35f, imgRank.renderer.material.mainTexture.height * 0.35f, 1f);
				} else if( rank == 0 ) {
					if( commonAB != null ) {
						imgRank.renderer.material.mainTexture = commonAB.Load (RANK_OUT_IMAGE_PATH)		as Texture2D;
					}
					imgRank.transform.localScale = new Vector3(imgRank.renderer.material.mainTexture.width * 0.35f, imgRank.renderer.material.mainTexture.height * 0.35f, 1f);
				} else {
					imgRank.renderer.material.mainTexture = Resources.Load (RANK_IMAGE_PATH[rankNum]) as Texture2D;
					imgRank.transform.localScale = new Vector3(imgRank.renderer.material.mainTexture.width, imgRank.renderer.material.mainTexture.height, 1f);
				}
				
				SetupInvitingButton();
			}else {
				// With no owner the row becomes an empty slot: the listed objects are destroyed
				// and the array is cleared, so a later call skips this loop.
				if( removeObjects != null ) {
					for( int i=0; i<removeObjects.Length; i++ ) {
						if( removeObjects[i] != null ) {
							Destroy( removeObjects[i] );
							removeObjects[i] = null;
						}
					}
					removeObjects = null;
				}
				// The rank image is moved to the panel's own position and reused as the border
				// frame.
				imgRank.transform.position = gameObject.transform.position;
				if( commonAB != null ) {
					imgRank.renderer.material.mainTexture = commonAB.Load( BORDAR_IMAGE_PATH ) as Texture2D;
				}
				imgRank.transform.localScale = new Vector3(imgRank.renderer.material.mainTexture.width, imgRank.renderer.material.mainTexture.height, 1f);
			}
			ResourceLoaderCache.Instance.releaseCacheData (AssetBundleData.Type.LOCALE.GetLabel());
		}
	}

	public void OnClickButton() {
		Debug.Log("OnClickButton");
		if (scene != null) {
			scene.FriendInviting (info.user,new NightRepresentationGameScene.CallbackInviting(CallbackInviting));
		}
	}

	/// <summary>
	/// Any nonzero result counts as a successful invitation, and only then is the invite button
	/// removed.
	/// </summary>
	public void CallbackInviting(int _result) {
		if( _result != 0 ) { //対戦お誘い成功
			if( buttonObject != null ) { //誘うボタンを削除
				Destroy( buttonObject.gameObject );
				buttonObject = null;
			}
		}
	}

	public void SetupInvitingButton() {
		if( info == null ){ return; }

		UserData player = GameStateManager.UserData.Value;
		if( player == null ){ return; }
		
		// The button appears only for another user who is not already a friend, and an existing
		// button is reused instead of being created twice.
		if (player.id != info.user.id && player.IsFriend( info.user.id ) == false) {
			//それ以外は、自分がフレンドでなければ誘う
			if (buttonObject == null) {
				buttonObject = Instantiate (buttonPrefab) as LabelButton;
				if (buttonObject != null) {
					buttonObject.transform.position = buttonPos.transform.position;
					buttonObject.transform.parent = transform;
					// The click is routed back by method name, so OnClickButton must keep this
					// exact name.
					buttonObject.scriptWithMethodToInvoke = this;
					buttonObject.methodToInvoke = "OnClickButton";
				}
			}
		} else {
			if (buttonObject != null) {//表示しないので破棄しておく
				Destroy (buttonObject.gameObject);
				buttonObject = null;
			}
		}
	}
}
