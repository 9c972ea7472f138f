/*
 * Plays the end-of-phase night cup result dialog: an animated cup name and rank display, then
 * praise text and prize lines that the player pages through with a button. StartCupResult resets
 * the state, loads the schedule and award list through SetState, and starts the animation. Update
 * drives ProcResultAction each frame, which runs a chain of timed steps and re-enables the button
 * when the chain ends. Each button press advances the RESULT_STEP sequence: the praise comment
 * first, then one award per press. The caller's callback receives 0 once the sequence has
 * finished.
 */
using UnityEngine;
using System.Collections;
using PlayerAvatar;


public class NightCupResultDialog : MonoBehaviour {
	public delegate void Callback( int _result );
	
	private Callback callback	= null;
	public NightCupResultNameImage nameImage = null;
	public CupResultRankImage    rankImage = null;
	public Label    labelText	= null;
	public LabelButton button	= null;
	public ParticleEmitter[] actionParticle = null;
	public GameObject imgAward	= null;
	public Label    labelAwardText	= null;
	public GameObject imgGoNext	= null;
	
	/// <summary>
	/// Cup, phase and rank set by SetState; a rank of -1 means win by default and 0 means out of
	/// the ranking, as used by SetCommentAward.
	/// </summary>
	private int			      cup_number;
	private int			      phase_id;
	private int			      rank;
	
	private NightCupScheduleData sData	= null;
	/// <summary>
	/// Awards for this schedule and rank; awardCnt indexes the next one to show and moves forward
	/// one per press.
	/// </summary>
	private NightCupAwardData[]  awardList	= null;
	private int			      awardCnt	= 0;
	private bool		      isNextPhase	= false;
	
	/// <summary>
	/// True from StartCupResult until the callback fires, so a second StartCupResult call during
	/// that time is ignored.
	/// </summary>
	private bool		      isShowResult= false;
	private int			      resultStep	= 0;
	private enum RESULT_STEP {ACTION, COMMENT_A, BONUS, COMMENT_B, END, NUM};  //順番にセリフを出す
	
	private bool		      isResultAction	= false;
	private NightCupResultNameImage nameActionImage	= null;
	private GameObject		  gradeActionImage	= null;
	private enum ACTION_STEP {START=0, CUP_NAME, GRADE, RANK, RANK2, END, NUM};
	/// <summary>
	/// Per-step state for the animation, indexed by ACTION_STEP: -1 not started, 0 start requested,
	/// 1 running, 2 finished; actionLen holds the remaining offset and actionVec the base position
	/// or scale.
	/// </summary>
	private int[]		      actionStep= new int[(int)ACTION_STEP.NUM];
	private float[]		      actionLen	= new float[(int)ACTION_STEP.NUM];
	private Vector3[]	      actionVec	= new Vector3[(int)ACTION_STEP.NUM];
	
	/// <summary>
	/// Each pair is a starting offset and the rate per second at which it shrinks; for example 1000
	/// at 1800/s closes the name slide in about 0.56 s, and 0.5 at 1.5/s finishes the scale-in in
	/// about 0.33 s.
	/// </summary>
	private readonly float ActionLenStep0	= 1000f;
	private readonly float ActionSpeedStep0	= 1800f;	
	private readonly float ActionLenStep1	= 0.5f;
	private readonly float ActionSpeedStep1	= 1.5f;
	private readonly float ActionLenStep2	= 500f;
	private readonly float ActionSpeedStep2	= 1500f;
	private readonly float ActionLenStep3	= 4f;
	private readonly float ActionSpeedStep3	= 15f;
	
	
	public AvatarController awardAvatar =null;
	public SocialManager sm = null;

	// Use this for initialization
	void Awake () {
	}
	void Start () 
	{}
	
	// Update is called once per frame
	void Update () {
		ProcResultAction();
	}
	
