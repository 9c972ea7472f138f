/*
 * Four item-tab child panels: an item detail view, a use-result view, a sale confirmation and a
 * sale-result view. Each panel's activate does nothing without a panel manager; otherwise it calls
 * base.activate, brings its UIPanel in and fills its labels in setup. The detail panel's setup
 * builds a preview object and stores it in the static sImagePreview, and the other three panels
 * reparent that object through getImagePreview, so they depend on the detail setup having run
 * first. Using or selling an item sends a request through the parent panel, shows a dialog, then
 * removes one unit from the parent list and from GameStateManager's stack. Exits return to the
 * previous scene when the parent was opened for a specific item id, otherwise to the parent list.
 */
using System;
using UnityEngine;


/*----------------------------------------------------------------------------------------
   class ItemTabPanelChildItemDetail
   class ItemTabPanelChildItemResult
   class ItemTabPanelChildItemSaleConfirm
   class ItemTabPanelChildItemSaleResult
----------------------------------------------------------------------------------------*/
// class ItemTabPanelChildItemDetail
public class ItemTabPanelChildItemDetail : ItemTabPanelChild
{
    /// <summary>
    /// Callbacks the owning listener receives; the panel casts its stored mOnClickListener to this
    /// type before calling.
    /// </summary>
    public interface OnClickListener : OnClickListenerBase
    {
        /// <summary>
        /// Raised after one unit has been used, both from the use-result dialog and from the
        /// player-select window callback.
        /// </summary>
        void	onCLickOk(ItemTabPanelChild itemTabPanelChild);
        /// <summary>
        /// Raised when the sale button is pressed; this panel does nothing else for a sale.
        /// </summary>
        void	onCLickSale(ItemTabPanelChild itemTabPanelChild);
    }

    /// <summary>
    /// Preview object reparented under whichever UIPanel is showing it.
    /// </summary>
    public GameObject				mImagePreview = null;
    /// <summary>
    /// Its material texture is loaded from the cached ITEM asset bundle by image_id.
    /// </summary>
    public Renderer					mPreviewRenderer = null;

    public Label					mItemName = null;
    public Label					mItemDesc = null;
    public Label					mItemCount = null;

    public GameObject				mButtonOkCancel = null;
    public GameObject				mButtonOkCancelSale = null;
    public GameObject				mButtonCancel = null;

    /// <summary>
    /// Shared preview recorded by setup and handed to the other panels; while non-null, setup skips
    /// reloading the texture.
    /// </summary>
    static public GameObject sImagePreview = null;

	/// <summary>
	/// Prefab instantiated each time an item needs a target player.
	/// </summary>
	public SelectPlayerWindow		prefabSelectWindow;
	/// <summary>
	/// Live select window, destroyed and cleared in CallbackSelectPlayerWindow.
	/// </summary>
	SelectPlayerWindow				objectSelectWindow;
	/// <summary>
	/// Remembered list scroll offset, restored only for COACH items so repeated use resumes at the
	/// same player.
	/// </summary>
	float							playerListScrollPos = 0.0f;

	public override void		initialize(UIPanelManager panelManager, OnClickListenerBase onClickListener)
    {
                // Clearing the static preview makes the next setup load a fresh texture.
                base.initialize(panelManager, onClickListener);
                sImagePreview = null;
	}
 
	/// <summary>
	/// With skip set, onCLickOk runs right after setup, so the item is used without the user
	/// pressing OK.
	/// </summary>
	public override void		activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
    {

        if (mPanelManager == null) {
        	return;
        }

                base.activate(parent, itemData, count, skip);

        	mPanelManager.BringIn(GetComponent<UIPanel>());
		setup(itemData);
		if ( skip ) onCLickOk();
	}

