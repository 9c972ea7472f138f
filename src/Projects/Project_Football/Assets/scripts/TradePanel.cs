/*
 * One friend row in the trade screen. SetData fills the club name, level, last play date and
 * friend count. It then picks a status icon from the friend's alive value and, when a callback is
 * given, creates an action button. The button's label and visibility depend on the scene's current
 * confirm type. Button clicks report the row index, the friend and the button type through the
 * callback. Update pulses the alpha of an optional flash bar using the scene's timer.
 */
using System;
using UnityEngine;

public class TradePanel : MonoBehaviour
{
	public delegate void Callback(int _index, TradeFriendData _data, TradePanel.BUTTON_TYPE stype);

	public enum ICON_TYPE
	{
		/// <summary>
		/// NONE is the starting value and maps to no icon.
		/// </summary>
		NONE = -1,
		NOW,
		OK,
		LOGIN_NOT
	}

	public enum BUTTON_TYPE
	{
		REQUEST,
		/// <summary>
		/// SELECT is an alias with the same value as REQUEST.
		/// </summary>
		SELECT = REQUEST,	// 申請 (選手選択へ)
		CONFIRM
	}

	private int index;

	private TradeFriendData friendData;

	public Label labelName;

	public Label labelLevel;

	public Label labelLastPlay;

	public Label labelTime;

	public Label labelFriendNumber;

	public Label labelNotTrade;

	public GameObject prefabBarFlash;

	private GameObject objectBarFlash;

	public Label labelGreeted;

	public GameObject imageEmblem;

	public LabelButton buttonBluePrefab;

	public LabelButton buttonRedPrefab;

	public GameObject iconNow;

	public GameObject iconOk;

	public Transform positionButton1;

	public Transform positionButton2;

	private LabelButton button;

	private LabelButton button2;

	private TradePanel.Callback callback;

	private FM_FriendView.SHORTCUT_TYPE stype1;

	private FM_FriendView.SHORTCUT_TYPE stype2;

	private TradeScene scene;

	private TradePanel.BUTTON_TYPE buttonType;

	/// <summary>
	/// iconType is only changed when alive is 0, 1 or 2. Any other value keeps the previous
	/// setting.
	/// </summary>
	private TradePanel.ICON_TYPE iconType = TradePanel.ICON_TYPE.NONE;

	private void Awake()
	{
		// The scene is looked up once. Update and SetData both read it, and SetData dereferences
		// it without a null check.
		this.scene = (UnityEngine.Object.FindObjectOfType(typeof(TradeScene)) as TradeScene);
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (this.objectBarFlash != null && this.scene != null)
		{
			Color color = this.objectBarFlash.renderer.material.color;
			// The alpha is sin(flashTimer × 5) × 0.2, so it swings between -0.2 and 0.2. For
			// example, a timer of 0.314 gives sin(1.57) ≈ 1, which is an alpha of 0.2.
			float num = this.scene.flashTimer * 5f;
			color.a = (float)Math.Sin((double)num) * 0.2f;
			this.objectBarFlash.renderer.material.color = color;
		}
	}

