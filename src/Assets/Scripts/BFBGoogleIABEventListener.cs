/*
 * Drives Google Play in-app billing for the game through one persistent MonoBehaviour whose state
 * is kept in static fields. purchaseProduct stores a pair of callbacks, and the GoogleIABManager
 * success or failure event later calls the current pair. queryInventory starts a recovery pass.
 * Owned purchases from the inventory result go to the server for a status check. Each returned
 * status is then handled in list order: it is redeemed with the server and then consumed, or it is
 * consumed directly. Update advances the pass only in the two states that do work; every other
 * state waits for an asynchronous callback to set the next state.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/**
 * @brief BFBGoogleIABEventListenerクラス.
 * @note  課金　権限定義.
 */
public class BFBGoogleIABEventListener : MonoBehaviour
{
    /**
    * @brief PurchaseSucceededCallback.
    * @note  課金処理成功時コールバック　登録
    */
    public delegate void PurchaseSucceededCallback(GooglePurchase purchase);

    /**
    * @brief PurchaseFailedCallback.
    * @note  課金処理失敗時コールバック　登録
    */
    public delegate void PurchaseFailedCallback(string strError);

    /**
    * @brief BFBGoogleIABEventListener.
    * @note  BFBGoogleIABEventListenerオブジェクト作成.
    */
    public BFBGoogleIABEventListener()
    {
    }

    /**
    * @brief purchaseProduct.
    * @note  課金権限取得.
    * @note  アイテム名のキーを指定.
    */
    public static void purchaseProduct(string strProductID, string strDeveloperPayload, PurchaseSucceededCallback pPurchaseSucceededCallback, PurchaseFailedCallback pPurchaseFailedCallback)
    {
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::purchaseProduct()");
        
        // Only one callback pair is kept. A second call before the first purchase finishes
        // replaces the earlier pair, and the purchase events call whichever pair is current.
        m_pPurchaseSucceededCallback = pPurchaseSucceededCallback;
        m_pPurchaseFailedCallback    = pPurchaseFailedCallback;

        GoogleIAB.purchaseProduct(strProductID, strDeveloperPayload);
    }

    /**
    * @brief queryInventory.
    * @note  課金権限取得.
    * @note  指定キー項目の文字を結合.
    * @note  販売アイテム情報をを問い合わせ facebookとは連携せずアイテム情報をGoogleIABに要求する.
    */
    public static void queryInventory()
    {
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::queryInventory()");

        // Subscription support is used as the test that billing can run. On false nothing is
        // queried and recovery never starts, so isRecovery stays false.
        if (!GoogleIAB.areSubscriptionsSupported())
        {
            Debug.LogWarning("The billing service is not running or billing is not supported.");
            return ;
        }
     
        // Each SKU below is this bundle ID with the suffix appended directly and no separator
        // added, so any separator must already be part of BUNDLE_ID.
        string strBundleID = Settings.Instance.BUNDLE_ID;

        string[] skus = new string[]
        {
            strBundleID + "point_350_1"
            ,
            strBundleID + "point_600_1"
            ,
            strBundleID + "point_1000_1"
            ,
            strBundleID + "point_1500_1"
            ,
            strBundleID + "point_3000_1"
            ,
            strBundleID + "point_4800_1"
            ,
            strBundleID + "point_8500_1"
        }
        ;

        // The result comes back asynchronously through queryInventorySucceededEvent or
        // queryInventoryFailedEvent.
        GoogleIAB.queryInventory(skus);

        // Recovery starts as soon as the query is queued, before its result arrives. Update does
        // not handle state 1, so the pass waits for one of the inventory events.
        startRecovery();
    }

    /**
    * @brief 回復開始.
    * @note  
    */
    private static void startRecovery()
    {
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::startRecovery()");

        // Both lists are cleared so that entries from an earlier pass cannot mix with the
        // purchases this pass appends.
        m_pGooglePurchaseList.Clear();
        m_pPurchaseStatusList.Clear();

        // State 1 marks that the pass is waiting for the inventory result.
        m_nState     = STATE_RECOVERY_START;

        m_bRecovery  = true;
    }

    /**
    * @brief 回復終了.
    * @note  
    */
    private static void endRecovery()
    {
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::endRecovery()");

        // Clearing here also drops any statuses that were not processed, for example after a
        // failed server check.
        m_pGooglePurchaseList.Clear();
        m_pPurchaseStatusList.Clear();

        // State 0 (STATE_NULL) makes Update idle until the next startRecovery.
        m_nState     = 0;
        
        m_bRecovery  = false;
    }

