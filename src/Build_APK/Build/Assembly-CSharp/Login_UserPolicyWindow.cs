/*
 * Shows the terms-of-use window at login over a screen mask and reports agreement through a
 * callback. OpendWindow must be called first: it stores the callback and the scroll window and
 * resets the busy flag. isPushButton blocks further button presses while a dialog or the scroll
 * view is open. Agreeing closes the window and the callback receives 0.
 */
using UnityEngine;

public class Login_UserPolicyWindow : MonoBehaviour
{
    // デリゲート
    public delegate void Callback( int _result );



    // メソッド

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    // 利用規約ウインドウを開く
    public void OpendWindow( Callback _callback, Login_UserPolicyScrollViewWindow pScrollWindow )
    {
        m_pScrollWindow = pScrollWindow;

        // A new mask is created each time the window opens, parented at this window's position,
        // and destroyed in CloseWindow.
        objectScreenMask = Instantiate( prefabScreenMask ) as GameObject;
        objectScreenMask.transform.parent = transform;
        objectScreenMask.transform.position = transform.position;

        // window 類全て非表示にして認証ウインドウを表示する
        GameStateManager.DeactivateChildren( gameObject, true );
        gameObject.SetActiveRecursively( true );

        callback      = _callback;
        isPushButton  = false;
    }

    // ウインドウを閉じる
    public void CloseWindow()
    {
        // Every close passes 0 to the callback, whichever path led here.
        Destroy( objectScreenMask );

        // window 類全て非表示にしてkeyboard類を表示する
        GameStateManager.DeactivateChildren( gameObject, false );
        gameObject.SetActiveRecursively( false );

        // 利用規約に同意のコールバック
        if( callback != null ) callback.Invoke( 0 );
    }

    // 利用規約ボタンが押された
    public void OnButtonClickUserPolicy()
    {
        if( true == isPushButton ) return;

        // With no scroll window given, the press does nothing and the flag stays false.
        if( m_pScrollWindow != null )
        {
            isPushButton = true;
            m_pScrollWindow.OpendWindow( CallbackScrollViewWindow );
        }
    }

    // ScrollViewWindow からのコールバック
    public void CallbackScrollViewWindow( int _result )
    {
        // Clearing the flag re-enables the buttons once the scroll view reports back.
        isPushButton = false;
    }

    // 同意して始める
    public void OnButtonClickAgreement()
    {
        if( true == isPushButton ) return;

        MonoSingleton<Analytics.Flurry>.Instance.LogEvent( FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.AGREE_TERM );

        // The flag is not cleared after closing; it stays true until the next OpendWindow.
        isPushButton = true;
        CloseWindow();
    }

    // AgreementYesNo のコールバック
    void CallbackAgreementYesNo( Dialog _dialog, int _result )
    {
        // Only result 1 closes the window; the flag is cleared in either case.
        if( _result == 1 )
        {
            CloseWindow();
        }
        isPushButton  = false;
    }

    // 同意しないボタンが押された
    public void OnButtonClickNotAgreement()
    {
        if( true == isPushButton ) return;

        isPushButton = true;

        DialogManager pDialogManager = DialogManager.Instance;

        // Declining only shows a warning with an OK button. The window stays open, and
        // CallbackNotAgreementOk re-enables the buttons.
        pDialogManager.CallAppliDialog(
                       TextDataManager.Change( "C_LOGIN_USER_POLICY_DIALOG_WARNING" ),
                       SystemDialog.AppearanceType.Warning,
                       SystemDialog.ButtonType.Ok,
                       CallbackNotAgreementOk,
                       0f,
                       -1
                       );
    }

    // CallbackNotAgreementOk のコールバック
    void CallbackNotAgreementOk( Dialog _dialog, int _result )
    {
        isPushButton = false;
    }



    // フィールド

    // インスペクタ設定
    public GameObject prefabScreenMask;      // 利用規約スクリーンマスク

    private Callback                         callback;                  // コールバック
    private GameObject                       objectScreenMask;          // スクリーンマスクオブジェクト
    private bool                             isPushButton;              // ボタンが押されたか

    private Login_UserPolicyScrollViewWindow m_pScrollWindow;
}
