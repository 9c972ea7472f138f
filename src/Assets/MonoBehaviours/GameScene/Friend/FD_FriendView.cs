/*
 * Shows a friend row: name, level, a win/lose/draw record, last-login text and emblem from a
 * friend record. When a callback is supplied it also adds buttons and an invitation marker chosen
 * by the friend state. The buttons call OnClickButton or OnClickButton2 by name, and these report
 * the stored index, record and shortcut type. SHORTCUT_TYPE is also the action code that
 * FD_FriendPanel and FD_FriendListGenerator pass through their callbacks. OnDestroy clears the
 * label and emblem materials.
 */
using System;
using UnityEngine;

public class FD_FriendView : MonoBehaviour
{
	/// <summary>
	/// Actions a row button can request. NONE is the default value of the stype fields until a
	/// button sets them.
	/// </summary>
	public enum SHORTCUT_TYPE
	{
		NONE,
		GREETING,
		FRIEND_CANCEL,
		INVITING,
		INVITING_CANCEL,
		INVITED_ACCEPT,
		INVITED_CANCEL,
		VISIT,
		GREETING_SKIP
	}

	public delegate void Callback(int _index, FriendData _data, FD_FriendView.SHORTCUT_TYPE stype);

	private int index;

	private FriendData friendData;

	public Label nameView;

	public Label recordView;

	public Label levelView;

	public Label timeView;

	public GameObject emblemView;

	public LabelButton buttonBlue;

	public LabelButton buttonRed;

	public GameObject invitingLavel;

	public GameObject invitedLavel;

	private FD_FriendView.Callback callback;

	private FD_FriendView.SHORTCUT_TYPE stype1;

	private FD_FriendView.SHORTCUT_TYPE stype2;

	/// <summary>
	/// Cap applied to each displayed record count.
	/// </summary>
	private readonly int MAX_VALUE = 999;

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnDestroy()
	{
		if (this.emblemView != null && this.emblemView.renderer != null && this.emblemView.renderer.material != null)
		{
			if (this.emblemView.renderer.material.mainTexture != null)
			{
				this.emblemView.renderer.material.mainTexture = null;
			}
			this.emblemView.renderer.material = null;
		}
		this.labelDelete(this.nameView);
		this.labelDelete(this.recordView);
		this.labelDelete(this.levelView);
		this.labelDelete(this.timeView);
	}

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

