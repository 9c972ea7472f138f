/*
 * Builds the gacha category screen. Each of six base slots gets a "coming soon" placeholder
 * banner. Each group with a nonzero, not yet placed position id then gets a clickable banner in
 * slot position_id - 1, with price and balance labels filled by setText, and an optional item
 * gacha goes into slot index 3 with its own cost labels. initialize must run before setup, which
 * records the placed map ids in SetMapList and their group indices in ItemIndexList so that
 * reSetup can refresh the labels without rebuilding banners. At the end, setup destroys unused
 * slots and the three templates, so it can run only once per panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Network;
using GachaListScene;
using GachaListScene.PlayerItem;

public class GachaCategoryPanel : MonoBehaviour
{
	/// <summary>
	/// Slots for real banners, indexed by position_id - 1; indices 0–3 hold small banners. At the
	/// end of setup a slot is destroyed unless its 1-based id is in SetMapList.
	/// </summary>
	public GameObject[] mCategoryItems   = new GameObject[6];
	/// <summary>
	/// Background slots that each receive a placeholder banner; setup never destroys these.
	/// </summary>
	public GameObject[] mCategoryBaseItems = new GameObject[6];
	/// <summary>
	/// Templates cloned by setup: mBanner for large banners and for every placeholder, mBanner_S
	/// for small banners, mImage for the icon quad. setup destroys all three when it finishes.
	/// </summary>
	public GameObject mBanner;
	public GameObject mBanner_S;
	public GameObject mImage;
	
	/// <summary>
	/// Set only by initialize; setup and reSetup return at once while mGachaScene is null.
	/// </summary>
	private GachaScene mGachaScene;
	private GachaGroupData[] mGachaGroupDatas;
	private ItemGachaData mItemGatchaData;
	
	/// <summary>
	/// Blue marks an affordable or nonzero balance and red a short one, in setText and in the item
	/// gacha labels.
	/// </summary>
	public Color DescriptionColor_Blue = new Color(0.0f, 0.85f, 1.0f);
	public Color DescriptionColor_Red = new Color(1.0f,0.11f,0.11f);
	
	/// <summary>
	/// Local scale for the icon quad in large slots; the _S size is used for slots 0–3.
	/// </summary>
	private readonly Vector3 PANEL_IMAGE_SIZE = new Vector3(205f, 366f, 1f);
	private readonly Vector3 PANEL_IMAGE_SIZE_S = new Vector3(203f, 177f, 1f);
	
	/// <summary>
	/// The item gacha appends 4 here without an ItemIndexList entry and after all group entries, so
	/// the two lists share indices for every entry before it.
	/// </summary>
	public List<int> SetMapList = new List<int>();	//pos_id変換後のMapID配列
	public List<int> ItemIndexList = new List<int>();//mGachaGroupDatasの配列のindex
	
	/// <summary>
	/// Label Y positions for large slots; LABEL3 is the second-price line and is shown only when
	/// two prices apply.
	/// </summary>
	private static readonly float LABEL1_DEFAULT_Y = -112f;
	private static readonly float LABEL2_DEFAULT_Y = -147f;
	private static readonly float LABEL3_DEFAULT_Y = -95f; //進化用Yの値
	
	private static readonly float LABEL1_DEFAULT_Y_S = -30f;
	private static readonly float LABEL2_DEFAULT_Y_S = -56f;
	private static readonly float LABEL3_DEFAULT_Y_S = -43f;
	
	/// <summary>
	/// Only stores references and builds nothing; call it before setup.
	/// </summary>
	public void initialize ( GachaScene gachaScene, GachaGroupData[] gachaGroupDatas, ItemGachaData itemGachaData )
	{
		mGachaScene = gachaScene;
		mGachaGroupDatas = gachaGroupDatas;
		mItemGatchaData = itemGachaData;
	}
	public void setup ( bool[] isSpecialPrices, AssetBundle _bundle )
	{
		if ( mGachaScene == null )
		{
			return ;
		}
		
		//スペシャル料金ない場合は高い方がでてしまうので、一旦、高い方に戻す
		mGachaScene.judgeSpecialPrice(0);
		// キャンペーン割引の判定 
		mGachaScene.judgeSpecialPriceCampaigns(0);
		// Debug output only.
		Debug.LogWarning("mCategoryItemsMapId.Count" + mGachaScene.mCategoryItemsMapId.Length);
		
		
		// Cleared so that both lists describe only this run.
		SetMapList.Clear();
		ItemIndexList.Clear();
		
		// banner space prepare
		for ( int i=0;  i<mGachaGroupDatas.Length && i<6;  i++ )
		{
			// Copies up to six position ids into the scene; entries past the group count keep
			// whatever values they held before.
			mGachaScene.mCategoryItemsMapId[i] = mGachaGroupDatas[i].position_id;
		}
				
		// Placeholders always clone mBanner, but slots 0–3 get the small icon scale and the small
		// "coming soon" icon.
		for (int i=0; i<6; ++i) {
			GachaGroupData info = new GachaGroupData();
			bool isSmallBanner = false;
			if(i<4){
				isSmallBanner=true;		//0~3 small banner
				info.icon = "gacha_comingSoon_S"; //未入荷バナー読み込み
			}else{
				info.icon = "gacha_comingSoon"; //未入荷バナー読み込み
			}
			
			GameObject banner_gacha = (GameObject)Instantiate(mBanner);
			GameObject image_gacha = (GameObject)Instantiate(mImage);
			image_gacha.renderer.material.mainTexture = info.LoadIcon( _bundle );
			Transform item = mCategoryBaseItems[i].transform;
			// While unparented, localPosition equals the world position, so the banner sits on the
			// slot, moves 1 unit along -z, and keeps that world position when parented.
			banner_gacha.transform.localPosition = item.position;
			banner_gacha.transform.Translate(0, 0, -1.0f);
			banner_gacha.transform.parent = item;
			image_gacha.transform.parent = banner_gacha.transform;
			// The icon sits 0.1 in front of its banner so that it draws over it.
			image_gacha.transform.position = banner_gacha.transform.position + new Vector3(0, 0, -0.1f);
			if(isSmallBanner){
				image_gacha.transform.localScale = PANEL_IMAGE_SIZE_S;
			}else{
				image_gacha.transform.localScale = PANEL_IMAGE_SIZE;
			}
			image_gacha.SetActive(true);
		}
		
		// set data
		for ( int i= 0; i<mGachaScene.mCategoryItemsMapId.Length; i++ )
		{
			if(i == mGachaGroupDatas.Length)
			{
				break;
			}
			int id = mGachaScene.mCategoryItemsMapId[i];
			// A map id of 0 means the group has no slot and gets no banner.
			if ( id == 0 ) 
			{
				continue;
			}
			
			
			// On duplicate position ids the first group wins and later ones are skipped.
			if(IsMapId(id) == true)
			{
				continue;
			}
			SetMapList.Add(id);
			ItemIndexList.Add(i);
			
			// Converts the 1-based map id to a slot index: for example, 5 becomes 4 (large banner)
			// and 2 becomes 1 (small banner).
			id -= 1;
			bool isSmallBanner = false;
			if(id<4){
				isSmallBanner=true;
			}
			
			GachaGroupData info = mGachaGroupDatas[i];
			
			GameObject banner_gacha = null;
			
			if(isSmallBanner){
				banner_gacha = (GameObject)Instantiate(mBanner_S);
			}else{
				banner_gacha = (GameObject)Instantiate(mBanner);
			}
			GameObject image_gacha = (GameObject)Instantiate(mImage);
			image_gacha.SetActive(true);
			image_gacha.renderer.material.mainTexture = info.LoadIcon( _bundle );
			UIButton button_banner = (UIButton)banner_gacha.GetComponent(typeof(UIButton));
			// The button method name is built from the slot index, for example slot 4 gives
			// "onClick_Category04".
			button_banner.methodToInvoke = "onClick_Category0" + (id);
			Transform item = mCategoryItems[id].transform;
			banner_gacha.transform.localPosition = item.position;
			banner_gacha.transform.Translate(0, 0, -1.0f);
			banner_gacha.transform.parent = item;
			image_gacha.transform.parent = banner_gacha.transform;
			image_gacha.transform.position = banner_gacha.transform.position + new Vector3(0, 0, -0.1f);
			if(isSmallBanner){
				image_gacha.transform.localScale = PANEL_IMAGE_SIZE_S;
			}else{
				image_gacha.transform.localScale = PANEL_IMAGE_SIZE;
			}
			// Passes the slot index for label lookup and layout, and the group index for the price
			// flags.
			setText(info, isSpecialPrices[i],id,i);
			
			// For the group whose id is 3, the slot's GameObject name is handed to the scene's
			// tutorial setup.
			if(info.id==3) {
				mGachaScene.setButtonNameForTutorial(mCategoryItems[id].name);
			}
		}
		
		// ItemGetTest
		Debug.LogWarning("<color=green>Add Item Gatch Category</color>");
		ItemGachaData info_item = this.mItemGatchaData;
		if(info_item!=null)
		{
			// Recording 4 keeps slot index 3 alive in the destroy loop below and lets reSetup
			// recognise and skip this entry.
			SetMapList.Add(4);
			
			GameObject banner_gacha = (GameObject)Instantiate(mBanner_S);
			GameObject image_gacha = (GameObject)Instantiate(mImage);
			image_gacha.SetActive(true);
			image_gacha.renderer.material.mainTexture = info_item.LoadIcon(_bundle);
			UIButton button_banner = (UIButton)banner_gacha.GetComponent(typeof(UIButton));
			button_banner.methodToInvoke = "onClick_ItemGatcha";
			//4番目はガチャカテゴリの決め打ち
			Transform item = mCategoryItems[3].transform;
			banner_gacha.transform.localPosition = item.position;
			banner_gacha.transform.Translate(0, 0, -1.0f);
			banner_gacha.transform.parent = item;
			image_gacha.transform.parent = banner_gacha.transform;
			image_gacha.transform.position = banner_gacha.transform.position + new Vector3(0, 0, -0.1f);
			image_gacha.transform.localScale = PANEL_IMAGE_SIZE_S;
			
			Label[] components = mCategoryItems[3].GetComponentsInChildren<Label>();
			UserData userData = GameStateManager.UserData.Value;
			Debug.LogWarning("<color=green>Labels Count : "+components.Length+"</color>");
			foreach(Label c in components)
			{
				if(c.name.Equals("Description"))
				{
					// The text key embeds payment_item_id and is formatted with the cost and the
					// paying item's name.
					c.text = string.Format(TextDataManager.Change("C_ITEM_GACHA_ITEM"+ mItemGatchaData.payment_item_id +"_CATEGORY_LINE1"), info_item.payment_item_count, DataBase.ManagerBase<ItemDataManager, ItemData>.Get(mItemGatchaData.payment_item_id).name);
					Vector3 pos = c.transform.localPosition;
					pos.y = -22.5f;
					c.transform.localPosition = pos;
				}
				
				if(c.name.Equals("Description2"))
				{
					// Ids 7 and 8 compare the cost against userData.Money and userData.game_point;
					// any other id compares it against the inventory stack. Red means balance <
					// cost, so a cost of 10 with 9 owned is red and 10 owned is blue.
					if(mItemGatchaData.payment_item_id != 7 && mItemGatchaData.payment_item_id != 8)
					{
						string str = "C_ITEM_GACHA_ITEM"+ mItemGatchaData.payment_item_id +"_CATEGORY_LINE2";
						c.text = string.Format(TextDataManager.Change(str), GameStateManager.HaveItemStack(mItemGatchaData.payment_item_id));
						if(GameStateManager.HaveItemStack(mItemGatchaData.payment_item_id) < info_item.payment_item_count)
						{
							c.textColor = DescriptionColor_Red;
						}
						else
						{
							c.textColor = DescriptionColor_Blue;
						}
					}
					else if(mItemGatchaData.payment_item_id == 7)
					{
						c.text = string.Format(TextDataManager.Change("C_ITEM_GACHA_CATEGORY_LINE2"), userData.Money, DataBase.ManagerBase<ItemDataManager, ItemData>.Get(mItemGatchaData.payment_item_id).name);
						
						if(userData.Money < info_item.payment_item_count)
						{
							c.textColor = DescriptionColor_Red;
						}
						else
						{
							c.textColor = DescriptionColor_Blue;
						}
					}
					else
					{
						c.text = string.Format(TextDataManager.Change("C_ITEM_GACHA_CATEGORY_LINE2"), userData.game_point, DataBase.ManagerBase<ItemDataManager, ItemData>.Get(mItemGatchaData.payment_item_id).name);
						
						if(userData.game_point < info_item.payment_item_count)
						{
							c.textColor = DescriptionColor_Red;
						}
						else
						{
							c.textColor = DescriptionColor_Blue;
						}
					}
					Vector3 pos = c.transform.localPosition;
					pos.y = -50f;
					c.transform.localPosition = pos;
				}
				
				if(c.name.Equals("Description3"))
				{
					// A bonus_item_id of 0 hides the third line entirely.
					if(mItemGatchaData.bonus_item_id != 0)
					{
						c.text = string.Format(TextDataManager.Change("C_ITEM_GACHA_CATEGORY_LINE3"), mItemGatchaData.bonus_item_count, DataBase.ManagerBase<ItemDataManager, ItemData>.Get(mItemGatchaData.bonus_item_id).name);
						Vector3 pos = c.transform.localPosition;
						pos.y = -77.5f;
						c.transform.localPosition = pos;
					}
					else
					{
						c.gameObject.SetActive(false);
					}
				}
			}
		}
		
		// Keeps slot i only when i + 1 was placed: for example, SetMapList {2, 5, 4} keeps slots
		// 1, 4 and 3 and destroys 0, 2 and 5.
		for(int i=0;i<mCategoryItems.Length;++i)
		{
			if(IsMapId(i+1) == true)
			{
				continue;
			}
			GameObject.Destroy(mCategoryItems[i]);
		}
		
		// The templates are gone after this, so calling setup a second time has nothing to clone.
		GameObject.Destroy(mBanner);
		GameObject.Destroy(mBanner_S);
		GameObject.Destroy(mImage);
	}
	
	//Map_Idが含まれているかをbool返す
	public bool IsMapId(int id)
	{
		// Linear search of SetMapList for a 1-based map id; an empty list gives false.
		if(SetMapList.Count==0)return false;
		
		for(int i=0; i<SetMapList.Count; i++)
		{
			if(id==SetMapList[i])
			{
				return true;
			}
		}
		return false;
	}
	
	//指定したMap_ID成分のitemIndex(参照のmGachaGroupDates内の)を返す
	public int GetMapItemIndex(int id)
	{
		// Takes a 0-based slot index and returns the group index whose map id minus 1 equals it,
		// so slot 4 matches map id 5. It also returns 0 when nothing matches or nothing is placed.
		if(SetMapList.Count==0)return 0;
		
		for(int i=0; i<mGachaScene.mCategoryItemsMapId.Length; i++)
		{
			if(id == (mGachaScene.mCategoryItemsMapId[i] - 1))
			{
				return i;
			}
		}
		return 0;
	}
	
	//ガチャSceneからX,Y,Rを回してもらう時に呼ぶ価格再セットアップ
	public void reSetup (bool[] isSpecialPrices)
	{
		// Refreshes only the label texts and colours; banners and slots stay as setup left them.
		if ( mGachaScene == null )
		{
			return ;
		}
		
		//スペシャル料金ない場合は高い方がでてしまうので、一旦、高い方に戻す
		mGachaScene.judgeSpecialPrice(0);
		// キャンペーン割引の判定 
		mGachaScene.judgeSpecialPriceCampaigns(0);
		
		int itemIndex = 0;
		
		// Each recorded entry gives its group index through ItemIndexList and its slot index
		// through map id - 1.
		for(int i=0; i<SetMapList.Count; i++)
		{
			// The item gacha entry has no group data and its labels are not refreshed here.
			if(SetMapList[i] == 4 && this.mItemGatchaData != null)
			{
				continue;
			}
			
			itemIndex = ItemIndexList[i];
			setText(mGachaGroupDatas[itemIndex], isSpecialPrices[itemIndex],SetMapList[i]-1,itemIndex);
		}
	}
	
	//一元化したレイベルセット
	private void setText( GachaGroupData groupData, bool isSpecialPrice, int itemNo, int itemIndex )
	{
		// Passing true also finds inactive labels, so a hidden Description3 can be filled and
		// shown again.
		Label[] components = mCategoryItems[itemNo].GetComponentsInChildren<Label>(true);
		
		UserData userData = GameStateManager.UserData.Value;
		bool isNotEnough = false;
		
		string label1Str = null;
		string label2Str = null;
		string label3Str = null;
		
		bool HasBfbAfterPrice = false;
		
		// name_price is the single-price figure; del_price and init_del_price are the later-play
		// and first-play figures shown in two-price mode.
		int name_price = groupData.price;
		int del_price = groupData.price;
		int init_del_price = groupData.init_price;
		
		// キャンペーン価格を採用するかどうか
		bool isSpecialPricesCampaigns = this.mGachaScene.GetIsSpecialPricesCampaigns(itemIndex);
		
		// キャンペーン価格を採用するかどうか
		if(CampaginSchedulesDataManager.IsGachaPrice(groupData.id))
		{
			// An active price campaign for the group replaces the single price.
			name_price = groupData.price_campaign;
		}
		
		// The first-play price switches to the campaign value only when no special price applies
		// and the scene flags a campaign for this index. Otherwise the campaign flag is cleared,
		// so the campaign two-price branch cannot be chosen.
		if(CampaginSchedulesDataManager.IsGachaInitPrice(groupData.id))
		{
			Debug.Log("IsGachaInitPrice=" + groupData.id);
			Debug.Log("isSpecialPriceCampaigns=" + isSpecialPricesCampaigns);
			// スぺシャル価格の後ろの純粋価格 
			if(!isSpecialPrice && isSpecialPricesCampaigns)
			{
				init_del_price = groupData.init_price_campaign;
			}
		}
		else
		{
			// スぺなしのキャンペーン時 
			isSpecialPricesCampaigns = false;
		}
		
		// A category not listed here leaves every label string null.
		switch((GachaScene.Category)groupData.category_id)
		{
		case GachaScene.Category.FRIEND:
			if(isSpecialPrice)
			{
				// A special price shows a free-play message instead of a cost.
				label1Str = GachaScene.getFormatedText( GachaScene.GACHA_LABEL_1TIME_FREE, 0 );
				label2Str = TextDataManager.Change("C_GACHA_LABEL_PLAY_FREE_GACHA");
			}
			else
			{
				label1Str = GachaScene.getFormatedText( GachaScene.GACHA_LABEL_UNIT_FRIEND_POINT, name_price );
				label2Str = string.Format(TextDataManager.Change("C_GACHA_LABEL_OWN_POINT"), userData.greeting_point);
				isNotEnough = (userData.greeting_point <= 0);
			}
			break;
		case GachaScene.Category.ELEVEN:
			if(isSpecialPrice)
			{
				// The first play costs init_del_price and later plays cost del_price, for example
				// 150 and then 300; HasBfbAfterPrice reveals the third label for the second
				// figure.
				label1Str = GachaScene.getFormatedText( GachaScene.GACHA_LABEL_UNIT_1ST_BFB_POINT, init_del_price);
				label3Str = GachaScene.getFormatedText( GachaScene.GACHA_LABEL_UNIT_2ND_BFB_POINT, del_price );
				HasBfbAfterPrice = true;
			}
			else if(isSpecialPricesCampaigns)
			{
				label1Str = GachaScene.getFormatedText( GachaScene.GACHA_LABEL_UNIT_1ST_BFB_POINT_CAMPAIGN, init_del_price);
				label3Str = GachaScene.getFormatedText( GachaScene.GACHA_LABEL_UNIT_2ND_BFB_POINT_CAMPAIGN, del_price );
				HasBfbAfterPrice = true;
			}
			else
			{
				label1Str = GachaScene.getFormatedText( GachaScene.GACHA_LABEL_UNIT_BFB_POINT, name_price );
			}
			label2Str = string.Format(TextDataManager.Change("C_GACHA_LABEL_OWN_POINT"), userData.Money);
			isNotEnough = (userData.Money <= 0);
			break;
		case GachaScene.Category.PREMIUM:
		case GachaScene.Category.OLYMPIC:
			if(isSpecialPrice)
			{
				label1Str = GachaScene.getFormatedText( GachaScene.GACHA_LABEL_UNIT_1ST_BFB_POINT, init_del_price );
				label3Str = GachaScene.getFormatedText( GachaScene.GACHA_LABEL_UNIT_2ND_BFB_POINT, del_price );
				HasBfbAfterPrice = true;
			}
			else if(isSpecialPricesCampaigns)
			{
				label1Str = GachaScene.getFormatedText( GachaScene.GACHA_LABEL_UNIT_1ST_BFB_POINT_CAMPAIGN, init_del_price );
				label3Str = GachaScene.getFormatedText( GachaScene.GACHA_LABEL_UNIT_2ND_BFB_POINT_CAMPAIGN, del_price );
				HasBfbAfterPrice = true;
			}
			else
			{
				label1Str = GachaScene.getFormatedText( GachaScene.GACHA_LABEL_UNIT_BFB_POINT, name_price );
			}
			label2Str = string.Format(TextDataManager.Change("C_GACHA_LABEL_OWN_POINT"), userData.Money);
			isNotEnough = (userData.Money <= 0);
			break;
		case GachaScene.Category.SILVER:
			if(isSpecialPrice)
			{
				// For this category a special price changes only the first line and shows no
				// second price.
				label1Str = GachaScene.getFormatedText( GachaScene.GACHA_LABEL_UNIT_CLUB_MONEY_INIT, init_del_price );
			}
			else
			{
				label1Str = GachaScene.getFormatedText( GachaScene.GACHA_LABEL_UNIT_CLUB_MONEY, name_price );
			}
			label2Str = string.Format(TextDataManager.Change("C_GACHA_LABEL_OWN_CLUBMONEY"), userData.game_point);
			isNotEnough = (userData.game_point  <= 0);
			break;
		case GachaScene.Category.BRONZE:
		case GachaScene.Category.GOLD:
		case GachaScene.Category.CAMPAIGN:
			string ticketStr = null;
			int ticketId = 0;
			bool isMyGoldTicket = false;
			// The raw category id picks the ticket constant. Id 200 takes its ticket id straight
			// from payment_item_id, so the constant lookup is skipped when that id is nonzero. Any
			// other id leaves ticketStr null and the labels unset.
			if(groupData.category_id == 100)
			{
				ticketStr = GachaScene.BRONZE_GACHA_TICKET_ITEM_ID;
			}
			else if(groupData.category_id == 104)
			{
				ticketStr = GachaScene.SILVER_GACHA_TICKET_ITEM_ID;
			}
			else if(groupData.category_id == 102)
			{
				ticketStr = GachaScene.GOLD_GACHA_TICKET_ITEM_ID;
				isMyGoldTicket = true;
			}
			else if(groupData.category_id == 200)
			{
				ticketStr = string.Empty; 
				ticketId = groupData.payment_item_id;
			}
			
			if(ticketStr != null)
			{
				if(ticketId==0)ticketId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(ticketStr).intValue;
				ItemData itemdata = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(ticketId);
				// Without item data for the ticket, both label strings stay null.
				if(itemdata != null)
				{
					string ticketName = TextDataManager.Change("C_GACHA_CATEGORY_TICKET");
					label1Str = string.Format(TextDataManager.Change(GachaScene.GACHA_LABEL_GACHA_TICKET),
						ticketName, name_price);
					int haveNum = GameStateManager.HaveItemStack(itemdata.id);
					int haveNum2 = 0;
					// Gold tickets count both general and personal stock; with 2 general and 3
					// personal the label shows a total of 5 and the personal part 3.
					if(isMyGoldTicket)
					{
						ticketId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(GachaScene.MY_GOLD_GACHA_TICKET_ITEM_ID).intValue;
						haveNum2 = GameStateManager.HaveItemStack(ticketId);
						haveNum += haveNum2;
						if(haveNum2 != 0)
						{
							label2Str = string.Format(TextDataManager.Change("C_GACHA_LABEL_OWN_GOLD_TICKET"), haveNum, haveNum2);
						}
						else
						{
							label2Str = string.Format(TextDataManager.Change("C_GACHA_LABEL_OWN_TICKET"), haveNum);
						}
					}
					else
					{
						label2Str = string.Format(TextDataManager.Change("C_GACHA_LABEL_OWN_TICKET"), haveNum);
					}
					isNotEnough = (haveNum  <= 0);
				}
			}
			break;
		}
		
		//ラベル色設定
		Color baseColor = isNotEnough ? DescriptionColor_Red : DescriptionColor_Blue;

		Label label1 = null;
		Label label2 = null;
		Label label3 = null;
		
		// Only the first three labels found are checked for the three description names.
		for (int i = 0; i < 3; ++i) 
		{
			if (components[i].name.Equals ("Description")) 
			{
				label1 = components[i];
			}
			else if (components[i].name.Equals ("Description2")) 
			{
				label2 = components[i];
			}	
			else if (components[i].name.Equals ("Description3")) 
			{
				label3 = components[i];
		    }
		}
		
		label1.Text = label1Str;
		label2.Text = label2Str;
		label2.textColor = baseColor;
		Debug.Log("GachaCategoryPanel label1.Text " + label1Str);
		
		//ラベルの表示Yを分ける
		Vector3 tempVec3;
		float initPosY_Label3 = LABEL3_DEFAULT_Y;
		float initPosY_Label1 = LABEL1_DEFAULT_Y;
		float initPosY_Label2 = LABEL2_DEFAULT_Y;
		// Slots 0–3 are small banners and use the compact label positions.
		if(itemNo<4)
		{
			initPosY_Label3 = LABEL3_DEFAULT_Y_S;
			initPosY_Label1 = LABEL1_DEFAULT_Y_S;
			initPosY_Label2 = LABEL2_DEFAULT_Y_S;
		}
			
		// label3 gets its text and position only in two-price mode; the same flag then activates
		// or hides it and its children.
		if(HasBfbAfterPrice == true)
		{
			label3.Text = label3Str;
			tempVec3 = new Vector3(label3.transform.localPosition.x,
					initPosY_Label3,
					label3.transform.localPosition.z);
			label3.transform.localPosition = tempVec3;
		}
		GameStateManager.DeactivateChildren(label3.gameObject, HasBfbAfterPrice);
		label3.gameObject.SetActiveRecursively( HasBfbAfterPrice );
		
		tempVec3 = new Vector3(label1.transform.localPosition.x,
					initPosY_Label1,
					label1.transform.localPosition.z);
		label1.transform.localPosition = tempVec3;
		
		tempVec3 = new Vector3(label2.transform.localPosition.x,
					initPosY_Label2,
					label2.transform.localPosition.z);
		label2.transform.localPosition = tempVec3;
	}
}
