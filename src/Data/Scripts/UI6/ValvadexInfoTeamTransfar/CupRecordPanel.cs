/*
 * Fills one row of a cup ranking list from a CupRankingInfo: the club name, the win, loss and draw
 * record with points for the schedule's phase, the hometown with its league rank, the emblem and a
 * rank medal texture. SetData does all of this filling and then calls SetupInvitingButton. That
 * method creates an invite button only when the shown user is neither the local player nor a
 * friend. A click forwards to the RepresentationGameScene found in Awake, and CallbackInviting
 * removes the button on a nonzero result. An entry without a user strips removeObjects and shows
 * only a border texture.
 */
using Save;
using UnityEngine;

public class CupRecordPanel : MonoBehaviour
{
	public Label labelName;
	public Label labelRecord;
	public Label labelRank;
	public Label labelLevel;
	public GameObject imgEmblem;
	public GameObject imgRank;
	public GameObject buttonPos;
	public LabelButton buttonPrefab;
	/// <summary>
	/// Medal textures, indexed by rank minus one for ranks 1 to 3; the last entry is the fallback
	/// for every other rank.
	/// </summary>
	private readonly string[] RANK_IMAGE_PATH = new string[]
	{
		"RepresentationGame/uiRepresentationGameRankMedalGold",
		"RepresentationGame/uiRepresentationGameRankMedalSilver",
		"RepresentationGame/uiRepresentationGameRankMedalBronze",
		"RepresentationGame/uiRepresentationGameRankMedalNormal"
	};
	private readonly string RANK_OUT_IMAGE_PATH = "TopPage_uiRepresentationGameRankOut";
	private readonly string WIN_BY_DEFAULT_IMAGE_PATH = "TopPage_uiTopWinByDefault";
	private readonly string BORDAR_IMAGE_PATH = "uiRepresentationBoder";
	private LabelButton buttonObject;
	private CupRankingInfo info;
	private int rank;
	private int schedule_id;
	public GameObject[] removeObjects;
	private RepresentationGameScene scene;
	private void Awake()
	{
		this.scene = (UnityEngine.Object.FindObjectOfType(typeof(RepresentationGameScene)) as RepresentationGameScene);
	}
	private void Start()
	{
	}
	private void Update()
	{
	}
	public void SetData(int _rank, CupRankingInfo _data, int _schedule_id)
	{
		if (_data != null)
		{
			this.info = _data;
			// The medal rank comes from the entry's phase_ranking.
			this.rank = this.info.phase_ranking;
			this.schedule_id = _schedule_id;
			// The locale bundle is taken from the cache here and released at the end of SetData,
			// so every branch in between may load from it.
			AssetBundle bundle = ResourceLoaderCache.Instance.getCacheData(AssetBundleData.Type.LOCALE.GetLabel()).bundle;
			UserData user = this.info.user;
			if (user != null)
			{
				this.labelName.Text = user.club_name;
				int win_cnt = 0;
				int lose_cnt = 0;
				int draw_cnt = 0;
				int point = 0;
				int score_diff = 0;
				// These defaults apply when schedule_id is 0 or the entry has no result info: the
				// row shows a 0-0-0 record and takes the normal medal path.
				CupResultInfo.PASSED passed = CupResultInfo.PASSED.LOSE;
				if (this.schedule_id != 0)
				{
					CupScheduleData scheduleData = CupScheduleDataManager.Get(this.schedule_id);
					// Phase numbers start at 1 and the per-phase result arrays start at 0, so
					// phase 2 reads index 1.
					int num = scheduleData.phase_number - 1;
					CupResultInfo cupResultInfo = this.info.info;
					if (cupResultInfo != null)
					{
						win_cnt = cupResultInfo.win_cnt[num];
						lose_cnt = cupResultInfo.lose_cnt[num];
						draw_cnt = cupResultInfo.draw_cnt[num];
						// Three points for a win and one for a draw: 4 wins, 1 loss and 2 draws
						// give 14.
						point = win_cnt * 3 + draw_cnt;
						score_diff = cupResultInfo.score_diff[num];
						passed = cupResultInfo.passed[num];
					}
				}
				this.labelLevel.Text = string.Format(TextDataManager.Change("C_CUP_VALUE_RECORD2"), "Lv." + user.level, point, score_diff);
				this.labelRecord.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_RECORD2"), new object[]
				{
					win_cnt,
					lose_cnt,
					draw_cnt,
					score_diff
				});
				HometownData hometownData = HometownDataManager.Get(_data.user.hometown_id);
				this.labelRank.Text = hometownData.name;
				// A league_ranking of 0 or less appends the ranked-out text to the hometown name
				// instead of a rank number.
				if (_data.league_ranking > 0)
				{
					Label rankLabel = this.labelRank;
					rankLabel.Text = rankLabel.Text + " " + string.Format(TextDataManager.Change("C_CUP_VALUE_RANK"), _data.league_ranking);
				}
				else
				{
					Label rankLabel = this.labelRank;
					rankLabel.Text = rankLabel.Text + " " + TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
				}
				EmblemData emblemData = EmblemDataManager.Get(user.emblem_id);
				if (emblemData != null)
				{
					this.imgEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
				}
				// Ranks 1 to 3 map to indices 0 to 2, while rank 0, negatives and 4 or more map to
				// 3. For example, rank 2 gives 1 (silver) and rank 7 gives 3.
				int num2 = (this.rank <= 0 || this.rank >= this.RANK_IMAGE_PATH.Length) ? (this.RANK_IMAGE_PATH.Length - 1) : (this.rank - 1);
				// Win by default takes precedence over the rank. Bundle textures are drawn at 35%
				// of their pixel size, and medals from Resources at full size.
				if (passed == CupResultInfo.PASSED.WIN_BY_DEFAULT)
				{
					if (bundle != null)
					{
						this.imgRank.renderer.material.mainTexture = (bundle.Load(this.WIN_BY_DEFAULT_IMAGE_PATH) as Texture2D);
					}
					// With a null bundle the scale comes from whatever texture the material
					// already holds.
					this.imgRank.transform.localScale = new Vector3((float)this.imgRank.renderer.material.mainTexture.width * 0.35f, (float)this.imgRank.renderer.material.mainTexture.height * 0.35f, 1f);
				}
				else if (this.rank == 0)
				{
					if (bundle != null)
					{
						this.imgRank.renderer.material.mainTexture = (bundle.Load(this.RANK_OUT_IMAGE_PATH) as Texture2D);
					}
					this.imgRank.transform.localScale = new Vector3((float)this.imgRank.renderer.material.mainTexture.width * 0.35f, (float)this.imgRank.renderer.material.mainTexture.height * 0.35f, 1f);
				}
				else
				{
					this.imgRank.renderer.material.mainTexture = (Resources.Load(this.RANK_IMAGE_PATH[num2]) as Texture2D);
					this.imgRank.transform.localScale = new Vector3((float)this.imgRank.renderer.material.mainTexture.width, (float)this.imgRank.renderer.material.mainTexture.height, 1f);
				}
				this.SetupInvitingButton();
			}
			else
			{
				// The extra objects are destroyed and the array is set to null, so a later call
				// skips this loop.
				if (this.removeObjects != null)
				{
					for (int i = 0; i < this.removeObjects.Length; i++)
					{
						if (this.removeObjects[i] != null)
						{
							UnityEngine.Object.Destroy(this.removeObjects[i]);
							this.removeObjects[i] = null;
						}
					}
					this.removeObjects = null;
				}
				// The border image is centred on the panel itself.
				this.imgRank.transform.position = base.gameObject.transform.position;
				if (bundle != null)
				{
					this.imgRank.renderer.material.mainTexture = (bundle.Load(this.BORDAR_IMAGE_PATH) as Texture2D);
				}
				this.imgRank.transform.localScale = new Vector3((float)this.imgRank.renderer.material.mainTexture.width, (float)this.imgRank.renderer.material.mainTexture.height, 1f);
			}
			ResourceLoaderCache.Instance.releaseCacheData(AssetBundleData.Type.LOCALE.GetLabel());
		}
	}
	public void OnClickButton()
	{
		Debug.Log("OnClickButton");
		if (this.scene != null)
		{
			this.scene.FriendInviting(this.info.user, new RepresentationGameScene.CallbackInviting(this.CallbackInviting));
		}
	}
	public void CallbackInviting(int _result)
	{
		// A zero result keeps the button, and any other result removes it.
		if (_result != 0 && this.buttonObject != null)
		{
			UnityEngine.Object.Destroy(this.buttonObject.gameObject);
			this.buttonObject = null;
		}
	}
	public void SetupInvitingButton()
	{
		if (this.info != null)
		{
			UserData value = GameStateManager.UserData.Value;
			if (value != null)
			{
				// If the user later becomes a friend, calling this again destroys an existing
				// button.
				if (value.id != this.info.user.id && !value.IsFriend(this.info.user.id))
				{
					// An existing button is reused, so repeated SetData calls create no
					// duplicates.
					if (this.buttonObject == null)
					{
						this.buttonObject = (UnityEngine.Object.Instantiate(this.buttonPrefab) as LabelButton);
						if (this.buttonObject != null)
						{
							this.buttonObject.transform.position = this.buttonPos.transform.position;
							this.buttonObject.transform.parent = base.transform;
							// The button calls back by method name, so renaming OnClickButton
							// breaks the click.
							this.buttonObject.scriptWithMethodToInvoke = this;
							this.buttonObject.methodToInvoke = "OnClickButton";
						}
					}
				}
				else if (this.buttonObject != null)
				{
					UnityEngine.Object.Destroy(this.buttonObject.gameObject);
					this.buttonObject = null;
				}
			}
		}
	}
}