	public void SetUserData(int _index, FriendData _data, FD_FriendView.Callback _callback)
	{
		this.index = _index;
		this.friendData = _data;
		if (this.friendData != null)
		{
			UserData userData = this.friendData.UserData;
			if (userData != null)
			{
				this.nameView.Text = userData.club_name;
				this.levelView.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_LEVEL"), userData.level);
				int num = 0;
				int num2 = 0;
				int num3 = 0;
				int num4 = 0;
				// Wins, losses and draws are summed over every league entry in MacthState, then
				// each is capped separately. For example, 1200 wins, 5 losses and 0 draws displays
				// as 999, 5, 0.
				if (this.friendData.MacthState != null)
				{
					LeagueMatchState[] array = new System.Collections.Generic.List<LeagueMatchState>(this.friendData.MacthState.Values).ToArray();
					for (int i = 0; i < array.Length; i++)
					{
						num2 += array[i].win_cnt;
						num3 += array[i].lose_cnt;
						num4 += array[i].draw_cnt;
					}
				}
				if (num2 > this.MAX_VALUE)
				{
					num2 = this.MAX_VALUE;
				}
				if (num3 > this.MAX_VALUE)
				{
					num3 = this.MAX_VALUE;
				}
				if (num4 > this.MAX_VALUE)
				{
					num4 = this.MAX_VALUE;
				}
				num = num2 + num3 + num4;
				if (this.MAX_VALUE < num)
				{
					num = this.MAX_VALUE;
				}
				this.recordView.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_RECORD"), num2, num3, num4);
				this.timeView.Text = string.Empty;
				// LastLogin is shown as the raw string, with no parsing or time offset.
				if (this.friendData.LastLogin != null)
				{
					this.timeView.Text = this.friendData.LastLogin;
				}
				if (userData.emblem_id > 0)
				{
					EmblemData emblemData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(userData.emblem_id);
					this.emblemView.renderer.material.mainTexture = emblemData.LoadIcon();
				}
			}
		}
		this.callback = _callback;
		// With no callback the row stays display only and no buttons are created.
		if (this.callback == null)
		{
			return;
		}
		LabelButton labelButton = null;
		LabelButton labelButton2 = null;
		GameObject gameObject = null;
		string text = string.Empty;
		string text2 = string.Empty;
		// Initial state shows a blue propose button. Invited shows blue accept, red cancel and the
		// invited marker. Inviting shows a red cancel in the first slot plus the inviting marker.
		// Friends whose record has isGreeting false get a blue greeting button. Any other case
		// creates no button.
		if (this.friendData.FriendState == FriendData.STATE.STATUS_INITIAL)
		{
			labelButton = (UnityEngine.Object.Instantiate(this.buttonBlue) as LabelButton);
			text = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_PROPOSE");
			this.stype1 = FD_FriendView.SHORTCUT_TYPE.INVITING;
		}
		else if (this.friendData.FriendState == FriendData.STATE.STATUS_INVITED)
		{
			labelButton = (UnityEngine.Object.Instantiate(this.buttonBlue) as LabelButton);
			text = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_INVITED_ACCEPT");
			this.stype1 = FD_FriendView.SHORTCUT_TYPE.INVITED_ACCEPT;
			labelButton2 = (UnityEngine.Object.Instantiate(this.buttonRed) as LabelButton);
			text2 = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_INVITED_CANCEL");
			this.stype2 = FD_FriendView.SHORTCUT_TYPE.INVITED_CANCEL;
			gameObject = (UnityEngine.Object.Instantiate(this.invitedLavel) as GameObject);
		}
		else if (this.friendData.FriendState == FriendData.STATE.STATUS_INVITING)
		{
			labelButton = (UnityEngine.Object.Instantiate(this.buttonRed) as LabelButton);
			text = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_INVITING_CANCEL");
			this.stype1 = FD_FriendView.SHORTCUT_TYPE.INVITING_CANCEL;
			gameObject = (UnityEngine.Object.Instantiate(this.invitingLavel) as GameObject);
		}
		else if (this.friendData.FriendState == FriendData.STATE.STATUS_FRIEND && !this.friendData.isGreeting)
		{
			labelButton = (UnityEngine.Object.Instantiate(this.buttonBlue) as LabelButton);
			text = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_GREETING");
			this.stype1 = FD_FriendView.SHORTCUT_TYPE.GREETING;
		}
		if (labelButton != null)
		{
			Transform parent = base.transform;
			labelButton.transform.parent = parent;
			// The first button sits at local x 79. The second is offset by its own width plus a
			// 20-unit gap, so a width of 100 puts it at x 199.
			labelButton.transform.localPosition = new Vector3(79f, 0f, -1f);
			Utility.SetActiveAndLayerRecursively(labelButton.gameObject, base.gameObject);
			labelButton.Text = text;
			labelButton.scriptWithMethodToInvoke = this;
			labelButton.methodToInvoke = "OnClickButton";
		}
		if (labelButton2 != null)
		{
			Transform parent2 = base.transform;
			labelButton2.transform.parent = parent2;
			labelButton2.transform.localPosition = new Vector3(79f + labelButton2.width + 20f, 0f, -1f);
			Utility.SetActiveAndLayerRecursively(labelButton2.gameObject, base.gameObject);
			labelButton2.Text = text2;
			labelButton2.scriptWithMethodToInvoke = this;
			labelButton2.methodToInvoke = "OnClickButton2";
		}
		if (gameObject != null)
		{
			// The marker is parented to the emblem and placed in the emblem's local space.
			gameObject.transform.parent = this.emblemView.transform;
			gameObject.transform.localPosition = new Vector3(0f, 0.6f, 1f);
			Utility.SetActiveAndLayerRecursively(gameObject.gameObject, base.gameObject);
		}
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
}