	void	setup(ItemData itemData)
    {
        // Moves the preview under this panel so it shows with it.
        mImagePreview.transform.parent = GetComponent<UIPanel>().transform;
        // Children first, then the object itself, are activated together; the same pairing hides
        // button groups below.
        GameStateManager.DeactivateChildren(mImagePreview, true);
        mImagePreview.SetActiveRecursively(true);
        // Texture is loaded only when no preview is recorded, e.g. after initialize or
        // cleanupImagePreview.
        if (sImagePreview == null)
        {
			string image_id = itemData.image_id;

			// getCacheData is paired with releaseCacheData; if the bundle is null the texture
			// stays unchanged and nothing is released.
			AssetBundle masterData	= ResourceLoaderCache.Instance.getCacheData( AssetBundleData.Type.ITEM.GetLabel() ).bundle;
			if(masterData != null){
				mPreviewRenderer.material.mainTexture = masterData.Load(image_id) as Texture2D;
				ResourceLoaderCache.Instance.releaseCacheData( AssetBundleData.Type.ITEM.GetLabel() );
			}
        }
        sImagePreview = mImagePreview;

        mItemName.Text = itemData.name;
        mItemDesc.Text = itemData.description;
        // mCurrentCount is the owned count given to activate.
        mItemCount.Text = ItemTabPanel.getFormatedText(ItemConstants.ITEM_LABEL_OWNED_COUNT, mCurrentCount);


	// target is the one button group left visible: cancel only for level-limit and gacha items,
	// OK/cancel/sale when can_sell > 0, otherwise OK/cancel.
	GameObject	target;
	if(
		(itemData.category_id == ItemCategoryId.FOR_EXTEND_FOOTBALLER_LEVEL_LIMIT) ||
		(itemData.category_id == ItemCategoryId.GACHA_CAMPAIGN) ||
        itemData.category_id == ItemCategoryId.ITEM_GACHA_CAMPAIGN
	){
        GameStateManager.DeactivateChildren(mButtonOkCancel, false);
        mButtonOkCancel.SetActiveRecursively(false);
        GameStateManager.DeactivateChildren(mButtonOkCancelSale, false);
        mButtonOkCancelSale.SetActiveRecursively(false);
		
		target	= mButtonCancel;
	}else if (itemData.can_sell > 0)
        {
        GameStateManager.DeactivateChildren(mButtonOkCancel, false);
        mButtonOkCancel.SetActiveRecursively(false);
        if(mButtonCancel != null){
        GameStateManager.DeactivateChildren(mButtonCancel, false);
        mButtonCancel.SetActiveRecursively(false);
		}
        
		target	= mButtonOkCancelSale;
	}
    else
    {
        if(mButtonCancel != null){
        GameStateManager.DeactivateChildren(mButtonCancel, false);
        mButtonCancel.SetActiveRecursively(false);
		}
        GameStateManager.DeactivateChildren(mButtonOkCancelSale, false);
        mButtonOkCancelSale.SetActiveRecursively(false);
        
		target	= mButtonOkCancel;
    }

	// When the parent was opened for a specific item, the visible group's labels are changed.
	if(mParent.getSpecifiedItemId() > 0){
		changeButtonLabel(target);
	}

	}

