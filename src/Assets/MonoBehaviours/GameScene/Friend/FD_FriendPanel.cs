/*
 * Shows one friend row. SetData fills the name, level, last-play date and friend-count labels from
 * the record. Only when a callback is given does it also create up to two buttons and a status
 * icon, chosen by the friend state. Each button calls OnClickButton or OnClickButton2 by name, and
 * these pass the stored index, record and shortcut type to the callback. SetupGreetingButton can
 * later remove greeting buttons, Update pulses a highlight bar from the scene's shared flashTimer,
 * and OnDestroy clears the label and emblem materials.
 */
using System;
using UnityEngine;

public class FD_FriendPanel : MonoBehaviour
{
	public delegate void Callback(int _index, FriendData _data, FD_FriendView.SHORTCUT_TYPE stype);

	private int index;

	private FriendData friendData;

	public Label labelName;

	public Label labelLevel;

	public Label labelLastPlay;

	public Label labelTime;

	public Label labelFriendNumber;

	public GameObject prefabBarFlash;

	private GameObject objectBarFlash;

	public Label labelGreeted;

	public GameObject imageEmblem;

	public LabelButton buttonBluePrefab;

	public LabelButton buttonRedPrefab;

	public GameObject iconInvited;

	public GameObject iconInviting;

	public GameObject iconNew;

	public Transform positionButton1;

	public Transform positionButton2;

	private LabelButton button;

	private LabelButton button2;

	private FD_FriendPanel.Callback callback;

	/// <summary>
	/// Shortcut types reported by the first and second button. Each keeps its previous value when
	/// SetData does not create that button.
	/// </summary>
	private FD_FriendView.SHORTCUT_TYPE stype1;

	private FD_FriendView.SHORTCUT_TYPE stype2;

	private FriendScene scene;

	private void Awake()
	{
		// Looked up once. If no FriendScene exists, Update never animates the flash bar.
		scene = (FindObjectOfType(typeof(FriendScene)) as FriendScene);
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (this.objectBarFlash != null && this.scene != null)
		{
			Color color = this.objectBarFlash.renderer.material.color;
			// Alpha is sin(flashTimer*5)*0.2, so it swings between -0.2 and 0.2 with a period of
			// about 1.26 timer units. For example, flashTimer 0.314 gives sin(1.57)*0.2 ≈ 0.2.
			float value = this.scene.flashTimer * 5f;
			color.a = (float)Math.Sin((double)value) * 0.2f;
			this.objectBarFlash.renderer.material.color = color;
		}
	}

	private void OnDestroy()
	{
		if (this.imageEmblem != null && this.imageEmblem.renderer != null)
		{
			if (this.imageEmblem.renderer.material != null)
			{
				this.imageEmblem.renderer.material.mainTexture = null;
			}
			this.imageEmblem.renderer.material = null;
		}
		this.labelDelete(this.labelName);
		this.labelDelete(this.labelLevel);
		this.labelDelete(this.labelLastPlay);
		this.labelDelete(this.labelTime);
		this.labelDelete(this.labelFriendNumber);
		this.labelDelete(this.labelGreeted);
	}

	/// <summary>
	/// Skips any label whose renderer or material is missing, then detaches the texture and the
	/// material.
	/// </summary>
	private void labelDelete(Label in_label)
	{
		if (in_label != null && in_label.renderer != null && in_label.renderer.material != null)
		{
			if (in_label.renderer.material.mainTexture != null)
			{
				in_label.renderer.material.mainTexture = null;
			}
			in_label.renderer.material = null;
		}
	}

