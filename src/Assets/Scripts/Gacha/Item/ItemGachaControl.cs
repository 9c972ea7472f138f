/*
 * Runs the item gacha screen from the lever pull to the result dialog. Start loads the schedule
 * active now, sets the background, reel and end-time label, and works out how many plays the user
 * can afford. StartRoulette sends the play request. CallBackGetItemGacha stores the winning reward
 * and updated balances and sets m_isWaitingForAPI, which Update turns into the blue frame and
 * effect animations once no network access is pending. scaleCheck starts the fade, and the fade's
 * completion calls CompleteHandlerMainFinish, which opens the result through OnButtonClick after
 * one second.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ItemGachaControl : MonoBehaviour
{
	/// <summary>
    /// 説明文の色 ブルー
    /// </summary>
    public Color DescriptionColor_Blue = new Color(0f, 0.85f, 1f);

    /// <summary>
    /// 説明文の色 レッド
    /// </summary>
    public Color DescriptionColor_Red = new Color(1f, 0.11f, 0.11f);

	public ItemGachaLever m_ItemGachaLever;
	public ItemGachaReel m_ItemGachaReel;
	public ItemGachaResultGUI m_ItemGachaResultGUI;
	public BackgroundLoader m_BackgroundLoader;

	/// <summary>
	/// Full-screen mask whose LabelButton and BoxCollider stay disabled until
	/// CompleteHandlerMainFinish enables them.
	/// </summary>
	public GameObject m_ItemSlotScreenMask;
	public LabelButton m_ItemSlotScreenMaskButton;

	public CObjectAnimation m_BlueFrameObj;
	public CAnimationSpeed m_BlueFrameSpeed;

	public CObjectAnimation m_BlueEffectObj;
	public CAnimationSpeed m_BlueEffectSpeed;
	public CAnimationSpeed m_BlueEffectScaleSpeed;
	public ItemGachaFade m_fade; 

	public Label m_itemGachaEventPeriod;
	public Label m_itemGachaEventName;
	public Label m_backButtonPanelComment1;
	public Label m_backButtonPanelComment2;

    /// <summary>
    /// エラーメッセージ
    /// </summary>
    private string mErrorMessage;

    /// <summary>
    /// ショップに飛ぶか
    /// </summary>
    private bool isJumpShop = false;

	/// <summary>
	/// ガチャデータ
	/// </summary>
	private ItemGachaData m_itemGachaData = default(ItemGachaData); 

	/// <summary>
	/// スロット回転させてもいいか
	/// </summary>			
	[NonSerialized]
	public bool m_isStartRoulette;

	/// <summary>
	/// APIからの返答を待っているか
	/// </summary>			
	private bool m_isWaitingForAPI;

	/// <summary>
	/// DialogManagerのインスタンス
	/// </summary>		
	private DialogManager m_dialogManagerInstance;

	/// <summary>
	/// フェード開始
	/// </summary>		
	private bool m_isFadeStart;

	/// <summary>
	/// アイテムルーレットデータ
	/// </summary>		
	private ItemGachaRewardData m_itemGachaRewardData = default(ItemGachaRewardData);

    /// <summary>
    /// Set in Start from the affordable play count. When false, StartRoulette shows the shortage
    /// dialog instead of sending a request.
    /// </summary>
    private bool m_isEnoughBFBPoint = true;

    /// <summary>
    /// 押下済みフラグ
    /// </summary>
    private bool m_isPush = false;

    void Start()
	{
        GameStateManager.SetUseFullScreen(true);
		CameraUtility.setupCamera();
		m_ItemGachaLever.SetControl(this);
		m_ItemGachaReel.SetControl(this);

		// 現在有効なデータを取得する
		m_itemGachaData = ItemGachaDataManager.GetScheduleData(DateTime.Now);
        var userData = GameStateManager.UserData.Value;

        if (m_itemGachaData != null)
        {
            m_BackgroundLoader.SetBGImage(m_itemGachaData.background);
            m_ItemGachaReel.SetupItemGachaPanels(m_itemGachaData);

            //ガチャ終了日時の表示
            DateTime endDateTime = DateTime.Parse(m_itemGachaData.end_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
            string endDateTimeStr = string.Format(TextDataManager.Change("C_ITEM_GACHA_MAIN_GUI_END_TIME"), endDateTime.Year, endDateTime.Month, endDateTime.Day, endDateTime.Hour, endDateTime.Minute);
            m_itemGachaEventPeriod.text = endDateTimeStr;

            int playableCount = 0;
            // Payment ids 7 and 8 are charged from the user's Money and game_point balances
            // respectively. Any other id is charged from the held stack of that item.
            if (m_itemGachaData.payment_item_id != 7 && m_itemGachaData.payment_item_id != 8)
            {
                //バックパネル設定
                m_backButtonPanelComment1.text = string.Format(TextDataManager.Change("C_ITEM_GACHA_MAIN_GUI_BACK_PANEL_LINE1"), GameStateManager.HaveItemStack(m_itemGachaData.payment_item_id), ItemDataManager.Get(m_itemGachaData.payment_item_id).name);
                // Affordable plays are the integer quotient. For example, 25 held at 10 per play
                // gives 2, and 9 held gives 0.
                playableCount = GameStateManager.HaveItemStack(m_itemGachaData.payment_item_id) / m_itemGachaData.payment_item_count;

                mErrorMessage = string.Format(TextDataManager.Change(GachaScene.GACHA_MESSAGE_LESS_GACHA_TICKET), ItemDataManager.Get(m_itemGachaData.payment_item_id).name);
            }
            else if (m_itemGachaData.payment_item_id == 7)
            {
                m_backButtonPanelComment1.text = string.Format(TextDataManager.Change("C_ITEM_GACHA_MAIN_GUI_BACK_PANEL_LINE1"), userData.Money, ItemDataManager.Get(m_itemGachaData.payment_item_id).name);
                mErrorMessage = TextDataManager.Change(GachaScene.GACHA_MESSAGE_LESS_BFB_POINT);
                playableCount = userData.Money / m_itemGachaData.payment_item_count;
            }
            else
            {
                m_backButtonPanelComment1.text = string.Format(TextDataManager.Change("C_ITEM_GACHA_MAIN_GUI_BACK_PANEL_LINE1"), userData.game_point, ItemDataManager.Get(m_itemGachaData.payment_item_id).name);
                mErrorMessage = TextDataManager.Change(GachaScene.C_GACHA_MESSAGE_LESS_CLUB_MONEY);
                playableCount = (int)(userData.game_point / m_itemGachaData.payment_item_count);
            }

            m_backButtonPanelComment2.text = string.Format(TextDataManager.Change("C_ITEM_GACHA_MAIN_GUI_BACK_PANEL_LINE2"), playableCount);

            // Zero plays turns the count red and sets m_isEnoughBFBPoint to false, so a lever pull
            // shows mErrorMessage instead of playing.
            if (playableCount <= 0)
            {
                m_isEnoughBFBPoint = false;
                m_backButtonPanelComment2.textColor = DescriptionColor_Red;
            }
            else
            {
                m_isEnoughBFBPoint = true;
                m_backButtonPanelComment2.textColor = DescriptionColor_Blue;
            }
        }

        // The result mask cannot be tapped until CompleteHandlerMainFinish re-enables both of
        // these components.
        m_ItemSlotScreenMask.GetComponent<LabelButton>().enabled = false;
        m_ItemSlotScreenMask.GetComponent<BoxCollider>().enabled = false;
    }

	void Update()
	{
		// Set by CallBackGetItemGacha after a successful play. The DialogManager instance is
		// cached on first use.
		if (m_isWaitingForAPI)
		{
			if (m_dialogManagerInstance == null)
			{
				m_dialogManagerInstance = DialogManager.Instance;
			}

			// 待機
			if (m_dialogManagerInstance.IsNetworkAccess)
			{
				// APIが返ってきてない
				return;
			}

			// Set only after the pending network access has ended.
			m_isStartRoulette = true;

			// 枠とエフェクトを動かす
			m_BlueFrameObj.callAlphaAndColorAnimationStart(EUSE_COLOR.ALPHA, m_BlueFrameSpeed.m_speed);
			m_BlueEffectObj.callAlphaAndColorAnimationStart(EUSE_COLOR.ALPHA, m_BlueEffectSpeed.m_speed);
			// Scales the blue effect toward 8; the 3.5 threshold checked in scaleCheck lies below
			// that target.
			m_BlueEffectObj.callScaleAnimationStart(this.gameObject, 8.0f, m_BlueEffectScaleSpeed.m_speed);

			// Cleared so the effects start only once per play.
			m_isWaitingForAPI = false;
		}

		// Holding the A key repositions the reel panels on every frame.
		if (Input.GetKey(KeyCode.A))
		{
			m_ItemGachaReel.reposPanels();
		}
	}

	/// <summary>
	/// ガチャスタート
	/// </summary>
	public void StartRoulette()
	{
        // With no affordable plays, only the error dialog opens, and it ends by returning to the
        // Gachapon scene.
        if (!m_isEnoughBFBPoint)
        {
            ShowErrorDialog();
        }
		else
		{
			// アイテムスロット抽選メッセージ
			new Network.MessagePlayItemGacha(CallBackGetItemGacha, m_itemGachaData.id, this.OnCallbackItemGachaErrorDialog).Send();

			// 汎用ダイアログ管理クラスのインスタンスを取得
			if (m_dialogManagerInstance == null)
			{
				// Cached here so Update can poll IsNetworkAccess once the reply has been handled.
				m_dialogManagerInstance = DialogManager.Instance;
			}
		}
	}

	/// <summary>
	/// Starts the fade the first time the blue effect's x scale is at least 3.5. m_isFadeStart then
	/// stays true, so later calls do nothing. in_value is not used.
	/// </summary>
	private void scaleCheck(float in_value)
    {
		GameObject obj = this.m_BlueEffectObj.transform.gameObject;
		if (obj.transform.localScale.x >= 3.5f && !m_isFadeStart)
		{
			m_isFadeStart = true;
			// フェードをスタート
			m_fade.FadeStart(this.gameObject);
		}
    }

    /// <summary>
    /// メインの終わり
    /// </summary>
    public void CompleteHandlerMainFinish()
    {
        //リポジション処理
		m_ItemGachaReel.reposPanels();

		GameObject target = this.m_BlueEffectObj.transform.gameObject;
		// Stops the blue effect's tweens before its alpha is reset to 0, so a running tween cannot
		// overwrite the reset.
		iTween.Stop(target);
		this.m_BlueEffectObj.resetColor(EUSE_COLOR.ALPHA, 0.0f, "Blue Effect");

		// Returns the fade overlay's alpha to 0.
		m_fade.MaterialReset();
		// The mask becomes tappable only from this point on.
		m_ItemSlotScreenMask.GetComponent<LabelButton>().enabled = true;
		m_ItemSlotScreenMask.GetComponent<BoxCollider>().enabled = true;
	
		// 抽選結果GUI表示
		m_ItemGachaResultGUI.callOnMaskActive();

		// 一回呼ばれたら終わり
		StopCoroutine ("ShowResultDialog");
		// Stopping and starting by name leaves at most one pending ShowResultDialog if this
		// handler runs more than once.
		StartCoroutine ("ShowResultDialog");
	}

	/// <summary>
	/// Waits one second and then shows the result. If a tap on the mask already did so, m_isPush
	/// turns this call into a no-op.
	/// </summary>
	private IEnumerator ShowResultDialog(){

		yield return new WaitForSeconds (1.0f);

		OnButtonClick ();
	}

	/// <summary>
	/// アイテムガチャ抽選回答
	/// </summary>
	/// <param name="_message">_message.（受信メッセージ）</param>
	public bool CallBackGetItemGacha(Network.Message _message)
	{
		// A failed message returns false without changing any state.
		if (!_message.IsSuccess)
		{
			return false;
		}

		// アイテム当選情報取得完了
		Network.MessagePlayItemGacha itemGachaData = _message as Network.MessagePlayItemGacha;

		// Status 0 is the win path. The winning reward is set on the reel and kept for
		// OnButtonClick, and the local balances are overwritten with the server's values.
		if ((int)itemGachaData._StatusCode == 0)
		{
			// API返答待ちにする
			m_isWaitingForAPI = true;

			// 当選アイテムを設定する
			m_ItemGachaReel.SetWinningItem(itemGachaData.item_gacha_reward_id);
			m_itemGachaRewardData = ItemGachaRewardDataManager.Get(itemGachaData.item_gacha_reward_id);

			// 取得したデータを表示に反映する
			var userData = GameStateManager.UserData.Value;

			if (userData != null && itemGachaData.userData != null)
			{
				userData.game_point = itemGachaData.userData.game_point;
				userData.Money = itemGachaData.userData.Money;
				userData.user_box_cnt = itemGachaData.userData.user_box_cnt;

				// 支払いアイテムの減算
				GameStateManager.SetInboxNum(userData.user_box_cnt);
				// Reduces the local stack of the payment item by one play's cost, for example 25
				// held at 10 each leaves 15. This happens only when both user records exist.
				GameStateManager.DecItemStack(m_itemGachaData.payment_item_id, m_itemGachaData.payment_item_count);
			}
		}

        // The other handled statuses each open a warning dialog; ITEM_GACHA_NO_DATA sends the user
        // back to login after OK.
        if (itemGachaData._StatusCode == Network.StatusCode.ITEM_GACHA_NO_DATA)
        {
            DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_ITEM_GACHA_ERROR_NO_ITEM_DATA"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (dialog, result) =>
            {
                GameStateManager.GotoLogin();
                Resources.UnloadUnusedAssets();
            });
        }
        else if (itemGachaData._StatusCode == Network.StatusCode.ITEM_GACHA_NOT_ENOUGH_POINT)
        {
            ItemGachaData data = m_itemGachaData;
            if (data.payment_item_id != 7 && data.payment_item_id != 8)
            {
                mErrorMessage = string.Format(TextDataManager.Change(GachaScene.GACHA_MESSAGE_LESS_GACHA_TICKET), ItemDataManager.Get(data.payment_item_id).name);
                ShowErrorDialog();
            }
            else if (data.payment_item_id == 7)
            {
                // Only the id 7 case goes on to the purchase prompt in ShowErrorDialog.
                this.isJumpShop = true;

                mErrorMessage = TextDataManager.Change(GachaScene.GACHA_MESSAGE_LESS_BFB_POINT);
                ShowErrorDialog();
            }
            else
            {
                mErrorMessage = TextDataManager.Change(GachaScene.C_GACHA_MESSAGE_LESS_CLUB_MONEY);
                ShowErrorDialog();
            }
        }
        else if (itemGachaData._StatusCode == Network.StatusCode.ITEM_GACHA_CAMPAIGN_NOT_OPEN)
        {
            // When the campaign is not open, OK returns to the Gachapon scene.
            DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_ITEM_GACHA_ERROR_CAMPAIGN_NOT_OPEN"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (dialog, result) =>
            {
                GameStateManager.GotoScene(GameScene.Gachapon, false);
                Resources.UnloadUnusedAssets();
            });
        }
        // Reached for every status of a successful message, including statuses not handled above.
        return (true);
	}

    /// <summary>
    /// ガチャのエラー処理
    /// </summary>
    private bool OnCallbackItemGachaErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status)
    {
        // A connection error leaves for the Top scene and returns true; any other error returns
        // false.
        if (error == Network.ErrorType.Connect)
        {
            GameStateManager.GotoScene(GameScene.Top, false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Opens a warning showing mErrorMessage. OK always leads back to the Gachapon scene, first
    /// passing through a yes/no purchase prompt when isJumpShop is set.
    /// </summary>
    private void ShowErrorDialog()
    {
        var dialogManager = DialogManager.Instance;
        dialogManager.CallAppliDialog(TextDataManager.Change(mErrorMessage), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok
        , new Dialog.Callback((dialog, result) =>
        {
            if (this.isJumpShop)
            {
                // Cleared before the prompt so a later error dialog does not repeat it.
                this.isJumpShop = false;
                dialogManager.CallAppliDialog(TextDataManager.Change("BFB_PURCHASE_MESSAGE"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo
                    , new Dialog.Callback((_dialog, _result) =>
                    {
                        // Result 1 sets m_jumpToBFBPointShop before the scene change; any other
                        // result changes scene without setting it.
                        if (_result == 1)
                        {
                            GameStateManager.m_jumpToBFBPointShop = true;
                            GameStateManager.GotoScene(GameScene.Gachapon, false);
                        }
                        else
                        {
                            GameStateManager.GotoScene(GameScene.Gachapon, false);
                        }
                    }));
            }
            else
            {
                GameStateManager.GotoScene(GameScene.Gachapon, false);
            }
        }));
    }

    public void OnButtonClick()
    {
        // m_isPush makes this method and OnReturnButtonClick act at most once per scene load,
        // whichever caller comes first.
        if (m_isPush)
        {
            return;
        }
        m_isPush = true;

		m_ItemSlotScreenMaskButton.isPlaySeClick = false;

		string message;
		// Type 1 rewards a single item stack; any other type lists the contents of a package.
		if (m_itemGachaData.type == 1)
		{
			string itemName = ItemDataManager.Get(m_itemGachaRewardData.item_id).name;
			int itemCount = m_itemGachaRewardData.item_count;
			string itemCountStr = itemCount.ToString();
            message = string.Format(TextDataManager.Change("C_ITEM_GACHA_GET_SINGLE_ITEM"), itemName, itemCountStr);
		}
		else
		{
			message = string.Format(TextDataManager.Change("C_ITEM_GACHA_GET_PACKAGE_ITEM"), m_itemGachaRewardData.package_name);
			ItemGachaRewardPackageData[] itemList = ItemGachaRewardPackageDataManager.GetRewardItemList(m_itemGachaRewardData.id);
			for (int i = 0; i < itemList.Length; i++)
			{
				// Each package item adds a line of the form name x count, so a package with two
				// items gives the header plus two lines.
				message = message + "\n" + ItemDataManager.Get(itemList[i].item_id).name + " x " + itemList[i].item_count;
			}
		}
		SystemDialog dialog = DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.ItemGacha, SystemDialog.ButtonType.Ok, new Dialog.Callback((dialog2, result) =>
		{
			// Closing the result dialog returns to the Gachapon scene.
			GameStateManager.GotoScene(GameScene.Gachapon, false);
		}));
		Vector3 localPosition = dialog.gameObject.transform.localPosition;
		// Only the dialog's local z changes, to 5; x and y are kept.
		localPosition.z = 5f;
		dialog.gameObject.transform.localPosition = localPosition;
        Resources.UnloadUnusedAssets();
    }

    public void OnReturnButtonClick()
    {
        // Ignored once a result or a return has already started.
        if (m_isPush)
        {
            return;
        }
        m_isPush = true;

        GameStateManager.GotoScene(GameScene.Gachapon, false);
        Resources.UnloadUnusedAssets();
    }
}
