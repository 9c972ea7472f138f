/*
 * Shows the gacha result panel: the price and remaining-count captions, the drawn player's stats,
 * and that player's avatar under a dedicated camera. initialize must give it the scene first;
 * setup then loads the player list for the group, picks the drawn footballer, fills the text and
 * builds the avatar. setup also asks the camera's clip controller to refresh, and Update later
 * moves the camera once, after that controller reports the refresh.
 */
using System;
using Network;

public class GachaResultPanel : UnityEngine.MonoBehaviour {

	#region シリアライズフィールド
	/// <summary>
	/// Avatar root; selectPlayer moves it down by mAvatarCtrlVoffset.
	/// </summary>
	public UnityEngine.Transform		mAvatarCtrlTranse = null;
	public UnityEngine.GameObject		mLeftAvatarTrans = null;
	public UnityEngine.GameObject		mRightAvatarTrans = null;
	public UnityEngine.Camera			mAvatarCamera = null;
	public UnityEngine.GameObject		mDeactiveArrows;		// 同じ選手説明三角ボタン
	public UnityEngine.GameObject		mDeactiveCaption;		// 同じ選手
	public UnityEngine.GameObject		mDeactiveAttention;		// 同じ選手説明外枠
	/// <summary>
	/// Arrays that are filled together by the shared player-detail label setter.
	/// </summary>
	public Label[]						mPlayerParams = new Label[ 12 ];		// プレイヤーパラメータ
	public UnityEngine.GameObject[]		mKeeperParams = new UnityEngine.GameObject[ 2 ];		// ゴールキーパーパラメータ
	public Label[]						mPlayerSkills = new Label[ 3 ];		// スキル
	public float						mAvatarCtrlVoffset = -32f;
	public float						mAvatarCameraOrthSize = 96f;
	public Label mCandPriceComment;
	public Label mCandRestComment;
	#endregion

	#region フィールド
	private GachaScene mGachaScene;
	private GachaData[] mGachaDatas;
	private PcFootballerData mSelectedPcFootballerData;

	//カメラ描画位置調整
	private GuiCameraClipController m_pCameraClipController = null;
	/// <summary>
	/// Set after Update moves the camera, so the move happens once per setup; setup clears it
	/// again.
	/// </summary>
	private bool m_bForceSetting = false;

	public SocialManager sm;
	#endregion

	#region MonoBehaviourイベント
	public void initialize(GachaScene gachaScene) {
		mGachaScene = gachaScene;
	}
	#endregion

	#region Update
	/// <summary>
	/// The clip controller is fetched lazily, because the camera can be assigned after the panel
	/// exists.
	/// </summary>
	public void Update()
	{
		if(m_pCameraClipController == null && mAvatarCamera != null)
		{
			this.m_pCameraClipController = this.mAvatarCamera.GetComponent<GuiCameraClipController>();
		}
		if( !m_bForceSetting && m_pCameraClipController != null && this.m_pCameraClipController.getUpdateSetting())
		{
			// Places the camera at a fixed offset from its parent, 230 left, 65 down and 400 back.
			this.mAvatarCamera.gameObject.transform.position = new UnityEngine.Vector3(this.mAvatarCamera.gameObject.transform.parent.transform.position.x-230, this.mAvatarCamera.gameObject.transform.parent.transform.position.y-65, this.mAvatarCamera.gameObject.transform.parent.transform.position.z-400 );
			m_bForceSetting = true;
		}
	}
	#endregion