    /**
    * @brief 回復中か.
    * @note  
    */
    public static bool isRecovery()
    {
        // True from startRecovery until endRecovery. endRecovery runs when the inventory query
        // fails, no purchases are owned, the status check fails, or every status entry has been
        // handled.
        return m_bRecovery;
    }

    /**
    * @brief インスタンス破棄.
    * @note  
    */
    public static void DestroyInstance()
    {
        if (_instance != null)
        {
            BFBGoogleIABEventListener pInstance = _instance;
            // _instance is cleared before destruction, so OnDestroy on this object sees null and
            // unbinds the billing service. A duplicate destroyed in Awake finds _instance still
            // set and leaves the service bound.
            _instance = null;
            DestroyObject(pInstance.gameObject);
        }
    }

    /**
    * @brief 課金対応処理.
    * @note  
    */
    private void billingSupportedEvent()
    {
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::billingSupportedEvent()");
    }

    /**
    * @brief 非対応課金処理.
    * @note  
    */
    private void billingNotSupportedEvent(string error)
    {
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::billingNotSupportedEvent()" + error);
    }

    /**
    * @brief 在庫取得成功処理.
    * @note  
    */
    private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::queryInventorySucceededEvent()");

        // A null list is skipped. Purchases are appended to the list that startRecovery emptied.
        if (purchases != null)
        {
            for(int i = 0; i < purchases.Count; i++)
            {
                Debug.Log("bfbandroiddebug : purchases_" + i.ToString() + " : " + purchases[i].productId);

                m_pGooglePurchaseList.Add(purchases[i]);
            }
        }

        if (skus != null)
        {
            for(int i = 0; i < skus.Count; i++)
            {
                // SKU details are only logged here and are not stored.
                Debug.Log("bfbandroiddebug : skus_" + i.ToString() + " : " + skus[i].productId);
            }
        }

