/*
 * Runs the greeting dialog for one user. OpendWindow records the target, adds a screen mask, fills
 * the choice list and stores the callback. OK sends the selected greeting id through
 * FD_FriendDataManager, and the reply opens a dialog whose close path refreshes the friend count
 * and closes the window. isPushButton blocks repeat presses until a request fails or the window
 * closes. CloseWindow reports result: 1 for a sent greeting, -1 if already sent, 0 otherwise.
 */
using System;
using UnityEngine;

public class FD_GreetingView : MonoBehaviour
{
	public delegate void Callback(int _result);

	private int userID;

	private int greetingID;

	public Choice greetingChoice;

	public GameObject prefabScreenMask;

	private GameObject objectScreenMask;

	public ScrollList list;

	private int result;

	private FD_GreetingView.Callback callback;

	private bool isPushButton;

	private Tutorial2Scene objectT2scene;

	private void Awake()
	{
		if (this.list != null)
		{
			// The list starts hidden.
			GameStateManager.DeactivateChildren(this.list.gameObject, false);
			this.list.gameObject.SetActiveRecursively(false);
		}
	}

	private void Start()
	{
		if (this.greetingChoice.list == null)
		{
			// When the choice has no list assigned, the list is found by its object name.
			ScrollList list = GameObject.Find("List_Greeting").GetComponent(typeof(ScrollList)) as ScrollList;
			this.greetingChoice.list = list;
		}
	}

	private void Update()
	{
	}

	public void SetCallback(FD_GreetingView.Callback _callback)
	{
		this.callback = _callback;
	}

	public void OpendWindow(int _userid, FD_GreetingView.Callback _callback)
	{
		this.userID = _userid;
		this.result = 0;
		this.objectScreenMask = (UnityEngine.Object.Instantiate(this.prefabScreenMask) as GameObject);
		this.objectScreenMask.transform.parent = base.transform;
		this.objectScreenMask.transform.position = base.transform.position;
		this.greetingChoice.SetupList();
		this.SetupWindow();
		this.SetCallback(_callback);
	}

	public void CloseWindow()
	{
		UnityEngine.Object.Destroy(this.objectScreenMask);
		if (this.callback != null)
		{
			this.callback(this.result);
		}
	}

	private void SetupWindow()
	{
	}

	public void OnClickChoice()
	{
		Debug.Log("OnClickChoice");
	}

	public void OnChoiceGreeting()
	{
		this.greetingID = (int)this.greetingChoice.list.SelectedItem.Data;
	}

	public void ClickButton_OK()
	{
		// Presses are ignored while a modal dialog is up or a request is pending. The choice
		// control is disabled during the request and re-enabled in CallBackGreeting.
		if (DialogManager.Instance.IsModal)
		{
			return;
		}
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		UIButton component = this.greetingChoice.GetComponent<UIButton>();
		component.controlIsEnabled = false;
		FD_FriendDataManager fD_FriendDataManager = FD_FriendDataManager.GetInstance();
		this.greetingID = (int)this.greetingChoice.list.SelectedItem.Data;
		if (fD_FriendDataManager != null)
		{
			fD_FriendDataManager.Greeting(this.userID, this.greetingID, new FD_FriendDataManager.CallbackGreeting(this.CallBackGreeting));
		}
		else
		{
			// Without a data manager no request is sent, so the lock and the control are released
			// at once.
			this.isPushButton = false;
			component.controlIsEnabled = true;
		}
	}

	public void ClickButton_Cancel()
	{
		if (DialogManager.Instance.IsModal)
		{
			return;
		}
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		this.CloseWindow();
	}

	private void CallBackGreeting(FD_FriendDataManager.RESULT _result, int _old_point, int _new_point)
	{
		// Success and already-sent both open a dialog and keep isPushButton set until
		// CallBackDialog. Any other result only releases the lock, so OK can be pressed again.
		if (_result == FD_FriendDataManager.RESULT.SUCCESS)
		{
			DialogManager instance = DialogManager.Instance;
			string label_key = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_COMPLETE_GREETING2"), _old_point, _new_point);
			float scene_speed_time = 1f;
			instance.CallAppliDialog(label_key, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallBackDialog), scene_speed_time, -1);
			this.result = 1;
		}
		else if (_result == FD_FriendDataManager.RESULT.ALREADY_SEND)
		{
			DialogManager instance2 = DialogManager.Instance;
			instance2.CallAppliDialog(TextDataManager.Change("C_FRIEND_WARNNING_ALREADY_GREETING"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallBackDialog), 0f, -1);
			this.result = -1;
			// Records the greeting locally, in the same user data that IsGreeting reads.
			GameStateManager.UserData.Value.SetGreeting(this.userID);
		}
		else
		{
			this.isPushButton = false;
		}
		UIButton component = this.greetingChoice.GetComponent<UIButton>();
		component.controlIsEnabled = true;
	}

	private void CallBackDialog(Dialog dialog, int _result)
	{
		// If a tutorial clear sequence starts, closing waits for CallbackTutorial2, which then
		// calls this method again.
		if (this.StartT2MissionClear())
		{
			return;
		}
		FriendScene friendScene = FindObjectOfType(typeof(FriendScene)) as FriendScene;
		if (friendScene != null)
		{
			friendScene.SetupMyFriendCount();
		}
		this.isPushButton = false;
		this.CloseWindow();
	}

	private bool StartT2MissionClear()
	{
		bool result = false;
		UserData userData = GameStateManager.UserData.Value;
		// Step 8 is checked only while tutorial2.progress is 1. The prefab is instantiated, then
		// its scene is found by type.
		if (userData != null && userData.tutorial2.progress == 1)
		{
			int num = 8;
			if (userData.tutorial2.IsClear(num))
			{
				UnityEngine.Object original = Resources.Load(Tutorial2Scene.PREFAB_PATH);
				UnityEngine.Object.Instantiate(original);
				this.objectT2scene = (FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene);
				if (this.objectT2scene != null)
				{
					this.objectT2scene.StartClearAction(num, new Tutorial2Scene.Callback(this.CallbackTutorial2));
					result = true;
				}
			}
		}
		return result;
	}

	private void CallbackTutorial2(int _result)
	{
		if (this.objectT2scene != null)
		{
			// Destroys the tutorial object and unloads unused assets before finishing the dialog
			// close path.
			UnityEngine.Object.Destroy(this.objectT2scene.gameObject);
			this.objectT2scene = null;
			Resources.UnloadUnusedAssets();
		}
		this.CallBackDialog(null, 0);
	}
}