	#region パブリックメソッド
	/// <summary>
	/// Returns the drawn footballer's data, or null when initialize has not run.
	/// mSelectedPcFootballerData must be set before setText and selectPlayer, because both read it.
	/// </summary>
	public PcFootballerData setup( GachaGroupData groupData, int categoryItemIndex, int selectedPlayerNo) {
		if( mGachaScene == null ) {
			return null;
		}

		if(mAvatarCamera != null)
		{
			GuiCameraClipController cameraController = this.mAvatarCamera.GetComponent<GuiCameraClipController>();
			
			if(cameraController != null)
			{
				//パネルの時と位置調整
				cameraController.UpdateSetting(new GuiCameraClipController.CenterPosition(-250 , -440 , 400 ));
				// Clearing the flag before turning the controller's update on lets Update move the
				// camera again for this panel.
				this.m_bForceSetting = false;
				cameraController.setUpdateSetting(true);
			}

		}

		this.mAvatarCamera.orthographicSize = this.mAvatarCameraOrthSize;
		this.mAvatarCamera.clearFlags = UnityEngine.CameraClearFlags.Depth;
		
		// 選手ガチャリストを取得
		if( groupData.gacha_eleven_id > 0 ) {
			// Eleven-draw groups use the combined high/low list, the same one the messenger
			// searched, so the drawn index points at the same entry.
			GachaElevensData gachaElevenData = GachaElevensDataManager.GetGachaElevensData( groupData.gacha_eleven_id );
			mGachaDatas = GachaDataManager.MakeList2( gachaElevenData.gacha_group_id_high, gachaElevenData.gacha_group_id_low, false );
		} else {
			mGachaDatas = GachaDataManager.MakeList( groupData.id, false );
		}

		bool isSpecialPrice = mGachaScene.judgeSpecialPrice( categoryItemIndex , true);
		bool isSpecialPriceCampaigns = mGachaScene.judgeSpecialPriceCampaigns(  categoryItemIndex,true );
		bool isSpecialPriceCampaignsNow = mGachaScene.judgeSpecialPriceCampaignsNow( categoryItemIndex );
		
		mSelectedPcFootballerData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get( mGachaDatas[ selectedPlayerNo ].pc_footballer_id );
		
		setText( groupData, isSpecialPrice, isSpecialPriceCampaigns, isSpecialPriceCampaignsNow);
		// Shows the drawn player's info and builds the avatar for the same index.
		selectPlayer( selectedPlayerNo );

		// 「同じ選手入ってます」
		GameStateManager.DeactivateChildren( this.mDeactiveArrows, false );
		GameStateManager.DeactivateChildren( this.mDeactiveCaption, false );
		GameStateManager.DeactivateChildren( this.mDeactiveAttention, false );
		// The same-player notice starts hidden each time the panel is set up.
		this.mDeactiveArrows.SetActiveRecursively( false );
		this.mDeactiveCaption.SetActiveRecursively( false );
		this.mDeactiveAttention.SetActiveRecursively( false );

		// 当チケットの選手情報を返しておく.
		return mSelectedPcFootballerData;
	}
	#endregion