    public void		onCLickOk()
    {
        // Items that target a player open a select window; all others are checked against point or
        // slot limits and then sent to the server.
        ItemData itemData = mCurrentItemData as ItemData;

        //ボール　フックウォーター使用処理
        if (itemData.category_id == ItemCategoryId.SKILL_BALL || itemData.category_id == ItemCategoryId.SKILL_SPOIT)
        {
            // Skill ball and spoit items return here because they never reach the use request
            // below.
            OpenSelectPlayerWindow( itemData );
            return;
        }

		//ステータスアップ、移動経験アップ、ステータスリセット、監督薬
        if (itemData.category_id == ItemCategoryId.LEVEL_UP || itemData.category_id== ItemCategoryId.COACH || itemData.category_id == ItemCategoryId.STATUS_RESET)
        {
            OpenSelectPlayerWindow(itemData);
        }
        else
        {
            //使用条件で使用できない
            if (!isValidItem(itemData))
            {
                // Default refusal text; the slot-extension ids get a detailed message instead.
                string message = ItemTabPanel.getFormatedText(ItemConstants.ITEM_MESSAGE_CANNOT_USE, 0 );

                // These are the slot-extension ids checked in isValidItem; the message shows the
                // current extra slot count, the configured maximum and the item name.
                if (itemData.id == 101 || itemData.id == 102 || itemData.id == 103 || itemData.id == 111 || itemData.id == 112 || itemData.id == 113)
                {
                    UserData userData = GameStateManager.UserData.Value;
                    message = string.Format(TextDataManager.Change("C_SHOP_TEXT_EXTRA_SLOT_OVER_LIMIT"),userData.extra_slot_count,DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("MAX_USER_FOOTBALLER_EXTRA_SLOT_COUNT").intValue , itemData.name);
                }

		DialogManager g = DialogManager.Instance;
		// The warning has only an OK button and its callback does nothing.
		g.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate (Dialog dialog, int result) {
	                }, 0.0f, -1);

                return;
            }

                // Once the request returns, the used message appears; on OK the listener is told
                // first, then one unit leaves the parent list and the global stack.
                mParent.sendUseItem(itemData.id, (bool isSuccess) => {
                        string message = ItemTabPanel.getFormatedText(ItemConstants.ITEM_MESSAGE_USED_OK, itemData.name );

          DialogManager g = DialogManager.Instance;
          g.CallAppliDialog(message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate (Dialog dialog, int result) {
                if (mOnClickListener != null) ((OnClickListener)mOnClickListener).onCLickOk(this);                              
		// The cast requires the parent to be an ItemTabPanelItem.
		ItemTabPanelItem itemTabPanelItem = (ItemTabPanelItem) mParent;
                itemTabPanelItem.deleteItem(itemData, 1);
                GameStateManager.DecItemStack( itemData.id, 1 );
                        }, 0.0f, -1);

                });
        }
    }

	public void		onCLickCancel()
    {
    	// Opened for a specific item, cancel leaves the whole scene instead of returning to the
    	// list.
    	if(mParent.getSpecifiedItemId() > 0){
			GameStateManager.GotoPrevScene();
			return;
        }
        mParent.backFromChild(0);
	}

    public void onCLickSale()
    {
        if (mOnClickListener != null) ((OnClickListener)mOnClickListener).onCLickSale(this);
    }

    public static GameObject getImagePreview()
    {
        return sImagePreview;
    }

    public static void cleanupImagePreview()
    {
        sImagePreview = null;
    }

    /// <summary>
    /// Returns true when user data is missing; otherwise only the listed categories can pass, and
    /// any other category is refused.
    /// </summary>
    private bool isValidItem(ItemData itemData)
    {
        bool result = false;
        UserData userData = GameStateManager.UserData.Value;
        if (userData == null) return true;

        if (itemData.category_id == ItemCategoryId.FOR_TRAINING)
        {
            // Example: training_point 3 of 5 passes, 5 of 5 fails; match and legend points work
            // the same way.
            if (userData.training_point < userData.max_training_point)
                result = true;
        }
        else if (itemData.category_id == ItemCategoryId.FOR_MATCH)
        {
            if (userData.match_point < userData.max_match_point)
                result = true;
        }
        else if (itemData.category_id == ItemCategoryId.FOR_LEGEND)
        {
            if (userData.legend_point < userData.max_legend_point)
                result = true;
        }
        else if (itemData.category_id == ItemCategoryId.FOR_EXTEND_FOOTBALLER_SLOT)
        {
            // Slot ids other than the six below stay refused.
            result = false;

            Debug.Log("<color=magenta> itemData.id=" + itemData.id + " " + userData.extra_slot_count + "/" + DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("MAX_USER_FOOTBALLER_EXTRA_SLOT_COUNT").intValue + "</color>");
            // Each id adds 1, 5 or 10 slots; with extra_slot_count 42 and a maximum of 50, id 101
            // gives 43 and passes, while 103 gives 52 and fails.
            switch (itemData.id)
            {
            case 101://人選の扉
                if (userData.extra_slot_count + 1 <= DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("MAX_USER_FOOTBALLER_EXTRA_SLOT_COUNT").intValue) result = true;
                break;
            case 102://人選の鍵
                if (userData.extra_slot_count + 5 <= DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("MAX_USER_FOOTBALLER_EXTRA_SLOT_COUNT").intValue) result = true;
                break;
            case 103://人選の風
                if (userData.extra_slot_count + 10 <= DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("MAX_USER_FOOTBALLER_EXTRA_SLOT_COUNT").intValue) result = true;
                break;
            case 111://奨学生の扉
                if (userData.extra_slot_count + 1 <= DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("MAX_USER_FOOTBALLER_EXTRA_SLOT_COUNT").intValue) result = true;
                break;
            case 112://奨学生の鍵
                if (userData.extra_slot_count + 5 <= DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("MAX_USER_FOOTBALLER_EXTRA_SLOT_COUNT").intValue) result = true;
                break;
            case 113://奨学生の風
                if (userData.extra_slot_count + 10 <= DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("MAX_USER_FOOTBALLER_EXTRA_SLOT_COUNT").intValue) result = true;
                break;
		}
        }
        return result;
    }
    /// <summary>
    /// Hides this panel and opens a fresh select window that reports back to
    /// CallbackSelectPlayerWindow with the result and item.
    /// </summary>
    private void OpenSelectPlayerWindow( ItemData _item )
    {
        if ( _item == null ) return;
		
		GameStateManager.DeactivateChildren(gameObject, false);
        gameObject.SetActiveRecursively(false);

		objectSelectWindow = Instantiate(prefabSelectWindow) as SelectPlayerWindow;
	
		if( _item.category_id== ItemCategoryId.COACH )
		{
			// Only COACH items reuse the saved scroll offset.
			objectSelectWindow.playerListScrollPos = playerListScrollPos;
		}
		
		objectSelectWindow.Open( _item, CallbackSelectPlayerWindow );
    }
    /// <summary>
    /// Used consumes one unit and notifies the listener; any other result shows the detail panel
    /// again. The window is destroyed in both cases.
    /// </summary>
    private void CallbackSelectPlayerWindow( SelectPlayerWindow.Result _result, ItemData _item )
    {
		Debug.Log( "CallbackSelectPlayerWindow" );

        if ( _result == SelectPlayerWindow.Result.Used )
        {
            ItemTabPanelItem itemTabPanelItem = (ItemTabPanelItem)mParent;
            itemTabPanelItem.deleteItem( _item, 1 );
            GameStateManager.DecItemStack( _item.id, 1 );
            if (mOnClickListener != null) ((OnClickListener)mOnClickListener).onCLickOk(this);                              
			if( _item.category_id== ItemCategoryId.COACH )
			{
				// The scroll offset must be read here, before the window is destroyed below.
				playerListScrollPos = objectSelectWindow.playerList.ScrollPosition;
			}
		}
		else
		{
			GameStateManager.DeactivateChildren(gameObject, true);
			gameObject.SetActiveRecursively(true);
			// Re-running setup reparents the preview under this panel; its texture is kept because
			// sImagePreview is already set.
			setup(_item);
			// 次回使用時はスクロールリセット.
			if( _item.category_id == ItemCategoryId.COACH )
			{
				playerListScrollPos = 0.0f;
			}
		}
		
		if( objectSelectWindow != null )
		{
			Debug.Log("Destroy");
			Destroy(objectSelectWindow.gameObject);
			objectSelectWindow = null;
		}
    }
}
/*----------------------------------------------------------------------------------------
   class ItemTabPanelChildItemDetail
----------------------------------------------------------------------------------------*/

