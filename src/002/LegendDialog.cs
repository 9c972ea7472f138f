/*
 * Shows a modal message dialog with either an OK button or a Yes/Cancel pair, and registers itself
 * with DialogManager as a modal when it starts or when its text is set. Clicking hides the parent
 * object, releases the modal state and destroys the dialog. Before the click, callers set the
 * button layout, the callback type and the callbacks. For the ENTRY and RESULT callback types, OK
 * first sends a viewed flag to the server, then refetches legend info into GameStateManager, and
 * only then runs the callback.
 */
using UnityEngine;
using Network;

public class LegendDialog : MonoBehaviour {

	public Label m_mainTextLabel;
	public LabelButton m_buttonOk;
	public LabelButton m_buttonYes;
	public LabelButton m_buttonCancel;

	public GameObject m_parent;

	private bool isEntry = false;
	private eLegendDialogButtonType eButtonType = eLegendDialogButtonType.OK;
	private eLegendDialogCallBackType eCallBaclType = eLegendDialogCallBackType.NONE;

	private bool isPush = false;

	public delegate void legendDialogCallBack();

	/// <summary>
	/// Positive callback, used by OK and Yes; m_negativeCallBack is used only by Cancel.
	/// </summary>
	public legendDialogCallBack	m_callBack = null;
	public legendDialogCallBack m_negativeCallBack = null;

	// Property.
	public bool Entry
	{
		get{ return isEntry;}
		set{ isEntry = value;}
	}

	public eLegendDialogCallBackType ELegendDialogCallBackType
	{
		get{ return eCallBaclType;}
		set{ eCallBaclType = value;}
	}

	public eLegendDialogButtonType ELegendDialogButtonType
	{
		get{ return eButtonType;}
		set{
			eButtonType = value;

			// Any value other than YESNO falls through to the OK-only layout, and buttons that are
			// not assigned are skipped.
			switch(eButtonType)
			{
				case eLegendDialogButtonType.OK:
				default:

					if(m_buttonOk != null){ m_buttonOk.gameObject.SetActive(true);}
					if(m_buttonYes != null){ m_buttonYes.gameObject.SetActive(false);}
					if(m_buttonCancel != null){ m_buttonCancel.gameObject.SetActive(false);}

					break;
				case eLegendDialogButtonType.YESNO:

					if(m_buttonOk != null){ m_buttonOk.gameObject.SetActive(false);}
					if(m_buttonYes != null){ m_buttonYes.gameObject.SetActive(true);}
					if(m_buttonCancel != null){ m_buttonCancel.gameObject.SetActive(true);}

					break;
			};
		}
	}

	/// <summary>
	/// Start and setTextLabel both check IsModal before calling AddModal, so the second of them
	/// adds nothing while the manager is still modal.
	/// </summary>
	private void Start ()
	{
		DialogManager dialogManager = DialogManager.Instance;
		if( dialogManager != null )
		{
			Debug.Log( "<color=magenta>DialogCheck" + dialogManager.IsModal + "</color>" );
			if( ! dialogManager.IsModal )
			{
				Debug.Log( "<color=magenta>IsAdd Modal</color>" );
				dialogManager.AddModal();
			}
		}
	}

	private void Update () {
	
		
		
	}

	/// <summary>
	/// This also overwrites the negative callback, with null when it is omitted, so call
	/// setNegativeCallBack after this method, not before.
	/// </summary>
	public void setCallBack(legendDialogCallBack in_callBack, legendDialogCallBack in_negativeCallBack = null)
	{
		m_callBack = in_callBack;
		m_negativeCallBack = in_negativeCallBack;
		}

	public void setNegativeCallBack(legendDialogCallBack in_negativeCallBack)
	{
		m_negativeCallBack = in_negativeCallBack;
	}

	public void setTextLabel(string in_text)
	{
		m_mainTextLabel.Text = in_text;
		DialogManager dialogManager = DialogManager.Instance;
		if( dialogManager != null )
		{
			Debug.Log( "<color=magenta>DialogCheck" + dialogManager.IsModal + "</color>" );
			if( ! dialogManager.IsModal )
			{
				Debug.Log( "<color=magenta>IsAdd Modal</color>" );
				dialogManager.AddModal();
			}
		}
	}

