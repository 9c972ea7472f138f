/*
 * Lists footballers received as gifts, lets the user page, sort and filter them, and opens an
 * information or sale window for one of them. Start asks the present messenger for gifts.
 * collectItems matches each non-item gift to an owned footballer in GameStateManager, stamps its
 * sale state, and hands the list to footballerFilterAndSort, which owns paging, sorting and
 * filtering. UpdatePlayerList pushes the processed list into the PlayerListGenerator on the scroll
 * list, and its rows call CallbackPlayerListShortCut. isPushButton blocks further row presses
 * while a window is opening or open. While a window is open, the main UI is hidden and a 3D avatar
 * with a field-player or goalkeeper component is shown. CallbackCloseWindow restores the UI,
 * destroys the avatar, and then reloads or refreshes the rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using Network;

/// <summary>
///  v[[XgÌV[
/// </summary>
public class PlayerListScene : MonoBehaviour
{
    /// <summary>
    /// Holds the list passed through SetFootballerList together with the current page, sort and
    /// filter. The scene only calls its methods and reads its texts.
    /// </summary>
    private FootballerFilterAndSort<OwnedFootballerData> footballerFilterAndSort = new FootballerFilterAndSort<OwnedFootballerData>();
    /// <summary>
    /// Passed to sendGetGifts as the number of gifts to request. Start sends a single request.
    /// </summary>
    private const int mPresentCountPerRequest = 100;

    /// <summary>
    /// collectItems clears this before each rebuild, so it holds only the gifts matched in the
    /// latest pass.
    /// </summary>
    List<OwnedFootballerData> footBallerList = new List<OwnedFootballerData>();

    /// <summary>
    ///  XgX[
    /// </summary>
    public UIScrollList playerList;

    /// <summary>
    ///  \»Ì½kÉggpm
    /// </summary>
    LIST_TYPE listType;

    /// <summary>
    /// îñâð·æÇ§
    /// </summary>
    public PlayerInformationWindow infoViewPrefab;

    /// <summary>
    /// îñpÌbhvSÌnh
    /// </summary>
    PlayerInformationWindow infoView;

    /// <summary>
    /// bé_psÂÒp¼o[Ì[âð·æÇ§
    /// </summary>
    public PlayerSaleWindow saleViewPrefab;

    /// <summary>
    /// bé_psÂÒp¼o[Ì[pÌbhvSÌnh
    /// </summary>
    PlayerSaleWindow saleView;

    /// <summary>
    /// t@Cì¬ÌçéIuWFNgÌÛÖÌ|C^[
    /// </summary>
    PlayerAvatar.AvatarController avaterObjct;

    /// <summary>
    /// éIuWFNgð·æÇ§
    /// </summary>
    public GameObject uiObject;

    /// <summary>
    /// {^½µðûÊ½©Ç¤©H
    /// </summary>
    bool isPushButton;

    /// <summary>
    /// XN[Ê
    /// </summary>
    float saleScrollPos = 0f;

    /// <summary>
    /// Created in Awake, which runs before Start, so the messenger exists when Start sends the gift
    /// request.
    /// </summary>
    private PresentMessenger mPresentMessenger = null; // v[g
    /// <summary>
    /// Kept from the gift response so SetupOwnedList can rebuild the list later without asking
    /// again.
    /// </summary>
    private Dictionary<int, MessageGetGifts.ItemGift>.ValueCollection mItemGift = null;

    /// <summary>
    ///  atZbgÉêXV·é~ñºÌÌêp[lÉÏX\¦ÌÝè
    /// </summary>
    public Label labelCurrentPage;

    /// <summary>
    /// temäÌÎÛga`Cv
    /// </summary>
    public Label labelFromCount;

    /// <summary>
    /// MaxpageäÌæÇÝÝ
    /// </summary>
    public Label labelMaxPage;

    /// <summary>
    /// temäÌÎÛgSCP
    /// </summary>
    public Label labelToCount;

    /// <summary>
    ///  \ÉèÌêÄÝéêpÌ{^
    /// </summary>
    public Label labelSortButton;

    /// <summary>
    ///  êÉèÌêÄÝéêpÌ{^
    /// </summary>
    public Label labelFilterButton;

    /// <summary>
    ///  v[{^
    /// </summary>
    public GameObject m_prevButton;

    /// <summary>
    ///  Ì{^
    /// </summary>
    public GameObject m_nextButton;

    void Awake()
    {
        GameStateManager.SetUseFullScreen(false);

        mPresentMessenger = new PresentMessenger(null);

        CameraUtility.setupCamera();
    }

    /// <summary>
    /// Destroys an avatar that is still shown if the scene goes away while a window is open.
    /// </summary>
    void OnDestroy()
    {
        if (avaterObjct != null)
        {
            Destroy(avaterObjct.gameObject);
            avaterObjct = null;
        }
    }

    /// <summary>
    ///  ú»
    /// </summary>
    void Start()
    {
        // The page size is set before the list is handed over, so paging starts with the game
        // constant.
        footballerFilterAndSort.SetPerPageWithGameConstant();

        PlayerInformationText.SetTextData();

        // The list is built only inside the response callback, so no rows exist until it arrives.
        // A null dictionary skips building entirely.
        mPresentMessenger.sendGetGifts(mPresentCountPerRequest,
            (Dictionary<int, MessageGetGifts.ItemGift> itemGifts) =>
            {
                if (itemGifts != null)
                {
                    mItemGift = itemGifts.Values;

                    collectItems(mItemGift);

                    footballerFilterAndSort.SetFootballerList(footBallerList);

                    // v[[Ìæµ
                    UpdatePlayerList(0);
                }
            }, null);
    }

    // ¢ãüê½KŠ
    void Update()
    {
        // Pager buttons and labels are refreshed every frame, so they follow any change in
        // footballerFilterAndSort.
        UpdateExtraSlotPager();
    }

    // v[g©çûODie Liste[AXN©çQbg·é
    private void collectItems(Dictionary<int, MessageGetGifts.ItemGift>.ValueCollection itemGifts)
    {
        // A null collection returns before the clear, so footBallerList keeps its previous
        // contents.
        if( itemGifts == null )
        {
            return;
        }

		footBallerList.Clear();

        foreach (MessageGetGifts.ItemGift itemGift in itemGifts)
        {
            // A{æµÍÐ¢
            if (itemGift.type.Equals(Network.MessageSellItem.ItemType.ITEM.GetLabel()))
            {
                // ITEM gifts are not footballers and are skipped.
                continue;
            }

            OwnedFootballerData data = null;
            // PCª{F@ÎÛªPCD@ÎÛªbarcode
            if (itemGift.type.Equals(Network.MessageSellItem.ItemType.PC_FOOTBALLER.GetLabel()))
            {
                // PC_FOOTBALLER gifts are looked up as Pc, and every other non-item type is
                // treated as Barcode.
                data = SearchOwnedFootballerData(OwnedFootballerType.Pc, itemGift.id);
            }
            else
            {
                data = SearchOwnedFootballerData(OwnedFootballerType.Barcode, itemGift.id);
            }

            // Gifts whose footballer is not found in the owned data are dropped. The gift state is
            // written onto the shared owned record, and PlayerListPanel reads it there as
            // Present_sale_state.
            if (data != null)
            {
                data.commonData.Present_sale_state = itemGift.state;
                footBallerList.Add(data);
            }
        }
    }

	private OwnedFootballerData SearchOwnedFootballerData( OwnedFootballerType _type, long playerId )
	{
		// Searches the owned-footballer dictionary values in order. It returns the first record
		// with a matching type and footballer_id, or null when none match or the dictionary is
		// null.
		if( GameStateManager.OwnedFootballerData.Value != null )
		{
			foreach( OwnedFootballerData footballerData in GameStateManager.OwnedFootballerData.Value.Values )
			{
				if( _type == footballerData.footballer_type )
				{
					if( footballerData.footballer_id == playerId )
					{
						return footballerData;
					}
				}
				else
				{
					if( _type == footballerData.footballer_type )
					{
						if( footballerData.footballer_id == playerId )
						{
							return footballerData;
						}
					}
				}
			}
		}
		
		return null;
	}

	// <summary>
	// ûæ«·é
	// </summary>
	void SetupOwnedList()
	{
        // Rebuilds the list from the stored gift values, then restores the page. The current page
        // is read before the list is replaced, and NextPage is called that many times, so a
        // current page of 2 leads to two NextPage calls.
        collectItems(mItemGift);

        int currentPageIndex = footballerFilterAndSort.GetCurrentPage();
        footballerFilterAndSort.SetFootballerList(footBallerList);
        for (int i = 0; i < currentPageIndex; ++i)
        {
            footballerFilterAndSort.NextPage();
        }

		// SÌêÍ««í¸I¹é
		if (footBallerList.Count == 0)
		{
			// An empty list releases the row-press lock here.
			isPushButton = false;
			return;
		}
	}

	// <summary>
	// ûXg
	// </summary>
	void SetupList(float _scrollPos)
	{
        Debug.Log("PlayerListScene.SetupList() S _scrollPos:" + _scrollPos);

        // This local shadows the field and holds the processed list from footballerFilterAndSort,
        // not the raw gifts.
        List<OwnedFootballerData> footBallerList = footballerFilterAndSort.GetProcessedFootballerList();

        PlayerListGenerator plg = playerList.GetComponent<PlayerListGenerator>();
        if( plg != null )
        {
            // Old rows are cleared before the new ones are set, so no stale panel remains.
            plg.ClearALL();

            // Só½çfÌ[gÉÁéaZbg·é
            // R[obNÅóí¹éàÌà¤êïÉ·é
            plg.SetList(
                footBallerList.ToArray(),
                CallbackPlayerListShortCut,
                footballerFilterAndSort.GetPageStartIndex(),
                footballerFilterAndSort.GetPageLength()
            );
        }

        // ScrollListTo gets a position clamped into 0..1, so -0.2 becomes 0 and 1.3 becomes 1.
        if (_scrollPos < 0)
        {
            _scrollPos = 0;
        }
        if (_scrollPos > 1)
        {
            _scrollPos = 1;
        }
        playerList.ScrollListTo(_scrollPos);

		isPushButton = false;
	}

	//  \ÞÔÌûÖÐÞ¦
	void ChangeSortType(
		LIST_TYPE _type
	)
	{
		Debug.Log("ChangeSortType: " + _type);

		// Choosing the type already stored only releases the lock. A new type rebuilds the list
		// from scroll position 0.
		if (listType != _type)
		{
			listType = _type;
            UpdatePlayerList(0f);
		}
		else
		{
			// ¡ÉÅ[pÌÝbN©iOK)
			isPushButton = false;
		}
	}

	void CallbackPlayerListShortCut(
		int _index,
		OwnedFootballerData _data,
		int _result
	)
	{
		Debug.Log("CallbackPlayerListShortCut");

		// A press is ignored while the flag is set. The flag is cleared by CallbackCloseWindow,
		// SetupList, an empty SetupOwnedList, or ChangeSortType with an unchanged type.
		if (isPushButton)
		{
			// ìÆäÌê
			return;
		}

		// {^bNðpÉµÄ¢épOtO
		isPushButton = true;

		// Result 1 comes from a row's info button and result 2 from its sale button. A window
		// opens only when neither window exists.
		if (_result == 1)
		{
			// îñÉêÚ¡½ê
			if (saleView == null && infoView == null)
			{
				Debug.Log("infoView");

				infoView = Instantiate(infoViewPrefab) as PlayerInformationWindow;

				// CreatePlayerAvatar attaches a FieldPlayer or GoalKeeper, both usable as Player,
				// so GetComponent finds that component here and it receives the type and
				// footballer_id.
				avaterObjct = CreatePlayerData( _data );
				Player avaterPlayer = avaterObjct.gameObject.GetComponent<Player>();
				if( avaterPlayer != null )
				{
					avaterPlayer.footballer_type = _data.footballer_type;
					avaterPlayer.id = _data.footballer_id;
				}

				infoView.UpdateTheInformation(
					avaterObjct.gameObject,
					false,		// Ì¨
					false,		// ûÌðOt
					CallbackCloseWindow
				);

				// µðâªÁøÂ¢é©ç
				GameStateManager.DeactivateChildren(uiObject, false);
				uiObject.SetActiveRecursively(false);
			}
		}
		else if (_result == 2)
		{
			// p¼bpÉûÍPÌHiàÌªT
			if ( saleView == null && infoView == null)
			{
				Debug.Log("saleView");

				saleView = Instantiate(saleViewPrefab) as PlayerSaleWindow;

				int _nPrice = 0;

				// The price comes from pcData for Pc footballers and from barcodeData for all
				// others.
				if( _data.footballer_type == OwnedFootballerType.Pc )
				{
					_nPrice = _data.pcData.sell_price;
				}
				else
				{
					_nPrice = _data.barcodeData.sell_price;
				}

				avaterObjct = CreatePlayerData( _data );
				Player avaterPlayer = avaterObjct.gameObject.GetComponent<Player>();
				if( avaterPlayer != null )
				{
					avaterPlayer.footballer_type = _data.footballer_type;
					avaterPlayer.id = _data.footballer_id;
				}

				saleView.UpdateTheInformation(
					_data,
					avaterObjct.gameObject,
					_nPrice,
					CallbackCloseWindow
				);

				// The list UI stays hidden while the window is shown, and CallbackCloseWindow
				// reactivates it.
				GameStateManager.DeactivateChildren(uiObject, false);
				uiObject.SetActiveRecursively(false);

				// Saves the scroll position before the sale window is used, so the list can return
				// to it later.
				saleScrollPos = playerList.ScrollPosition;
			}
		}

	}

	private void CallbackCloseWindow(int _result)
	{
		// µðâªÁøÂ¢é©ç
		GameStateManager.DeactivateChildren(uiObject, true);
		uiObject.SetActiveRecursively(true);

		// The avatar is destroyed on every close, and the next window creates a fresh one.
		Destroy( avaterObjct.gameObject );
		avaterObjct = null;

		// A non-zero result rebuilds the list from the stored gifts and scrolls back to the
		// position read just before. Zero only recreates each row's info button, which reselects
		// the prefab by the current bonus_point.
		if( _result != 0 )
		{
			int _nCount = playerList.Count;
			// ÀÑÔÌÝè(IæÊðîñÉµ½open)
			saleScrollPos = playerList.ScrollPosition;
	
			// VbtðÄwp·éÔÌxÆXµð³·é
			SetupOwnedList();

			// æÊó¯pÂ¢ÂÂsaleViewÉnµÄ¢éB
            UpdatePlayerList(saleScrollPos);
		}
		else
		{
			for( int i = 0 ; i < playerList.Count ; ++i )
			{
				playerList.GetItem( i ).gameObject.GetComponent<PlayerListPanel>().CreateInfoButton();
			}
		}
		// The lock is released last, after the rows are rebuilt or refreshed.
		isPushButton = false;
	}

	private PlayerAvatar.AvatarController CreatePlayerData( OwnedFootballerData _data )
	{
		PlayerAvatar.AvatarController _avater = null;

		if (_data != null)
		{
			UserData _user = GameStateManager.UserData.Value;

			if (_user != null)
			{
				UniformAvatarInfomation _uniform = null;

                // Goalkeepers wear the user's keeper uniform, and all other positions wear the
                // field uniform.
                if (_data.commonData.position_id != FootballerPositionType.GK)
                {
                    _uniform = _user.field_uniform;
                }
                else
                {
                    _uniform = _user.keeper_uniform;
                }

                // Passes 1 as the number; CreatePlayerAvatar writes it as the avatar number
                // because it is below 12.
                _avater = CreatePlayerAvatar(1,_data, _uniform);
                _avater.name = _data.commonData.name;
                _avater.gameObject.transform.localScale = new Vector3(75,75,75);        // icon
                _avater.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0,200,0));
                        _avater.PlayAnimation(PlayerAvatar.AnimationId.C_Select);
                    _avater.gameObject.transform.localPosition = new Vector3(0,-45,600);		// 1óÆÄ
            }
        }

        return _avater;
    }

	//q©ï½êÉðKn
	//GIF§ìÌÛAð¦s«
	void ChangeTargetLayer(
		Transform target, 
		string layerName
	)
	{
		// Applies the layer to the whole hierarchy by recursing into every child.
		target.gameObject.layer = LayerMask.NameToLayer(layerName);
		
		// ±ÌÎÛ®­æªæ«ï@Tobm ÏçÈ
		foreach ( Transform child in target )
		{
			child.gameObject.layer = LayerMask.NameToLayer(layerName);
			
			ChangeTargetLayer(child, layerName);
		}
	}

	PlayerAvatar.AvatarController CreatePlayerAvatar(
		int _no,
		OwnedFootballerData pData,
		UniformAvatarInfomation playerUniform
	)
	{
		PlayerAvatarInfomation infomation = new PlayerAvatarInfomation();
		PlayerAvatar.AvatarInfomation avatarInfo = new PlayerAvatar.AvatarInfomation();
		PlayerAvatar.AvatarController avatar = null;

		// Pc footballers take their appearance from pcData.person and others from
		// barcodeData.appearance. Each uses its source record's id.
		if( pData.footballer_type == OwnedFootballerType.Pc )
		{
			PcFootballerData pcData = pData.pcData;
			// psßèpur
			infomation.person = pcData.person;
		
			infomation.footballer_id = pcData.id;
		}
		else
		{
			BarcodeFootballerData barcodeData = pData.barcodeData;

			infomation.person = barcodeData.appearance;
			infomation.footballer_id = barcodeData.id;
		}

		infomation.uniform = playerUniform;
		
		// Only numbers below 12 are written. At 12 or more, the information keeps its default
		// number.
		if( _no < 12 )
		{
			infomation.number = _no;
		}
		
		avatarInfo.SetInfomation( infomation );
		
		avatar = PlayerAvatar.AvatarController.Create (avatarInfo);

		// A failed creation returns null before any tag, layer or component is added.
		if( avatar == null )
		{
			return null;
		}

		// Goalkeepers get the Goal Keeper tag and layer across the hierarchy plus a GoalKeeper
		// component. All other positions get Field Player and a FieldPlayer component.
		if( pData.commonData.position_id == FootballerPositionType.GK )
		{
            avatar.gameObject.tag = "Goal Keeper";
            ChangeTargetLayer(avatar.gameObject.transform, "Goal Keeper");

            GoalKeeper component = avatar.gameObject.AddComponent<GoalKeeper>();
            // Unity runs a coroutine up to its first yield inside StartCoroutine, and the
            // parameter coroutines assign everything before yielding. So the component is filled
            // before this method returns.
            StartCoroutine(GetGoalKeeperPrameter(component, pData));	// GKÌÎd
			component.positionID = _no;
			component.NumberInTheClub = pData.id;
		}
		else
		{
            avatar.gameObject.tag = "Field Player";
            ChangeTargetLayer(avatar.gameObject.transform, "Field Player");

            FieldPlayer component = avatar.gameObject.AddComponent<FieldPlayer>();
            StartCoroutine(GetFieldPlayerPrameter(component, pData));	// NGÌÎd
			component.NumberInTheClub = pData.id;

            
			// q©èÉ¢éH¤©H
			component.isNoGame = true;	// 11.03 äè
			// Stays 12 when the footballer is not among the team's field players. Otherwise it
			// becomes the index in fieldPlayers matched by owned id, for example 4 for the fifth
			// entry.
			component.positionID = 12;

            if (GameStateManager.TeamData.Value != null)
            {
                component.formationID = GameStateManager.TeamData.Value.formation_id;
                long[] fieldPlayers = GameStateManager.TeamData.Value.fieldPlayers;
                if (fieldPlayers != null)
                {
                    for (int i = 0; i < fieldPlayers.Length; ++i)
                    {
                        if (pData.id == fieldPlayers[i])
                        {
                            component.positionID = i;	// 11.03 ÇÁ
                            break;
                        }
                    }
                }
            }

		}
		
		return avatar;
	}

	IEnumerator GetFieldPlayerPrameter(
		FieldPlayer player,
		OwnedFootballerData playerData
	)
	{
		player.Name = playerData.commonData.name;
		player.PlayingYear = playerData.commonData.playing_year;
		player.ParentFootballerID = playerData.commonData.parent_footballer_id;
		player.NumberInTheClub = playerData.id;
		player.positionCategory = (int)playerData.commonData.position_id;
		
		// Çl
		player.ShotPower = playerData.dynamicData.kick;		// psÅ¢¯p¬j
		player.Header = playerData.dynamicData.heading;	// psÅ¢¯p¬j
		player.Agility = playerData.dynamicData.finish;		// psÅ¢¯p¬j
		player.Assist = playerData.dynamicData.assist;		// psÅ¢¯p¬j
		player.Control = playerData.dynamicData.control;	// psÅ¢¯p¬j
		player.Defense = playerData.dynamicData.defense;	// psÅ¢¯p¬j
		player.Tactics = playerData.dynamicData.strategy;	// psÅ¢¯p¬j
		player.Speed = playerData.dynamicData.speed;		// psÅ¢¯p¬j
		player.Toughness = playerData.dynamicData.toughness;	// ×\³Í xÍÈ¢I
		player.Stamina = playerData.dynamicData.stamina;	// psÅ¢¯p¬j

		// sää{Þ½
		player.AllocatablePt = playerData.bonus_point;

		player.MaxLevel = playerData.levelMax;	// 11.21 ÇÁ
		player.CurrentLevel = playerData.level;
		player.NeededEXP = playerData.levelData.experience;			// 11.25 ÇÁ
		player.CurrentEXP = playerData.level_experience;				// 11.25 ÇÁ

		// Skill slots 0 to 2 are filled only for ids above 0. A zero id leaves that slot's
		// ownedSkill row untouched.
		int _skillID = 0;
		
		_skillID = playerData.skill_id1;
		
		if( _skillID > 0)
		{
			CopySkillData( 0, player, _skillID );
		}
		
		_skillID = playerData.skill_id2;
		if( _skillID > 0 )
		{
			CopySkillData( 1, player, _skillID );
		}

		_skillID = playerData.skill_id3;
		if( _skillID > 0 )
		{
			CopySkillData( 2, player, _skillID );
		}
		
		// rarityCount takes the rarity record's id, the same value PlayerListPanel uses as its
		// star count.
		RarityData rarityData = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(playerData.commonData.rarity_id);
		player.rarityCount = rarityData.id;
		player.nationalityID = playerData.commonData.nationality_id; // pymht
		
		// A single yield after all assignments, so the coroutine finishes when it is next resumed.
		yield return true;
	}
	
	IEnumerator GetGoalKeeperPrameter(
		GoalKeeper goalKeeper,
		OwnedFootballerData keeperData
	)
	{
		goalKeeper.Name = keeperData.commonData.name;
		goalKeeper.PlayingYear = keeperData.commonData.playing_year;
		goalKeeper.ParentFootballerID = keeperData.commonData.parent_footballer_id;
		goalKeeper.NumberInTheClub = keeperData.id;
		// The category is fixed to GK here rather than read from the data as the field-player
		// version does.
		goalKeeper.positionCategory = (int)FootballerPositionType.GK;

		// GKÌèOG@Íª«ï½l«Â¢pÞè½©mKB
		goalKeeper.Jump = keeperData.dynamicData.jump;		// jrXÐ¢¯p
		goalKeeper.Defense = keeperData.dynamicData.defense;		// psÅ¢¯p¬j
		goalKeeper.Saving = keeperData.dynamicData.saving;		// psÅ¢¯p¬j
		goalKeeper.Toughness = keeperData.dynamicData.toughness;		// psÅ¢¯p¬j
		goalKeeper.Stamina = keeperData.dynamicData.stamina;		// psÅ¢¯p¬j

		// sää{Þ½
		goalKeeper.AllocatablePt = keeperData.bonus_point;

		goalKeeper.MaxLevel = keeperData.levelMax;	// 11.21 ÇÁ
		
		goalKeeper.CurrentLevel = keeperData.level;
		goalKeeper.NeededEXP = keeperData.levelData.experience;			// 11.25 ÇÁ
		goalKeeper.CurrentEXP = keeperData.level_experience;				// 11.25 ÇÁ

		int _skillID = 0;
		
		_skillID = keeperData.skill_id1;

		if( _skillID > 0 )
		{
			CopySkillData( 0, goalKeeper, _skillID );
		}
		
		_skillID = keeperData.skill_id2;
		if( _skillID > 0 )
		{
			CopySkillData( 1, goalKeeper, _skillID );
		}
		
		_skillID = keeperData.skill_id3;
		if( _skillID > 0 )
		{
			CopySkillData( 2, goalKeeper, _skillID );
		}
		
		RarityData rarityData = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(keeperData.commonData.rarity_id);
		goalKeeper.rarityCount = rarityData.id;
		goalKeeper.nationalityID = keeperData.commonData.nationality_id; // pymht
		
		yield return true;
	}
	
	void CopySkillData(
		int i, 
		Player player,
		int skillID
        )
	{
        // Copies the skill's id, level and logic skill id into row i of the ownedSkill table. The
        // callers pass i as 0, 1 or 2.
        SkillData skill = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillID);
		player.ownedSkill[i,0] = skill.skill_id;
		player.ownedSkill[i,1] = skill.level;
		player.ownedSkill[i,2] = skill.logic_skill_id;
	}

    /// <summary>
    ///  v[{^Ìúí
    /// </summary>
    private void OnClickNextPage()
    {
        // footballerFilterAndSort moves the page, then the list is rebuilt and scrolled to the
        // top.
        footballerFilterAndSort.NextPage();
        UpdatePlayerList(0.0f);
    }

    /// <summary>
    ///  Ì{^Ìúí
    /// </summary>
    private void OnClickPrevPage()
    {
        footballerFilterAndSort.PrevPage();
        UpdatePlayerList(0.0f);
    }

    /// <summary>
    ///  v[[Xg·×Ä©çXV
    /// </summary>
    private void UpdatePlayerList(float scrollPos)
    {
        // A null processed list skips both the row rebuild and the scroll target update, but the
        // pager still refreshes.
        List<OwnedFootballerData> footBallerList = footballerFilterAndSort.GetProcessedFootballerList();
        if(footBallerList != null)
        {
            PlayerListGenerator plg = playerList.GetComponent<PlayerListGenerator>();
            if(plg != null)
            {
                plg.ClearALL();
                plg.SetList(
                        footBallerList.ToArray(),
                        CallbackPlayerListShortCut,
                        footballerFilterAndSort.GetPageStartIndex(),
                        footballerFilterAndSort.GetPageLength()
                        );

                // FinishListSetup is registered once as the generator's setup callback and reads
                // saleScrollPos. That is why the scroll target is stored in the field below
                // instead of applied here.
                if(plg.setupListCallback == null)
                {
                    plg.setupListCallback = FinishListSetup;
                }
            }
            saleScrollPos = scrollPos;
        }
        UpdateExtraSlotPager();
    }

    /// <summary>
    ///  ¢ãüæÇÝÝ
    /// </summary>
    public void FinishListSetup()
    {
        // Clamps to 0..1 before scrolling. Paging, sorting and filtering pass 0, and closing a
        // window with a non-zero result passes the saved position.
        if (saleScrollPos < 0)
        {
            saleScrollPos = 0;
        }
        if (saleScrollPos > 1)
        {
            saleScrollPos = 1;
        }
        playerList.ScrollListTo(saleScrollPos);
    }

    /// <summary>
    ///  2volÆCP
    /// </summary>
    public void OnClickSort()
    {
        // Each press advances to the next sort, and the list returns to scroll position 0.
        footballerFilterAndSort.NextSort();
        UpdatePlayerList(0.0f);
    }

    /// <summary>
    ///  ¿IÌol
    /// </summary>
    private void OnClickFilter()
    {
        footballerFilterAndSort.NextFilter();
        UpdatePlayerList(0.0f);
    }

    /// <summary>
    ///  Ë
    /// </summary>
    private void UpdateExtraSlotPager()
    {
        // The prev and next buttons are shown only when a page exists in that direction.
        m_prevButton.gameObject.SetActive(footballerFilterAndSort.HasPrevPage());
        m_nextButton.gameObject.SetActive(footballerFilterAndSort.HasNextPage());

        labelFromCount.Text = footballerFilterAndSort.GetFromCountText();
        labelToCount.Text = footballerFilterAndSort.GetToCountText();

        labelCurrentPage.Text = footballerFilterAndSort.GetCurrentPageText();
        labelMaxPage.Text = footballerFilterAndSort.GetMaxPageText();

        labelFilterButton.Text = footballerFilterAndSort.GetFilterText();
        labelSortButton.Text = footballerFilterAndSort.GetSortText();
    }

    /// <summary>
    /// ChangeSortType takes these values and stores them in listType.
    /// </summary>
    public enum LIST_TYPE
    {
        RARITY_DESC = 0,
        RARITY_ASC = 1,
        LEVEL_DESC = 2,
        LEVEL_ASC = 3,
    }
}