/*----------------------------------------------------------------------------------------
   class ItemTabPanelChildItemResult
----------------------------------------------------------------------------------------*/
// class ItemTabPanelChildItemResult
public class ItemTabPanelChildItemResult : ItemTabPanelChild
{
	/// <summary>
	/// Labels and play button of the use-result panel, filled by setup.
	/// </summary>
	public		Label			mItemName		= null;
	public		Label			mItemDesc		= null;
	public		Label			mItemCount		= null;
	public		LabelButton		mButtonPlay		= null;

	public override void		activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
	{
		if(mPanelManager == null){
			return;
		}

		base.activate(parent, itemData, count, skip);

		mPanelManager.BringIn(GetComponent<UIPanel>());

		setup(itemData);
	}

	void	setup(ItemData itemData)
	{
		// Reuses the preview object built by the detail panel's setup.
		GameObject previewImage = ItemTabPanelChildItemDetail.getImagePreview();
		previewImage.transform.parent = GetComponent<UIPanel>().transform;
		GameStateManager.DeactivateChildren(previewImage, true);
		previewImage.SetActiveRecursively(true);

		mItemName.Text =  itemData.name;
		mItemDesc.Text =  itemData.description;
		// Shows the count before and after use, e.g. owned 3 gives 3 and 2.
		mItemCount.Text = string.Format(TextDataManager.Change(ItemConstants.ITEM_LABEL_CHANGED_COUNT), mCurrentCount, (mCurrentCount - 1));
		if(	itemData.category_id == ItemCategoryId.LEVEL_UP ||
			itemData.category_id == ItemCategoryId.COACH ||
			itemData.category_id == ItemCategoryId.STATUS_RESET ||
			itemData.category_id == ItemCategoryId.SKILL_BALL ||
			itemData.category_id == ItemCategoryId.SKILL_SPOIT ||
			itemData.category_id == ItemCategoryId.FOR_EXTEND_FOOTBALLER_SLOT
		)
		{
			// For player or slot items the button is relabeled only while stock remains; with none
			// left it is hidden.
			if(GameStateManager.HaveItemStack( itemData.id ) > 0){	// まだアイテムが存在する？
				mButtonPlay.Text = TextDataManager.Change("C_ITEM_BUTTON_POS_STATUS");
			}else{
				//ボタン非表示
				GameStateManager.DeactivateChildren(mButtonPlay.gameObject, false);
             	mButtonPlay.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			// Every other category gets the match label unless it is FOR_TRAINING.
			mButtonPlay.Text = ( itemData.category_id == ItemCategoryId.FOR_TRAINING ) ? ItemTabPanel.getFormatedText(ItemConstants.ITEM_BUTTON_POS_TRAINING, 0) : ItemTabPanel.getFormatedText(ItemConstants.ITEM_BUTTON_POS_MATCH, 0);
		}
		
		if( mParent.getSpecifiedItemId() > 0 ){
			// The button's parent object is passed as the group whose labels change.
			changeButtonLabel( mButtonPlay.transform.parent.gameObject );
		}
	}

	public void		onCLickCancel()
	{
		if(mParent.getSpecifiedItemId() > 0){
			GameStateManager.GotoPrevScene();
			return;
		}
		mParent.backFromChild(0);
	}

	public void		onCLickPlay()
	{
		//ステータスアップ、移動経験アップ、ステータスリセット、監督薬、スキルボール、スキルスポイト、人選の扉・鍵・風
		if (((ItemData)mCurrentItemData).category_id== ItemCategoryId.LEVEL_UP
			|| ((ItemData)mCurrentItemData).category_id== ItemCategoryId.COACH
			|| ((ItemData)mCurrentItemData).category_id== ItemCategoryId.STATUS_RESET
			|| ((ItemData)mCurrentItemData).category_id== ItemCategoryId.SKILL_BALL
			|| ((ItemData)mCurrentItemData).category_id== ItemCategoryId.SKILL_SPOIT
			|| ((ItemData)mCurrentItemData).category_id== ItemCategoryId.FOR_EXTEND_FOOTBALLER_SLOT)
			{

            // Player and slot items go back to the parent with the item id instead of 0, the value
            // the cancel paths pass.
            mParent.backFromChild(((ItemData)mCurrentItemData).id);

		}else{
			// Training is the default for categories not matched below.
			GameScene scene = GameScene.Training;

			ItemCategoryId category_id= ((ItemData)mCurrentItemData).category_id;
			if( category_id== ItemCategoryId.FOR_MATCH ) {
				// Example: a match item opened from RepresentationFriendSelect sends the user to
				// RepresentationGame; unmatched previous scenes go to League.
				if(mParent.getPrevScene() == GameScene.RepresentationGame || mParent.getPrevScene() == GameScene.RepresentationFriendSelect){
					scene = GameScene.RepresentationGame;
				} else if(mParent.getPrevScene() == GameScene.NightRepresentationGame){
					scene = GameScene.NightRepresentationGame;
				} else if(mParent.getPrevScene() == GameScene.FriendMatchList){
					scene = GameScene.FriendMatchList;
				} else {
					scene = GameScene.League;
				}
			} else if( category_id== ItemCategoryId.FOR_TRAINING ) {
				if(mParent.getPrevScene() == GameScene.SelfTraining){
					scene = GameScene.SelfTraining;
				} else {
					scene = GameScene.Training;
				}
			} else if( category_id== ItemCategoryId.FOR_LEGEND ) {
				scene = GameScene.Legend;
			}

			GameStateManager.GotoSceneFromMenuBar( scene, null );
		}
	}
}
/*----------------------------------------------------------------------------------------
   class ItemTabPanelChildItemResult
----------------------------------------------------------------------------------------*/

/*----------------------------------------------------------------------------------------
   class ItemTabPanelChildItemSaleConfirm
----------------------------------------------------------------------------------------*/
// class ItemTabPanelChildItemSaleConfirm
public class ItemTabPanelChildItemSaleConfirm : ItemTabPanelChild
{
	/// <summary>
	/// Callbacks the owner receives once a sale finishes or is cancelled.
	/// </summary>
	public interface OnClickListener : OnClickListenerBase
	{
		void	onCLickSaleOK(ItemTabPanelChild itemTabPanelChild);
		void	onCLickSaleCancel(ItemTabPanelChild itemTabPanelChild);
	}

