/*
 * Lets the player spend bonus points on a footballer's stats and saves the result to the server.
 * UpdateSelectPlayer loads the stored stats, resets all pending increments and chooses whether the
 * field-player or goalkeeper panel will be shown; Update applies that choice to the panels. Each
 * Up or Down handler moves one point between the remaining count and one pending increment. OK
 * sends the increments only if points were spent, updates the cached footballer and user data on
 * success, may hand off to the tutorial-2 clear sequence, and finally calls the host's OK method
 * by reflection; Cancel calls the host's cancel method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// 選手ステータスセットアップコンポーネント
public class PlayerStatusSetup : MonoBehaviour {
	// サーバ送信改善
	private delegate void CallbackSendAfter();
	/// <summary>
	/// Kept in a field because it runs later: when the server reply arrives, or after the
	/// tutorial-2 clear sequence finishes.
	/// </summary>
	private CallbackSendAfter callbackSendAfter = null;

	// 送信パラメータ
	private MessageSaveSelfTrainingState.SendParameter sendParameterTraining = default(MessageSaveSelfTrainingState.SendParameter);

	public GameObject m_uiFieldPlayerStatus;
	public GameObject m_uiGoalKeeperStatus;
	/// <summary>
	/// OK and Cancel look up these names as public methods of this script's type and invoke them
	/// with no arguments; if no such method is found, nothing is called.
	/// </summary>
	public MonoBehaviour scriptWithMethodToInvoke = null;
	public string methodToInvokeOnOk = "";
	public string methodToInvokeOnCancel = "";
	public Label m_objPlayerNameText2;
	public Label m_objPlayerLevelText2;
	public Label m_objEnablePtText2;
	public GameObject m_objPositionIcon;
	public Label[]	m_objFieldPlayerValue;
	public Label[]	m_objFieldPlayerBonusValue;
	public Label[]	m_objGoalKeeperValue;
	public Label[]	m_objGoalKeeperBonusValue;

	/// <summary>
	/// Stays -1 until UpdateSelectPlayer has run, and is sent as the footballer id.
	/// </summary>
	private int		m_nPlayerId		= -1;
	/// <summary>
	/// m_nPoint is the number of points still unspent; m_nPrevPoint is the count at selection time,
	/// so any difference means increments are pending.
	/// </summary>
	private int		m_nPoint;
	private int		m_nPrevPoint;

	/// <summary>
	/// m_nCurParam holds the stored stat values and m_nParam the pending increments; both are
	/// indexed by PLAYER_PARAM.
	/// </summary>
	private int[]	m_nCurParam		= new int[(int)PLAYER_PARAM.NUM];
	private int[]	m_nParam		= new int[(int)PLAYER_PARAM.NUM];
	private bool	m_bGkFlag;
	/// <summary>
	/// Set by UpdateSelectPlayer so that the next Update shows the right panel even if the active
	/// state has not changed.
	/// </summary>
	private bool	m_bUpdate = false;
	private bool	m_bLastAct = false;

	/// <summary>
	/// These values also index the field-player label arrays, which are filled for KICK through
	/// COMMAND (0 to 9).
	/// </summary>
	private enum PLAYER_PARAM
	{
		KICK = 0,
		HEADING,
		SPEED,
		PHSYCAL,
		STAMINA,
		DECISION,
		ASIST,
		CONTROLL,
		DEFENSE,
		COMMAND,
		JUMP,
		SAVING,
		NUM,
	};

	/// <summary>
	/// Indexes the goalkeeper label arrays (0 to 4); SetGoalKeeperValueLabel maps each entry to its
	/// PLAYER_PARAM slot.
	/// </summary>
	private enum KEEPER_PARAM
	{
		JUMP = 0,
		PHSYCAL,
		SAVING,
		STAMINA,
		DEFENSE,
		NUM,
	};
	
	/// <summary>
	/// An Up press is allowed only while the stored value plus the pending increment is below this,
	/// so a stat can reach at most 99.
	/// </summary>
	static private int PARAM_MAX = 99;


	// Tutorial 2 Scene
	private Tutorial2Scene objectT2scene = null;

	//---------------------------------------------------------------------
	// 初期化
	// Use this for initialization
	void Awake () {
	}

	// Use this for initialization
	void Start () {
		// Both panels start hidden; Update shows one once a player has been chosen.
		m_bUpdate = false;				// update flag
		GameStateManager.DeactivateChildren(m_uiFieldPlayerStatus, false);
		GameStateManager.DeactivateChildren(m_uiGoalKeeperStatus, false);
		m_uiFieldPlayerStatus.SetActiveRecursively(false);
		m_uiGoalKeeperStatus.SetActiveRecursively(false);
	}

	void Update () {
		bool bAct = gameObject.active;

		// 表示状態判定
		if( bAct != m_bLastAct || m_bUpdate == true ) {
			// The goalkeeper panel follows this object's active state and the field panel is
			// forced off; the else branch does the reverse.
			if( m_bGkFlag == true ) {
				GameStateManager.DeactivateChildren(m_uiFieldPlayerStatus, false);
				GameStateManager.DeactivateChildren(m_uiGoalKeeperStatus, bAct==true);
				m_uiFieldPlayerStatus.SetActiveRecursively(false);
				m_uiGoalKeeperStatus.SetActiveRecursively(bAct == true);
				m_bUpdate		= false;
			}
			else {
				GameStateManager.DeactivateChildren(m_uiFieldPlayerStatus, bAct == true );
				GameStateManager.DeactivateChildren(m_uiGoalKeeperStatus, false);
				m_uiFieldPlayerStatus.SetActiveRecursively(bAct == true );
				m_uiGoalKeeperStatus.SetActiveRecursively(false);
				m_bUpdate		= false;
			}
		}
		// Stored so that only changes in the active state, or an explicit request, redo the panel
		// switching.
		m_bLastAct		= bAct;
	}

	//---------------------------------------------------------------------
	// パラメータ送信用
	// パラメータ送信用意
	private void SetupSendParameter () {
	}

	// 送信の必要確認
	private bool IsYetSendTraining () {
		// Compares counts only, so spending a point and then returning it (5 -> 4 -> 5) needs no
		// send.
		return ( m_nPoint != m_nPrevPoint );
	}

	// パラメータ送信
	private void SendParameter (CallbackSendAfter callback) {
		// The reply handler below runs later, so it reads the callback from this field.
		callbackSendAfter = callback;

		// パラメータ代入
		sendParameterTraining.user_footballer_id	= m_nPlayerId;
		sendParameterTraining.kick					= m_nParam[(int)PLAYER_PARAM.KICK];
		sendParameterTraining.heading				= m_nParam[(int)PLAYER_PARAM.HEADING];
		sendParameterTraining.speed					= m_nParam[(int)PLAYER_PARAM.SPEED];
		sendParameterTraining.toughness				= m_nParam[(int)PLAYER_PARAM.PHSYCAL];
		sendParameterTraining.stamina				= m_nParam[(int)PLAYER_PARAM.STAMINA];
		sendParameterTraining.finish				= m_nParam[(int)PLAYER_PARAM.DECISION];
		sendParameterTraining.assist				= m_nParam[(int)PLAYER_PARAM.ASIST];
		sendParameterTraining.control				= m_nParam[(int)PLAYER_PARAM.CONTROLL];
		sendParameterTraining.defense				= m_nParam[(int)PLAYER_PARAM.DEFENSE];
		sendParameterTraining.strategy				= m_nParam[(int)PLAYER_PARAM.COMMAND];
		sendParameterTraining.jump					= m_nParam[(int)PLAYER_PARAM.JUMP];
		sendParameterTraining.saving				= m_nParam[(int)PLAYER_PARAM.SAVING];

		// Send
		new MessageSaveSelfTrainingState(delegate(Network.Message message) {
			// Local data is updated and the callback is run only when the reply reports success.
			if (message.IsSuccess) {
				//選手強化の更新がされたのでクリア
				sendParameterTraining	= default(MessageSaveSelfTrainingState.SendParameter);

				MessageSaveSelfTrainingState mes	= (MessageSaveSelfTrainingState)message;

				OwnedFootballerData	ofdSend = mes.OwnedFootballer;
				// A reply without a footballer, or a missing local footballer cache (below), shows
				// an error dialog with its own code plus the user id and session id ("-" when
				// unknown), and returns to login when the dialog closes.
				if( ofdSend == null ) {
					DialogManager.Instance.CallSystemDialog(string.Format(TextDataManager.Change("C_NETWORK_MESSGE_ERROR_ETC"), 13000, GameStateManager.UserData.Value == null ? "-" : GameStateManager.UserData.Value.id.ToString(), string.IsNullOrEmpty(NetworkManager.Instance.SessionId) == false ? NetworkManager.Instance.SessionId : "-" ), SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, (Dialog dialog, int result) => { GameStateManager.GotoLogin(); }, 0f);
					return true;
				}
				Int64 nID		= ofdSend.id;
				Dictionary<Int64, OwnedFootballerData>	dicTmp	= GameStateManager.OwnedFootballerData.Value;
				if( dicTmp == null ) {
					DialogManager.Instance.CallSystemDialog(string.Format(TextDataManager.Change("C_NETWORK_MESSGE_ERROR_ETC"), 13010, GameStateManager.UserData.Value == null ? "-" : GameStateManager.UserData.Value.id.ToString(), string.IsNullOrEmpty(NetworkManager.Instance.SessionId) == false ? NetworkManager.Instance.SessionId : "-" ), SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, (Dialog dialog, int result) => { GameStateManager.GotoLogin(); }, 0f);
					return true;
				}

				OwnedFootballerData	ofdRecv	= dicTmp[nID];
				// Copies the returned stats into the cached entry for the same id, so other
				// screens see the new values.
				ofdRecv.ParamCopyFrom(ofdSend);
				

				// パラメータクリア
				sendParameterTraining.user_footballer_id = -1;
				
				// 基本データ更新
				UserData	myData		= GameStateManager.UserData.Value;
				// The existing tutorial2 object takes the values from the reply and is put back
				// after UpdateData, so that instance is kept instead of being replaced by the
				// reply's object.
				if( myData != null && mes.MyData != null ) {
					Tutorial2State	t2State	= myData.tutorial2;
					t2State.CopyFrom( mes.MyData.tutorial2 );
					
					// 自分の選手情報を代入 & 基本データ更新
					GameStateManager.UserData.UpdateData( mes.MyData );

					// tutorial2情報は更新しない
					GameStateManager.UserData.Value.tutorial2 = t2State;
				}

				//チュートリアル２用  ※取扱注意
				if( StartT2MissionClear() == false ) {
					// When the tutorial-2 clear sequence has started, the callback is not run
					// here; CallbackAfterTutorial2 runs it once that sequence ends.
					if( callbackSendAfter != null ) {
						callbackSendAfter();
					}
				}
				return true;
			} else {
				return false;
			}
		}, sendParameterTraining).Send();
	}

	//---------------------------------------------------------------------
	// 選手選択
	public void UpdateSelectPlayer (OwnedFootballerData player) {
		// A new selection discards any unsent increments; the point count is reloaded from the
		// footballer's bonus_point.
		m_bUpdate			= true;
		m_nPlayerId			= (int)player.id;
		m_nCurParam[(int)PLAYER_PARAM.KICK]			= player.dynamicData.kick;
		m_nCurParam[(int)PLAYER_PARAM.HEADING]		= player.dynamicData.heading;
		m_nCurParam[(int)PLAYER_PARAM.PHSYCAL]		= player.dynamicData.toughness;
		m_nCurParam[(int)PLAYER_PARAM.SPEED]		= player.dynamicData.speed;
		m_nCurParam[(int)PLAYER_PARAM.STAMINA]		= player.dynamicData.stamina;
		m_nCurParam[(int)PLAYER_PARAM.ASIST]		= player.dynamicData.assist;
		m_nCurParam[(int)PLAYER_PARAM.DECISION]		= player.dynamicData.finish;
		m_nCurParam[(int)PLAYER_PARAM.CONTROLL]		= player.dynamicData.control;
		m_nCurParam[(int)PLAYER_PARAM.DEFENSE]		= player.dynamicData.defense;
		m_nCurParam[(int)PLAYER_PARAM.COMMAND]		= player.dynamicData.strategy;
		m_nCurParam[(int)PLAYER_PARAM.JUMP]			= player.dynamicData.jump;
		m_nCurParam[(int)PLAYER_PARAM.SAVING]		= player.dynamicData.saving;
		m_nPoint			= player.bonus_point;
		// Equal counts mean nothing is pending until a stat is changed.
		m_nPrevPoint		= m_nPoint;
		
		for( int i = 0; i < (int)PLAYER_PARAM.NUM; ++i ) {
			m_nParam[i] = 0;		// 成長した分はクリア
		}

		m_objPositionIcon.renderer.material.mainTexture = CommonFootballerData.LoadPositionIcon( player.commonData.position_id );

		// 選手名設定
		m_objPlayerNameText2.Text	= player.commonData.name;
		// 選手レベル情報
		string strLv = TextDataManager.Change("C_SELFTRAINING_LABEL_LV") + " " + player.level.ToString();
		m_objPlayerLevelText2.Text	= strLv;
		// bonus point 
		m_objEnablePtText2.Text		= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();

		// Field Player
		SetFieldPlayerValueLabel( PLAYER_PARAM.KICK );
		SetFieldPlayerValueLabel( PLAYER_PARAM.HEADING );
		SetFieldPlayerValueLabel( PLAYER_PARAM.SPEED );
		SetFieldPlayerValueLabel( PLAYER_PARAM.PHSYCAL );
		SetFieldPlayerValueLabel( PLAYER_PARAM.STAMINA );
		SetFieldPlayerValueLabel( PLAYER_PARAM.DECISION );
		SetFieldPlayerValueLabel( PLAYER_PARAM.ASIST );
		SetFieldPlayerValueLabel( PLAYER_PARAM.CONTROLL );
		SetFieldPlayerValueLabel( PLAYER_PARAM.DEFENSE );
		SetFieldPlayerValueLabel( PLAYER_PARAM.COMMAND );

		// GoalKeeper
		SetGoalKeeperValueLabel( KEEPER_PARAM.JUMP );
		SetGoalKeeperValueLabel( KEEPER_PARAM.PHSYCAL );
		SetGoalKeeperValueLabel( KEEPER_PARAM.SAVING );
		SetGoalKeeperValueLabel( KEEPER_PARAM.STAMINA );
		SetGoalKeeperValueLabel( KEEPER_PARAM.DEFENSE );

		// Both panels are hidden here; because m_bUpdate is set, the next Update shows the one
		// chosen by m_bGkFlag.
		GameStateManager.DeactivateChildren( m_uiFieldPlayerStatus, false );
		GameStateManager.DeactivateChildren( m_uiGoalKeeperStatus, false );
		m_uiFieldPlayerStatus.SetActiveRecursively(false);
		m_uiGoalKeeperStatus.SetActiveRecursively(false);

		m_bGkFlag	= player.commonData.position_id == FootballerPositionType.GK;
	}

	//---------------------------------------------------------------------
	// ボタン入力処理
	// フィールドプレイヤー
	private void SetFieldPlayerValueLabel( PLAYER_PARAM _param ) {
		// "{0,0:D2}" pads to at least two digits, so a stored 7 shows as "07+" and an increment of
		// 3 shows as "03".
		m_objFieldPlayerValue[(int)_param].Text				= string.Format("{0,0:D2}+", m_nCurParam[(int)_param]);
		m_objFieldPlayerBonusValue[(int)_param].Text		= string.Format("{0,0:D2}", m_nParam[(int)_param]);
		// Stats with a pending increment are shown in yellow; all others are white.
		if( m_nParam[(int)_param] > 0 ) {
			m_objFieldPlayerBonusValue[(int)_param].textColor	= Color.yellow;
		}
		else {
			m_objFieldPlayerBonusValue[(int)_param].textColor	= Color.white;
		}
	}

	private void SetGoalKeeperValueLabel( KEEPER_PARAM _param ) {
		// Both panels share the same stat slots, so a change to PHSYCAL, STAMINA or DEFENSE
		// refreshes both panels, while JUMP and SAVING refresh only the goalkeeper panel.
		PLAYER_PARAM	nPlayerParam	= PLAYER_PARAM.NUM;
		switch( _param ) {
			case KEEPER_PARAM.JUMP:
				nPlayerParam	= PLAYER_PARAM.JUMP;
				break;
			case KEEPER_PARAM.PHSYCAL:
				nPlayerParam	= PLAYER_PARAM.PHSYCAL;
				break;
			case KEEPER_PARAM.SAVING:
				nPlayerParam	= PLAYER_PARAM.SAVING;
				break;
			case KEEPER_PARAM.STAMINA:
				nPlayerParam	= PLAYER_PARAM.STAMINA;
				break;
			case KEEPER_PARAM.DEFENSE:
				nPlayerParam	= PLAYER_PARAM.DEFENSE;
				break;
		}

		m_objGoalKeeperValue[(int)_param].Text				= string.Format("{0,0:D2}+", m_nCurParam[(int)nPlayerParam]);
		m_objGoalKeeperBonusValue[(int)_param].Text			= string.Format("{0,0:D2}", m_nParam[(int)nPlayerParam]);
		if( m_nParam[(int)nPlayerParam] > 0 ) {
			m_objGoalKeeperBonusValue[(int)_param].textColor	= Color.yellow;
		}
		else {
			m_objGoalKeeperBonusValue[(int)_param].textColor	= Color.white;
		}
	}
	
	// 通常
	public void OnButtonClickPlayerStatusSetupOk () {

		// 二重処理防止
		SimpleButton.Enable = false;

		// サーバ送信改善
		CallbackSendAfter	callBack	= delegate {

			// 二重処理防止解除
			SimpleButton.Enable = true;
			
			// 呼出元処理実行
			Type thisType = scriptWithMethodToInvoke.GetType();
			MethodInfo theMethod = thisType.GetMethod(methodToInvokeOnOk);
			if( theMethod != null ) {
				theMethod.Invoke(scriptWithMethodToInvoke, null);
			}
			return;
		};
		
		// 送信の必要有り
		if( IsYetSendTraining() == true ) {
			SendParameter(callBack);
		}

		// 送信の必要無し
		else {
			callBack();
		}
	}
	public void OnButtonClickPlayerStatusSetupCancel () {
		// Only the point count is restored here; pending increments stay until the next
		// UpdateSelectPlayer clears them.
		m_nPoint	= m_nPrevPoint;
		
		// 呼出元処理実行
		Type thisType = scriptWithMethodToInvoke.GetType();
		MethodInfo theMethod = thisType.GetMethod(methodToInvokeOnCancel);
		if( theMethod != null ) {
			theMethod.Invoke(scriptWithMethodToInvoke, null);
		}
	}
	
	/// <summary>
	/// For example, with a stored value of 98, no increment and 2 points, the first press leaves 1
	/// point and an increment of 1; a second press fails because 98 + 1 is not below 99.
	/// </summary>
	public void OnButtonClickKickUp () {
		if(	m_nPoint > 0 &&
			m_nCurParam[(int)PLAYER_PARAM.KICK] + m_nParam[(int)PLAYER_PARAM.KICK] < PARAM_MAX ) {
			--m_nPoint;
			++m_nParam[(int)PLAYER_PARAM.KICK];
			SetFieldPlayerValueLabel( PLAYER_PARAM.KICK );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}
	
	/// <summary>
	/// A Down press can only return points spent in this session, so a stat can never fall below
	/// its stored value.
	/// </summary>
	public void OnButtonClickKickDown () {
		if(	m_nParam[(int)PLAYER_PARAM.KICK] > 0 ) {
			++m_nPoint;
			--m_nParam[(int)PLAYER_PARAM.KICK];
			SetFieldPlayerValueLabel( PLAYER_PARAM.KICK );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}
	
	public void OnButtonClickHeadingUp () {
		if(	m_nPoint > 0 &&
			m_nCurParam[(int)PLAYER_PARAM.HEADING] + m_nParam[(int)PLAYER_PARAM.HEADING] < PARAM_MAX ) {
			--m_nPoint;
			++m_nParam[(int)PLAYER_PARAM.HEADING];
			SetFieldPlayerValueLabel( PLAYER_PARAM.HEADING );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}
	
	public void OnButtonClickHeadingDown () {
		if(	m_nParam[(int)PLAYER_PARAM.HEADING] > 0 ) {
			++m_nPoint;
			--m_nParam[(int)PLAYER_PARAM.HEADING];
			SetFieldPlayerValueLabel( PLAYER_PARAM.HEADING );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}
	
	public void OnButtonClickSpeedUp () {
		if(	m_nPoint > 0 &&
			m_nCurParam[(int)PLAYER_PARAM.SPEED] + m_nParam[(int)PLAYER_PARAM.SPEED] < PARAM_MAX ) {
			--m_nPoint;
			++m_nParam[(int)PLAYER_PARAM.SPEED];
			SetFieldPlayerValueLabel( PLAYER_PARAM.SPEED );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}
	
	public void OnButtonClickSpeedDown () {
		if(	m_nParam[(int)PLAYER_PARAM.SPEED] > 0 ) {
			++m_nPoint;
			--m_nParam[(int)PLAYER_PARAM.SPEED];
			SetFieldPlayerValueLabel( PLAYER_PARAM.SPEED );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}
	
	public void OnButtonClickPhsycalUp () {
		if(	m_nPoint > 0 &&
			m_nCurParam[(int)PLAYER_PARAM.PHSYCAL] + m_nParam[(int)PLAYER_PARAM.PHSYCAL] < PARAM_MAX ) {
			--m_nPoint;
			++m_nParam[(int)PLAYER_PARAM.PHSYCAL];
			SetFieldPlayerValueLabel( PLAYER_PARAM.PHSYCAL );
			// PHSYCAL appears on both panels, so both labels are refreshed.
			SetGoalKeeperValueLabel( KEEPER_PARAM.PHSYCAL );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}
	
	public void OnButtonClickPhsycalDown () {
		if(	m_nParam[(int)PLAYER_PARAM.PHSYCAL] > 0 ) {
			++m_nPoint;
			--m_nParam[(int)PLAYER_PARAM.PHSYCAL];
			SetFieldPlayerValueLabel( PLAYER_PARAM.PHSYCAL );
			SetGoalKeeperValueLabel( KEEPER_PARAM.PHSYCAL );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}
	
	
	public void OnButtonClickStaminaUp () {
		if(	m_nPoint > 0 &&
			m_nCurParam[(int)PLAYER_PARAM.STAMINA] + m_nParam[(int)PLAYER_PARAM.STAMINA] < PARAM_MAX ) {
			--m_nPoint;
			++m_nParam[(int)PLAYER_PARAM.STAMINA];
			SetFieldPlayerValueLabel( PLAYER_PARAM.STAMINA );
			SetGoalKeeperValueLabel( KEEPER_PARAM.STAMINA );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}
	
	public void OnButtonClickStaminaDown () {
		if(	m_nParam[(int)PLAYER_PARAM.STAMINA] > 0 ) {
			++m_nPoint;
			--m_nParam[(int)PLAYER_PARAM.STAMINA];
			SetFieldPlayerValueLabel( PLAYER_PARAM.STAMINA );
			SetGoalKeeperValueLabel( KEEPER_PARAM.STAMINA );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}
	
	public void OnButtonClickDecisionUp () {
		if(	m_nPoint > 0 &&
			m_nCurParam[(int)PLAYER_PARAM.DECISION] + m_nParam[(int)PLAYER_PARAM.DECISION] < PARAM_MAX ) {
			--m_nPoint;
			++m_nParam[(int)PLAYER_PARAM.DECISION];
			SetFieldPlayerValueLabel( PLAYER_PARAM.DECISION );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}
	
	public void OnButtonClickDecisionDown () {
		if(	m_nParam[(int)PLAYER_PARAM.DECISION] > 0 ) {
			++m_nPoint;
			--m_nParam[(int)PLAYER_PARAM.DECISION];
			SetFieldPlayerValueLabel( PLAYER_PARAM.DECISION );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}

	public void OnButtonClickAsistUp () {
		if(	m_nPoint > 0 &&
			m_nCurParam[(int)PLAYER_PARAM.ASIST] + m_nParam[(int)PLAYER_PARAM.ASIST] < PARAM_MAX ) {
			--m_nPoint;
			++m_nParam[(int)PLAYER_PARAM.ASIST];
			SetFieldPlayerValueLabel( PLAYER_PARAM.ASIST );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}
	
	public void OnButtonClickAsistDown () {
		if(	m_nParam[(int)PLAYER_PARAM.ASIST] > 0 ) {
			++m_nPoint;
			--m_nParam[(int)PLAYER_PARAM.ASIST];
			SetFieldPlayerValueLabel( PLAYER_PARAM.ASIST );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}
	
	public void OnButtonClickControllUp () {
		if(	m_nPoint > 0 &&
			m_nCurParam[(int)PLAYER_PARAM.CONTROLL] + m_nParam[(int)PLAYER_PARAM.CONTROLL] < PARAM_MAX ) {
			--m_nPoint;
			++m_nParam[(int)PLAYER_PARAM.CONTROLL];
			SetFieldPlayerValueLabel( PLAYER_PARAM.CONTROLL );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}
	
	public void OnButtonClickControllDown () {
		if(	m_nParam[(int)PLAYER_PARAM.CONTROLL] > 0 ) {
			++m_nPoint;
			--m_nParam[(int)PLAYER_PARAM.CONTROLL];
			SetFieldPlayerValueLabel( PLAYER_PARAM.CONTROLL );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}

	public void OnButtonClickDefenseUp () {
		if(	m_nPoint > 0 &&
			m_nCurParam[(int)PLAYER_PARAM.DEFENSE] + m_nParam[(int)PLAYER_PARAM.DEFENSE] < PARAM_MAX ) {
			--m_nPoint;
			++m_nParam[(int)PLAYER_PARAM.DEFENSE];
			SetFieldPlayerValueLabel( PLAYER_PARAM.DEFENSE );
			SetGoalKeeperValueLabel( KEEPER_PARAM.DEFENSE );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}
	
	public void OnButtonClickDefenseDown () {
		if(	m_nParam[(int)PLAYER_PARAM.DEFENSE] > 0 ) {
			++m_nPoint;
			--m_nParam[(int)PLAYER_PARAM.DEFENSE];
			SetFieldPlayerValueLabel( PLAYER_PARAM.DEFENSE );
			SetGoalKeeperValueLabel( KEEPER_PARAM.DEFENSE );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}

	public void OnButtonClickCommandUp () {
		if(	m_nPoint > 0 &&
			m_nCurParam[(int)PLAYER_PARAM.COMMAND] + m_nParam[(int)PLAYER_PARAM.COMMAND] < PARAM_MAX ) {
			--m_nPoint;
			++m_nParam[(int)PLAYER_PARAM.COMMAND];
			SetFieldPlayerValueLabel( PLAYER_PARAM.COMMAND );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}
	
	public void OnButtonClickCommandDown () {
		if(	m_nParam[(int)PLAYER_PARAM.COMMAND] > 0 ) {
			++m_nPoint;
			--m_nParam[(int)PLAYER_PARAM.COMMAND];
			SetFieldPlayerValueLabel( PLAYER_PARAM.COMMAND );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}

	/// <summary>
	/// JUMP and SAVING appear only on the goalkeeper panel.
	/// </summary>
	public void OnButtonClickJumpUp () {
		if(	m_nPoint > 0 &&
			m_nCurParam[(int)PLAYER_PARAM.JUMP] + m_nParam[(int)PLAYER_PARAM.JUMP] < PARAM_MAX ) {
			--m_nPoint;
			++m_nParam[(int)PLAYER_PARAM.JUMP];
			SetGoalKeeperValueLabel( KEEPER_PARAM.JUMP );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}
	
	public void OnButtonClickJumpDown () {
		if(	m_nParam[(int)PLAYER_PARAM.JUMP] > 0 ) {
			++m_nPoint;
			--m_nParam[(int)PLAYER_PARAM.JUMP];
			SetGoalKeeperValueLabel( KEEPER_PARAM.JUMP );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}
	
	public void OnButtonClickSavingUp () {
		if(	m_nPoint > 0 &&
			m_nCurParam[(int)PLAYER_PARAM.SAVING] + m_nParam[(int)PLAYER_PARAM.SAVING] < PARAM_MAX ) {
			--m_nPoint;
			++m_nParam[(int)PLAYER_PARAM.SAVING];
			SetGoalKeeperValueLabel( KEEPER_PARAM.SAVING );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}
	
	public void OnButtonClickSavingDown () {
		if(	m_nParam[(int)PLAYER_PARAM.SAVING] > 0 ) {
			++m_nPoint;
			--m_nParam[(int)PLAYER_PARAM.SAVING];
			SetGoalKeeperValueLabel( KEEPER_PARAM.SAVING );
			m_objEnablePtText2.Text	= TextDataManager.Change("C_SELFTRAINING_LABEL_PT") + " " + m_nPoint.ToString();
		}
	}






	#region Tutorial 2 Scene
	/// <summary>
	/// Returns true only if the tutorial-2 clear sequence was started. That requires tutorial2
	/// progress 1, a clear at rank 5, and a Tutorial2Scene found after the prefab is loaded and
	/// instantiated.
	/// </summary>
	private bool StartT2MissionClear () {

		bool ret = false;
		UserData myData	= GameStateManager.UserData.Value;
		if( myData != null && myData.tutorial2.progress == 1 ) {
			int	currentT2ClearRank	= 5;
			if ( myData.tutorial2.IsClear(currentT2ClearRank) ) {

				UnityEngine.Object tutorialScene	= Resources.Load( Tutorial2Scene.PREFAB_PATH ) as UnityEngine.Object;
				Instantiate( tutorialScene );
				UnityEngine.Object obj	= FindObjectOfType( typeof(Tutorial2Scene) ) as Tutorial2Scene;
				objectT2scene 	= obj as Tutorial2Scene;
				
				if( objectT2scene != null ) {
					// 自動でメニューに戻る処理
					objectT2scene.StartClearAction( currentT2ClearRank, CallbackTutorial2 );
					ret = true;
				}
			}
		}
		return ret;
	}

	//---------

	private void CallbackTutorial2 (int _result) {
		if ( objectT2scene != null ) {
			// The tutorial scene object is destroyed and the field cleared before unused assets
			// are unloaded.
			Destroy( objectT2scene.gameObject );
			objectT2scene = null;
			Resources.UnloadUnusedAssets();
		}
		StartCoroutine( CallbackAfterTutorial2() );
	}
	
	/// <summary>
	/// Waits one frame before running the deferred callback, so the Destroy above has taken effect
	/// first.
	/// </summary>
	private IEnumerator CallbackAfterTutorial2() {
		if( callbackSendAfter != null ) {
			yield return true;
			callbackSendAfter();
		}
		
		yield return true;
	}	
	#endregion
}