	public void OnClickButton() {
		// The loop runs a single case per press unless a case uses continue to skip straight to a
		// later step in the same press.
		if( isShowResult == true )
		{
			while (true) {
				switch (resultStep) {
				case (int)RESULT_STEP.ACTION:
					// Presses while the intro animation is still playing are ignored.
					if (isResultAction == false) {
						nameImage.SetAlpha (0f, true);
						rankImage.SetAlpha (0f, true);
						GameStateManager.DeactivateChildren( imgGoNext, false );
						imgGoNext.SetActiveRecursively (false);
						// When no praise text exists, the press goes straight to END, so the
						// callback fires without any comment or award being shown.
						if (SetCommentA() == false) {
							resultStep = (int)RESULT_STEP.END;
							continue;
						}
						resultStep = (int)RESULT_STEP.COMMENT_A;
					}
					break;
				case (int)RESULT_STEP.COMMENT_A:
					// One award is shown per press; when none remain, the same press moves on to
					// BONUS.
					if (SetCommentAward () == false) {
						resultStep = (int)RESULT_STEP.BONUS;
						continue;
					}
					break;
				case (int)RESULT_STEP.BONUS:
					// SetCommentB always returns false, so this case always moves on to END in the
					// same press.
					if (SetCommentB () == false) {
						resultStep = (int)RESULT_STEP.END;
						continue;
					}
					resultStep = (int)RESULT_STEP.COMMENT_B;
					break;
				case (int)RESULT_STEP.COMMENT_B:
				// Reached directly or by continue; it ends the dialog and reports 0 to the caller.
				case (int)RESULT_STEP.END:
					resultStep = (int)RESULT_STEP.END;
					Debug.Log ("CupResult End");
					isShowResult = false;
					if( callback != null ) { callback(0); }
					break;
				}
				break;
			}
		}
	}
	
	public void SetState (int _cup_number, int _phase_id, int _rank) {
		cup_number	= _cup_number;
		phase_id	= _phase_id;
		rank		= _rank;
		
		sData		= NightCupScheduleDataManager.GetData (cup_number, phase_id);

		labelText.Text		= string.Empty;
		labelText.UpdateView();
		labelAwardText.Text	= string.Empty;
		labelAwardText.UpdateView();

		imgAward.renderer.material.mainTexture = null;
		if (sData != null) {
			nameImage.SetImage( sData.disp_night_cup_number, phase_id, 0f );
			rankImage.SetImage( rank, 0f );
			awardList = NightCupAwardDataManager.GetAwards (sData.id, rank);
		}
		
		// Each call made while isNextPhase is false moves the rank image 20 units down from
		// wherever it currently is.
		if( isNextPhase == false ) {
			rankImage.gameObject.transform.position += new Vector3(0f, -20f, 0f);
		}
	}
	
	public void StartCupResult(int _cup_number, int _phase_id, int _rank, int _now_cup_number, Callback _callback) {
		//メッセージウインドウ出現中は処理しない
		if (isShowResult == false) {
			isShowResult = true;
			isNextPhase	 = false;
			resultStep	 = (int)RESULT_STEP.ACTION;
			callback	= _callback;
			SetState (_cup_number, _phase_id, _rank);
			
			// Logs whether an award list was loaded.
			Debug.Log("awardList: " + (awardList == null == false));
			awardCnt = 0;
			
			// The whole dialog is activated first; then the text labels and award image are hidden
			// until the button steps reveal them.
			GameStateManager.DeactivateChildren( gameObject, true );
			gameObject.SetActiveRecursively (true);
			
			GameStateManager.DeactivateChildren( labelText.gameObject, false );
			GameStateManager.DeactivateChildren( labelAwardText.gameObject, false );
			GameStateManager.DeactivateChildren( imgAward, false );
			labelText.gameObject.SetActiveRecursively (false);
			labelAwardText.gameObject.SetActiveRecursively (false);
			imgAward.SetActiveRecursively (false);
			
			StartResultAction ();
		}
	}
	