	public void SetData(int _index, TradeFriendData _data, TradePanel.Callback _callback)
	{
		this.index = _index;
		this.friendData = _data;
		if (this.friendData != null)
		{
			UserData userData = this.friendData.UserData;
			if (userData != null)
			{
				this.labelName.Text = userData.club_name;
				this.labelLevel.Text = "Lv." + userData.level;
				this.labelTime.Text = string.Empty;
				Debug.Log(userData.club_name + " - " + userData.played_at);
				if (!string.IsNullOrEmpty(userData.played_at))
				{
					this.labelLastPlay.Text = TextDataManager.Change("C_FRIEND_LABEL_TIME_LASTPLAY");
					// The server time is shifted by the TimeSpan stored under the TIME_DIFFERENCE
					// pref. It is then shown as year-month-day with zero-padded month and day.
					DateTime dateTime = DateTime.Parse(userData.played_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
					string text = string.Format("{0}-{1:D2}-{2:D2}", dateTime.Year, dateTime.Month, dateTime.Day);
					this.labelTime.Text = text;
				}
				ClubLevelData clubLevelData = DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>.Get(userData.level);
				int num = clubLevelData.max_friend_cnt;
				// The count includes friends plus invites in both directions, shown against the
				// level's maximum. For example, 10 + 2 + 1 gives 13 of that maximum.
				int num2 = userData.friend_count + userData.friend_invited_count + userData.friend_inviting_count;
				this.labelFriendNumber.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIEND_NUM"), num2, num);
				if (userData.emblem_id > 0)
				{
					EmblemData emblemData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(userData.emblem_id);
					this.imageEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
				}
			}
		}
		this.callback = _callback;
		// Without a callback, the row gets no button and no status icon.
		if (this.callback == null)
		{
			return;
		}
		GameObject gameObject = null;
		string text2 = string.Empty;
		string text3 = string.Empty;
		// Any earlier button is destroyed first, so re-binding a reused row leaves a single
		// button.
		if (null != this.button2)
		{
			UnityEngine.Object.Destroy(this.button2.gameObject);
		}
		this.button2 = (UnityEngine.Object.Instantiate(this.buttonBluePrefab) as LabelButton);
		this.stype2 = FM_FriendView.SHORTCUT_TYPE.INVITED_COMPETITION;
		if (this.friendData == null)
		{
		}
		else if (this.friendData.alive == 0)
		{
			this.iconType = TradePanel.ICON_TYPE.OK;
		}
		else if (this.friendData.alive == 1)
		{
			this.iconType = TradePanel.ICON_TYPE.NOW;
		}
		else if (this.friendData.alive == 2)
		{
			this.iconType = TradePanel.ICON_TYPE.LOGIN_NOT;
		}
		this.labelNotTrade.textId = string.Empty;
		// The flag decides whether the button is shown. It becomes true for a friend whose icon is
		// OK, or when the scene is in any confirm mode other than NON.
		bool flag = false;
		if (this.iconType == TradePanel.ICON_TYPE.NOW)
		{
			gameObject = (UnityEngine.Object.Instantiate(this.iconNow) as GameObject);
		}
		else if (this.iconType == TradePanel.ICON_TYPE.OK)
		{
			gameObject = (UnityEngine.Object.Instantiate(this.iconOk) as GameObject);
			flag = true;
		}
		else if (this.iconType == TradePanel.ICON_TYPE.LOGIN_NOT)
		{
			int intValue = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("PRESENT_LIMIT_LOGIN_DAY").intValue;
			int intValue2 = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("PRESENT_LIMIT_CLUB_LEVEL").intValue;
			string text4 = string.Format(TextDataManager.Change("C_TRADE_LABEL_RECEPTION_LIMIT_MESSAGE"), intValue, intValue2);
			this.labelNotTrade.Text = text4;
		}
		// NON and REQUEST both give a request button. Every other confirm type gives a confirm
		// button.
		switch (this.scene.currentConfirmType)
		{
		case TradeScene.CONFIRM_TYPE.NON:
		case TradeScene.CONFIRM_TYPE.REQUEST:
			this.buttonType = TradePanel.BUTTON_TYPE.REQUEST;
			break;
		default:
			this.buttonType = TradePanel.BUTTON_TYPE.CONFIRM;
			break;
		}
		if (this.buttonType == TradePanel.BUTTON_TYPE.REQUEST)
		{
			text2 = TextDataManager.Change("C_TRADE_REQUEST_BUTTON");
		}
		else
		{
			text2 = TextDataManager.Change("C_TRADE_CONFIRM_BUTTON");
		}
		if (this.scene.currentConfirmType != TradeScene.CONFIRM_TYPE.NON)
		{
			flag = true;
		}
		if (this.button2 != null && flag)
		{
			Transform transform = base.transform;
			this.button2.transform.parent = transform;
			this.button2.transform.position = this.positionButton2.position;
			Utility.SetActiveAndLayerRecursively(this.button2.gameObject, base.gameObject);
			this.button2.Text = text2;
			this.button2.scriptWithMethodToInvoke = this;
			this.button2.methodToInvoke = "OnClickButton2";
		}
		else if (null != this.button2)
		{
			// The freshly created button is destroyed when it should not be shown.
			UnityEngine.Object.Destroy(this.button2.gameObject);
			this.button2 = null;
		}
		if (null != gameObject)
		{
			gameObject.transform.parent = base.gameObject.transform;
			// The icon is placed 32 units above the emblem and 0.1 units nearer on z, so it draws
			// in front.
			gameObject.transform.position = this.imageEmblem.transform.position + new Vector3(0f, 32f, -0.1f);
			Utility.SetActiveAndLayerRecursively(gameObject.gameObject, base.gameObject);
		}
		// text3 is never changed above, so this clears the greeted label on each bind.
		this.labelGreeted.Text = text3;
	}

	public void OnClickButton()
	{
		Debug.Log("OnClickButton " + (this.callback != null));
		if (this.callback != null)
		{
			// Both click handlers report the same index, friend and button type.
			this.callback(this.index, this.friendData, this.buttonType);
		}
	}

	public void OnClickButton2()
	{
		Debug.Log("OnClickButton " + (this.callback != null));
		if (this.callback != null)
		{
			this.callback(this.index, this.friendData, this.buttonType);
		}
	}

	/// <summary>
	/// If the current user has already greeted this friend, the button whose shortcut type is
	/// GREETING is removed and the greeted text is shown. Otherwise the label is cleared.
	/// </summary>
	public void SetupGreetingButton()
	{
		if (this.friendData != null)
		{
			string text = string.Empty;
			if (GameStateManager.UserData.Value.IsGreeting(this.friendData.UserData.id))
			{
				if (this.stype1 == FM_FriendView.SHORTCUT_TYPE.GREETING)
				{
					if (null != this.button)
					{
						UnityEngine.Object.Destroy(this.button.gameObject);
						this.button = null;
					}
				}
				else if (this.stype2 == FM_FriendView.SHORTCUT_TYPE.GREETING && null != this.button2)
				{
					UnityEngine.Object.Destroy(this.button2.gameObject);
					this.button2 = null;
				}
				text = TextDataManager.Change("C_FRIEND_LABEL_GREETED");
			}
			this.labelGreeted.Text = text;
		}
	}
}