	public Label		mItemName	= null;
	public Label		mItemDesc	= null;
	public Label		mItemCount	= null;
	/// <summary>
	/// Index 0 shows the sell price, index 1 the club money figure getClubMoney returns for that
	/// price.
	/// </summary>
	public Label[]		mItemPrices	= new Label [2];

	public override void		activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
	{
		if(mPanelManager == null){
			return;
		}

		base.activate(parent, itemData, count, skip);

		mPanelManager.BringIn(GetComponent<UIPanel>());

		setup(itemData);
	}

	void	setup(ItemData itemData)
	{
		GameObject	previewImage	= ItemTabPanelChildItemDetail.getImagePreview();
		previewImage.transform.parent = GetComponent<UIPanel>().transform;
		GameStateManager.DeactivateChildren(previewImage, true);
		previewImage.SetActiveRecursively(true);

		mItemName.Text =  itemData.name;
		mItemDesc.Text =  itemData.description;
		// Same before/after count as the use-result panel, since confirming sells one unit.
		mItemCount.Text = string.Format(TextDataManager.Change(ItemConstants.ITEM_LABEL_CHANGED_COUNT), mCurrentCount, (mCurrentCount - 1));
		mItemPrices[0].Text = TextDataManager.Change("C_ITEM_LABEL_SALE_PRICE") + itemData.sell_price.ToString();
		mItemPrices[1].Text = TextDataManager.Change("C_ITEM_LABEL_SALE_CLUB_MONEY") + getClubMoney((int)itemData.sell_price).ToString();
	}