	private bool SetCommentA() {
		string text = NightCupPraiseTextsDataManager.GetPraiseText (phase_id, rank);
		if (string.IsNullOrEmpty(text) == false) {
			if (sData != null) {
				// Placeholders are replaced by plain string substitution; without schedule data
				// the cup name becomes a fixed placeholder text.
				text = text.Replace("$cup_name", sData.GetCupName(false));
			}else {
				text = text.Replace("$cup_name", "?????");
			}
			text = text.Replace("$rank_number", rank.ToString());

			UserData userDataValue = GameStateManager.UserData.Value;
			// The hometown, area and block are looked up in a chain, each step using an id from
			// the one before.
			HometownData homeData = HometownDataManager.Get(userDataValue.hometown_id);
			AreaData areaData = AreaDataManager.Get(homeData.area_id);
			BlockData blockData = BlockDataManager.Get(areaData.block_id);
			text = text.Replace("$hometown_name", homeData.name);
			text = text.Replace("$area_name", areaData.name);
			text = text.Replace("$block_name", blockData.name);
			
			GameStateManager.DeactivateChildren( labelText.gameObject, true );
			labelText.gameObject.SetActiveRecursively (true);
			labelText.Text = text;
			return true;
		}
		return false;
	}

	private void SetupAwardAvatar( PcFootballerData _data )
	{	// アバター情報を生成する
		if( _data == null ){ return; }
		
		UserData owner = GameStateManager.UserData.Value;
		if( owner == null ){ return; }

		UniformAvatarInfomation uai = null;
		Texture[] body_texture = null;
		// Goalkeepers wear the keeper uniform and all other positions wear the field uniform.
		if( _data.position_id != FootballerPositionType.GK ) {
			uai = owner.field_uniform;
			body_texture = GameStateManager.Instance.GetFeildPlayerBodyTexture();
		} else {
			uai = owner.keeper_uniform;
			body_texture = GameStateManager.Instance.GetGoalKeeperBodyTexture();
		}
		awardAvatar.Infomation.SetInfomation(_data.person);
		awardAvatar.Infomation.SetInfomation(uai);
		awardAvatar.Generate();
		awardAvatar.PlayAnimation( AnimationId.C_Select );
	}