	public void SetData(int _index, FriendData _data, FD_FriendPanel.Callback _callback)
	{
		this.index = _index;
		this.friendData = _data;
		// flag marks a friend whose last login was under 24 hours ago. It drives the new icon and
		// the flashing bar further down.
		bool flag = false;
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
					// played_at is parsed, shifted by the TimeSpan stored under TIME_DIFFERENCE,
					// and shown as year-month-day with two-digit month and day. Either Parse call
					// throws on a malformed string.
					DateTime localTime = DateTime.Parse(userData.played_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
					string text = string.Format("{0}-{1:D2}-{2:D2}", localTime.Year, localTime.Month, localTime.Day);
					this.labelTime.Text = text;
				}
				ClubLevelData clubLevelData = DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>.Get(userData.level);
				int max_friend_cnt = clubLevelData.max_friend_cnt;
				// The count shown against the level's max_friend_cnt includes accepted friends
				// plus invitations in both directions. For example, 10 friends, 2 invited and 1
				// inviting shows 13.
				int num = userData.friend_count + userData.friend_invited_count + userData.friend_inviting_count;
				this.labelFriendNumber.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIEND_NUM"), num, max_friend_cnt);
				// The icon is loaded only for a positive emblem id. Otherwise the material keeps
				// whatever texture it already had.
				if (userData.emblem_id > 0)
				{
					EmblemData emblemData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(userData.emblem_id);
					this.imageEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
				}
			}
			if (!string.IsNullOrEmpty(this.friendData.LastLogin))
			{
				// Age of the last login is now minus the shifted login time. 23.5 hours sets flag
				// to true; exactly 24.0 leaves it false.
				TimeSpan timeSpan = DateTime.Now - DateTime.Parse(this.friendData.LastLogin).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
				flag = (timeSpan.TotalHours < 24.0);
				Debug.Log(timeSpan.TotalHours);
			}
		}
		this.callback = _callback;
		// Without a callback the panel is display only: no buttons or icon are created, and
		// labelGreeted is left unchanged.
		if (this.callback == null)
		{
			return;
		}
		// original holds the status icon instance. text2, text3 and text4 are the captions for the
		// first button, the second button and the greeted label.
		GameObject original = null;
		string text2 = string.Empty;
		string text3 = string.Empty;
		string text4 = string.Empty;
		if (this.friendData == null)
		{
		}
		else if (this.friendData.FriendState == FriendData.STATE.STATUS_INITIAL)
		{
			this.button = (UnityEngine.Object.Instantiate(this.buttonRedPrefab) as LabelButton);
			text2 = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_PROPOSE");
			this.stype1 = FD_FriendView.SHORTCUT_TYPE.INVITING;
		}
		else if (this.friendData.FriendState == FriendData.STATE.STATUS_INVITED)
		{
			this.button = (UnityEngine.Object.Instantiate(this.buttonRedPrefab) as LabelButton);
			text2 = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_INVITED_ACCEPT");
			this.stype1 = FD_FriendView.SHORTCUT_TYPE.INVITED_ACCEPT;
			this.button2 = (UnityEngine.Object.Instantiate(this.buttonBluePrefab) as LabelButton);
			text3 = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_INVITED_CANCEL");
			this.stype2 = FD_FriendView.SHORTCUT_TYPE.INVITED_CANCEL;
			original = (UnityEngine.Object.Instantiate(this.iconInvited) as GameObject);
		}
		else if (this.friendData.FriendState == FriendData.STATE.STATUS_INVITING)
		{
			this.button2 = (UnityEngine.Object.Instantiate(this.buttonBluePrefab) as LabelButton);
			text3 = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_INVITING_CANCEL");
			this.stype2 = FD_FriendView.SHORTCUT_TYPE.INVITING_CANCEL;
			original = (UnityEngine.Object.Instantiate(this.iconInviting) as GameObject);
		}
		else if (this.friendData.FriendState == FriendData.STATE.STATUS_FRIEND)
		{
			// Whether this friend was greeted is read from the current user's record by the
			// friend's id, not from the friend record.
			if (!GameStateManager.UserData.Value.IsGreeting(this.friendData.UserData.id))
			{
				this.button = (UnityEngine.Object.Instantiate(this.buttonBluePrefab) as LabelButton);
				text2 = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_GREETING");
				this.stype1 = FD_FriendView.SHORTCUT_TYPE.GREETING;
				this.button2 = (UnityEngine.Object.Instantiate(this.buttonBluePrefab) as LabelButton);
				// The skip button's caption is the current greeting comment, and it gets its own
				// text height and size.
				this.button2.view.textHeight = 48;
				this.button2.view.textSize = 22;
				text3 = GreetingCommentDataManager.current.comment;
				this.stype2 = FD_FriendView.SHORTCUT_TYPE.GREETING_SKIP;
			}
			else
			{
				text4 = TextDataManager.Change("C_FRIEND_LABEL_GREETED");
			}
			// A recent login adds the new icon and a flash bar placed 1.5 units toward the camera
			// on z; Update then pulses that bar.
			if (flag)
			{
				original = (UnityEngine.Object.Instantiate(this.iconNew) as GameObject);
				this.objectBarFlash = (UnityEngine.Object.Instantiate(this.prefabBarFlash) as GameObject);
				this.objectBarFlash.transform.parent = base.gameObject.transform;
				this.objectBarFlash.transform.position = base.gameObject.transform.position + new Vector3(0f, 0f, -1.5f);
			}
		}
		// Buttons are parented to the panel, placed at the anchor transforms and wired by method
		// name, so renaming OnClickButton or OnClickButton2 breaks the clicks.
		if (this.button != null)
		{
			Transform parent = base.transform;
			this.button.transform.parent = parent;
			this.button.transform.position = this.positionButton1.position;
			Utility.SetActiveAndLayerRecursively(this.button.gameObject, base.gameObject);
			this.button.Text = text2;
			this.button.scriptWithMethodToInvoke = this;
			this.button.methodToInvoke = "OnClickButton";
		}
		if (this.button2 != null)
		{
			Transform parent2 = base.transform;
			this.button2.transform.parent = parent2;
			this.button2.transform.position = this.positionButton2.position;
			Utility.SetActiveAndLayerRecursively(this.button2.gameObject, base.gameObject);
			this.button2.Text = text3;
			this.button2.scriptWithMethodToInvoke = this;
			this.button2.methodToInvoke = "OnClickButton2";
		}
		if (original != null)
		{
			original.transform.parent = base.gameObject.transform;
			// The icon sits 32 units above the emblem and slightly in front of it.
			original.transform.position = this.imageEmblem.transform.position + new Vector3(0f, 32f, -0.1f);
			Utility.SetActiveAndLayerRecursively(original.gameObject, base.gameObject);
		}
		// Left empty unless the friend was already greeted.
		this.labelGreeted.Text = text4;
	}

	public void OnClickButton()
	{
		Debug.Log("OnClickButton " + (this.callback != null));
		if (this.callback != null)
		{
			this.callback(this.index, this.friendData, this.stype1);
		}
	}

	public void OnClickButton2()
	{
		Debug.Log("OnClickButton " + (this.callback != null));
		if (this.callback != null)
		{
			this.callback(this.index, this.friendData, this.stype2);
		}
	}

	/// <summary>
	/// Re-syncs with the user record. Once this friend counts as greeted, any button whose shortcut
	/// type is GREETING or GREETING_SKIP is destroyed and the greeted caption is shown; otherwise
	/// labelGreeted is cleared. It does nothing when no record is set.
	/// </summary>
	public void SetupGreetingButton()
	{
		Debug.Log("SetupGreetingButton");
		if (this.friendData != null)
		{
			string text = string.Empty;
			if (GameStateManager.UserData.Value.IsGreeting(this.friendData.UserData.id))
			{
				if (this.stype1 == FD_FriendView.SHORTCUT_TYPE.GREETING || this.stype1 == FD_FriendView.SHORTCUT_TYPE.GREETING_SKIP)
				{
					Debug.Log("button");
					if (this.button != null)
					{
						UnityEngine.Object.Destroy(this.button.gameObject);
						this.button = null;
					}
				}
				if (this.stype2 == FD_FriendView.SHORTCUT_TYPE.GREETING || this.stype2 == FD_FriendView.SHORTCUT_TYPE.GREETING_SKIP)
				{
					Debug.Log("button2");
					if (this.button2 != null)
					{
						UnityEngine.Object.Destroy(this.button2.gameObject);
						this.button2 = null;
					}
				}
				text = TextDataManager.Change("C_FRIEND_LABEL_GREETED");
			}
			this.labelGreeted.Text = text;
		}
	}
}
