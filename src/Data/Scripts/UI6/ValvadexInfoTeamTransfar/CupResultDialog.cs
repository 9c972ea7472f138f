/*
 * Plays a cup result presentation in two parts. First an animated intro brings in the cup name and
 * rank images. Then button clicks step through pages: a praise comment, one page per award and a
 * next-phase message, ending with the caller's callback. StartCupResult resets state, loads
 * schedule and award data through SetState and requests the intro. Update drives ProcResultAction
 * each frame until the last intro stage shows the button again. OnClickButton walks resultStep
 * forward and skips pages whose setter returns false. When logged in to Facebook, several stages
 * post messages if the matching game constant is 1.
 */
using System;
using UnityEngine;
public class CupResultDialog : MonoBehaviour
{
	public delegate void Callback(int _result);
	/// <summary>
	/// Names the six intro stage slots; the code indexes actionStep with the raw ints 0 to 5, and
	/// NUM equals the array length.
	/// </summary>
	private enum ACTION_STEP
	{
		START,
		CUP_NAME,
		GRADE,
		RANK,
		RANK2,
		END,
		NUM
	}
	/// <summary>
	/// These values match resultStep as OnClickButton uses it: 1 means comment A is showing, 2
	/// awards, 3 comment B and 4 finished.
	/// </summary>
	private enum RESULT_STEP
	{
		ACTION,
		COMMENT_A,
		BONUS,
		COMMENT_B,
		END,
		NUM
	}
	private CupResultDialog.Callback callback;
	public CupResultNameImage nameImage;
	public CupResultRankImage rankImage;
	public Label labelText;
	public LabelButton button;
	public ParticleEmitter[] actionParticle;
	public GameObject imgAward;
	public Label labelAwardText;
	public GameObject imgGoNext;
	/// <summary>
	/// Each intro stage has a length that shrinks at a per-second speed. Stage 0 slides 1000 units
	/// at 1800/s, about 0.56 s. Stage 1 shrinks 0.5 of overscale at 1.5/s, about 0.33 s. Stage 2
	/// covers 500 at 1500/s, about 0.33 s, and stage 3 covers 4 at 15/s, about 0.27 s.
	/// </summary>
	private readonly float ActionLenStep0 = 1000f;
	private readonly float ActionSpeedStep0 = 1800f;
	private readonly float ActionLenStep1 = 0.5f;
	private readonly float ActionSpeedStep1 = 1.5f;
	private readonly float ActionLenStep2 = 500f;
	private readonly float ActionSpeedStep2 = 1500f;
	private readonly float ActionLenStep3 = 4f;
	private readonly float ActionSpeedStep3 = 15f;
	private int cup_number;
	private int phase_id;
	private int rank;
	private CupScheduleData sData;
	private CupAwardData[] awardList;
	private int awardCnt;
	private bool isNextPhase;
	private bool isShowResult;
	private int resultStep;
	private bool isResultAction;
	private CupResultNameImage nameActionImage;
	private GameObject gradeActionImage;
	/// <summary>
	/// Per-stage state: actionStep is -1 when idle, 0 when requested, 1 when running and 2 when
	/// done. actionLen holds the remaining length, and actionVec the base position or scale
	/// captured when the stage began.
	/// </summary>
	private int[] actionStep = new int[6];
	private float[] actionLen = new float[6];
	private Vector3[] actionVec = new Vector3[6];
	public PlayerAvatar.AvatarController awardAvatar;
	public SocialManager sm;
	private void Awake()
	{
	}
	private void Start()
	{
	}
	private void Update()
	{
		this.ProcResultAction();
	}
	/// <summary>
	/// The loop lets one click pass over pages with nothing to show. With two awards, for example:
	/// click 1 shows comment A, clicks 2 and 3 show the awards, and click 4 shows comment B or ends
	/// the dialog.
	/// </summary>
	public void OnClickButton()
	{
		if (this.isShowResult)
		{
			bool repeat = true;
			while (repeat)
			{
				repeat = false;
				switch (this.resultStep)
				{
				case 0:
					// Step 0 waits until the intro has finished, when isResultAction is cleared by
					// stage 5.
					if (!this.isResultAction)
					{
						this.nameImage.SetAlpha(0f, true);
						this.rankImage.SetAlpha(0f, true);
						GameStateManager.DeactivateChildren(this.imgGoNext, false);
						this.imgGoNext.SetActiveRecursively(false);
						// Without praise text the awards and the next-phase page are skipped as
						// well, and the dialog ends on this click.
						if (!this.SetCommentA())
						{
							this.resultStep = 4;
							repeat = true;
							break;
						}
						this.resultStep = 1;
					}
					break;
				case 1:
					// Each click shows the next award. Once none is left, the same click moves on
					// to comment B.
					if (!this.SetCommentAward())
					{
						this.resultStep = 2;
						repeat = true;
					}
					break;
				case 2:
					if (!this.SetCommentB())
					{
						this.resultStep = 4;
						repeat = true;
						break;
					}
					this.resultStep = 3;
					break;
				case 3:
				case 4:
					this.resultStep = 4;
					Debug.Log("CupResult End");
					this.isShowResult = false;
					if (this.callback != null)
					{
						// The callback always receives 0.
						this.callback(0);
					}
					break;
				}
			}
		}
	}
	/// <summary>
	/// Sets the cup name and rank images and loads the award list for this schedule and rank. A
	/// japan_cup_flag of 1 forces phase_id to 4, which skips the next-phase test, so isNextPhase
	/// keeps the false set by StartCupResult.
	/// </summary>
	public void SetState(int _cup_number, int _phase_id, int _rank)
	{
		this.cup_number = _cup_number;
		this.phase_id = _phase_id;
		this.rank = _rank;
		this.sData = CupScheduleDataManager.GetData(this.cup_number, this.phase_id);
		this.labelText.Text = string.Empty;
		this.labelText.UpdateView();
		this.labelAwardText.Text = string.Empty;
		this.labelAwardText.UpdateView();
		this.imgAward.renderer.material.mainTexture = null;
		if (this.sData != null)
		{
			if (this.sData.japan_cup_flag == 1)
			{
				this.phase_id = 4;
			}
			this.nameImage.SetImage(this.sData.disp_cup_number, this.phase_id, 0f);
			this.rankImage.SetImage(this.rank, 0f);
			this.awardList = CupAwardDataManager.GetAwards(this.sData.id, this.rank);
			if (this.phase_id != 4)
			{
				// Qualifies for any nonzero rank up to next_phase_ranking; a rank of -1 also
				// passes whenever next_phase_ranking is at least -1.
				this.isNextPhase = (this.rank != 0 && this.rank <= this.sData.next_phase_ranking);
			}
		}
		if (!this.isNextPhase)
		{
			// A relative shift of 20 units down from the image's current position.
			this.rankImage.gameObject.transform.position += new Vector3(0f, -20f, 0f);
		}
	}
	public void StartCupResult(int _cup_number, int _phase_id, int _rank, int _now_cup_number, CupResultDialog.Callback _callback)
	{
		Debug.Log("_cup_number=" + _cup_number);
		Debug.Log("_phase_id=" + _phase_id);
		Debug.Log("_rank=" + _rank);
		Debug.Log("_now_cup_number=" + _now_cup_number);
		// Calls that arrive while a result is showing are ignored. isNextPhase is reset first
		// because SetState may leave it untouched.
		if (!this.isShowResult)
		{
			this.isShowResult = true;
			this.isNextPhase = false;
			this.resultStep = 0;
			this.callback = _callback;
			this.SetState(_cup_number, _phase_id, _rank);
			Debug.Log("awardList: " + (this.awardList != null));
			this.awardCnt = 0;
			// The whole dialog is switched on, then both text labels and the award image are
			// switched off until their pages show them.
			GameStateManager.DeactivateChildren(base.gameObject, true);
			GameStateManager.DeactivateChildren(this.labelText.gameObject, false);
			GameStateManager.DeactivateChildren(this.labelAwardText.gameObject, false);
			GameStateManager.DeactivateChildren(this.imgAward, false);
			base.gameObject.SetActiveRecursively(true);
			this.labelText.gameObject.SetActiveRecursively(false);
			this.labelAwardText.gameObject.SetActiveRecursively(false);
			this.imgAward.SetActiveRecursively(false);
			PlayerPrefs.SetInt("FacebookFeedCupMatchTurn1", 0);
			this.StartResultAction();
		}
	}
	/// <summary>
	/// Fills the praise text for this phase and rank, replacing its placeholders with the cup name,
	/// the rank and the user's hometown, area and block names. Returns false when no text exists,
	/// which ends the dialog in OnClickButton.
	/// </summary>
	private bool SetCommentA()
	{
		if (this.sData != null && this.sData.japan_cup_flag == 1)
		{
			this.phase_id = 4;
		}
		string praiseText = CupPraiseTextsDataManager.GetPraiseText(this.phase_id, this.rank);
		if (!string.IsNullOrEmpty(praiseText))
		{
			if (this.isNextPhase)
			{
				// The message names the following phase, phase_id plus one.
				string text = string.Format(TextDataManager.Change("C_FACEBOOK_MESSAGE_QUALIFIED_NEXT"), this.phase_id + 1);
				if (FacebookHelper.IsFacebookLogin() && GameConstantDataManager.GetConstantData("ENABLE_QUALIFIED_NEXT_FACEBOOK_SWITCH").intValue == 1)
				{
					FacebookHelper.FacebookPostMessage(text, string.Empty, string.Empty, string.Empty);
					Debug.Log("Send Message To Facebook" + text);
				}
			}
			if (this.sData != null)
			{
				praiseText = praiseText.Replace("$cup_name", this.sData.GetCupName(false));
			}
			else
			{
				praiseText = praiseText.Replace("$cup_name", "?????");
			}
			praiseText = praiseText.Replace("$rank_number", this.rank.ToString());
			UserData value = GameStateManager.UserData.Value;
			HometownData hometownData = HometownDataManager.Get(value.hometown_id);
			AreaData areaData = AreaDataManager.Get(hometownData.area_id);
			BlockData blockData = BlockDataManager.Get(areaData.block_id);
			praiseText = praiseText.Replace("$hometown_name", hometownData.name);
			praiseText = praiseText.Replace("$area_name", areaData.name);
			praiseText = praiseText.Replace("$block_name", blockData.name);
			GameStateManager.DeactivateChildren(this.labelText.gameObject, true);
			this.labelText.gameObject.SetActiveRecursively(true);
			this.labelText.Text = praiseText;
			return true;
		}
		return false;
	}
	private void SetupAwardAvatar(PcFootballerData _data)
	{
		if (_data == null)
		{
			return;
		}
		UserData value = GameStateManager.UserData.Value;
		if (value == null)
		{
			return;
		}
		// Goalkeepers are dressed in the keeper uniform and every other position in the field
		// uniform.
		UniformAvatarInfomation uniformAvatarInfomation = (_data.position_id != FootballerPositionType.GK) ? value.field_uniform : value.keeper_uniform;
		this.awardAvatar.Infomation.SetInfomation(_data.person);
		this.awardAvatar.Infomation.SetInfomation(uniformAvatarInfomation);
		this.awardAvatar.Generate();
		this.awardAvatar.PlayAnimation(new PlayerAvatar.AnimationId?(PlayerAvatar.AnimationId.C_Select), PlayMode.StopSameLayer);
	}
	/// <summary>
	/// Shows awardList[awardCnt] and advances awardCnt only when the page is shown; a footballer id
	/// takes precedence over an item id. An entry that resolves to no name or image returns false
	/// without advancing, so OnClickButton moves to the next-phase page.
	/// </summary>
	private bool SetCommentAward()
	{
		PcFootballerData _data = null;
		if (this.awardList != null && this.awardList.Length > 0 && this.awardCnt < this.awardList.Length)
		{
			string text = string.Empty;
			string text2 = string.Empty;
			if (this.awardList[this.awardCnt].footballer_id != 0)
			{
				Debug.Log(this.awardCnt + "footballer_id:" + this.awardList[this.awardCnt].footballer_id);
				_data = PcFootballerDataManager.Get(this.awardList[this.awardCnt].footballer_id);
				if (_data != null)
				{
					text = _data.name;
					text2 = InBoxListItem.PLYAER_ICON_PATH;
					this.LoadImageFromResource(text2);
				}
			}
			else if (this.awardList[this.awardCnt].item_id != 0)
			{
				Debug.Log(this.awardCnt + "item_id:" + this.awardList[this.awardCnt].item_id);
				ItemData itemData = ItemDataManager.Get(this.awardList[this.awardCnt].item_id);
				if (itemData != null)
				{
					text = itemData.name;
					if (itemData.category_id == ItemCategoryId.FRIEND_POINT)
					{
						// Friend points read "<name> <cnt>pt" and other items "<name> x<cnt>"; a
						// count of 3 gives "x3".
						text = text + " " + this.awardList[this.awardCnt].cnt + "pt";
					}
					else
					{
						text = text + " x" + this.awardList[this.awardCnt].cnt;
					}
					text2 = string.Empty;
					// The numeric image_id becomes the asset name loaded from the ITEM bundle.
					text2 += itemData.image_id;
					Debug.Log("name: " + itemData.name);
					Debug.Log("imgPath: " + text2);
					this.LoadImageFromAssetBundle(text2);
				}
				else
				{
					Debug.Log("NO DATA " + this.awardList[this.awardCnt].item_id);
				}
			}
			// The page is shown only when both a name and an image path resolved.
			if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(text2))
			{
				GameStateManager.DeactivateChildren(this.labelText.gameObject, false);
				this.labelText.gameObject.SetActiveRecursively(false);
				GameStateManager.DeactivateChildren(this.labelAwardText.gameObject, true);
				this.labelAwardText.gameObject.SetActiveRecursively(true);
				string text3 = string.Empty;
				string text4 = string.Empty;
				if (this.sData != null)
				{
					text4 = this.sData.GetCupName(false);
				}
				// The default puts the cup name, rank text and prize label together, then a space
				// and the award name; a game constant can replace this order.
				string format = "{0}{1}{2} {3}";
				if (GameConstantDataManager.ContainsId("CUP_RESULT_AWARD_NAME_ORDER"))
				{
					GameConstantData constantData = GameConstantDataManager.Get("CUP_RESULT_AWARD_NAME_ORDER");
					if (constantData != null)
					{
						format = constantData.stringValue;
					}
				}
				string text5 = string.Empty;
				// Rank -1 means win by default and 0 ranked out; 1 and 2 have their own labels,
				// and higher ranks are formatted as a number.
				if (this.rank == -1)
				{
					text5 = TextDataManager.Change("C_CUP_WIN_BY_DEFAULT");
				}
				else if (this.rank == 0)
				{
					text5 = TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
				}
				else if (this.rank == 1)
				{
					text5 = TextDataManager.Change("C_CUP_LABEL_VICTORY");
				}
				else if (this.rank == 2)
				{
					text5 = TextDataManager.Change("C_CUP_LABEL_RUNNER_UP");
				}
				else if (this.rank > 0)
				{
					text5 = string.Format(TextDataManager.Change("C_CUP_VALUE_RANK"), this.rank);
				}
				text3 = string.Format(format, new object[]
				{
					text4,
					text5,
					TextDataManager.Change("C_CUP_LABEL_PRIZE"),
					text
				});
				this.labelAwardText.Text = string.Format(TextDataManager.Change("C_CUP_MESSAGE_GET_PRIZE"), text3);
				// Items show the award image, while footballers show the generated avatar in its
				// place.
				if (_data == null)
				{
					GameStateManager.DeactivateChildren(this.awardAvatar.gameObject, false);
					GameStateManager.DeactivateChildren(this.imgAward, true);
					this.awardAvatar.gameObject.SetActiveRecursively(false);
					this.imgAward.SetActiveRecursively(true);
				}
				else
				{
					string message = string.Format(TextDataManager.Change("C_FACEBOOK_MESSAGE_NUM_PLAYERS_WON"), _data.name);
					if (FacebookHelper.IsFacebookLogin() && GameConstantDataManager.GetConstantData("ENABLE_NUM_PLAYERS_WON_FACEBOOK_SWITCH").intValue == 1)
					{
						FacebookHelper.FacebookPostMessage(message, string.Empty, string.Empty, string.Empty);
						Debug.Log("Send Message To Facebook" + message);
					}
					GameStateManager.DeactivateChildren(this.imgAward, false);
					GameStateManager.DeactivateChildren(this.awardAvatar.gameObject, true);
					this.imgAward.SetActiveRecursively(false);
					this.awardAvatar.gameObject.SetActiveRecursively(true);
					this.SetupAwardAvatar(_data);
				}
				this.awardCnt++;
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Shows the next-phase message. It needs a loaded schedule and a rank that is not ranked out.
	/// The stored current cup result, if any, must belong to this cup, and the rank must be within
	/// next_phase_ranking. HOMETOWN names the area, AREA names the block and BLOCK announces the
	/// final; any other phase returns false.
	/// </summary>
	private bool SetCommentB()
	{
		Debug.Log("SetCommentB " + (CupPhase)this.phase_id);
		bool result = false;
		if (this.sData == null)
		{
			return result;
		}
		if (this.rank == CupResultRankImage.RANK_OUT)
		{
			return result;
		}
		CupInfo value = GameStateManager.CupInfo.Value;
		// When no current cup result is stored, the check passes and the method continues.
		if (value != null && value.current_cup_result != null && value.current_cup_result.cup_number != this.cup_number)
		{
			return result;
		}
		if (this.rank <= this.sData.next_phase_ranking)
		{
			UserData value2 = GameStateManager.UserData.Value;
			HometownData hometownData = HometownDataManager.Get(value2.hometown_id);
			AreaData areaData = AreaDataManager.Get(hometownData.area_id);
			BlockData blockData = BlockDataManager.Get(areaData.block_id);
			string text = string.Empty;
			CupPhase cupPhase = (CupPhase)this.phase_id;
			if (cupPhase != CupPhase.HOMETOWN)
			{
				if (cupPhase != CupPhase.AREA)
				{
					if (cupPhase == CupPhase.BLOCK)
					{
						text = TextDataManager.Change("C_CUP_MESSAGE_NEXT_PHASE_FINAL");
						result = true;
					}
				}
				else
				{
					text = string.Format(TextDataManager.Change("C_CUP_MESSAGE_NEXT_PHASE_BLOCK"), blockData.name);
					result = true;
				}
			}
			else
			{
				text = string.Format(TextDataManager.Change("C_CUP_MESSAGE_NEXT_PHASE_AREA"), areaData.name);
				result = true;
			}
			if (result)
			{
				GameStateManager.DeactivateChildren(this.labelAwardText.gameObject, false);
				GameStateManager.DeactivateChildren(this.imgAward, false);
				this.labelAwardText.gameObject.SetActiveRecursively(false);
				this.imgAward.SetActiveRecursively(false);
				GameStateManager.DeactivateChildren(this.labelText.gameObject, true);
				this.labelText.gameObject.SetActiveRecursively(true);
				this.labelText.Text = text;
			}
		}
		return result;
	}
	public bool isRsultAction()
	{
		return this.isResultAction;
	}
	/// <summary>
	/// Hides the button until the intro ends, marks every stage idle and requests stage 0 only,
	/// with both images starting invisible.
	/// </summary>
	public void StartResultAction()
	{
		if (!this.isResultAction)
		{
			Debug.Log("StartResultAction");
			GameStateManager.DeactivateChildren(this.button.gameObject, false);
			this.button.gameObject.SetActiveRecursively(false);
			this.isResultAction = true;
			for (int i = 0; i < this.actionStep.Length; i++)
			{
				this.actionStep[i] = -1;
				this.actionVec[i] = Vector3.zero;
			}
			this.actionStep[0] = 0;
			this.nameImage.SetAlpha(0f, true);
			this.rankImage.SetAlpha(0f, true);
		}
	}
	/// <summary>
	/// Each frame every stage copies its state into locals, advances and writes it back. Stages
	/// chain by setting a later slot to 0. Stage 1 starts stage 2 once less than 40% of its 0.5
	/// remains, that is below 0.2. Stage 2 starts stage 3 below 200 units, or at once when the rank
	/// is 0 or less. Stage 4 starts stage 5 after one second. Slots run in index order, so a stage
	/// requested earlier in the loop begins in the same frame.
	/// </summary>
	public void ProcResultAction()
	{
		if (!this.isResultAction)
		{
			return;
		}
		float deltaTime = Time.deltaTime;
		for (int i = 0; i < this.actionStep.Length; i++)
		{
			int num = this.actionStep[i];
			float num2 = this.actionLen[i];
			Vector3 vector = this.actionVec[i];
			switch (i)
			{
			case 0:
				if (num == 0)
				{
					// A clone of the name image slides in from the left while the original slides
					// in from the right; they meet at the original position, and the clone is then
					// destroyed.
					this.nameActionImage = (UnityEngine.Object.Instantiate(this.nameImage) as CupResultNameImage);
					vector = this.nameImage.gameObject.transform.position;
					num2 = this.ActionLenStep0;
					this.nameImage.gameObject.transform.position = vector + new Vector3(num2, 0f, 0f);
					this.nameActionImage.gameObject.transform.position = vector - new Vector3(num2, 0f, 0f);
					this.nameImage.SetAlpha(0.25f, true);
					this.nameActionImage.SetAlpha(0.25f, true);
					this.rankImage.SetAlpha(0f, false);
					num = 1;
				}
				else if (num == 1)
				{
					num2 -= this.ActionSpeedStep0 * deltaTime;
					if (num2 <= 0f)
					{
						num2 = 0f;
					}
					this.nameImage.gameObject.transform.position = vector + new Vector3(num2, 0f, 0f);
					this.nameActionImage.gameObject.transform.position = vector - new Vector3(num2, 0f, 0f);
					if (num2 == 0f)
					{
						this.actionStep[1] = 0;
						UnityEngine.Object.Destroy(this.nameActionImage.gameObject);
						this.nameActionImage = null;
						num = 2;
					}
				}
				break;
			case 1:
				if (num == 0)
				{
					vector = this.nameImage.gameObject.transform.localScale;
					num2 = this.ActionLenStep1;
					this.nameImage.gameObject.transform.localScale = vector + new Vector3(num2, num2, num2);
					num = 1;
				}
				else if (num == 1)
				{
					num2 -= this.ActionSpeedStep1 * deltaTime;
					if (num2 <= 0f)
					{
						num2 = 0f;
					}
					this.nameImage.gameObject.transform.localScale = vector + new Vector3(num2, num2, num2);
					// Alpha rises as the overscale shrinks, from 0.5 at the start to 1 at the end.
					this.nameImage.SetAlpha(1f - num2, false);
					if (num2 < this.ActionLenStep1 * 0.4f && this.actionStep[2] < 0)
					{
						this.actionStep[2] = 0;
					}
					if (num2 == 0f)
					{
						num = 2;
					}
				}
				break;
			case 2:
				if (num == 0)
				{
					if (this.rank > 0)
					{
						// The grade object is moved under the dialog for its slide and put back
						// under the rank image in stage 5.
						this.gradeActionImage = (this.rankImage.GetGradeObject() as GameObject);
						this.gradeActionImage.transform.parent = base.gameObject.transform;
						vector = this.gradeActionImage.gameObject.transform.position;
						num2 = this.ActionLenStep2;
						this.gradeActionImage.gameObject.transform.position = vector + new Vector3(num2, 0f, 0f);
						Color color = this.gradeActionImage.renderer.material.color;
						this.gradeActionImage.renderer.material.color = new Color(color.r, color.g, color.b, 0f);
						num = 1;
					}
					else
					{
						this.actionStep[3] = 0;
						num = 2;
					}
				}
				else if (num == 1)
				{
					num2 -= this.ActionSpeedStep2 * deltaTime;
					if (num2 <= 0f)
					{
						num2 = 0f;
					}
					this.gradeActionImage.gameObject.transform.position = vector + new Vector3(num2, 0f, 0f);
					Color color = this.gradeActionImage.renderer.material.color;
					// Alpha is 1 minus remaining over 500, so 250 units left gives 0.5.
					float a = 1f - num2 / this.ActionLenStep2;
					this.gradeActionImage.renderer.material.color = new Color(color.r, color.g, color.b, a);
					if (num2 < this.ActionLenStep2 * 0.4f && this.actionStep[3] < 0)
					{
						this.actionStep[3] = 0;
					}
					if (num2 == 0f)
					{
						num = 2;
					}
				}
				break;
			case 3:
				if (num == 0)
				{
					vector = this.rankImage.gameObject.transform.localScale;
					num2 = this.ActionLenStep3;
					this.rankImage.gameObject.transform.localScale = vector + new Vector3(num2, num2, num2);
					this.rankImage.SetAlpha(1f, false);
					num = 1;
				}
				else if (num == 1)
				{
					num2 -= this.ActionSpeedStep3 * deltaTime;
					if (num2 <= 0f)
					{
						num2 = 0f;
					}
					this.rankImage.gameObject.transform.localScale = vector + new Vector3(num2, num2, num2);
					if (num2 == 0f)
					{
						this.actionStep[4] = 0;
						num = 2;
					}
				}
				break;
			case 4:
				if (num == 0)
				{
					this.rankImage.StartEffect();
					num = 1;
					// Here num2 serves as a one-second timer rather than a distance.
					num2 = 1f;
					if (this.rank > 0)
					{
						base.StartCoroutine(this.StartParticle());
					}
				}
				else if (num == 1)
				{
					num2 -= deltaTime;
					if (num2 <= 0f)
					{
						num2 = 0f;
					}
					if (num2 == 0f)
					{
						this.actionStep[5] = 0;
						num = 2;
					}
				}
				break;
			case 5:
				if (num == 0)
				{
					Debug.Log("action end");
					// Posts for ranks below 50 except 0; a negative rank uses the default-win
					// text.
					if (this.rank < 50 && this.rank != 0)
					{
						string text = TextDataManager.Change("C_FACEBOOK_MESSAGE_TOP_RANK");
						if (this.rank < 0)
						{
							text = TextDataManager.Change("C_FACEBOOK_MESSAGE_DEFAULT_WIN");
						}
						if (FacebookHelper.IsFacebookLogin() && GameConstantDataManager.GetConstantData("ENABLE_TOP_RANK_FACEBOOK_SWITCH").intValue == 1)
						{
							FacebookHelper.FacebookPostMessage(text, string.Empty, string.Empty, string.Empty);
							Debug.Log("Send Message To Facebook" + text);
						}
					}
					if (this.rank > 0)
					{
						this.gradeActionImage.transform.parent = this.rankImage.gameObject.transform;
					}
					if (this.isNextPhase)
					{
						GameStateManager.DeactivateChildren(this.imgGoNext, true);
						this.imgGoNext.SetActiveRecursively(true);
						Utility.SetLayerRecursively(this.imgGoNext, base.gameObject.layer);
					}
					// Clearing this flag lets the click handler leave step 0.
					this.isResultAction = false;
					GameStateManager.DeactivateChildren(this.button.gameObject, true);
					this.button.gameObject.SetActiveRecursively(true);
					num = 2;
				}
				break;
			}
			this.actionStep[i] = num;
			this.actionLen[i] = num2;
			this.actionVec[i] = vector;
		}
	}
	/// <summary>
	/// Starts each emitter in turn, waiting 30% of that emitter's minEnergy before starting the
	/// next one, with no wait after the last.
	/// </summary>
	private System.Collections.IEnumerator StartParticle()
	{
		for (int i = 0; i < this.actionParticle.Length; i++)
		{
			base.StartCoroutine(this.StartParticle(this.actionParticle[i]));
			if (i < this.actionParticle.Length - 1)
			{
				yield return new WaitForSeconds(this.actionParticle[i].minEnergy * 0.3f);
			}
		}
	}
	/// <summary>
	/// Emits for minEnergy seconds and then stops; an emitter that is already emitting is left as
	/// it is.
	/// </summary>
	private System.Collections.IEnumerator StartParticle(ParticleEmitter _particle)
	{
		if (_particle != null)
		{
			if (!_particle.emit)
			{
				_particle.emit = true;
				yield return new WaitForSeconds(_particle.minEnergy);
				_particle.emit = false;
			}
		}
		yield break;
	}
	/// <summary>
	/// The texture changes only when the ITEM bundle is available; otherwise the image keeps the
	/// texture it had, which SetState clears to null.
	/// </summary>
	private void LoadImageFromAssetBundle(string path)
	{
		AssetBundle bundle = ResourceLoaderCache.Instance.getCacheData(AssetBundleData.Type.ITEM.GetLabel()).bundle;
		if (bundle != null)
		{
			this.imgAward.renderer.material.mainTexture = (bundle.Load(path) as Texture);
			ResourceLoaderCache.Instance.releaseCacheData(AssetBundleData.Type.ITEM.GetLabel());
		}
	}
	private void LoadImageFromResource(string path)
	{
		this.imgAward.renderer.material.mainTexture = (Resources.Load(path) as Texture);
	}
}