	private bool SetCommentAward() {
		PcFootballerData data = null;
		// Returns false without showing anything once awardCnt has passed the end of the list or
		// the list is empty.
		if (awardList != null && awardList.Length > 0 && awardCnt < awardList.Length) {
			string name		= string.Empty;
			string imgPath	= string.Empty;
			// A footballer id takes priority over an item id; an award with neither id leaves the
			// name empty, and nothing is shown for it.
			if (awardList[awardCnt].footballer_id != 0) {
				Debug.Log (awardCnt+"footballer_id:"+awardList[awardCnt].footballer_id);
				data = PcFootballerDataManager.Get (awardList[awardCnt].footballer_id);
				if (data != null) {
					name		= data.name;
					imgPath		= InBoxListItem.PLYAER_ICON_PATH;
					LoadImageFromResource( imgPath );
				}
			}else if (awardList[awardCnt].item_id != 0) {
				Debug.Log (awardCnt+"item_id:"+awardList[awardCnt].item_id);
				ItemData data2 = ItemDataManager.Get (awardList[awardCnt].item_id);
				if (data2 != null) {
					name = data2.name;
					// Friend points read like 50pt; other items read like x3.
					if( data2.category_id == ItemCategoryId.FRIEND_POINT ) {
						name += " " + awardList[awardCnt].cnt + "pt";
					}else {
						name += " x" + awardList[awardCnt].cnt;
					}
					imgPath = string.Empty + data2.image_id;
					Debug.Log ("name: "+data2.name);
					Debug.Log ("imgPath: "+imgPath);
					LoadImageFromAssetBundle( imgPath );
				}else {
					Debug.Log ("NO DATA "+awardList[awardCnt].item_id);
				}
			}
			
			// An award is shown and awardCnt advanced only when both a name and an image path were
			// found; otherwise this returns false and the press moves on.
			if( string.IsNullOrEmpty(name) == false && string.IsNullOrEmpty(imgPath) == false ) {
				GameStateManager.DeactivateChildren( labelText.gameObject, false );
				labelText.gameObject.SetActiveRecursively (false);
				GameStateManager.DeactivateChildren( labelAwardText.gameObject, true );
				labelAwardText.gameObject.SetActiveRecursively (true);
				
				string awardStr		= string.Empty;
				string cupStr		= string.Empty;
				if (sData != null) {
					cupStr = sData.GetCupName(false);
				}

				// The arguments are cup name, rank text, prize label and award name; a game
				// constant can change their order or spacing.
				string referenceFormat = "{0}{1}{2} {3}";
				if( GameConstantDataManager.ContainsId( "CUP_RESULT_AWARD_NAME_ORDER" ) ) {
					GameConstantData constant = GameConstantDataManager.Get( "CUP_RESULT_AWARD_NAME_ORDER" );
					if( constant != null ) {
						referenceFormat = constant.stringValue;
					}
				}

				string rankStr = string.Empty;
				if( rank == -1 ) {
					rankStr = TextDataManager.Change ("C_CUP_WIN_BY_DEFAULT");
				}else if (rank == 0) {
					rankStr = TextDataManager.Change ("C_CUP_VALUE_RANK_OUT");
				} else if (rank == 1) {
					rankStr = TextDataManager.Change ("C_CUP_LABEL_VICTORY");
				} else if (rank == 2) {
					rankStr = TextDataManager.Change ("C_CUP_LABEL_RUNNER_UP");
				} else if (rank > 0) {
					rankStr = string.Format( TextDataManager.Change ("C_CUP_VALUE_RANK"), rank);
				}
				awardStr	= string.Format( referenceFormat, cupStr, rankStr, TextDataManager.Change ("C_CUP_LABEL_PRIZE"), name);
				labelAwardText.Text	= string.Format (TextDataManager.Change ("C_CUP_MESSAGE_GET_PRIZE"), awardStr);
				// Item awards show the image and hide the avatar; footballer awards do the
				// opposite and build the avatar.
				if (data == null) {
					GameStateManager.DeactivateChildren( awardAvatar.gameObject, false );
					GameStateManager.DeactivateChildren( imgAward, true );
					awardAvatar.gameObject.SetActiveRecursively (false);
					imgAward.SetActiveRecursively (true);
				}else {
					GameStateManager.DeactivateChildren( imgAward, false );
					GameStateManager.DeactivateChildren( awardAvatar.gameObject, true );
					imgAward.SetActiveRecursively (false);
					awardAvatar.gameObject.SetActiveRecursively (true);
					SetupAwardAvatar( data );
				}
				awardCnt++;
				return true;
			}
			
		}
		return false;
	}
	
	/// <summary>
	/// Always returns false.
	/// </summary>
	private bool SetCommentB() {
		//ボーナスがあった場合のみ\\
		//今回なし
		bool ret = false;
		
		return ret;
	}

	public bool isRsultAction() {
		return isResultAction;
	}
	
	/// <summary>
	/// Hides the button for the whole animation; only the START step is requested here, and every
	/// later step is started by the one before it.
	/// </summary>
	public void StartResultAction() {
		if (isResultAction == false) {
			Debug.Log("StartResultAction");
			GameStateManager.DeactivateChildren( button.gameObject, false );
			button.gameObject.SetActiveRecursively (false);
			
			isResultAction = true;
			for (int i = 0; i < actionStep.Length; i++) {
				actionStep[i] = -1;
				actionVec[i]  = Vector3.zero;
			}
			actionStep[(int)ACTION_STEP.START] = 0;
			
			nameImage.SetAlpha (0f, true);
			rankImage.SetAlpha (0f, true);
		}
	}
	