	public void		onCLickSaleOK()
	{
		ItemData	itemData	= mCurrentItemData as ItemData;

		// Sells one unit of the item; on dialog OK, club money is updated, one unit is removed
		// from the list and stack, and the listener is notified last.
		mParent.sendSellItem(Network.MessageSellItem.ItemType.ITEM, itemData.id, (bool isSuccess) => {
			string message = ItemTabPanel.getFormatedText(ItemConstants.ITEM_MESSAGE_SOLD_OK, itemData.name);

                        DialogManager g = DialogManager.Instance;
                        g.CallAppliDialog(message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate (Dialog dialog, int result) {

						setClubMoney(itemData.sell_price);
						ItemTabPanelItem itemTabPanelItem = (ItemTabPanelItem)mParent;
						itemTabPanelItem.deleteItem(itemData, 1);
                        GameStateManager.DecItemStack(itemData.id, 1);
			
						if(mOnClickListener != null) ((OnClickListener)mOnClickListener).onCLickSaleOK(this);
			}, 0.0f, -1);
		});
	}

	public void		onCLickSaleCancel()
	{
		// Only notifies the listener; the panel does not navigate itself.
		if(mOnClickListener != null) ((OnClickListener)mOnClickListener).onCLickSaleCancel(this);
	}
}
/*----------------------------------------------------------------------------------------
   class ItemTabPanelChildItemSaleConfirm
----------------------------------------------------------------------------------------*/

/*----------------------------------------------------------------------------------------
   class ItemTabPanelChildItemSaleResult
----------------------------------------------------------------------------------------*/
// class ItemTabPanelChildItemSaleResult
public class ItemTabPanelChildItemSaleResult : ItemTabPanelChild
{
	public		Label			mItemName		= null;
	public		Label			mItemDesc		= null;
	public		Label			mItemCount		= null;
	/// <summary>
	/// Shows the club money value getClubMoney returns for 0.
	/// </summary>
	public		Label			mClubMoney		= null;

	public override void		activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
	{
		if(mPanelManager == null){
			return;
		}

		base.activate(parent, itemData, count, skip);

		mPanelManager.BringIn(GetComponent<UIPanel>());

		setup(itemData);
	}

	void	setup(ItemData itemData)
	{
		GameObject previewImage = ItemTabPanelChildItemDetail.getImagePreview();
		previewImage.transform.parent = GetComponent<UIPanel>().transform;
		GameStateManager.DeactivateChildren(previewImage, true);
		previewImage.SetActiveRecursively(true);

		mItemName.Text =  itemData.name;
		mItemDesc.Text =  itemData.description;
		// Subtracts the unit just sold from the count given to activate.
		mItemCount.Text = ItemTabPanel.getFormatedText(ItemConstants.ITEM_LABEL_OWNED_COUNT, mCurrentCount - 1);
		mClubMoney.Text = TextDataManager.Change("C_ITEM_LABEL_CLUB_MONEY") + getClubMoney(0).ToString();
	}

	public void		onCLickSaleExit()
	{
		// Same exit rule as the cancel handlers: previous scene for a specific item, otherwise
		// back to the list.
		if(mParent.getSpecifiedItemId() > 0){
			GameStateManager.GotoPrevScene();
			return;
		}

		mParent.backFromChild(0);
	}
}
/*----------------------------------------------------------------------------------------
   class ItemTabPanelChildItemSaleResult
----------------------------------------------------------------------------------------*/