	#region 文字列表示設定
	/// <summary>
	/// Starts from groupData.price. If the group has an initial campaign price, is not at special
	/// price and a special campaign applies, it uses init_price_campaign. If the group has no
	/// initial campaign price, both campaign flags are cleared instead. When the group has a
	/// campaign price, price_campaign replaces either value.
	/// </summary>
	private void setText(GachaGroupData groupData, bool isSpecialPrice, bool isSpecialPriceCampaigns, bool isSpecialPriceCampaignsNow) {
		string priceText = null;
		int price = groupData.price;
		
		if(CampaginSchedulesDataManager.IsGachaInitPrice(groupData.id)){
			if( !isSpecialPrice && isSpecialPriceCampaigns ) {
				price = groupData.init_price_campaign;
			}
		}else{
			isSpecialPriceCampaignsNow = false;
			isSpecialPriceCampaigns = false;
		}
		// The remaining count uses the campaign-now flag after it may have been cleared above.
		int rest = GachaScene.getRest(groupData, false, isSpecialPriceCampaignsNow);
		
		if(CampaginSchedulesDataManager.IsGachaPrice(groupData.id)){
			price = groupData.price_campaign;
		}
		
		string restText = GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_REST, rest );
		// Each category picks its own caption format; the rest text stays the generic one unless a
		// case replaces it.
		switch( (GachaScene.Category)(groupData.category_id) ) {
		case GachaScene.Category.FRIEND:
			if( isSpecialPrice ) {
				priceText = GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_RESULT_FRIEND_POINT_FREE, price );
			} else {
				priceText = GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_RESULT_FRIEND_POINT, price );
			}
			break;
		case GachaScene.Category.ELEVEN:
			restText = string.Empty;
			// Shows the total of 11 and how many draws were left out. For example, 9 stored
			// results give 11 and 2.
			priceText = System.String.Format( TextDataManager.Change( GachaScene.GACHA_LABEL_RESULT_ELEVEN ) , 11,11-GachaScene.ElevenResultDataList.Count);
			break;
		case GachaScene.Category.PREMIUM:
		case GachaScene.Category.OLYMPIC:
			if( isSpecialPrice ) {
				price = groupData.init_price;
			}
			priceText = GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_RESULT_BFB_POINT, price );
			break;
		case GachaScene.Category.SILVER:
			if( isSpecialPrice ) {
				price = groupData.init_price;
			}
			priceText = GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_RESULT_CLUB_MONEY, price );
			break;
		case GachaScene.Category.BRONZE:
		case GachaScene.Category.GOLD:
		case GachaScene.Category.CAMPAIGN:
			// For ticket categories the price caption names the ticket item. If the item cannot be
			// found, priceText stays null.
			string requestItemId = null;	// 使用するガチャチケットID(ロード用)
			int requestItemKey = 0;			// 使用するガチャチケットID(一覧DBから引く用)
			bool isMyGold = false;			// プロジェクト固有ゴールドの場合
			
			// ガチャチケットのキーだけ代入.
			if( ( groupData.category_id ) == (int)GachaScene.Category.BRONZE ) {
				requestItemId = GachaScene.BRONZE_GACHA_TICKET_ITEM_ID;
			} else if( ( groupData.category_id ) == (int)GachaScene.Category.SILVER ) {
				requestItemId = GachaScene.SILVER_GACHA_TICKET_ITEM_ID;
			} else if( ( groupData.category_id ) == (int)GachaScene.Category.GOLD ) {
				requestItemId = GachaScene.GOLD_GACHA_TICKET_ITEM_ID;
				isMyGold = true;
			} else if( groupData.category_id == (int)GachaScene.Category.CAMPAIGN ) {
				requestItemId = string.Empty;
				requestItemKey = groupData.payment_item_id;
			}
			// The campaign case uses the group's payment item directly; the other cases look up
			// the item id from a game constant.
			if( requestItemId != null ) {
				if( requestItemKey == 0 ) {
					requestItemKey = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( requestItemId ).intValue;
				}
				ItemData itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get( requestItemKey );
				if( itemData != null ) {
					if( isMyGold ) {
						// For gold, the key switches to the player's own gold ticket so its count
						// can be shown. With a count of 0 the caption shows only the rest count;
						// otherwise it shows the rest count and the owned number.
						requestItemKey = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( GachaScene.MY_GOLD_GACHA_TICKET_ITEM_ID ).intValue;
						int ownNum = GameStateManager.HaveItemStack(requestItemKey);
						if(ownNum == 0)
						{
							restText = System.String.Format( TextDataManager.Change( GachaScene.GACHA_LABEL_GOLD_REST ), rest  );
						}else{
							restText =  System.String.Format( TextDataManager.Change("C_GACHA_LABEL_OWN_GOLD_REST") , rest, ownNum);
						}
					}
					priceText = String.Format( TextDataManager.Change( GachaScene.GACHA_LABEL_RESULT_GACHA_TICKET ), itemData.name, price );
				}
			}
			break;
		}
		mCandPriceComment.Text = priceText;
		mCandRestComment.Text = restText;

		// Stat and skill labels always show the footballer chosen in setup.
		ItemTabPanelChildPlayerDetail.setPlayerParamsLabel( mSelectedPcFootballerData, mPlayerParams, mKeeperParams, mPlayerSkills );
	}
	#endregion

	#region 選手変更
	/// <summary>
	/// The info panel uses the footballer chosen in setup, while the avatar uses the entry at
	/// index, so both show the same player only when index matches the setup index.
	/// </summary>
	public void selectPlayer( int index ) {
		mGachaScene.setPlayerDisplayInfo(1, mSelectedPcFootballerData );
		mAvatarCtrlTranse.localPosition = new UnityEngine.Vector3(0, mAvatarCtrlVoffset);
		mGachaScene.createAvatar( mLeftAvatarTrans, DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get( mGachaDatas[ index ].pc_footballer_id ) );
	}
	#endregion
}
