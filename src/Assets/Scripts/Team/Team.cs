/*
 * Holds one squad as Unity objects: ten field players, a goalkeeper, up to five substitutes and
 * optional reserves, plus the captain, star player and super-sub ids. Most counting and lookup
 * helpers walk fieldPlayers and goalKeeper and read their FieldPlayer or GoalKeeper components.
 * The captain, captain category and star setters also write a Utility.Xor copy into
 * teamOriginalVariables, which CheckVariable compares against through Utility.CompareValue.
 * DefineTheRole must run before UpdateDefenseLines, and SaveUserTeamData writes the lineup into a
 * TeamData chosen by the TeamManager's flags.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// チームを構成する単位
public class Team : MonoBehaviour {

    // チーム名
    public string teamName;
    public int emblermID; // エンブレム
    public List<int> formationIdList;
    /// <summary>
    /// Three alternative source records for the team; none of them is read by the methods here.
    /// </summary>
    public OpponentData teamSource;
    public NpcClubData npcTeamSource;
    public LegendClubData legendSource;

	/// <summary>
	/// Slots 0–9 match fieldPlayers indexes stored in roleIndex; most methods call GetComponent on
	/// every slot, so all ten must hold a player before they run.
	/// </summary>
	public GameObject[] fieldPlayers = new GameObject[10];
	public GameObject goalKeeper;
    /// <summary>
    /// Entries may be null; every loop over substitutes skips null slots, and SaveUserTeamData
    /// packs the non-null ones to the front.
    /// </summary>
    public GameObject[] subPlayers = new GameObject[5];
    /// <summary>
    /// The whole array may be null, so both readers check it before looping.
    /// </summary>
    public GameObject[] reserves;
	public OpponentType userOrNPC;

	// オリジナルのフォーメーション
	public int originalFormationID;

	// 今のフォーメーション
	public int SelectedFormationID;

	// 選手の役職を示す配列
	public int [][] roleIndex;

	// 選手のパラメーター合計
	public int total_Parameter;

    // ボーナス分のパラメーター合計
    public int total_Bonus;

	//キャプテン
    public long? _captainPlayerID;
    /// <summary>
    /// Public backing field: assigning it directly, or _captainPlayerID, skips the property setter,
    /// so teamOriginalVariables keeps the older copy that CheckVariable compares with.
    /// </summary>
    public long? _starPlayerID;

    /// <summary>
    /// Created in Start, so add, check and remove calls only work after Start has run;
    /// addSuperSubList keeps at most three distinct ids here.
    /// </summary>
    public List<long> superSubPlayerIDs;
    /// <summary>
    /// Receives the Utility.Xor copies written by the captain, category and star setters; the
    /// *Original properties read straight from it.
    /// </summary>
    public TeamVariableData teamOriginalVariables = new TeamVariableData();

	// 使い方
	public enum Roles{
		// フォーメーション
		LeftSide,     // 左サイド
		RightSide,    // 右サイド
		CenterMF,     // 中盤中央
		FW,           // 攻撃的ポジション
		LeftFW,       // 左前
		RightFW,      // 右前
		CenterFW,     // ゴール前
		Top,          // 最前線
		SecondTop,    // 前線二番目
		DeffensiveMF, // 守備的MF
		LeftDF,       // 左DF
		RightDF,      // 右DF
		CenterBack,   // CB
		LastLine,     // DF全員
		ForeCheck,    // 前線全員
		BuildUp,      // 左前二人、右前一人
		MidControl,   // 中盤
		MidPressure,  // 中盤後方
		LeftControl,  // CMF、LandR前
		RightControl, // CMF、左前、右前
		/// <summary>
		/// All must stay the last member: DefineTheRole sizes roleIndex as All + 1 (21 entries) and
		/// fills every index below All from the tactics data.
		/// </summary>
		All,          // 全員
	}

    /// <summary>
    /// Every write goes through this setter so the live id and its stored copy change together.
    /// </summary>
    public long? captainPlayerID
    {
        get
        {
            return _captainPlayerID;
        }
        set
        {
            _captainPlayerID = value;
            teamOriginalVariables.captainPlayerIDOriginal = Utility.Xor(value, typeof(Team));
        }
    }


    /// <summary>
    /// Returns the stored copy exactly as written by Utility.Xor, not the live id.
    /// </summary>
    public long? _captainPlayerIDOriginal
    {
        get { return teamOriginalVariables.captainPlayerIDOriginal; }
    }
    public Player.category _captainPositionCategory;
    /// <summary>
    /// The category is cast to int before Utility.Xor, so the stored copy is an int, not a
    /// Player.category.
    /// </summary>
    public Player.category captainPositionCategory
    {
        get
        {
            return _captainPositionCategory;
        }
        set
        {
            _captainPositionCategory = value;
            teamOriginalVariables.captainPositionCategoryOriginal = Utility.Xor((int)value, typeof(Team));
        }
    }
    public int _captainPositionCategoryOriginal
    {
        get { return teamOriginalVariables.captainPositionCategoryOriginal; }
    }

    /// <summary>
    /// Same pairing as captainPlayerID: the setter writes the live id and its Utility.Xor copy.
    /// </summary>
    public long? starPlayerID
    {
        get { return _starPlayerID; }
        set
        {
            _starPlayerID = value;
            teamOriginalVariables.starPlayerIDOriginal = Utility.Xor(value, typeof(Team));
        }
    }
    public long? _starPlayerIDOriginal
    {
        get { return teamOriginalVariables.starPlayerIDOriginal; }
    }
    

    // Use this for initialization
    void Awake() {

        // Assigned through the properties so the stored copies start out matching the cleared
        // values.
        captainPlayerID = null;
        captainPositionCategory = Player.category.None;
        starPlayerID = null;

        // Keeps the team alive across scene loads; ResetTeamAndPlayers is the method here that
        // destroys it.
        DontDestroyOnLoad(gameObject);
	}
	
    void Start()
    {
        // Replaces the list, so any ids added before Start runs are dropped.
        superSubPlayerIDs = new List<long>();
    }

	void OnDestroy () {
	}

	/// <summary>
	/// Destroys every player object the team holds (goalkeeper, starters, non-null substitutes and
	/// reserves), then the team object itself.
	/// </summary>
	public void ResetTeamAndPlayers()
	{
		Destroy(goalKeeper);
		foreach(GameObject player in fieldPlayers)
		{
			Destroy(player);
		}
		foreach(GameObject player in subPlayers)
		{
			if(player)
			{
				Destroy(player);
			}
		}

        if (null != reserves)
        {
            foreach (GameObject player in reserves)
            {
                if (player)
                {
                    Destroy(player);
                }
            }
        }
		Destroy(gameObject);
	}

	// スタメン選手を表示する
	public void ShowPlayers()
	{
		// Only MeshRenderer components under each player are switched; other Renderer types keep
		// their current state.
		foreach(GameObject player in fieldPlayers)
		{
			MeshRenderer[] renderers = player.GetComponentsInChildren<MeshRenderer>();
			foreach(MeshRenderer renderer in renderers)
			{
				renderer.enabled = true;
			}
		}
		foreach(GameObject player in subPlayers)
		{
			if(player == null) { continue; }
			MeshRenderer[] renderers = player.GetComponentsInChildren<MeshRenderer>();
			foreach(MeshRenderer renderer in renderers)
			{
				renderer.enabled = true;
			}
		}
		MeshRenderer[] renderersGK = goalKeeper.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer renderer in renderersGK)
		{
			renderer.enabled = true;
		}
	}

	// スタメン選手を非表示にする
	public void HidePlayers()
	{
		// Mirror of ShowPlayers, switching the same renderers off.
		foreach(GameObject player in fieldPlayers)
		{
			MeshRenderer[] renderers = player.GetComponentsInChildren<MeshRenderer>();
			foreach(MeshRenderer renderer in renderers)
			{
				renderer.enabled = false;
			}
		}
		foreach(GameObject player in subPlayers)
		{
			if(player == null) { continue; }
			MeshRenderer[] renderers = player.GetComponentsInChildren<MeshRenderer>();
			foreach(MeshRenderer renderer in renderers)
			{
				renderer.enabled = false;
			}
		}
		MeshRenderer[] renderersGK = goalKeeper.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer renderer in renderersGK)
		{
			renderer.enabled = false;
		}
	}

	/// <summary>
	/// Only starters and the goalkeeper move; substitutes and reserves keep their layer.
	/// </summary>
	public void ChangePlayersLayer(string layerName)
	{
		foreach(GameObject player in fieldPlayers)
		{
			ChangeTargetLayer(player.transform,layerName);
		}
		ChangeTargetLayer(goalKeeper.transform,layerName);
	}
	/// <summary>
	/// Walks the transform tree depth-first, so every descendant, not just direct children, ends up
	/// on the named layer.
	/// </summary>
	private void ChangeTargetLayer(Transform target,string layerName)
	{
		target.gameObject.layer = LayerMask.NameToLayer(layerName);
		foreach(Transform childTransform in target)
		{
			childTransform.gameObject.layer = LayerMask.NameToLayer(layerName);
			ChangeTargetLayer(childTransform,layerName);
		}
	}

	/// <summary>
	/// Builds roleIndex as role → list of fieldPlayers slot indexes for tactics id; each role below
	/// All comes from TeamTacticsDataManager, and All is fixed to slots 0–9.
	/// </summary>
	public void DefineTheRole(int id)
	{
		roleIndex = new int[(int)Roles.All + 1][];
		roleIndex[(int)Roles.All] = new int[10] {0,1,2,3,4,5,6,7,8,9};

		for(int i = 0; i < (int) Roles.All; ++i) // All以外の場合
		{
            roleIndex[i] = TeamTacticsDataManager.roleActorsNumbers(id, i);

            for (int j = 0; j < roleIndex[i].Length; ++j)
			{
				Debug.Log("i="+i+" j="+j+" "+roleIndex[i][j]);
			}
		}
	}

    /// <summary>
    /// Copies the current lineup, captain and star into a TeamData; the method expects a
    /// TeamManager in the scene, since manager is read without a check after this point.
    /// </summary>
    public void SaveUserTeamData()
    {
        Debug.Log("SaveUserTeamData");
        TheGame theGame = FindObjectOfType(typeof(TheGame)) as TheGame;
        
        // なんかTheGameにTeamを設定してる箇所があり、その影響かもしれないのでスキップ
        if (theGame  != null)
        {
            Debug.Log("game now");
            // When a TheGame object exists the save is skipped entirely, including the isUpdated
            // flag.
            return;
        }

        TeamManager manager = FindObjectOfType(typeof(TeamManager)) as TeamManager;
        
        // この関数はTeamManagerの中からしかよばれないので、TeamManagerがあるはず
        if (manager != null && manager.isUpdated == false)
        {
            manager.isUpdated = true;
        }

        // The target is chosen in order: the global TeamData, then cupSaveTeamData if teamSignUp,
        // then LegendSaveTeamData if teamLegend, so when both flags are set the legend data is the
        // one written.
        TeamData data = GameStateManager.TeamData.Value;
        data.captain_user_footballer_id = captainPlayerID;
        data.star_player_user_footballer_id = starPlayerID;
        if (manager.teamSignUp == true) {
            data = manager.cupSaveTeamData;
            data.captain_user_footballer_id = captainPlayerID;
            data.star_player_user_footballer_id = starPlayerID;
        }
        if (manager.teamLegend == true)
        {
            data = manager.LegendSaveTeamData;
            data.captain_user_footballer_id = captainPlayerID;
            data.star_player_user_footballer_id = starPlayerID;
        }

        // The original formation is saved, not SelectedFormationID.
        data.formation_id = originalFormationID;
		
        data.goalKeeper = goalKeeper.GetComponent<Player>().NumberInTheClub;

		for(int i = 0 ; i < 10 ; ++i)
        {
            data.fieldPlayers[i] = fieldPlayers[i].GetComponent<Player>().NumberInTheClub;
        }
		
		// Substitutes are compacted: with subPlayers A, null, B, null, null, data.subPlayers gets
		// A at 0 and B at 1, and later entries keep their previous values.
		int count = 0;
		foreach( GameObject player in subPlayers )
		{
			if( player != null )
			{
				data.subPlayers[count] = player.GetComponent<Player>().NumberInTheClub;
				count++;
			}
		}

		// Reserves are compacted the same way, with the counter reset first.
		count = 0;
        if (null != reserves)
        {
            foreach (GameObject player in reserves)
            {
                if (player != null)
                {
                    data.reserves[count] = player.GetComponent<Player>().NumberInTheClub;
                    count++;
                }
            }
        }

        data.WorkToParam();

        // Only the default target is pushed back with UpdateData; cup and legend saves stay in the
        // manager's own TeamData objects.
        if (manager.teamSignUp == true)
        {

        }
        else if (manager.teamLegend == true)
        {

        }
        else 
        {
            GameStateManager.TeamData.UpdateData(data);
        }
        Debug.Log("Save:" + manager.isUpdated);
        
    }

    /// <summary>
    /// Calls Positioning on each field player listed for LastLine, so DefineTheRole must have
    /// filled roleIndex first.
    /// </summary>
    public void UpdateDefenseLines()
    {
        foreach (int i in roleIndex[(int)Team.Roles.LastLine])
        {
            GameObject obj = fieldPlayers[i];
            FieldPlayer fPlayer = obj.GetComponent<FieldPlayer>();
            fPlayer.Positioning();
        }
    }
    
    /// <summary>
    /// Returns a sum, not a maximum: ten field players of rarityCount 2 and a goalkeeper of 3 give
    /// 23; null slots and missing components add nothing.
    /// </summary>
    public int GetMaxRearityCost()
    {
        int max = 0;
        foreach (GameObject obj in fieldPlayers)
        {
            if (obj == null)
            {
                continue;
            }

            FieldPlayer fPlayer = obj.GetComponent<FieldPlayer>();
			if( fPlayer != null )
			{	max += fPlayer.rarityCount;		}
        }
		
		if (goalKeeper != null)
		{
			GoalKeeper goalkeeper = goalKeeper.GetComponent<GoalKeeper>();
			if (goalkeeper != null) {
				max += goalkeeper.rarityCount;
			}
		}

        return max;
    }

    /// <summary>
    /// Largest rarityCount among the eleven starters; starting from 0 means a squad of only
    /// negative counts returns 0.
    /// </summary>
    public int GetMaxRearity()
    {
        int max = 0;
        foreach (GameObject footballer in fieldPlayers)
        {
            FieldPlayer fPlayer = footballer.GetComponent<FieldPlayer>();
            if (fPlayer.rarityCount > max)
            {
            	max = fPlayer.rarityCount;
            }
        }
        
		GoalKeeper goalkeeper = goalKeeper.GetComponent<GoalKeeper>();
		if (goalkeeper.rarityCount > max) {
			max = goalkeeper.rarityCount;
		}
        return max;
    }
    
    /// <summary>
    /// Counts starters, goalkeeper included, that are Barcode type or whose id passes
    /// IsBarcodeAwards; the else-if counts each player at most once, and substitutes are not
    /// counted.
    /// </summary>
    public int GetBarcodeFootBallerNum()
    {
        int count = 0;
        foreach (GameObject footballer in fieldPlayers)
        {
            FieldPlayer fPlayer = footballer.GetComponent<FieldPlayer>();
            if (fPlayer.footballer_type == OwnedFootballerType.Barcode)
            {
                count += 1;
            }
            else if (Utility.IsBarcodeAwards(fPlayer.id))
            {
                count += 1;
            }
        }

        GoalKeeper goalkeeper = goalKeeper.GetComponent<GoalKeeper>();
        if (goalkeeper.footballer_type == OwnedFootballerType.Barcode)
        {
            count += 1;
        }
        else if (Utility.IsBarcodeAwards(goalkeeper.id))
        {
            count += 1;
        }

        return count;
    }

    /// <summary>
    /// Only a legend value of exactly 1 counts; the result ranges from 0 to 11.
    /// </summary>
    public int GetLegendNum()
    {
        int count = 0;
        foreach (GameObject footballer in fieldPlayers)
        {
            FieldPlayer fPlayer = footballer.GetComponent<FieldPlayer>();
            if (fPlayer.legend == 1)
            {
                count += 1;
            }
        }

        GoalKeeper goalkeeper = goalKeeper.GetComponent<GoalKeeper>();
        if (goalkeeper.legend == 1)
        {
            count += 1;
        }

        return count;
    }

    /// <summary>
    /// Number of starters, goalkeeper included, with the given nationalityID, from 0 to 11.
    /// </summary>
    public int GetNationalityNum(int nationality)
    {
        int count = 0;
        foreach (GameObject footballer in fieldPlayers)
        {
            FieldPlayer fPlayer = footballer.GetComponent<FieldPlayer>();
            if (fPlayer.nationalityID == nationality)
            {
                count += 1;
            }
        }

        GoalKeeper goalkeeper = goalKeeper.GetComponent<GoalKeeper>();
        if (goalkeeper.nationalityID == nationality)
        {
            count += 1;
        }

        return count;
    }

    public struct MaxNationality
    {
        public int nationarityID;
        public int num;
    }
    public Team.MaxNationality GetMaxNationalityNum()
    {
        return GetMaxNationalityNum(null, null);
    }

    /// <summary>
    /// Counts nationalities over the eleven starters, optionally as if changePlayer took slot
    /// _positionId, and returns the most common one with its count.
    /// </summary>
    public Team.MaxNationality GetMaxNationalityNum(int? _positionId, Player changePlayer)
    {
        bool isGkChange = false;
        if (null != changePlayer)
        {
            // The component converts to bool, so this is true only when changePlayer carries a
            // GoalKeeper component.
            isGkChange = changePlayer.GetComponent<GoalKeeper>();
        }

        var maxNationality = new MaxNationality();
        
        Dictionary<int, int>  nationalityDic = new Dictionary<int, int>();

        GoalKeeper goalkeeper = goalKeeper.GetComponent<GoalKeeper>();

        // For a goalkeeper change to slot 0 the incoming keeper's nationality replaces the current
        // one; any other slot keeps the current keeper.
        if (isGkChange)
        {
            if (_positionId == 0)
            {
                nationalityDic.Add(changePlayer.nationalityID, 1);
            }
            else
            {
                nationalityDic.Add(goalkeeper.nationalityID, 1);
            }
            Debug.Log("<color=lime>#changer name" + changePlayer.name + " _positionId=" + _positionId + "</color>");
        }
        else
        {
            nationalityDic.Add(goalkeeper.nationalityID, 1);
        }

        foreach (GameObject footballer in fieldPlayers)
        {
            FieldPlayer fPlayer = footballer.GetComponent<FieldPlayer>();

            // Field-slot replacement is only simulated when both a player and a slot are given and
            // the change is not a goalkeeper change.
            if (changePlayer != null && _positionId != null && !isGkChange)
            {
                // At the target slot changePlayer is counted; a bench player (positionID above 9)
                // then skips the outgoing player, e.g. positionID 12 into slot 5 drops slot 5's
                // nationality and adds the newcomer's.
                if (_positionId == fPlayer.positionID)
                {
                    if (nationalityDic.ContainsKey(changePlayer.nationalityID))
                    {
                        nationalityDic[changePlayer.nationalityID] ++;
                    }
                    else
                    {
                        nationalityDic.Add(changePlayer.nationalityID, 1);
                    }
                    Debug.Log("<color=lime>#changer name" + changePlayer.name + " _positionId=" + _positionId + "</color>");
                    if (changePlayer.positionID > 9)
                    {
                        continue;
                    }
                }
                else if (changePlayer.positionID == fPlayer.positionID)
                {
                    continue;
                }
            }
            
            if (nationalityDic.ContainsKey(fPlayer.nationalityID))
            {
                nationalityDic[fPlayer.nationalityID] ++;
            }
            else
            {
                nationalityDic.Add(fPlayer.nationalityID, 1);
            }
        }

        // Uses >=, so among tied counts the entry enumerated last wins; an empty count of 0 is
        // never returned because the goalkeeper always seeds the dictionary.
        foreach (KeyValuePair<int, int> pair in nationalityDic)
        {
            if (pair.Value >= maxNationality.num)
            {
                maxNationality.num = pair.Value;
                maxNationality.nationarityID = pair.Key;
            }
        }

        return maxNationality;
    }

    /// <summary>
    /// Counts helper or legend-helper players among starters, goalkeeper and non-null substitutes;
    /// reserves are not counted.
    /// </summary>
    public int GetFriendPlayerNum()
    {
        int count = 0;
        foreach (GameObject footballer in fieldPlayers)
        {
            FieldPlayer fPlayer = footballer.GetComponent<FieldPlayer>();
            if (fPlayer.IsHelper || fPlayer.IsLegendHelper)
            {
                count += 1;
            }
        }

        GoalKeeper goalkeeper = goalKeeper.GetComponent<GoalKeeper>();
        if (goalkeeper.IsHelper || goalkeeper.IsLegendHelper)
        {
            count += 1;
        }

        foreach (GameObject footballer in subPlayers)
        {
            if (footballer != null)
            {
                Player player = footballer.GetComponent<Player>();
                if (player.IsHelper || player.IsLegendHelper)
                {
                    count += 1;
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Groups starters by ParentFootballerID and returns the largest group size; field players with
    /// -1 are left out, so three players sharing parent 7 give 3.
    /// </summary>
    public int GetNowDuplicatedNum()
    {
        int max = 0;
        Dictionary<int, int> duplicatedDic = new Dictionary<int, int>();

        foreach (GameObject footballer in fieldPlayers)
        {
            FieldPlayer fPlayer = footballer.GetComponent<FieldPlayer>();
            if (fPlayer.ParentFootballerID == -1)
            {
                continue;
            }
            if (duplicatedDic.ContainsKey(fPlayer.ParentFootballerID))
            {
                duplicatedDic[fPlayer.ParentFootballerID] += 1;
            }
            else
            {
                duplicatedDic.Add(fPlayer.ParentFootballerID, 1);
            }
            
            if (max < duplicatedDic[fPlayer.ParentFootballerID])
            {
                max = duplicatedDic[fPlayer.ParentFootballerID];
            }
        }

        GoalKeeper goalkeeper = goalKeeper.GetComponent<GoalKeeper>();
        if (duplicatedDic.ContainsKey(goalkeeper.ParentFootballerID))
        {
            duplicatedDic[goalkeeper.ParentFootballerID] += 1;
        }
        else
        {
            duplicatedDic.Add(goalkeeper.ParentFootballerID, 1);
        }
        if (max < duplicatedDic[goalkeeper.ParentFootballerID])
        {
            max = duplicatedDic[goalkeeper.ParentFootballerID];
        }

        return max;
    }

    /// <summary>
    /// Starters match only when their footballer_type is Pc and id equals avatarId, while
    /// substitutes match on id alone; the returned value is the GameObject name, or null when
    /// nothing matches or avatarId is not positive.
    /// </summary>
    public string GetAwardPlayerName(int avatarId)
    {
        if (avatarId <= 0)
        {
            return null;
        }

        foreach (GameObject footballer in fieldPlayers)
        {
            FieldPlayer fPlayer = footballer.GetComponent<FieldPlayer>();
            if (OwnedFootballerType.Pc == fPlayer.footballer_type && fPlayer.id == avatarId)
            {
                return fPlayer.name;
            }
        }

        GoalKeeper goalkeeper = goalKeeper.GetComponent<GoalKeeper>();
        if (OwnedFootballerType.Pc == goalkeeper.footballer_type && goalkeeper.id == avatarId)
        {
            return goalkeeper.name;
        }

        foreach (GameObject footballer in subPlayers)
        {
            if (footballer != null)
            {
                Player player = footballer.GetComponent<Player>();
                if (player.id == avatarId)
                {
                    return player.name;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Recomputes the current goalkeeper's bonus as if no slot change were pending.
    /// </summary>
    public void setGkCoachBonus()
    {
        GoalKeeper gk = goalKeeper.GetComponent<GoalKeeper>();

        gk.gkCoachSysBonus = setGkCoachBonus(gk, null);
    }

    public void setGkCoachBonus(GoalKeeper gk)
    {
        gk.gkCoachSysBonus = setGkCoachBonus(gk, null);
    }

    /// <summary>
    /// Sums system bonus points for gk; a non-null changePositionID other than 0 skips every bonus
    /// and returns 0.
    /// </summary>
    public int setGkCoachBonus(GoalKeeper gk, int? changePositionID)
    {
        int total = 0;

        if(changePositionID==0 || !changePositionID.HasValue)
        {
            // Each bonus is gated by its static switch on FieldPlayer, so a captain-and-star
            // keeper with both switches on gets the captain and star constants added together.
            if (true == FieldPlayer.isUseCaptainBonus)
            {
                if (gk.NumberInTheClub == captainPlayerID)
                {
                    total += DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAPTAIN_SYS_BONUS_POINTS").intValue;
                }
            }

            if (true == FieldPlayer.isUseStarPlayerBonus)
            {
                
                if (gk.NumberInTheClub == starPlayerID)
                {
                    total += DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("STAR_PLAYER_SYS_BONUS_POINTS").intValue;
                }
            }

            // The super-sub bonus also needs a TeamManager in the scene with isHalf set; without
            // it the bonus is 0 even for a listed keeper.
            if (true == FieldPlayer.isUseSuperSubBonus && isSuperSubList(gk.NumberInTheClub))
            {
                
                TeamManager manager = FindObjectOfType(typeof(TeamManager)) as TeamManager;
                if (null != manager && manager.isHalf)
                {
                    total += DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("SUPER_SUB_SYS_BONUS_POINTS").intValue;
                }
                Debug.Log("<color=magenta>GKchange(" + gk.name + ") gk.gkCoachSysBonus=" + total + " manager.isHalf " + (null != manager && manager.isHalf) + "</color>");
            }

            // Adds a flat FieldPlayer.nationalityBonus when the keeper's nationality equals the
            // bonus nationality.
            if (true == FieldPlayer.isUseNationalityBonus)
            {
            	// 昔はパラメータに乗算していた
            	if (gk.nationalityID == FieldPlayer._nationalityBonusID) 
            	{
            		total += FieldPlayer.nationalityBonus;
            	}
            }
        }

        Debug.Log("<color=magenta>GKchange(" + gk.name + ") gk.gkCoachSysBonus=" + total + " positionID="
            + gk.positionID + " changePosID" + changePositionID + "</color>");
        return total;
    }

    /***
     * 一度だけリストに追加
     */
    public bool addSuperSubList(Player _player)
    {
        // Only positionID 10 to 14 is accepted, so starters (0–9) and players at 15 or above
        // return false.
        Debug.Log("<color=magenta>addSuperSubList? " + _player.name + " posID=" + _player.positionID + " long_id=" + _player.NumberInTheClub + "</color>");
        // ベンチの選手でないなら対象外
        if (_player.positionID <= 9 ||
            15 <= _player.positionID)
        {
            return false;
        }

        return this.addSuperSubList(_player.NumberInTheClub);
    }

    /// <summary>
    /// Returns false only for an id already listed; a new id is added only while fewer than three
    /// are stored, and true is returned either way.
    /// </summary>
    public bool addSuperSubList(long _player_long_id)
    {
        // 既にあるなら無視
        foreach (long id in superSubPlayerIDs)
        {
            if (id == _player_long_id)
            {
                return false;
            }
        }

        // リストに空きがあるなら追加
        if (superSubPlayerIDs.Count < 3)
        {
            this.superSubPlayerIDs.Add(_player_long_id);
        }
        return true;

    }

    public bool isSuperSubList(Player _player)
    {
        long id = _player.NumberInTheClub;
        return this.isSuperSubList(id);
    }

    /// <summary>
    /// Linear scan of at most three ids.
    /// </summary>
    public bool isSuperSubList(long _player_long_id)
    {
        bool flag = false;
        string log = "is " + _player_long_id + " //";
        foreach (long id in superSubPlayerIDs)
        {
            if (id == _player_long_id)
            {
                flag = true;
            }
            log = log + " /" + id;
        }
        return flag;
    }

    public bool removeSuperSubList(Player _player)
    {
        Debug.Log("<color=magenta>removeSuperSubList? " + _player.name + " posID=" + _player.positionID + " long_id=" + _player.NumberInTheClub + "</color>");

        long id = _player.NumberInTheClub;

        return this.removeSuperSubList(id);
    }

    /// <summary>
    /// Returns whether the id was present; List.Remove drops its first occurrence, which is the
    /// only one because adds reject duplicates.
    /// </summary>
    public bool removeSuperSubList(long _player_long_id)
    {
        bool flag = false;
        
        string log = "remove " + _player_long_id + " //";
        foreach (long id in superSubPlayerIDs)
        {
            if (id == _player_long_id)
            {
                flag = true;
            }
            log = log + " /" + id;
        }
        this.superSubPlayerIDs.Remove(_player_long_id);
        return flag;
    }

    /// <summary>
    /// Only slots 0–9 are checked and any higher value returns false; when the slot's object has no
    /// FieldPlayer component, the goalkeeper is compared instead.
    /// </summary>
    public bool isChangerCaptian(int changePositionID)
    {
        
        if (changePositionID <= 9)
        {
            FieldPlayer player = fieldPlayers[changePositionID].GetComponent<FieldPlayer>();
            if (null != player)
            {
                if (player.NumberInTheClub == captainPlayerID)
                {
                    return true;
                }
            }
            else
            {
                if (goalKeeper.GetComponent<GoalKeeper>().NumberInTheClub == captainPlayerID)
                {
                    return true;
                }
            }
        }
        return false;
    }

    // 選手がスタメンに入るか、交代するか、ポジションが変わる時にカテゴリーを調べる
    public void setCaptainCategory()
    {
        setCaptainCategory( null, null);
    }
    // changePlayerがスタメンで
    // nowPlayerが交代になる
    // nowにいるPlayerにキャプテンがいるかを探す
    public void setCaptainCategory(Player nowPlayer, Player changePlayer)
    {

        // 初期化or変な値を突っ込まない対策
        if(_captainPlayerID == 0)
        {
            // A stored id of 0 is treated as no captain and cleared through the property so the
            // stored copy follows.
            captainPlayerID = null;
        }
        if (nowPlayer != null)
        {
            Debug.Log("<color=magenta>" + teamName + " nowPlayer " + nowPlayer.name + " positionID=" + nowPlayer.positionID + "</color>");
            // When the captain is the outgoing player and changePlayer is a starter, the category
            // comes from the captain's formationID and changePlayer's positionID; changePlayer
            // must be non-null here.
            if (_captainPlayerID == nowPlayer.NumberInTheClub)
            {
                // An incoming player from position 10 or above leaves the category unchanged.
                if (changePlayer.positionID > 9)
                {
                    return;
                }

                // captainはおそらくFieldPlayerのはずなので
                // GoalKeeeperでないかチェックする
                FieldPlayer fp_captain = nowPlayer.GetComponent<FieldPlayer>();
                if (null != fp_captain)
                {
                    // キャプテンを交代にした
                    // 配置を登録
                    this.captainPositionCategory = Formation.GetPositionType(fp_captain.formationID, changePlayer.positionID);
                    return;
                }
                else
                {
                    // 交代になったのはキーパー
                    this.captainPositionCategory = Player.category.GK;
                }
            }

        }
        else if(changePlayer != null)
        {
            Debug.Log("<color=magenta>" + teamName + " changePlayer  " + changePlayer.name + " positionID=" + changePlayer.positionID + "</color>");
            // The same rule as above, applied when the captain is the incoming changePlayer.
            if (_captainPlayerID == changePlayer.NumberInTheClub)
            {
                if (changePlayer.positionID > 9)
                {
                    return;
                }
                // changerはおそらくFieldPlayerのはずなので
                // GoalKeeeperでないかチェックする
                FieldPlayer fp_changer = changePlayer.GetComponent<FieldPlayer>();
                if (null != fp_changer)
                {
                    // キャプテンを交代にした
                    // 配置を登録
                    this.captainPositionCategory = Formation.GetPositionType(fp_changer.formationID, changePlayer.positionID);
                    return;
                }
                else
                {
                    // 交代になったのはキーパー
                    this.captainPositionCategory = Player.category.GK;
                }

            }
        }
        

        
        //交代になっていないならフォーメーションから割り出す

        foreach (GameObject obj in fieldPlayers)
        {
            FieldPlayer player = obj.GetComponent<FieldPlayer>();

            // キャプテンでないならスルー
            if (player.NumberInTheClub != _captainPlayerID)
            {
                continue;
            }
            this.captainPositionCategory = Formation.GetPositionType(SelectedFormationID, player.positionID);
            return;
        }


        GoalKeeper goalkeeper = goalKeeper.GetComponent<GoalKeeper>();
        //キャプテン判定
        if (true == FieldPlayer.isUseCaptainBonus)
        {
            if (goalkeeper.NumberInTheClub == captainPlayerID)
            {
                // Also overwrites the keeper's gkCoachSysBonus with the captain constant alone.
                goalkeeper.gkCoachSysBonus = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAPTAIN_SYS_BONUS_POINTS").intValue;
                this.captainPositionCategory = Player.category.GK;
                return;
            }
        }
		
        // Reached when the captain is not among the starters, or is the keeper while the captain
        // bonus switch is off.
        this.captainPositionCategory = Player.category.None;
        return;
    }

    // フィールドにいる選手が対象
    public void UpdatePitchPlayers()
    {
        // まずはキーパー
        setGkCoachBonus();
        // 次にフィールドプレイヤーのみ対象
        for (int i = 0; i < fieldPlayers.Length; i++)
        {
            // Runs after the goalkeeper bonus is recomputed; every fieldPlayers slot must be
            // filled.
            fieldPlayers[i].GetComponent<FieldPlayer>().Positioning();
        }

    }

    public bool IsSubFootballer(long numberInTheClub)
    {
		foreach( GameObject subPlayer in subPlayers )
		{
			if (subPlayer == null)					{	continue;	}
			
            // The tag decides which component is read; any untagged or differently tagged
            // substitute is treated as a GoalKeeper.
            if (subPlayer.tag == "Field Player")
            {
                FieldPlayer fplayer = subPlayer.GetComponent<FieldPlayer>();
                if ( fplayer.NumberInTheClub == numberInTheClub )
                {
                    return true;
                }
            }
            else
            {
                GoalKeeper fplayer = subPlayer.GetComponent<GoalKeeper>();
                if (fplayer.NumberInTheClub == numberInTheClub)
                {
                    return true;
                }
            }
		}

        return false;
    }

    /// <summary>
    /// True only when footballerObj is the goalkeeper or one of the field players and its
    /// nationality matches; any other object returns false.
    /// </summary>
    public bool IsFieldPlayerNationality(GameObject footballerObj, int nationalityID)
    {
        if (footballerObj == goalKeeper)
        {
            GoalKeeper fp = footballerObj.GetComponent<GoalKeeper>();

            if (nationalityID == fp.nationalityID)
            {
                return true;
            }
            return false;
        }

        foreach (GameObject   fieldPlayer in fieldPlayers)
        {
            if (fieldPlayer == null)					{	continue;	}

            if (fieldPlayer == footballerObj)
            {
                FieldPlayer fp = fieldPlayer.GetComponent<FieldPlayer>();

                if (nationalityID == fp.nationalityID)
                {
                    return true;
                }
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the goalkeeper's nationalityID when all ten field players share it, otherwise -1;
    /// e.g. ten players of 3 with a keeper of 3 return 3, and a single 4 returns -1.
    /// </summary>
    public int IsSameNationality()
    {
        GoalKeeper gk = goalKeeper.GetComponent<GoalKeeper>();
        int gkId = gk.nationalityID;
        for (int i = 0 ; i < fieldPlayers.Length ; i ++)
        {
			FieldPlayer fp = fieldPlayers[i].GetComponent<FieldPlayer>();
			if( fp.nationalityID != gkId )
            {
                return -1;
            }
        }
        return gkId;
    }
    
    /// <summary>
    /// The goalkeeper counts as a field player here, so this checks membership of the starting
    /// eleven.
    /// </summary>
    public bool IsFieldPlayer(GameObject footballerObj)
    {
        if (footballerObj == goalKeeper)
        {
            return true;
        }

        foreach ( GameObject   fieldPlayer in fieldPlayers )
		{
			if (fieldPlayer == null)					{	continue;	}
			
            if (fieldPlayer == footballerObj)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same membership test by NumberInTheClub; without a goalkeeper object it returns false before
    /// checking field players.
    /// </summary>
    public bool IsFieldPlayer(long numberInTheClub)
    {
		if( goalKeeper == null )
		{
			return false;
		}
		
        GoalKeeper gk = goalKeeper.GetComponent<GoalKeeper>();
        if (gk.NumberInTheClub == numberInTheClub)
        {
            return true;
        }

        foreach (GameObject fieldPlayer in fieldPlayers)
        {
			if (fieldPlayer == null)					{	continue;	}
			
             FieldPlayer fp = fieldPlayer.GetComponent<FieldPlayer>();
             if (fp.NumberInTheClub == numberInTheClub)
             {
                 return true;
             }
        }
        return false;
    }

    /// <summary>
    /// Checks the goalkeeper first, then field players; a null captainPlayerID never equals a long,
    /// so it returns null, as it does when the captain is not a starter.
    /// </summary>
    public GameObject GetCaptain()
    {
		if( goalKeeper == null )
		{	return null;	}
		
        GoalKeeper gk = goalKeeper.GetComponent<GoalKeeper>();
        if (gk.NumberInTheClub == captainPlayerID)
        {
            return goalKeeper;
        }

        foreach (GameObject   fieldPlayer in fieldPlayers)
        {
			if (fieldPlayer == null)					{	continue;	}
			
             FieldPlayer fp = fieldPlayer.GetComponent<FieldPlayer>();
             if (fp.NumberInTheClub == captainPlayerID)
             {
                 return fieldPlayer;
             }
        }
        return null;
    }

    /// <summary>
    /// Each live value is compared with its stored copy through Utility.CompareValue, returning
    /// false at the first pair that does not pass.
    /// </summary>
    public bool CheckVariable()
    {
        if (!Utility.CompareValue(captainPlayerID, _captainPlayerIDOriginal, typeof(Team)))
        {
            return false;
        }
        if (!Utility.CompareValue((int)captainPositionCategory, _captainPositionCategoryOriginal, typeof(Team)))
        {
            return false;
        }
        if (!Utility.CompareValue(starPlayerID, _starPlayerIDOriginal, typeof(Team)))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Builds a new record from the live values and Utility.Xor of each stored copy;
    /// teamOriginalVariables itself is not modified.
    /// </summary>
    public TeamVariableData getTeamVariable()
    {
        return new TeamVariableData {
            captainPlayerID = this._captainPlayerID,
            captainPlayerIDOriginal = Utility.Xor(_captainPlayerIDOriginal, typeof(Team)),
            captainPositionCategory = (int)_captainPositionCategory,
            captainPositionCategoryOriginal = Utility.Xor(_captainPositionCategoryOriginal, typeof(Team)),
            starPlayerID = this._starPlayerID,
            starPlayerIDOriginal = Utility.Xor(_starPlayerIDOriginal, typeof(Team))
        };
    }
}