	public void ProcResultAction() {
		if (isResultAction == false) return;
		
		float delta = Time.deltaTime;
		// Steps are handled in ascending index order, so a step requested by an earlier one in
		// this loop begins in the same frame.
		for (int i = 0; i < actionStep.Length; i++) {
			int   step = actionStep[i];
			float len  = actionLen[i];
			Vector3 vec  = actionVec[i];
			switch (i) {
			case (int)ACTION_STEP.START:
				if (step == 0) {
					// A copy of the name image slides in from the left while the original slides
					// in from the right, both at quarter alpha, until they meet at the original
					// spot.
					nameActionImage = Instantiate (nameImage) as NightCupResultNameImage;
					vec = nameImage.gameObject.transform.position;
					len = ActionLenStep0;
					nameImage.gameObject.transform.position = vec + new Vector3(len, 0f, 0f);
					nameActionImage.gameObject.transform.position = vec - new Vector3(len, 0f, 0f);
					nameImage.SetAlpha (0.25f, true);
					nameActionImage.SetAlpha (0.25f, true);
					rankImage.SetAlpha (0f, false);
					step = 1;
				}else if (step == 1) {
					len -= ActionSpeedStep0 * delta;
					if (len <= 0f) {
						len = 0f;
					}
					nameImage.gameObject.transform.position = vec + new Vector3(len, 0f, 0f);
					nameActionImage.gameObject.transform.position = vec - new Vector3(len, 0f, 0f);
					if (len == 0f) {
						actionStep[(int)ACTION_STEP.CUP_NAME] = 0;
						Destroy( nameActionImage.gameObject );
						nameActionImage = null;
						step = 2;
					}
				}
				break;
			case (int)ACTION_STEP.CUP_NAME:
				if (step == 0) {
					vec = nameImage.gameObject.transform.localScale;
					len = ActionLenStep1;
					nameImage.gameObject.transform.localScale = vec + new Vector3(len, len, len);
					step = 1;
				}else if (step == 1) {
					len -= ActionSpeedStep1 * delta;
					if (len <= 0f) {
						len = 0f;
					}
					nameImage.gameObject.transform.localScale = vec + new Vector3(len, len, len);
					nameImage.SetAlpha (1f - len, false);
					// The grade step starts once the scale offset has dropped below 40 percent,
					// for example below 0.2, so the two animations overlap.
					if (len < ActionLenStep1 * 0.4f && actionStep[(int)ACTION_STEP.GRADE] < 0) {
						actionStep[(int)ACTION_STEP.GRADE] = 0;
					}
					if (len == 0f) {
						step = 2;
					}
				}
				break;
			case (int)ACTION_STEP.GRADE:
				if (step == 0) {
					// With no positive rank there is no grade object, so the step hands straight
					// over to RANK.
					if (rank > 0) {
						gradeActionImage = rankImage.GetGradeObject() as GameObject;
						// The grade object is moved under the dialog while it slides, and it is
						// moved back under the rank image in END.
						gradeActionImage.transform.parent = this.gameObject.transform;
						vec = gradeActionImage.gameObject.transform.position;
						len = ActionLenStep2;
						gradeActionImage.gameObject.transform.position = vec + new Vector3(len, 0f, 0f);
						Color col = gradeActionImage.renderer.material.color;
						gradeActionImage.renderer.material.color = new Color(col.r, col.g, col.b, 0f);
						step = 1;
					}else {
						actionStep[(int)ACTION_STEP.RANK] = 0;
						step = 2;
					}
				}else if (step == 1) {
					len -= ActionSpeedStep2 * delta;
					if (len <= 0f) {
						len = 0f;
					}
					gradeActionImage.gameObject.transform.position = vec + new Vector3(len, 0f, 0f);
					Color col = gradeActionImage.renderer.material.color;
					// Alpha rises as the slide closes: at 250 of the 500 offset left, alpha is
					// 0.5.
					float alp = 1f - (len / ActionLenStep2);
					gradeActionImage.renderer.material.color = new Color(col.r, col.g, col.b, alp);
					if (len < ActionLenStep2 * 0.4f && actionStep[(int)ACTION_STEP.RANK] < 0) {
						actionStep[(int)ACTION_STEP.RANK] = 0;
					}
					if (len == 0f) {
						step = 2;
					}
				}
				break;
			case (int)ACTION_STEP.RANK:
				if (step == 0) {
					vec = rankImage.gameObject.transform.localScale;
					len = ActionLenStep3;
					rankImage.gameObject.transform.localScale = vec + new Vector3(len, len, len);
					rankImage.SetAlpha (1f, false);
					step = 1;
				}else if (step == 1) {
					len -= ActionSpeedStep3 * delta;
					if (len <= 0f) {
						len = 0f;
					}
					rankImage.gameObject.transform.localScale = vec + new Vector3(len, len, len);
					if (len == 0f) {
						actionStep[(int)ACTION_STEP.RANK2] = 0;
						step = 2;
					}
				}
				break;
			case (int)ACTION_STEP.RANK2:
				if (step == 0) {
					rankImage.StartEffect();
					step = 1;
					// After the rank effect starts, this step waits one second before END.
					len = 1f;
					if (rank > 0) {
						StartCoroutine( StartParticle() );
					}
				}else if (step == 1) {
					len -= delta;
					if (len <= 0f) {
						len = 0f;
					}
					if (len == 0f) {
						actionStep[(int)ACTION_STEP.END] = 0;
						step = 2;
					}
				}
				break;
			case (int)ACTION_STEP.END:
				if (step == 0) {
					Debug.Log("action end");
					if (rank > 0) {
						gradeActionImage.transform.parent = rankImage.gameObject.transform;
					}
					// The next-phase marker is shown only when isNextPhase is set.
					if( isNextPhase ) {
						GameStateManager.DeactivateChildren( imgGoNext, true );
						imgGoNext.SetActiveRecursively( true );
						Utility.SetLayerRecursively( imgGoNext, gameObject.layer );
					}
					isResultAction = false;
					GameStateManager.DeactivateChildren( button.gameObject, true );
					button.gameObject.SetActiveRecursively (true);
					step = 2;
				}
				break;
			}
			// Locals are written back so the next frame resumes each step where it stopped.
			actionStep[i] = step;
			actionLen[i]  = len;
			actionVec[i]  = vec;
		}
	}
	