	public void OnClickOK()
	{
		m_parent.SetActive(false);
		DialogManager dialogManager = DialogManager.Instance;
		if( dialogManager != null )
		{
			// Unlike the Yes and Cancel handlers, which call SubModal once, this loop calls it
			// until IsModal reports false.
			while( true )
			{
				Debug.Log( "<color=magenta>DialogCheck" + dialogManager.IsModal + "</color>" );
				if( dialogManager.IsModal )
				{
					Debug.Log( "<color=lime>IsSub Modal</color>" );
					dialogManager.SubModal();
				}
				else
				{
					break;
				}
			}
		}

		// With no callback, the dialog closes without sending any server message, whatever the
		// callback type.
		if(m_callBack == null)
		{
			Destroy (gameObject);
			return;
		}

		if(eButtonType == eLegendDialogButtonType.YESNO)
		{
			// Unity's Destroy takes effect at the end of the frame, so the switch below still runs
			// for Yes/No dialogs.
			Destroy (gameObject);
		}

		switch(eCallBaclType)
		{
			case eLegendDialogCallBackType.ENTRY:
				
				new MessageSaveLegendEntryViewed(entryMessage , GameStateManager.LegendInfo.Value.legend_schedule_id , onCallBackErrorDialog).Send();
				break;

			case eLegendDialogCallBackType.RESULT:
			
				// The previous schedule takes priority. For example, if the previous id is 5 with
				// its MEDIUM result flag OFF, 5 is sent; if that flag is not OFF and the current
				// id 7 has MEDIUM OFF, 7 is sent.
				int in_scheduleID = 0;
			
				LegendInfo legendInfo = GameStateManager.LegendInfo.Value;

				if( legendInfo.previous_legend_schedule_id != 0 && legendInfo.previous_legend_circle_result != null )
				{
					if( 
					   legendInfo.previous_legend_circle_result[(int)eLegendType.MEDIUM].result_viewed == (int)eLegendFlg.OFF
					   )
					{ 
						in_scheduleID = legendInfo.previous_legend_schedule_id;
 					}
				}

				if( in_scheduleID == 0 && legendInfo.legend_schedule_id != 0 && legendInfo.legend_circle_result != null )
				{
					if( legendInfo.legend_circle_result[(int)eLegendType.MEDIUM].result_viewed == (int)eLegendFlg.OFF )
					{
						in_scheduleID = legendInfo.legend_schedule_id;
					}
				}

				// If neither schedule has an unviewed result, the dialog is destroyed and the
				// callback is not run.
				if( in_scheduleID != 0 )
					new MessageSaveLegendResultViewed(in_scheduleID, endMessage , onCallBackErrorDialog).Send();
				else
					Destroy (gameObject);

				break;
			
			// Runs the callback immediately, with no server round trip.
			case eLegendDialogCallBackType.SKILLSLOT:
				m_callBack();
				Destroy (gameObject);
				break;
			default:
				Destroy (gameObject);
				break;
		}
	}

	public void OnClickNegative()
	{
		Debug.Log("<color=lime> OnClickNegative </color>");
		m_parent.SetActive(false);
		DialogManager dialogManager = DialogManager.Instance;
		if( dialogManager != null )
		{
			Debug.Log( "<color=magenta>DialogCheck" + dialogManager.IsModal + "</color>" );
			if( dialogManager.IsModal )
			{
				Debug.Log( "<color=lime>IsSub Modal</color>" );
				dialogManager.SubModal();
			}
		}

		if(m_negativeCallBack == null)
		{
			Destroy (gameObject);
			return;
		}

		m_negativeCallBack();
		Destroy (gameObject);
	}

	public void OnClickPositive()
	{
		m_parent.SetActive(false);
		Debug.Log("<color=lime> OnClickPositive </color>");
		DialogManager dialogManager = DialogManager.Instance;
		if( dialogManager != null )
		{
			Debug.Log( "<color=magenta>DialogCheck" + dialogManager.IsModal + "</color>" );
			if( dialogManager.IsModal )
			{
				Debug.Log( "<color=lime>IsSub Modal</color>" );
				dialogManager.SubModal();
			}
		}

		if(m_callBack == null)
		{
			Destroy (gameObject);
			return;
		}

		m_callBack();
		Destroy (gameObject);
	}

	/// <summary>
	/// Returns true only for connection errors, after going back to the Top scene.
	/// </summary>
	private bool onCallBackErrorDialog(Message message , ErrorType error, StatusCode status)
	{
		if( error == ErrorType.Connect )
		{
			GameStateManager.GotoScene(GameScene.Top, false);
		
			return true;
		}
		return false;
	}

	public bool entryMessage( Message in_message )
	{
		MessageSaveLegendEntryViewed message = (MessageSaveLegendEntryViewed)in_message;

		// Stops only when the request failed and the flag is also unset; if either one holds,
		// legend info is fetched.
		if( ! in_message.IsSuccess && ! message.IsEntryViewed ) 
			return false;

		new MessageGetLegendInfo( getMessageLegendInfo , onCallBackErrorDialog).Send();

		return true;
	}

	public bool endMessage( Message in_message )
	{
		MessageSaveLegendResultViewed message = (MessageSaveLegendResultViewed)in_message;
		if( ! in_message.IsSuccess  && ! message.IsResultViewed ) 
			return false;

		new MessageGetLegendInfo(getMessageLegendInfo, onCallBackErrorDialog).Send();

		return true;
	}

	/// <summary>
	/// This is the end of the ENTRY and RESULT chains. On failure it returns false, and the hidden
	/// dialog is not destroyed here.
	/// </summary>
	public bool getMessageLegendInfo(Message in_message){
		if( ! in_message.IsSuccess ) 
			return false;

		MessageGetLegendInfo getLegendInfo = (MessageGetLegendInfo)in_message;
		GameStateManager.LegendInfo.UpdateData(getLegendInfo.InfoData);

		if( m_callBack != null){
			m_callBack();
		}

		Destroy(gameObject);

		return true;
	}
}