        // The state moves to 2 even when no purchases came back; stateStatusCheck then ends
        // recovery because the list is empty.
        m_nState = STATE_STATUS_CHECK;
    }

    /**
    * @brief 在庫取得失敗処理.
    * @note  
    */
    private void queryInventoryFailedEvent(string error)
    {
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::queryInventoryFailedEvent()" + error);

        // A failed query ends the pass at once.
        endRecovery();
    }

    /**
    * @brief 購入処理.
    * @note  
    */
    private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::purchaseCompleteAwaitingVerificationEvent()" + purchaseData + ", " + signature);
    }
    
    /**
    * @brief 購入成功処理.
    * @note  
    */
    private void purchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::purchaseSucceededEvent()" + purchase);

        // The null check covers purchases started without purchaseProduct and the null pair that
        // Awake sets.
        if (m_pPurchaseSucceededCallback != null)
        {
            m_pPurchaseSucceededCallback(purchase);
        }
    }

    /**
    * @brief 購入失敗処理.
    * @note  
    */
    private void purchaseFailedEvent(string error, int response)
    {
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::purchaseFailedEvent()" + error + ", " + response);

        if (m_pPurchaseFailedCallback != null)
        {
            // The error and code are joined for the callback. For example, error "x" with response
            // 7 becomes "x, response: 7".
            m_pPurchaseFailedCallback(error + ", response: " + response);
        }
    }

    /**
    * @brief 消費成功処理.
    * @note  
    */
    private void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::consumePurchaseSucceededEvent()" + purchase);

        // Both consume outcomes drop the head of the status list, which is the entry
        // stateRetryExecute was working on. They then return to state 4 so the next entry is
        // handled on the next frame.
        m_pPurchaseStatusList.RemoveAt(0);

        m_nState = STATE_RETRY_EXECUTE;
    }

    /**
    * @brief 消費失敗処理.
    * @note  
    */
    private void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::consumePurchaseFailedEvent()" + error);

        // A failed consume is not retried; the entry is dropped the same way as after a success.
        m_pPurchaseStatusList.RemoveAt(0);

        m_nState = STATE_RETRY_EXECUTE;
    }
    
    /// <summary>
    /// Set by purchaseProduct and reset to null in Awake.
    /// </summary>
    private static PurchaseSucceededCallback m_pPurchaseSucceededCallback = null;
    private static PurchaseFailedCallback    m_pPurchaseFailedCallback    = null;

    /// <summary>
    /// Owned purchases from the inventory result. queryInventorySucceededEvent fills this list, and
    /// stateRetryExecute and the redemption callback read it by index.
    /// </summary>
    private static List<GooglePurchase> m_pGooglePurchaseList = null;
    /// <summary>
    /// Statuses returned by the server, handled in order. The head entry is the one in progress,
    /// and it is removed when it is finished or has no matching purchase.
    /// </summary>
    private static List<MessageGetPurchaseStatusAndroid.PurchaseStatus> m_pPurchaseStatusList = null;

    /// <summary>
    /// Index into m_pGooglePurchaseList of the purchase being handled. It lets
    /// callbackMessagePurchaseShopBFBPointStateAndroid consume the same purchase that
    /// stateRetryExecute sent.
    /// </summary>
    private static int m_nGooglePurchaseRetryIndex = 0;

    /// <summary>
    /// Holds one of the STATE_ constants.
    /// </summary>
    private static int             m_nState = 0;
    private static bool            m_bRecovery = false;

    private static BFBGoogleIABEventListener _instance;

    /**
    * @brief Awake.
    * @note  
    */
    private void Awake()
    {
        // A second listener destroys its own object and returns before touching static state, so
        // only the first instance initializes the fields and holds _instance.
        if (_instance != null)
        {
            DestroyObject(gameObject);
            return ;
        }
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::Awake()");

        // Keeps the listener alive across scene loads so that an in-progress pass and billing
        // events survive scene changes.
        DontDestroyOnLoad(this);

        m_pPurchaseSucceededCallback = null;
        m_pPurchaseFailedCallback    = null;

        // The lists are created here. The static methods that clear or fill them assume Awake has
        // already run.
        m_pGooglePurchaseList = new List<GooglePurchase>();
        m_pPurchaseStatusList = new List<MessageGetPurchaseStatusAndroid.PurchaseStatus>();

        m_nGooglePurchaseRetryIndex = 0;

        m_nState = STATE_NULL;

        m_bRecovery = false;

        _instance = this;
    }

    /**
    * @brief Start.
    * @note  
    */
    private void Start()
    {
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::Start()");

        // Billing is initialized once, in Start, after Awake has registered the singleton.
        GoogleIAB.init(Settings.Instance.GOOGLE_IAP_KEY);
    }

    /**
    * @brief OnDestroy.
    * @note  
    */
    private void OnDestroy()
    {
        // The billing service is unbound only when _instance is already null, which
        // DestroyInstance arranges before destroying the object.
        if (_instance == null)
        {
            Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::OnDestroy()");

            GoogleIAB.unbindService();
        }
    }
    
    /**
    * @brief Update.
    * @note  
    */ 
    private void Update()
    {
        // States 0, 1, 3, 5 and 6 do nothing here; each waits for a billing event or a server
        // reply to set the next state.
        switch (m_nState)
        {
            case STATE_STATUS_CHECK:   stateStatusCheck();   break;
            case STATE_RETRY_EXECUTE:  stateRetryExecute();  break;
        }
    }

    /**
    * @brief stateStatusCheck.
    * @note  
    */
    private void stateStatusCheck()
    {
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::stateStatusCheck()");

        if (m_pGooglePurchaseList.Count > 0)
        {
            // The whole purchase list is sent in one request, and the reply arrives in
            // callbackMessageGetPurchaseStatusAndroid.
            MessageGetPurchaseStatusAndroid pMessage = new MessageGetPurchaseStatusAndroid(callbackMessageGetPurchaseStatusAndroid, m_pGooglePurchaseList);
            pMessage.Send();

            // State 3 stops Update from sending the request again on later frames.
            m_nState = STATE_STATUS_CHECK_WAIT;
        }
        else
        {
            endRecovery();
        }
    }

    /**
    * @brief MessageGetPurchaseStatusAndroidコールバック処理.
    * @note  
    */
    public bool callbackMessageGetPurchaseStatusAndroid(Network.Message message)
    {
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::callbackMessageGetPurchaseStatusAndroid()");

        if (message.IsSuccess)
        {
            Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::callbackMessageGetPurchaseStatusAndroid() success");

            MessageGetPurchaseStatusAndroid pMessage = (MessageGetPurchaseStatusAndroid)message;

            Debug.Log("bfbandroiddebug : MessageGetPurchaseStatusAndroid.m_pPurchaseStatusList.Count = " + pMessage.m_pPurchaseStatusList.Count);

            // Statuses are copied into new PurchaseStatus objects instead of keeping the message's
            // list. If there are no statuses, the next stateRetryExecute ends recovery.
            m_pPurchaseStatusList.Clear();

            for (int i = 0; i < pMessage.m_pPurchaseStatusList.Count; ++i)
            {
                Debug.Log("bfbandroiddebug : MessageGetPurchaseStatusAndroid.m_pPurchaseStatusList[" + i + "] => " + pMessage.m_pPurchaseStatusList[i].m_strProductID + ", " + pMessage.m_pPurchaseStatusList[i].m_nStatus);

                m_pPurchaseStatusList.Add(new MessageGetPurchaseStatusAndroid.PurchaseStatus(pMessage.m_pPurchaseStatusList[i].m_strProductID, pMessage.m_pPurchaseStatusList[i].m_nStatus));
            }

            m_nState = STATE_RETRY_EXECUTE;
        }
        else
        {
            Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::callbackMessageGetPurchaseStatusAndroid() error");

            endRecovery();
        }

        // Returns true in both branches.
        return true;
    }

    /**
    * @brief getGooglePurchaseRetryIndex.
    * @note  
    */
    private int getGooglePurchaseRetryIndex(string strProductID)
    {
        // Returns -1 when no purchase matches; the first match wins.
        int nPurchaseRetryIndex = -1;

        for (int i = 0; i < m_pGooglePurchaseList.Count; ++i)
        {
            // Only the part after the last dot is compared. For example, "a.b.point_600_1" splits
            // into three parts and "point_600_1" is compared. A productId with no dot is compared
            // whole.
            string[] strIDArray = m_pGooglePurchaseList[i].productId.Split('.');
            string strID = strIDArray[strIDArray.Length - 1];

            if (strID == strProductID)
            {
                nPurchaseRetryIndex = i;
                break;
            }
        }

        return nPurchaseRetryIndex;
    }

    /**
    * @brief stateRetryExecute.
    * @note  
    */
    private void stateRetryExecute()
    {
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::stateRetryExecute()");

        // Each call handles only the head status entry; later entries wait for following frames.
        if (m_pPurchaseStatusList.Count > 0)
        {
            Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::getGooglePurchaseRetryIndex( " + m_pPurchaseStatusList[0].m_strProductID + " )");

            int nPurchaseRetryIndex = getGooglePurchaseRetryIndex(m_pPurchaseStatusList[0].m_strProductID);

            if (nPurchaseRetryIndex >= 0)
            {
                m_nGooglePurchaseRetryIndex = nPurchaseRetryIndex;

                Debug.Log("bfbandroiddebug : find index. ProductID = " + m_pGooglePurchaseList[m_nGooglePurchaseRetryIndex].productId);

                // Status 0 sends the purchase to the server for redemption before it is consumed.
                // Any other status skips the server and consumes the purchase at once.
                if (m_pPurchaseStatusList[0].m_nStatus == 0)
                {
                    MessagePurchaseShopBFBPointStateAndroid.SendParameter pSendParameter = new MessagePurchaseShopBFBPointStateAndroid.SendParameter();
                    pSendParameter.signature       = m_pGooglePurchaseList[m_nGooglePurchaseRetryIndex].signature;
                    pSendParameter.package_name    = m_pGooglePurchaseList[m_nGooglePurchaseRetryIndex].packageName;
                    pSendParameter.order_id        = m_pGooglePurchaseList[m_nGooglePurchaseRetryIndex].orderId;
                    pSendParameter.product_id      = m_pGooglePurchaseList[m_nGooglePurchaseRetryIndex].productId;
                    pSendParameter.developer_payload = m_pGooglePurchaseList[m_nGooglePurchaseRetryIndex].developerPayload;
                    // purchaseTime is sent as its string form, and purchaseState as its integer
                    // value in text.
                    pSendParameter.purchase_time   = m_pGooglePurchaseList[m_nGooglePurchaseRetryIndex].purchaseTime.ToString();
                    pSendParameter.purchase_state  = ((int)m_pGooglePurchaseList[m_nGooglePurchaseRetryIndex].purchaseState).ToString();
                    pSendParameter.purchase_token  = m_pGooglePurchaseList[m_nGooglePurchaseRetryIndex].purchaseToken;

                    MessagePurchaseShopBFBPointStateAndroid pMessagePurchaseShopBFBPointStateAndroid = new MessagePurchaseShopBFBPointStateAndroid(callbackMessagePurchaseShopBFBPointStateAndroid, pSendParameter);
                    pMessagePurchaseShopBFBPointStateAndroid.Send();

                    // State 5 waits for callbackMessagePurchaseShopBFBPointStateAndroid.
                    m_nState = STATE_PURCHASE_RETRY_WAIT;
                }
                else
                {
                    Debug.Log("bfbandroiddebug : GoogleIAB.consumeProduct( " + m_pGooglePurchaseList[m_nGooglePurchaseRetryIndex].productId + " )");

                    GoogleIAB.consumeProduct(m_pGooglePurchaseList[m_nGooglePurchaseRetryIndex].productId);

                    // State 6 waits for consumePurchaseSucceededEvent or
                    // consumePurchaseFailedEvent, which remove this head entry.
                    m_nState = STATE_CONSUME_WAIT;
                }
            }
            else
            {
                Debug.Log("bfbandroiddebug : not find index.");

                // An unmatched status is dropped and the state stays 4, so the next entry is tried
                // on the next frame.
                m_pPurchaseStatusList.RemoveAt(0);
            }
        }
        else
        {
            endRecovery();
        }
    }

    /**
    * @brief MessagePurchaseShopBFBPointStateAndroidコールバック処理.
    * @note  
    */
    public bool callbackMessagePurchaseShopBFBPointStateAndroid(Network.Message message)
    {
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::callbackMessagePurchaseShopBFBPointStateAndroid()");

        if (message.IsSuccess)
        {
            Debug.Log("bfbandroiddebug : Purchase Success !!");
            
            MessagePurchaseShopBFBPointStateAndroid pMessagePurchaseShopBFBPointStateAndroid = (MessagePurchaseShopBFBPointStateAndroid)message;
            Debug.Log("bfbandroiddebug : BFB Point = " + pMessagePurchaseShopBFBPointStateAndroid.Money);

            UserData pUserData = GameStateManager.UserData.Value;
            // The money value from the server replaces the local value rather than being added to
            // it.
            pUserData.Money = pMessagePurchaseShopBFBPointStateAndroid.Money;

            if (GameStatusBar.Instance != null)
            {
                Debug.Log("bfbandroiddebug : bfb point update view");

                GameStatusBar.Instance.UpdateView();
            }

            // The head status entry is not removed here; the consume event that follows removes
            // it.
            Debug.Log("bfbandroiddebug : GoogleIAB.consumeProduct( " + m_pGooglePurchaseList[m_nGooglePurchaseRetryIndex].productId + " )");

            GoogleIAB.consumeProduct(m_pGooglePurchaseList[m_nGooglePurchaseRetryIndex].productId);

            m_nState = STATE_CONSUME_WAIT;
        }
        else
        {
            Debug.Log("bfbandroiddebug : Purchase Error !!");
            
            // When the server rejects the redemption, the purchase is left unconsumed and its
            // entry is dropped.
            m_pPurchaseStatusList.RemoveAt(0);

            m_nState = STATE_RETRY_EXECUTE;
        }

        return true;
    }

    // 前イベント継続中用
    private const int STATE_NULL                = ( 0 );
    /// <summary>
    /// Waiting states: 1 for the inventory result, 3 for the status reply, 5 for the redemption
    /// reply, 6 for the consume result. States 2 and 4 are the working states run by Update.
    /// </summary>
    private const int STATE_RECOVERY_START      = ( 1 );
    private const int STATE_STATUS_CHECK        = ( 2 );
    private const int STATE_STATUS_CHECK_WAIT   = ( 3 );
    private const int STATE_RETRY_EXECUTE       = ( 4 );
    private const int STATE_PURCHASE_RETRY_WAIT = ( 5 );
    private const int STATE_CONSUME_WAIT        = ( 6 );

    /**
    * @brief OnEnable.
    * @note  
    */
    private void OnEnable()
    {
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::OnEnable()");

        // The same handlers are added here and removed in OnDisable, so each enabled listener is
        // subscribed once. A disabled listener receives no billing events, so a pass in progress
        // stays in its waiting state.
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    /**
    * @brief OnDisable.
    * @note  
    */
    private void OnDisable()
    {
        Debug.Log("bfbandroiddebug : BFBGoogleIABEventListener::OnDisable()");    
        
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }
}