	/// <summary>
	/// Starts the emitters one after another, waiting 0.3 times the previous emitter's minEnergy
	/// between them.
	/// </summary>
	private IEnumerator StartParticle() {
		for (int i = 0; i < actionParticle.Length; i++) {
			StartCoroutine( StartParticle( actionParticle[i] ) );
			if( i < actionParticle.Length-1 ) {
				yield return new WaitForSeconds( actionParticle[i].minEnergy*0.3f );
			}
		}
	}
	
	/// <summary>
	/// Turns the emitter on for minEnergy seconds, and leaves alone an emitter that is already
	/// emitting.
	/// </summary>
	private IEnumerator StartParticle(ParticleEmitter _particle) {
		if( _particle != null ) {
			if(_particle.emit == false) {
				_particle.emit = true;
				yield return new WaitForSeconds( _particle.minEnergy );
				_particle.emit = false;
			}
		}
	}
	
	private void LoadImageFromAssetBundle( string path )
	{
		AssetBundle itemAB = ResourceLoaderCache.Instance.getCacheData (AssetBundleData.Type.ITEM.GetLabel()).bundle;
		if( itemAB != null ) {
			// The item bundle is released only when it was found.
			imgAward.renderer.material.mainTexture = itemAB.Load( path ) as Texture;
			ResourceLoaderCache.Instance.releaseCacheData (AssetBundleData.Type.ITEM.GetLabel());
		}
	}
	
	private void LoadImageFromResource( string path )
	{
		imgAward.renderer.material.mainTexture = Resources.Load( path ) as Texture;
	}
}
