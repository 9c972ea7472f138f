/*
 * Runs a step-by-step tutorial as a state machine keyed on the user's saved tutorial state. It
 * shows dialogs, limits input to one button and places pointer icons over that button. Each
 * state's handler takes a phase: Start shows the prompt, CallBack runs after the tutorial dialog's
 * OK, and End comes through EndTutorialState once the player has acted. TutorialProc sends each
 * phase to the right handler and loops when a handler rewrites the state and asks for it to be
 * handled at once. Progress goes into UserData.tutorial and is usually saved to the server, with
 * StartTutorial called from the save callback to show the next prompt. A single instance, made on
 * demand from a Resources prefab, also animates a two-arrow substitution hint and shows one-time
 * help dialogs.
 */
using System;
using System.Collections.Generic;
using Network;
using DataBase;

/*!
 * @brief チュートリアルマネージャ
 */
public class TutorialManager : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Phase passed to each state handler. CreateClub is sent only by the create-club dialog chain,
	/// and a handler with no case for a phase does nothing for it.
	/// </summary>
	public enum Step
	{
		Start,
		CallBack,
		End,

		CreateClub	//クラブ作成へ
	}

	/// <summary>
	/// Single live manager, set in Awake; GetInstance creates one from the prefab while this is
	/// null.
	/// </summary>
	private static TutorialManager	instance = null;

	private const string	MANAGER_PREFAB = "Tutorial/TutorialManager";

	/// <summary>
	/// Added to the target button's z, so the pointer icon sits 10 units lower along z than the
	/// button.
	/// </summary>
	private readonly float	SPACE_BUTTON_TO_ICON = -10f;

	/// <summary>
	/// Refreshed from GameStateManager on each pass of the TutorialProc loop; handlers compare it
	/// to decide whether to prompt here or fall back to an earlier state.
	/// </summary>
	private GameScene	nowScene;

	/// <summary>
	/// Object the pointer icon follows in Update; ResetMask clears it.
	/// </summary>
	private UnityEngine.GameObject	objectPushButton;
	public UnityEngine.GameObject	prefabScreenMask = null;
	private UnityEngine.GameObject	objectScreenMask = null;
	public UnityEngine.GameObject	prefabPushIcon = null;
	/// <summary>
	/// Only one pointer icon exists at a time. SetIcon reuses it instead of creating another, so a
	/// different prefab passed in later is ignored while it lives.
	/// </summary>
	private UnityEngine.GameObject	objectPushIcon = null;
	public UnityEngine.GameObject	prefabHoldIcon = null;
	private UnityEngine.GameObject	objectHoldIcon = null;
	public UnityEngine.GameObject	prefabReleaseIcon = null;
	private UnityEngine.GameObject	objectReleaseIcon = null;
	public UnityEngine.GameObject	prefabMatchIcon = null;

	public ImageScreenMask	prefabImageScreen = null;
	/// <summary>
	/// Still image for the first match; set by TutorialProc_FirstMatch and cleared by
	/// CallbackImageFirstMatch.
	/// </summary>
	private ImageScreenMask	objectImageScreen = null;
	
	public ImageScreenForTutorialFinish	prefabImageScreenFinish = null;
	/// <summary>
	/// Finish image. While it is set, CallbackImageEndTutorial acts; once cleared, further calls do
	/// nothing.
	/// </summary>
	private ImageScreenForTutorialFinish	objectImageScreenFinish = null;

	// 初戦時点でのアイコン座標調整用
	private float	offsetY = 0f;
	/// <summary>
	/// Set by SetIcon for the chosen icon prefab and applied again every frame in Update.
	/// </summary>
	private float	offsetX = 0f;

	// 交代演出用
	private bool	isMemberChange;
	/// <summary>
	/// Seconds since the substitution arrows last swapped; reset to 0 at each swap.
	/// </summary>
	private float	waitMemberChange;
	/// <summary>
	/// 0 while the hold arrow is shown, 1 while the release arrow is shown.
	/// </summary>
	private int		cntMemberChange;

	/// <summary>
	/// resetButton returns this and the input button to the GUI-Standard layer and to
	/// m_fButtonPosZ.
	/// </summary>
	private UnityEngine.GameObject m_objConfirmButton = null;
	private UnityEngine.GameObject m_objInputButton = null;

	private float m_fButtonPosZ = 0f;

	/*!
	 * @brief シーン開始時に呼び出される関数
	 */
	private void Awake()
	{
        // A second manager created while one exists destroys its own GameObject, so instance keeps
        // pointing at the first.
        if (instance != null)
        {
            UnityEngine.Object.Destroy(gameObject);
            return;
        }
        instance = this;
	}

	/*!
	 * @brief
	 */
	private void Start()
	{
	}

	/*!
	 * @brief 毎フレーム呼び出される関数
	 */
	private void Update()
	{
		// Unity's bool conversion treats destroyed GameObjects as absent, so the icon stops
		// following once either object is destroyed.
		if(objectPushButton)
		{
			if(objectPushIcon)
			{
				UnityEngine.Vector3	pos = objectPushButton.transform.position;

				// Example: a button at (100, 200, 0) with the push icon's offsets (0, 55) puts the
				// icon at (100, 255, -10).
				pos.z += SPACE_BUTTON_TO_ICON;
				pos.y += offsetY;
				pos.x += offsetX;

				objectPushIcon.transform.position = pos;
			}
		}

		// Called every frame, but it only acts while a substitution hint started by
		// StartMemberChange is running.
		ProcMemberChange ();
	}

	/// <summary>
	/// Instantiating the prefab runs the new object's Awake, which assigns instance, so this same
	/// call returns the fresh manager. Callers still test for null in case none was assigned.
	/// </summary>
	public static TutorialManager GetInstance()
	{
		if (instance == null)
		{
			UnityEngine.Object	prefab = UnityEngine.Resources.Load(MANAGER_PREFAB);
			UnityEngine.Object.Instantiate(prefab);
		}
		return instance;
	}

	/*!
	 * @brief チュートリアルが指定された状態か
	 *
	 * @param _state	指定の状態
	 * @return	チュートリアルが指定の状態ならtrue、そうでなければfalse
	 */
	public bool IsTutorialState(TutorialState _state)
	{
		// With no user data loaded, this returns false for every state, including COMPLETION.
		UserData	user = GameStateManager.UserData.Value;
		if (user == null)
		{
			return false;
		}
		Debug.Log (user.tutorial.ToString() + " / " + _state.ToString());
		return (user.tutorial == _state);
	}

	/*!
	 * @copydoc IsTutorialState()
	 */
	public static bool IsTutorialStateEasy(TutorialState _state)
	{
		// May create the manager as a side effect when none exists yet.
		TutorialManager	manager = GetInstance();
		if(manager == null)
		{
			return false;
		}
		return manager.IsTutorialState(_state);
	}

	/*!
	 * @brief チュートリアルマネージャが現在実行中か調べる
	 *
	 * @return	実行中ならtrue、実行してなければfalse
	 * @details	Managerが存在していて、かつ、実行中状態なら
	 */
	public static bool IsExec()
	{
		TutorialManager	manager = GetInstance();
		if(manager == null)
		{
			return false;
		}
		// True for every state except COMPLETION. It is also true when no user data is loaded,
		// because IsTutorialState then returns false.
		return !manager.IsTutorialState(TutorialState.COMPLETION);
	}

	/*!
	 * @brief ユーザーデータの保存
	 *
	 * @param _user		保存するユーザーデータ
	 * @param _callback	コールバック
	 */
	private void SaveUserData(UserData _user, Network.Message.Callback _callback, Network.Message.CallbackErrorDialog _callbackErrorDialog)
	{
		// Sends the save request: _callback receives the reply, and _callbackErrorDialog is given
		// any error along with its type and status.
		new MessageSaveUser(_callback, _user, _callbackErrorDialog).Send();
	}

	/*!
	 * @brief 通信エラー時にデフォルトでコールバックを返す、ユーザーデータの保存
	 *
	 * @param _user		保存するユーザーデータ
	 * @param _callback	コールバック
	 */
	private void SaveUserData(UserData _user, Network.Message.Callback _callback)
	{
		// On a connection error, the message is marked successful and passed to _callback, so the
		// tutorial advances as if the save had worked. For other errors this returns false and
		// _callback is not called from here.
		SaveUserData(_user, _callback, (message, error, status) => {
			if (error == ErrorType.Connect && _callback != null) {
				message.IsSuccess = true;
				_callback(message);
				return true;
			}
			return false;
		});
	}

	/*!
	 * @brief 通信エラー時に指定ステップに戻し、コールバックを返す、ユーザーデータの保存
	 *
	 * @param _user				保存するユーザーデータ
	 * @param _callback			コールバック
	 * @param _errorStep		通信エラー時に戻すステップ
	 * @param _callStart		通信エラー時にチュートリアルを展開を呼びなおしするか
	 */
	private void SaveUserDataWithErrorStep(UserData _user, Network.Message.Callback _callback, TutorialState _errorStep, bool _callStart)
	{
		// On a connection error, the local state rolls back to _errorStep and, if _callStart is
		// set, the tutorial restarts from that state; _callback is not called. For other errors
		// this returns false.
		SaveUserData(_user, _callback, (message, error, status) => {
			if (error == ErrorType.Connect) {
				_user.tutorial = _errorStep;
				if (_callStart) {
					StartTutorial();
				}
				return true;
			}
			return false;
		});
	}

	/*!
	 * @brief ダイアログ
	 *
	 * @param _str		表示文字列 
	 */
	private void TutorialDialog(string _str)
	{
		// The OK on every dialog opened here goes to CallBackDialogTutorial, which is how most
		// states get from Start to CallBack.
		DialogManager	dialogManager = DialogManager.Instance;
		dialogManager.CallAppliDialog(_str, SystemDialog.AppearanceType.Tutorial, SystemDialog.ButtonType.Ok, CallBackDialogTutorial);
	}

	/*!
	 * @brief マスク処理
	 *
	 * @param _objectName		ボタンのオブジェクト名 
	 * @param _icon		アイコン表示を行うか
	 */
	public bool MaskScreen(string _objectName, bool _icon)
	{
		// StartUiLimit looks the button up by name and returns it. ret is never changed, so this
		// returns false in every case.
		bool	ret = false;
		objectPushButton = DialogManager.Instance.StartUiLimit(_objectName);
		if (_icon) {
			// If the lookup gave null, SetIcon does nothing and no icon appears.
			SetPushIcon(objectPushButton, false);
		}
		return ret;
	}

	/*!
	 * @brief マスク処理
	 *
	 * @param _object		ボタンのオブジェクト 
	 * @param _icon		アイコン表示を行うか
	 */
	public bool MaskScreen(UnityEngine.GameObject _object, bool _icon)
	{
		// A null object is ignored: no UI limit, no icon, and the followed object stays as it was.
		bool	ret = false;
		if (_object != null)
		{
			DialogManager.Instance.StartUiLimit(_object);
			objectPushButton = _object;
			if (_icon) {
				SetPushIcon (_object);
			}
		}
		return ret;
	}

	/*!
	 * @brief マスク処理
	 *
	 * @param _objectName		ボタンのオブジェクト名 
	 * @param _icon		アイコン表示を行うか
	 */
	public static bool MaskScreenIfExec(string _objectName, bool _icon)
	{
		// Does nothing and returns false once the tutorial is complete.
		if (IsExec())
		{
			var	tutorialManager = GetInstance();
			return tutorialManager.MaskScreen(_objectName, _icon);
		}
		return false;
	}

	/// <summary>
	/// Undoes MaskScreen: ends the UI limit, stops icon following and destroys the pointer icon, so
	/// the next SetIcon creates a fresh one.
	/// </summary>
	public void ResetMask()
	{
		DialogManager.Instance.EndUiLimit();
		objectPushButton = null;
		if(objectPushIcon)
		{
			UnityEngine.Object.Destroy(objectPushIcon);
			objectPushIcon = null;
		}
	}

	public static void ResetMaskIfExec()
	{
		if (IsExec())
		{
			var	tutorialManager = GetInstance();
			tutorialManager.ResetMask();
		}
	}

	/*!
	 * @brief 画面移動可能範囲の変更
	 *
	 * @param _pos		座標
	 * @param _width	幅
	 * @param _height	高さ
	 */
	public void ScreenLimit(UnityEngine.Vector3 _pos, float _width, float _height)
	{
		// The screen mask is instantiated once; later calls only move and resize it.
		if (objectScreenMask == null) {
			objectScreenMask = UnityEngine.GameObject.Instantiate(prefabScreenMask) as UnityEngine.GameObject;
		}
		// Only x and y follow _pos; the mask keeps its own z.
		objectScreenMask.transform.position = new UnityEngine.Vector3(_pos.x, _pos.y, objectScreenMask.transform.position.z);
		// The mask's UIButton size defines the movable area. Without that component, only the
		// position changes.
		UIButton	slider = objectScreenMask.GetComponent(typeof(UIButton)) as UIButton;
		if (slider != null) {
			slider.width = _width;
			slider.height = _height;
		}
	}

	/*!
	 * @brief 画面移動可能範囲設定のリセット
	 */
	public void ResetScreenLimit()
	{
		// Destroying the mask lets the next ScreenLimit call instantiate a new one.
		if (objectScreenMask) {
			UnityEngine.Object.Destroy(objectScreenMask);
			objectScreenMask = null;
		}
	}

	/*!
	 * @brief アイコンの表示
	 *
	 * @param _icon	アイコン名
	 * @param _obj	位置させる対象のObject
	 */
	public void SetIcon(UnityEngine.GameObject _icon, UnityEngine.GameObject _obj, bool _isStandardLayer = false)
	{
		// A null target, for example when GameObject.Find fails in the string overload, leaves
		// everything unchanged.
		if(_obj != null)
		{
			objectPushButton = _obj;
			offsetY = 0f;
			offsetX = 0f;
			float	x = 0f;
			float	y = 0f;

			// The icon is instantiated from _icon only when none exists. An existing icon is moved
			// even if it came from a different prefab.
			if(!objectPushIcon){
				objectPushIcon = UnityEngine.Object.Instantiate(_icon) as UnityEngine.GameObject;
			}
			// Offsets per prefab: push icon (0, 55), match icon (-2, 7), and (0, 0) for any other
			// prefab.
			if(_icon == prefabPushIcon){
				x = 0f;
				y = 55f;
			} else if (_icon == prefabMatchIcon) {
				x = -2f;
				y = 7f;
			}
			offsetX = x;
			offsetY = y;

			UnityEngine.Vector3	pos = objectPushButton.gameObject.transform.position;
			pos.z += SPACE_BUTTON_TO_ICON;
			pos.x += offsetX;
			pos.y += offsetY;
			objectPushIcon.transform.position = pos;
			// Layer 8 is set on the icon object itself, not on its children.
			if (_isStandardLayer) {
				objectPushIcon.layer = 8;
			}
		}
	}

	/*!
	 * @brief アイコンの表示
	 *
	 * @param _icon	アイコン名
	 * @param _obj	位置させる対象の名前
	 */
	public void SetIcon(UnityEngine.GameObject _icon, string _objName, bool _isStandardLayer = false)
	{
		// GameObject.Find returns null for a missing or inactive object, and SetIcon ignores null.
		SetIcon(_icon, UnityEngine.GameObject.Find(_objName), _isStandardLayer);
	}

	/*!
	 * @brief 交代演出開始
	 *
	 * @param _hold	交代する選手(ベンチの選手)
	 * @param _release	交代させられる選手(フィールド内)
	 */
	private bool StartMemberChange(UnityEngine.GameObject _hold, UnityEngine.GameObject _release)
	{
		// Arrow placement: 60 right of and 80 above each player, at z 490 for the release arrow
		// and 480 for the hold arrow.
		const float x = 60f;
		const float y = 80f;
		const float z = 490f;

		// Ignored while a hint is already running or when either player is missing. Returns true
		// only when a new hint starts.
		if (!this.isMemberChange) {
			if (_hold && _release) {
				this.isMemberChange = true;

				// 矢印表示
				this.objectReleaseIcon = UnityEngine.Object.Instantiate (prefabReleaseIcon) as UnityEngine.GameObject;
				UnityEngine.Vector3 pos = _release.transform.position;
				this.objectReleaseIcon.transform.position = new UnityEngine.Vector3 (pos.x + x, pos.y + y, z);
				this.objectHoldIcon = UnityEngine.Object.Instantiate (prefabHoldIcon) as UnityEngine.GameObject;
				pos = _hold.gameObject.transform.position;
				this.objectHoldIcon.transform.position = new UnityEngine.Vector3 (pos.x + x, pos.y + y, z - 10);
				// The hold arrow is shown first and the release arrow hidden; ProcMemberChange
				// then swaps them.
				GameStateManager.DeactivateChildren (this.objectHoldIcon, true);
				GameStateManager.DeactivateChildren (this.objectReleaseIcon, false);
				this.objectHoldIcon.SetActiveRecursively (true);
				this.objectReleaseIcon.SetActiveRecursively (false);

				// Resetting the timer and phase here makes the first swap happen 2 seconds after
				// the start.
				this.waitMemberChange = 0;
				this.cntMemberChange = 0;

				return true;
			}
		}
		return false;
	}

	/*!
	 * @brief プッシュボタンマークの表示
	 *
	 * @param _objName	配置したいボタンオブジェクト名
	 */
	public void SetPushIcon(string _objName, bool _isStandardLayer = false)
	{
		SetIcon(prefabPushIcon, _objName, _isStandardLayer);
	}

	/*!
	 * @brief プッシュボタンマークの表示
	 *
	 * @param _obj	配置したいボタンオブジェクト
	 */
	public void SetPushIcon(UnityEngine.GameObject _obj, bool _isStandardLayer = false)
	{
		SetIcon(prefabPushIcon, _obj, _isStandardLayer);
	}

	/*!
	 * @brief マッチマークの表示
	 *
	 * @param _objName	配置したいボタンオブジェクト名
	 */
	public void SetMatchIcon(string _objName, bool _isStandardLayer = false)
	{
		SetIcon(prefabMatchIcon, _objName, _isStandardLayer);
	}

	/*!
	 * @brief 交代演出終了
	 */
	private void EndMemberChange()
	{
		// Clears the flag first so ProcMemberChange stops touching the arrows, then destroys
		// whichever arrows exist.
		this.isMemberChange = false;
		if (this.objectHoldIcon != null) {
			UnityEngine.Object.Destroy (this.objectHoldIcon.gameObject);
			this.objectHoldIcon = null;
		}
		if (this.objectReleaseIcon != null) {
			UnityEngine.Object.Destroy (this.objectReleaseIcon.gameObject);
			this.objectReleaseIcon = null;
		}
	}

	/*!
	 * @brief 交代処理
	 */
	private void ProcMemberChange()
	{
		// Example: after 2 seconds cntMemberChange becomes 1 and the release arrow shows; after 4
		// seconds it wraps to 0 and the hold arrow shows again.
		if (isMemberChange) {
			// If either arrow has been destroyed, the timer stops advancing, though isMemberChange
			// stays set.
			if (this.objectHoldIcon && this.objectReleaseIcon) {
				waitMemberChange += UnityEngine.Time.deltaTime;
				if (waitMemberChange >= 2f) {
						// The timer restarts at 0 instead of carrying over the excess, so each
						// phase lasts at least 2 seconds.
						waitMemberChange = 0f;
						cntMemberChange = (cntMemberChange + 1) % 2;
						if (cntMemberChange == 0) {
							GameStateManager.DeactivateChildren (objectHoldIcon, true);
							GameStateManager.DeactivateChildren (objectReleaseIcon, false);
							objectHoldIcon.SetActiveRecursively (true);
							objectReleaseIcon.SetActiveRecursively (false);
						} else {
							GameStateManager.DeactivateChildren (objectHoldIcon, false);
							GameStateManager.DeactivateChildren (objectReleaseIcon, true);
							objectHoldIcon.SetActiveRecursively (false);
							objectReleaseIcon.SetActiveRecursively (true);
						}
				}
			}
		}
	}

	/*!
	 * @brief チュートリアル開始
	 */
	public void StartTutorial()
	{
		// Runs the Start phase of whatever state the user data holds now; handlers call it after a
		// save to show the next prompt.
		UserData	user = GameStateManager.UserData.Value;
		if (user == null)
		{
			return;
		}
		if (user.tutorial == TutorialState.COMPLETION)
		{
			return;
		}
		TutorialProc(user.tutorial, Step.Start);
	}

	/*!
	 * @copydoc StartTutorial()
	 */
	public static void StartTutorialEasy()
	{
		var	manager = GetInstance();
		if (manager != null)
		{
			manager.StartTutorial();
		}
	}

	/*!
	 * @brief チュートリアル終了
	 *
	 * @param _state	終了するチュートリアル 
	 */
	public void EndTutorialState(TutorialState _state)
	{
		// The state to end comes from the caller, not from the user data, so some End cases check
		// the current state again before acting.
		UserData	user = GameStateManager.UserData.Value;
		if (user == null)
		{
			return;
		}
		if (user.tutorial == TutorialState.COMPLETION)
		{
			return;
		}
		TutorialProc(_state, Step.End);
	}

	/*!
	 * @brief チュートリアル終了
	 *
	 * @param _state	終了するチュートリアル 
	 */
	public static void EndTutorialStateEasy(TutorialState _state)
	{
		var	manager = GetInstance();
		if (manager != null)
		{
			manager.EndTutorialState(_state);
		}
	}

	/*!
	 * @brief ダイアログのコールバック関数(チュートリアル用)
	 *
	 * @param _dialog	ダイアログのポインタ 
	 * @param _result	0:Canceled	1:Yes 2:NO
	 */

	private void CallBackDialogTutorial(Dialog _dialog, int _result)
	{
		// The dialog result is not read. The current state gets Step.CallBack, which may differ
		// from the state that opened the dialog.
		UserData	user = GameStateManager.UserData.Value;
		if (user == null)
		{
			return;
		}
		TutorialProc(user.tutorial, Step.CallBack);
	}

	/*!
	 * @brief チュートリアル処理
	 *
	 * @param _state	現在のチュートリアル進捗状況 
	 * @param _step		チュートリアルの処理ステップ
	 * 
	 * チュートリアルの処理の状況を表す
	 */
	public void TutorialProc(TutorialState _state, Step _step)
	{
		// The user data is read once; from the second pass on, the state comes from it.
		UserData	user = GameStateManager.UserData.Value;
		bool	proced = true;
		bool	first = true;
		// A handler returns true after rewriting _user.tutorial without saving, and the next pass
		// handles the new state with the same step. Example: Start in TOP_PUSH_ICON_GACHAPON while
		// in the gacha scene sets GACHAPON_PUSH_BUTTON_PREMIUM, so the next pass shows the
		// premium-button dialog.
		while (proced)
		{
			proced = false;

			if (first)
			{
				first = false;
			}
			else
			{
				_state = user.tutorial;
			}

			nowScene = GameStateManager.Scene;
			Debug.Log("TutorialProc: " + _state.ToString() + " - " + _step.ToString());
			switch (_state)
			{
			// Nothing happens for a finished tutorial, and the loop ends.
			case TutorialState.COMPLETION:										break;
			case TutorialState.START:						if (TutorialProc_START(_step, user))							{ proced = true; } break;
			case TutorialState.TOP_PUSH_ICON_GACHAPON:		if (TutorialProc_TOP_PUSH_ICON_GACHAPON(_step, user))			{ proced = true; } break;
			case TutorialState.GACHAPON_PUSH_BUTTON_PREMIUM:if (TutorialProc_GACHAPON_PUSH_BUTTON_PREMIUM(_step, user))	{ proced = true; } break;
			case TutorialState.GACHAPON_PUSH_BUTTON_PLAY:	if (TutorialProc_GACHAPON_PUSH_BUTTON_PLAY(_step, user))		{ proced = true; } break;
			case TutorialState.GACHAPON_PLAY_RESULT:		if (TutorialProc_GACHAPON_PLAY_RESULT(_step, user))				{ proced = true; } break;
			case TutorialState.TOP_PUSH_ICON_TRAINING:		if (TutorialProc_TOP_PUSH_ICON_TRAINING(_step, user))			{ proced = true; } break;
			case TutorialState.TRAINING_PUSH_BUTTON_TRAINING1:
			case TutorialState.TRAINING_PUSH_BUTTON_TRAINING2:
			case TutorialState.TRAINING_PUSH_BUTTON_TRAINING3:
			// All four training sub-states share one handler, which branches on _user.tutorial.
			case TutorialState.TRAINING_PUSH_BUTTON_TRAINING_WAIT:if (TutorialProc_TRAINING_PUSH_BUTTON_TRAINING(_step, user, _state))	{ proced = true; } break;
			case TutorialState.TRAINING_PUSH_BUTTON_MATCH:	if (TutorialProc_TRAINING_PUSH_BUTTON_MATCH(_step, user))		{ proced = true; } break;
			case TutorialState.TRAINING_STARTING_MEMBER_CHANGE:if (TutorialProc_TRAINING_STARTING_MEMBER_CHANGE(_step, user))	{ proced = true; } break;
			case TutorialState.TRAINING_MATCH_PUSH_BUTTON_START:if (TutorialProc_TRAINING_MATCH_PUSH_BUTTON_START(_step, user))	{ proced = true; } break;
			case TutorialState.TRAINING_FINISH:				if (TutorialProc_TRAINING_FINISH(_step, user))					{ proced = true; } break;
			case TutorialState.TOP_PUSH_ICON_BARCODE:		if (TutorialProc_TOP_PUSH_ICON_BARCODE(_step, user))				{ proced = true; } break;
			case TutorialState.BARCODE_PUSH_BUTTON_READ:	if (TutorialProc_BARCODE_PUSH_BUTTON_READ(_step, user))			{ proced = true; } break;
			case TutorialState.BARCODE_NEW_FOOTBALLER_EFFECT:if (TutorialProc_BARCODE_NEW_FOOTBALLER_EFFECT(_step, user))		{ proced = true; } break;
			case TutorialState.BARCODE_NEW_FOOTBALLER_INPUT: if (TutorialProc_BARCODE_NEW_FOOTBALLER_INPUT(_step, user))		{ proced = true; } break;
			case TutorialState.BARCODE_EXIST_FOOTBALLER_EFFECT:if (TutorialProc_BARCODE_EXIST_FOOTBALLER_EFFECT(_step, user))	{ proced = true; } break;
			case TutorialState.BARCODE_FINISH:				if (TutorialProc_BARCODE_FINISH(_step, user))			{ proced = true; } break;
			case TutorialState.CREATECLUB:					if (TutorialProc_NEXT_CREATECLUB(_step, user))			{ proced = true; } break;
			case TutorialState.TUTORIAL_FINISH:
				Debug.Log("TutorialState.TUTORIAL_FINISH");
				if (TutorialProc_TUTORIAL_FINISH(_step, user))		{ proced = true; } break;
			// Any state without a case throws.
			default: throw new System.Exception("wrong tutorial state=" + _state);
			}
		}
	}

	/*!
	 * @brief チュートリアル開始
	 *
	 * @param _step		チュートリアルの処理ステップ
	 * @param _user		ユーザデータ
	 * @return	再帰呼び出しするか
	 */
	private bool TutorialProc_START(Step _step, UserData _user)
	{
		bool	ret = false;
		switch (_step)
		{
		case Step.Start:
			// The OK on this dialog leads to the CallBack case below.
			TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_START_TUTORIAL"));
			break;

		case Step.CallBack:
			// Moves to the gacha menu step and shows it only once the save callback reports
			// success, which includes a connection error treated as success.
			_user.tutorial = TutorialState.TOP_PUSH_ICON_GACHAPON;
			SaveUserData(_user, (message) => {
				if (message.IsSuccess) {
					StartTutorial();
					return true;
				}
				return false;
			});
			break;
		case Step.End:
			break;
		}
		return ret;
	}

	/*!
	 * @brief トップメニューのガチャを強調表示
	 *
	 * @param _step		チュートリアルの処理ステップ
	 * @param _user		ユーザデータ
	 * @return	再帰呼び出しするか
	 */
	private bool TutorialProc_TOP_PUSH_ICON_GACHAPON(Step _step, UserData _user)
	{
		bool	ret = false;
		switch (_step)
		{
		case Step.Start:
			// Example: with 50 points and an INIT_BFB_POINT constant of 100, the gacha part is
			// skipped and training is handled next in the same TutorialProc loop.
			int	money = GameStateManager.UserData.Value.Money;
			int	LimitForest = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("INIT_BFB_POINT").intValue;
			if (money < LimitForest)
			{
				// 所持ポイントが少ないので、スキップ
				_user.tutorial = TutorialState.TOP_PUSH_ICON_TRAINING;
				ret = true;
			}
			// ガチャからスタートするときはスキップ
			else if (nowScene == GameScene.Gachapon)
			{
				_user.tutorial = TutorialState.GACHAPON_PUSH_BUTTON_PREMIUM;
				ret = true;
			}
			else
			{
				TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_SELECTMENU_GACHA"));
			}
			break;
		case Step.CallBack:
			// Limits input to the gacha menu item and points the push icon at it.
			MaskScreen("TopMenuListItemGacha", true);
			break;
		case Step.End:
			break;
		}
		return ret;
	}

	/*!
	 * @brief ガチャプレミアム処理
	 *
	 * @param _step		チュートリアルの処理ステップ
	 * @param _user		ユーザデータ
	 * @return	再帰呼び出しするか
	 */
	private bool TutorialProc_GACHAPON_PUSH_BUTTON_PREMIUM(Step _step, UserData _user)
	{
		bool	ret = false;
		switch (_step)
		{
		case Step.Start:
			// Outside the gacha scene, the state falls back to the menu step, which is handled
			// next in the same loop.
			if (nowScene == GameScene.Gachapon)
			{
				TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_PUSHBUTTON_PREMIUMGACHA"));
			}
			else
			{
				_user.tutorial = TutorialState.TOP_PUSH_ICON_GACHAPON;
				ret = true;
			}
			break;
		case Step.CallBack:
			MaskScreen(GachaScene.getButtonNameForTutorial(), true);
			break;
		case Step.End:
			// The mask is cleared before moving on; the new state is set locally and not saved.
			ResetMask();
			_user.tutorial = TutorialState.GACHAPON_PUSH_BUTTON_PLAY;
			StartTutorial();
			break;
		}
		return ret;
	}

	/*!
	 * @brief ガチャ再セーブ処理
	 *
	 * @param _step		チュートリアルの処理ステップ
	 * @param _user		ユーザデータ
	 * @return	再帰呼び出しするか
	 */
	private bool TutorialProc_GACHAPON_PUSH_BUTTON_PLAY(Step _step, UserData _user)
	{
		bool	ret = false;
		switch (_step)
		{
		case Step.Start:
			if (nowScene == GameScene.Gachapon)
			{
				TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_PUSHBUTTON_GACHA"));
			}
			else
			{
				_user.tutorial = TutorialState.TOP_PUSH_ICON_GACHAPON;
				ret = true;
			}
			break;
		case Step.CallBack:
			MaskScreen(GachaScene.getButtonNameForTutorial(), true);
			break;
		case Step.End:
			// The saved state is already TOP_PUSH_ICON_TRAINING, so a later session resumes at
			// training. After a successful save, the local state becomes GACHAPON_PLAY_RESULT for
			// the result dialog.
			_user.tutorial = TutorialState.TOP_PUSH_ICON_TRAINING;
			SaveUserData(_user, (message) =>
			{
				if (message.IsSuccess)
				{
					_user.tutorial = TutorialState.GACHAPON_PLAY_RESULT;
					return true;
				}
				return false;
			});
            break;
        }
        return ret;
    }

	/*!
	 * @brief ガチャ結果出力
	 *
	 * @param _step		チュートリアルの処理ステップ
	 * @param _user		ユーザデータ
	 * @return	再帰呼び出しするか
	 */
	private bool TutorialProc_GACHAPON_PLAY_RESULT(Step _step, UserData _user)
	{
		bool	ret = false;
		switch (_step)
		{
		case Step.Start:
			// Nothing is shown on Start; the result dialog comes from the End case.
			break;

		case Step.CallBack:
			_user.tutorial = TutorialState.TOP_PUSH_ICON_TRAINING;
			SaveUserData(_user, (message) => {
				if (message.IsSuccess) {
					StartTutorial();
					return true;
				}
				return false;
			});
			break;
		case Step.End:
			// The dialog appears only if the save in GACHAPON_PUSH_BUTTON_PLAY has already set the
			// local state to GACHAPON_PLAY_RESULT. Its OK then runs the CallBack case, which saves
			// TOP_PUSH_ICON_TRAINING and restarts.
			if (_user.tutorial == TutorialState.GACHAPON_PLAY_RESULT)
			{
				TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_END_GACHA"));
			}
			break;
        }
        return ret;
    }

	/*!
	 * @brief トップメニューの練習を強調表示
	 *
	 * @param _step		チュートリアルの処理ステップ
	 * @param _user		ユーザデータ
	 * @return	再帰呼び出しするか
	 */
	private bool TutorialProc_TOP_PUSH_ICON_TRAINING(Step _step, UserData _user)
	{
		bool	ret = false;
		switch (_step)
		{
		case Step.Start:
			// 練習からスタートするときはスキップ
			if (nowScene == GameScene.Training)
			{
				_user.tutorial = TutorialState.TRAINING_PUSH_BUTTON_TRAINING1;
				SaveUserData(_user, (message) => {
					if (message.IsSuccess) {
						StartTutorial();
						return true;
					}
					return false;
				});
			}
			else
			{
				TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_SELECTMENU_TRAINING"));
			}
			break;

		case Step.CallBack:
			MaskScreen("TopMenuListItemTraining", true);
			break;
		case Step.End:
			break;
		}
		return ret;
	}

	/*!
	 * @brief 練習進行を指示する処理
	 *
	 * @param _step		チュートリアルの処理ステップ
	 * @param _user		ユーザデータ
	 * @return	再帰呼び出しするか
	 */
	private bool TutorialProc_TRAINING_PUSH_BUTTON_TRAINING(Step _step, UserData _user, TutorialState _state)
	{
		bool	ret = false;
		switch (_step)
		{
		case Step.Start:
			// 練習からスタートするときはスキップ
			if (nowScene == GameScene.Training)
			{
				// These lookups run before any branch. The dictionary indexer throws if the
				// training id has no team-state entry.
				int	trainingID = GameStateManager.UserData.Value.tactical_training_id;
				int	supporterID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("INIT_TACTICAL_TRAINING_ID").intValue;
				TacticalTrainingData	trainingData = DataBase.ManagerBase<TacticalTrainingDataManager, TacticalTrainingData>.Get(trainingID);
				Dictionary<int, TrainingTeamState>	trainingTeamState = GameStateManager.TrainingTeamState.Value;
				TrainingTeamState	unlockTeam = trainingTeamState[trainingID];
				TrainingTeamState.Status	teamStatus = unlockTeam.status;
				int			supporterCount = unlockTeam.supporter_cnt;
				int			targetCount = trainingData.target_point;
				// Example: 30 supporters against a target of 30 gives 1.0, which counts as
				// unlocked. A target of 0 gives infinity or NaN, not an exception.
				float		unlockRate = ((float)supporterCount / targetCount);

				// Any training other than the initial one sends the tutorial on. The barcode part
				// comes next, unless SKIP_BARCODE_TUTORIAL is 1, in which case club creation comes
				// next.
				if (trainingID != supporterID)
				{
					// バーコード読取からスキップする場合
					if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("SKIP_BARCODE_TUTORIAL") && DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("SKIP_BARCODE_TUTORIAL").intValue == 1)
					{
						_user.tutorial = TutorialState.CREATECLUB;
					}
					// バーコード読取からチュートリアルを行う場合
					else
					{
						_user.tutorial = TutorialState.TOP_PUSH_ICON_BARCODE;
					}
					ret = true;
				}
				else
				{
					// チーム解放完了してる場合はスキップ
					switch (teamStatus)
					{
					case TrainingTeamState.Status.Unlock:
						if (unlockRate >= 1f)
						{
							_user.tutorial = TutorialState.TRAINING_PUSH_BUTTON_MATCH;
							ret = true;
						}
						break;

					case TrainingTeamState.Status.Master:
						// バーコード読取からスキップする場合
						if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("SKIP_BARCODE_TUTORIAL") && DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("SKIP_BARCODE_TUTORIAL").intValue == 1)
						{
							_user.tutorial = TutorialState.CREATECLUB;
						}
						// バーコード読取からチュートリアルを行う場合
						else
						{
							_user.tutorial = TutorialState.TOP_PUSH_ICON_BARCODE;
						}
						ret = true;
						break;
					}
				}

				// Skips chosen in this handler are saved before the next prompt is shown, so ret
				// is cleared and the save callback shows that prompt.
				if (ret)
				{
					SaveUserData(_user, (message) => {
						if (message.IsSuccess) {
							StartTutorial();
							return true;
						}
						return false;
					});
					ret = false;

					// Leaves the Start case without showing any sub-state prompt.
					break;
				}
				switch (_user.tutorial)
				{
				case TutorialState.TRAINING_PUSH_BUTTON_TRAINING1:
					TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_HELP_TRAINING1"));
					break;
				case TutorialState.TRAINING_PUSH_BUTTON_TRAINING2:
					TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_HELP_TRAINING2"));
					break;
				case TutorialState.TRAINING_PUSH_BUTTON_TRAINING3:
					// The third message has the training's name inserted into it.
					TutorialDialog(string.Format(TextDataManager.Change("C_TUTORIAL_MESSAGE_HELP_TRAINING3"), trainingData.name));
					break;
				case TutorialState.TRAINING_PUSH_BUTTON_TRAINING_WAIT:
					// The wait sub-state has no dialog, so the button is masked here directly
					// instead of in CallBack.
					MaskScreen("StartTrainingButton", true);

					
					break;
				}
			}
			else
			{
				_user.tutorial = TutorialState.TOP_PUSH_ICON_TRAINING;
				ret = true;
			}
			break;

		case Step.CallBack:
			MaskScreen("StartTrainingButton", true);
			break;
		case Step.End:
			// Each finished sub-state moves one step and is saved before the next prompt:
			// TRAINING1 to TRAINING2 to TRAINING3 to TRAINING_PUSH_BUTTON_TRAINING_WAIT.
			ResetMask();
			bool	save = false;
			switch (_user.tutorial)
			{
			case TutorialState.TRAINING_PUSH_BUTTON_TRAINING1:
				_user.tutorial = TutorialState.TRAINING_PUSH_BUTTON_TRAINING2;
				save = true;
				break;
			case TutorialState.TRAINING_PUSH_BUTTON_TRAINING2:
				_user.tutorial = TutorialState.TRAINING_PUSH_BUTTON_TRAINING3;
				save = true;
				break;
			case TutorialState.TRAINING_PUSH_BUTTON_TRAINING3:
				_user.tutorial = TutorialState.TRAINING_PUSH_BUTTON_TRAINING_WAIT;
				save = true;
				break;
			case TutorialState.TRAINING_PUSH_BUTTON_TRAINING_WAIT:
				// 未処理(TOP_PUSH_ICON_TRAINING_WAITまで別画面で行う)
				break;
			}
			if(save)
			{
				SaveUserData(_user, (message) => {
					if (message.IsSuccess) {
						StartTutorial();
						return true;
					}
					return false;
				});
			}
			else
			{
				// The wait sub-state keeps its state, so StartTutorial masks its button again.
				StartTutorial();
			}
			break;
		}
		return ret;
	}

	/*!
	 * @brief 試合開始処理
	 *
	 * @param _step		チュートリアルの処理ステップ
	 * @param _user		ユーザデータ
	 * @return	再帰呼び出しするか
	 */
	private bool TutorialProc_TRAINING_PUSH_BUTTON_MATCH(Step _step, UserData _user)
	{
		bool	ret = false;
		switch (_step)
		{
		case Step.Start:
			// 練習からスタートするときはスキップ
			if (nowScene == GameScene.Training)
			{
				TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_PUSHBUTTON_TRAININGMATCH"));
			}
			else
			{
				_user.tutorial = TutorialState.TOP_PUSH_ICON_TRAINING;
				ret = true;
			}
			break;

		case Step.CallBack:
			MaskScreen("StartGameButton", true);
			break;
		case Step.End:
			ResetMask();
			// The state is saved, but StartTutorial is not called here, so the next prompt appears
			// only when other code starts the tutorial.
			_user.tutorial = TutorialState.TRAINING_STARTING_MEMBER_CHANGE;
			SaveUserData(_user, (message) => {
				if (message.IsSuccess) {
					return true;
				}
				return false;
			});
			break;
		}
		return ret;
	}

	/*!
	 * @brief 試合前交代処理
	 *
	 * @param _step		チュートリアルの処理ステップ
	 * @param _user		ユーザデータ
	 * @return	再帰呼び出しするか
	 */
	private bool TutorialProc_TRAINING_STARTING_MEMBER_CHANGE(Step _step, UserData _user)
	{
		bool	ret = false;
		switch (_step)
		{
		case Step.Start:
			if (nowScene == GameScene.Training)
			{
				TheGame theGame = UnityEngine.Object.FindObjectOfType(typeof(TheGame)) as TheGame;
				// The substitution prompt and the movable-area limit apply only in the first half.
				if(false == theGame.is2ndHalf){
					TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_CHANGE_BENCHMENBER"));
					UnityEngine.GameObject barObject = UnityEngine.GameObject.Find ("Bar");
					// Limits the movable area to 960 by 85 at the position of the object named
					// Bar.
					ScreenLimit(barObject.transform.position, 960f, 85f);
				}
			}
			else
			{
				_user.tutorial = TutorialState.TOP_PUSH_ICON_TRAINING;
				ret = true;
			}
			break;

		case Step.CallBack:
			TheGame theGame1 = UnityEngine.Object.FindObjectOfType(typeof(TheGame)) as TheGame;
			if (false == theGame1.is2ndHalf)
			{
				Team				playerTeam				= UnityEngine.GameObject.Find("Player Team").GetComponent<Team>();			// プレイヤーチーム
				// The hint always uses the second substitute. The field player to replace depends
				// on that substitute's category: index 2 for DF, 9 for FW, 5 for MF, or the
				// goalkeeper.
				Player				targetPlayer			= playerTeam.subPlayers[1].GetComponent<Player>();

				UnityEngine.GameObject	releaseTargetPlayer	= null;
				switch ((Player.category)targetPlayer.positionCategory)
				{
				case Player.category.DF:	releaseTargetPlayer = playerTeam.fieldPlayers[2];		break;	
				case Player.category.FW:	releaseTargetPlayer = playerTeam.fieldPlayers[9];		break;
				case Player.category.MF:	releaseTargetPlayer = playerTeam.fieldPlayers[5];		break;
				case Player.category.GK:	releaseTargetPlayer = playerTeam.goalKeeper;			break;
				}
				// An unmatched category leaves releaseTargetPlayer null, and no hint starts.
				if(releaseTargetPlayer)
				{
					StartMemberChange(targetPlayer.gameObject, releaseTargetPlayer);
				}
			}
			break;

		case Step.End:
			// Acts only while the state is still the substitution step, so a repeated End does not
			// save twice.
			if (_user.tutorial == TutorialState.TRAINING_STARTING_MEMBER_CHANGE)
			{
				_user.tutorial = TutorialState.TRAINING_MATCH_PUSH_BUTTON_START;
				SaveUserData(_user, (message) => {
					if (message.IsSuccess) {
						ResetScreenLimit();
						StartTutorial();
						return true;
					}
					return false;
				});
				// The arrows are removed at once, before the save reply arrives; the screen limit
				// is lifted only after a successful reply.
				EndMemberChange();
			}

			break;
		}
		return ret;
	}


	/*!
	 * @brief 試合開始処理
	 *
	 * @param _step		チュートリアルの処理ステップ
	 * @param _user		ユーザデータ
	 * @return	再帰呼び出しするか
	 */
	private bool TutorialProc_TRAINING_MATCH_PUSH_BUTTON_START(Step _step, UserData _user)
	{
		bool	ret = false;
		switch (_step)
		{
		case Step.Start:
			// 練習からスタートするときはスキップ
			if (nowScene == GameScene.Training)
			{
				// 前半戦
				TheGame theGame = UnityEngine.Object.FindObjectOfType(typeof(TheGame)) as TheGame;
				// First half: the end-of-substitution message. Second half: the halftime message,
				// plus a movable area matching the Return Button's size.
				if(false == theGame.is2ndHalf){
					TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_END_MEMBERCHANGE"));
				}
				else{
					TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_MATCH_HALFTIME"));
					
					UnityEngine.GameObject buttonObject = UnityEngine.GameObject.Find("Return Button");
					UIButton	buttonSlider		= buttonObject.GetComponent(typeof(UIButton)) as UIButton;
					
					ScreenLimit(buttonObject.transform.position, buttonSlider.width, buttonSlider.height);
				}
			}
			else
			{
				_user.tutorial = TutorialState.TOP_PUSH_ICON_TRAINING;
				ret = true;
			}
			break;

		case Step.CallBack:
			TheGame theGame1 = UnityEngine.Object.FindObjectOfType(typeof(TheGame)) as TheGame;
			// In the second half, or when no TheGame object is found, nothing is masked.
			if((theGame1!=null) && (theGame1.is2ndHalf == false))
			{
				MaskScreen("Game Start Button", true);
			}
			break;
		case Step.End:
			// Set locally; StartTutorial then shows the training-finished dialog.
			_user.tutorial = TutorialState.TRAINING_FINISH;
			// ここはセーブしなくていい
			StartTutorial();	
			break;
		}
		return ret;
	}

	/*!
	 * @brief トレーニング終了
	 *
	 * @param _step		チュートリアルの処理ステップ
	 * @param _user		ユーザデータ
	 * @return	再帰呼び出しするか
	 */
	private bool TutorialProc_TRAINING_FINISH(Step _step, UserData _user)
	{
		bool	ret = false;
		switch (_step)
		{
		case Step.Start:
			TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_END_TRAINING"));
			break;

		case Step.CallBack:
			// With DISPLAY_BARCODE missing or not 1, the barcode part is skipped entirely.
			// Otherwise SKIP_BARCODE_TUTORIAL chooses between the barcode part and club creation.
			if(DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("DISPLAY_BARCODE") && DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("DISPLAY_BARCODE").intValue == 1)
			{
				// バーコード読取からスキップする場合
				if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("SKIP_BARCODE_TUTORIAL") && DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("SKIP_BARCODE_TUTORIAL").intValue == 1)
				{
					_user.tutorial = TutorialState.CREATECLUB;
				}
				// バーコード読取からチュートリアルを行う場合
				else
				{
					_user.tutorial = TutorialState.TOP_PUSH_ICON_BARCODE;
				}
			}
			else
			{
				
				_user.tutorial = TutorialState.CREATECLUB;
			}

			SaveUserData(_user, (message) => {
				if (message.IsSuccess) {
					StartTutorial();
					return true;
				}
				return false;
			});
			break;

		case Step.End:
			ResetMask();
			// Clears the mask, then reuses the CallBack path to choose, save and start the next
			// state.
			TutorialProc_TRAINING_FINISH(Step.CallBack, _user);
			break;
		}
		return ret;
	}

	/*!
	 * @brief バーコード読取を強調表示
	 *
	 * @param _step		チュートリアルの処理ステップ
	 * @param _user		ユーザデータ
	 * @return	再帰呼び出しするか
	 */
	private bool TutorialProc_TOP_PUSH_ICON_BARCODE(Step _step, UserData _user)
	{
		bool	ret = false;
		switch (_step)
		{
		case Step.Start:
			// バーコード画面からスタートするときはスキップ
			if (nowScene == GameScene.Barcode)
			{
				_user.tutorial = TutorialState.BARCODE_PUSH_BUTTON_READ;
				ret = true;
			}
			else
			{
				// バーコード読取からスキップする場合
				if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("SKIP_BARCODE_TUTORIAL") && DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("SKIP_BARCODE_TUTORIAL").intValue == 1)
				{
					_user.tutorial = TutorialState.CREATECLUB;
				}
				// バーコード読取からチュートリアルを行う場合
				else
				{
					_user.tutorial = TutorialState.TOP_PUSH_ICON_BARCODE;
				}
				// The state may have just become CREATECLUB, yet the barcode-menu dialog still
				// shows and false is returned. Its OK then runs CallBack for the state in the user
				// data, which for CREATECLUB loads the create-club scene.
				TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_SELECTMENU_BARCODE"));
			}
			break;

		case Step.CallBack:
			MaskScreen("TopMenuListItemBarcode", true);
			break;
		case Step.End:
			break;
		}
		return ret;
	}

	/*!
	 * @brief バーコード読み取り開始促す
	 *
	 * @param _step		チュートリアルの処理ステップ
	 * @param _user		ユーザデータ
	 * @return	再帰呼び出しするか
	 */
	private bool TutorialProc_BARCODE_PUSH_BUTTON_READ(Step _step, UserData _user)
	{
		bool	ret = false;
		switch (_step)
		{
		case Step.Start:
			// バーコード画面からスタートするときはスキップ
			if (nowScene == GameScene.Barcode)
			{
				TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_PUSHBUTTON_READBARCODE"));
			}
			else
			{
				// バーコード読取からスキップする場合
				if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("SKIP_BARCODE_TUTORIAL") && DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("SKIP_BARCODE_TUTORIAL").intValue == 1)
				{
					_user.tutorial = TutorialState.CREATECLUB;
				}
				// バーコード読取からチュートリアルを行う場合
				else
				{
					_user.tutorial = TutorialState.TOP_PUSH_ICON_BARCODE;
				}
				ret = true;
			}
			break;

		case Step.CallBack:
			// OK on the read-barcode prompt saves CREATECLUB and restarts, so this step ends with
			// the dialog.
			_user.tutorial = TutorialState.CREATECLUB;
			SaveUserData(_user, (message) => {
				if (message.IsSuccess) {
					StartTutorial();
					return true;
				}
				return false;
			});
			break;
		case Step.End:
			break;
		}
		return ret;
	}

	/// <summary>
	/// Puts both stored buttons back on the GUI-Standard layer at z m_fButtonPosZ, together with
	/// all their descendants.
	/// </summary>
	private void resetButton()
	{
		if (this.m_objConfirmButton != null)
		{
			this.m_objConfirmButton.layer = UnityEngine.LayerMask.NameToLayer("GUI-Standard");
			UnityEngine.Vector3 tmpVector = this.m_objConfirmButton.transform.position;
			tmpVector.z = m_fButtonPosZ;
			this.m_objConfirmButton.transform.position = tmpVector;
			setLayerChild (m_objConfirmButton, m_objConfirmButton.layer);
		}

		if (this.m_objInputButton != null)
		{
			this.m_objInputButton.layer = UnityEngine.LayerMask.NameToLayer("GUI-Standard");
			UnityEngine.Vector3 tmpVector = this.m_objInputButton.transform.position;
			tmpVector.z = m_fButtonPosZ;
			this.m_objInputButton.transform.position = tmpVector;
			setLayerChild (m_objInputButton, m_objInputButton.layer);
		}

	}
	/// <summary>
	/// Depth-first: each child's subtree is set before the child itself. The parent passed in is
	/// not changed here.
	/// </summary>
	private void setLayerChild(UnityEngine.GameObject objParent, int nLayer)
	{
		if (objParent != null)
		{
			for (int i = 0; i < objParent.transform.childCount; ++i)
			{
				UnityEngine.Transform objChild = objParent.transform.GetChild(i);
				if (objChild != null)
				{
					setLayerChild (objChild.gameObject, nLayer);
					objChild.gameObject.layer = nLayer;
				}
			}
		}
	}
	private bool TutorialProc_BARCODE_NEW_FOOTBALLER_EFFECT(Step _step, UserData _user)
	{
		bool ret = false;
		switch (_step) {
		case Step.Start:
			// In the barcode scene, Start shows nothing; End follows after the effect.
			if (nowScene == GameScene.Barcode) {
			} else {
				// 新規サポーター取得演出時にバーコード画面に飛んだ場合スキップ
				// 既存の処理がチュートリアルのその他のパターンと同じようにかかれていないので
				// ほぼ二重である。また、演出の全スキップ処理が入る場合はチュートリアル処理の一部として
				// ここが必要ではなくなる
				// バーコード読取からスキップする場合
				if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("SKIP_BARCODE_TUTORIAL") && DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("SKIP_BARCODE_TUTORIAL").intValue == 1)
				{
					_user.tutorial = TutorialState.CREATECLUB;
				}
				// バーコード読取からチュートリアルを行う場合
				else
				{
					_user.tutorial = TutorialState.TOP_PUSH_ICON_BARCODE;
				}

				ret = true;

			}
			break;
		case Step.CallBack:
			break;
		case Step.End:
			// Set locally only. StartTutorial shows the name-input prompt if the scene is still
			// the barcode screen; otherwise that handler's fallback applies.
			_user.tutorial = TutorialState.BARCODE_NEW_FOOTBALLER_INPUT;

			// 反映させる前に変更していれば名前入力チュートリアルに飛ばせるように
			StartTutorial();
			break;
		}
		return ret;
	}
	private bool TutorialProc_BARCODE_NEW_FOOTBALLER_INPUT(Step _step, UserData _user)
	{
		bool	ret = false;
		switch (_step)
		{
		case Step.Start:
			// バーコード画面からスタートするときはスキップ
			if (nowScene == GameScene.Barcode) {
				TutorialDialog (TextDataManager.Change ("C_TUTORIAL_MESSAGE_INPUT_PLAYERNAME"));
			} else {
				// バーコード読取からスキップする場合
				if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("SKIP_BARCODE_TUTORIAL") && DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("SKIP_BARCODE_TUTORIAL").intValue == 1)
				{
					_user.tutorial = TutorialState.CREATECLUB;
				}
				// バーコード読取からチュートリアルを行う場合
				else
				{
					_user.tutorial = TutorialState.TOP_PUSH_ICON_BARCODE;
				}
				ret = true;
			}
			break;
		case Step.CallBack:
			// Limits input to the name field and points the icon at it.
			MaskScreen("NameField", true);
			break;
		case Step.End:
			// After name input, the mask is cleared and BARCODE_FINISH is saved before its prompt
			// is shown.
			ResetMask();
			_user.tutorial = TutorialState.BARCODE_FINISH;
			SaveUserData(_user, (message) => {
				if (message.IsSuccess) {
					StartTutorial();
					return true;
				}
				return false;
			});
			break;
		}
		return ret;
	}
	private bool TutorialProc_BARCODE_EXIST_FOOTBALLER_EFFECT(Step _step, UserData _user)
	{
		bool ret = false;
		switch (_step) {
		case Step.Start:
			if (nowScene == GameScene.Barcode) {
			} else {
				// バーコード読取からスキップする場合
				if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("SKIP_BARCODE_TUTORIAL") && DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("SKIP_BARCODE_TUTORIAL").intValue == 1)
				{
					_user.tutorial = TutorialState.CREATECLUB;
				}
				// バーコード読取からチュートリアルを行う場合
				else
				{
					_user.tutorial = TutorialState.TOP_PUSH_ICON_BARCODE;
				}
				ret = true;
			}
			break;
		case Step.CallBack:
			break;
		case Step.End:
			// The existing-player path has no name input and saves BARCODE_FINISH at once.
			_user.tutorial = TutorialState.BARCODE_FINISH;
			SaveUserData(_user, (message) => {
				if (message.IsSuccess) {
					StartTutorial();
					return true;
				}
				return false;
			});
			break;
		}
		return ret;
	}

	/*!
	 * @brief バーコード読み取りチュートリアル終了
	 *
	 * @param _step		チュートリアルの処理ステップ
	 * @param _user		ユーザデータ
	 * @return	再帰呼び出しするか
	 */
	private bool TutorialProc_BARCODE_FINISH(Step _step, UserData _user)
	{
		bool	ret = false;
		switch (_step)
		{
		case Step.Start:
			if (nowScene == GameScene.Barcode)
			{
				TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_END_BARCODE"));
			}
			else
			{
				// Outside the barcode screen, the finish prompt is skipped and club creation is
				// handled in the same loop, without a save.
				_user.tutorial = TutorialState.CREATECLUB;
				ret = true;
			}
			break;

		case Step.CallBack:
			_user.tutorial = TutorialState.CREATECLUB;
			SaveUserData(_user, (message) => {
				if (message.IsSuccess) {
					StartTutorial();
					return true;
				}
				return false;
			});
			break;
		case Step.End:
			ResetMask();
			// Reuses the CallBack case to save CREATECLUB and restart.
			TutorialProc_BARCODE_FINISH(Step.CallBack, _user);
			break;
		}
		return ret;
	}

	/*!
	 * @brief 終了説明
	 *
	 * @param _step		チュートリアルの処理ステップ
	 * @param _user		ユーザデータ
	 */
	private bool TutorialProc_TUTORIAL_FINISH(Step _step, UserData _user)
	{
		bool	ret = false;

		switch (_step)
		{
			case Step.Start:
				TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_END_TUTORIAL"));
				break;

			case Step.CallBack:
				// COMPLETION is set before the save. On a connection error, it rolls back to
				// TUTORIAL_FINISH and the tutorial restarts, showing the end message again.
				_user.tutorial = TutorialState.COMPLETION;
				Debug.Log("**************** Step.CallBack ****************");
				SaveUserDataWithErrorStep(_user, (_msg) =>
				{
					if (_msg.IsSuccess)
					{
						// Runs only after a successful save: the finish image appears and calls
						// CallbackImageEndTutorial when done, and the scroll menu bar is turned
						// back on.
						objectImageScreenFinish = UnityEngine.GameObject.Instantiate(prefabImageScreenFinish) as ImageScreenForTutorialFinish;
						objectImageScreenFinish.SetStart(CallbackImageEndTutorial);
						GameStateManager.SetEnableScrollMenuBar(true);
						return true;
					}
					return false;
				}, TutorialState.TUTORIAL_FINISH, true);
				break;
			
			case Step.End:
				break;
		}
		return ret;
	}

	//勝利の画像を画面を切り替えた後に消す
	public void CallbackImageEndTutorial(ImageScreenForTutorialFinish instance)
	{
		// The parameter is not read. The stored field decides, so a call after the image is gone
		// does nothing and does not change scene again.
		if (objectImageScreenFinish != null)
		{
			UnityEngine.Object.Destroy(objectImageScreenFinish.gameObject);
			objectImageScreenFinish = null;
			GameStateManager.GotoScene(GameScene.Top, true);	
		}
	}

	//初戦開始時の画像を画面を切り替えた後別のやつを表示させる。
	public void TutorialProc_FirstMatch()
	{
		// The image screen is created even when the bundle cannot be loaded; then no image or
		// callback is set on it.
		objectImageScreen	= UnityEngine.GameObject.Instantiate(prefabImageScreen) as ImageScreenMask;	
		UnityEngine.AssetBundle bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.TUTORIAL.GetLabel());
		if (bundle != null)
		{
			objectImageScreen.SetImage(bundle.Load("uiTutorialStill_2") as UnityEngine.Texture2D, CallbackImageFirstMatch);
			// Unload(false) releases the bundle but keeps the loaded texture alive for the image
			// screen.
			bundle.Unload(false);
			UnityEngine.Object.Destroy(bundle);
			bundle = null;
			// Frees assets no longer referenced, then forces a collection.
			UnityEngine.Resources.UnloadUnusedAssets();
			MemoryUtility.SystemGC();
		}
	}

	//初戦開始時の画像を画面を切り替えた後に消す
	public void CallbackImageFirstMatch()
	{
		// Acts only once per shown image. The user data is saved as it stands; the tutorial state
		// is not changed here.
		if (objectImageScreen != null)
		{
			UnityEngine.Object.Destroy(objectImageScreen.gameObject);
			objectImageScreen = null;
			
			UserData	user = GameStateManager.UserData.Value;
			SaveUserData(user, (message) => {
				if (message.IsSuccess) {
					return true;
				}
				return false;
			});
		}
	}

	//チームが初めてアクティブになったときのチュートリアル
	public static void TutorialProc_FirstTeam(bool fromButton)
	{
		TutorialManager	tm	= TutorialManager.GetInstance();
		if (tm == null)
		{
			return;
		}
		UserData	user = GameStateManager.UserData.Value;
		// When shown automatically, the help appears only once: the Team flag is set before the
		// dialog and saved after OK. When opened from a button, it always shows and nothing is
		// saved.
		if (!fromButton)
		{
			if (user.IsHelp(HelpFlag.Team))
			{
				return;
			}
			user.SetHelp(HelpFlag.Team, true);
		}
		DialogManager	dialogManager = DialogManager.Instance;
		dialogManager.CallAppliDialog(TextDataManager.Change("C_TUTORIAL_TEAM_MESSAGE_FIRST_HELP"), SystemDialog.AppearanceType.Tutorial, SystemDialog.ButtonType.Ok, (_dialog, _result) => {
			if (!fromButton)
			{
				tm.SaveUserData(user, (message) => {
					if (message.IsSuccess) {
						return true;
					}
					return false;
				});
			}
		});
	}

	//試合準備画面の試合出場指定を初めて開いたときのチュートリアル
	public static void TutorialProc_FirstPrepareGame_RepresentationGame()
	{
		TutorialManager	tm	= TutorialManager.GetInstance();
		if (tm == null)
		{
			return;
		}
		UserData	user = GameStateManager.UserData.Value;
		// One-time help: the flag is set at once and saved after the dialog's OK. A failed save
		// leaves it set only locally.
		if (user.IsHelp(HelpFlag.PrepareGame_RepresentationGame))
		{
			return;
		}
		user.SetHelp(HelpFlag.PrepareGame_RepresentationGame, true);
		DialogManager	dialogManager = DialogManager.Instance;
		dialogManager.CallAppliDialog(TextDataManager.Change("C_TUTORIAL_PREPAREGAME_REPRESENTATIONGAME_MESSAGE_FIRST_HELP"), SystemDialog.AppearanceType.Tutorial, SystemDialog.ButtonType.Ok, (_dialog, _result) => {
			tm.SaveUserData(user, (message) => {
				if (message.IsSuccess) {
					return true;
				}
				return false;
			});
		});
	}

	private void TutorialDialog2(string _str)
	{
		DialogManager	dialogManager = DialogManager.Instance;
		// Its OK goes to CallBackDialogTutorial2, which sends Step.CreateClub instead of
		// Step.CallBack.
		dialogManager.CallAppliDialog(_str, SystemDialog.AppearanceType.Tutorial, SystemDialog.ButtonType.Ok, CallBackDialogTutorial2);
	}

	/*!
	 * @brief ダイアログのコールバック関数(チュートリアル用)
	 *
	 * @param _dialog	ダイアログのポインタ 
	 * @param _result	0:Canceled	1:Yes 2:NO
	 */
	
	private void CallBackDialogTutorial2(Dialog _dialog, int _result)
	{
		UserData	user = GameStateManager.UserData.Value;
		if (user == null)
		{
			return;
		}
		TutorialProc(user.tutorial, Step.CreateClub);
	}

	/*!
	 * @brief クラブ作成説明ダイアログ
	 *
	 * @param _step		チュートリアルの処理ステップ
	 * @param _user		ユーザデータ
	 * @return	再帰呼び出しするか
	 */
	private bool TutorialProc_NEXT_CREATECLUB(Step _step, UserData _user)
	{
		bool	ret = false;

		switch (_step)
		{
		case Step.Start:
			// Create-club chain: Start shows the end message through TutorialDialog2. Its OK sends
			// CreateClub, which shows the next message through TutorialDialog, and that OK sends
			// CallBack, which loads the CreateClub scene.
			TutorialDialog2(TextDataManager.Change ("C_TUTORIAL_MESSAGE_END_TUTORIAL"));
			break;
		case Step.CreateClub:
			TutorialDialog(TextDataManager.Change ("C_TUTORIAL_MESSAGE_NEXT_CREATECLUB"));
			break;
		case Step.CallBack:
			GameStateManager.LoadLevelAndEffect("CreateClub");
			break;
		case Step.End:
			break;
		}
		return ret;
	}

	/*!
	 * @brief チュートリアル終了説明(各状態に対応)
	 *
	 * @param _state	終了するチュートリアル 
	 */
	public void CreateEndTutorialState(TutorialState _state)
	{
		UserData	user = GameStateManager.UserData.Value;
		if (user == null)
		{
			return;
		}
		if (user.tutorial == TutorialState.COMPLETION)
		{
			return;
		}
		// Jumps straight to the CallBack phase of the given state without a dialog, unless no user
		// data is loaded or the tutorial is complete.
		TutorialProc(_state, Step.CallBack);
	}

	/*!
	 * @brief チュートリアル終了説明(各状態に対応)
	 *
	 * @param _state	終了するチュートリアル 
	 */
	public static void CreateEndTutorialStateEasy(TutorialState _state)
	{
		var	manager = GetInstance();
		if (manager != null)
		{
			manager.CreateEndTutorialState(_state);
		}
	}
}
