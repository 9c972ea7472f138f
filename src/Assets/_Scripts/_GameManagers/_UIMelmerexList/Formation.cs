/// <summary>
/// フォーメーションクラス
/// </summary>
using UnityEngine;

/// <summary>
/// Static lookup tables for formations, read through 1-based formation ids. They are loaded once
/// from FormationDataManager, and the component exists so that Awake can trigger that load.
/// </summary>
public class Formation : MonoBehaviour
{

    /// <summary>
    /// Number of formations loaded. It stays 0 until GetFormationData has run.
    /// </summary>
    public static int formations_len = 0;
    /// <summary>
    /// ポジションの配置
    /// </summary>
    private static Vector2[][] formationVectorTable;

 /// <summary>
 /// Five fixed points 6 units apart along x at y -14.5, running from x 25.5 down to 1.5.
 /// </summary>
 public static Vector2[] subsPossition = new Vector2[]{new Vector2(25.5f, -14.5f),
                                                       new Vector2(19.5f, -14.5f),
                                                       new Vector2(13.5f, -14.5f),
                                                       new Vector2(7.5f, -14.5f),
                                                       new Vector2(1.5f, -14.5f)};

    /// <summary>
    /// Position bonus ids per formation, indexed like formationVectorTable. GetPositionType turns
    /// each one into DF, MF or FW.
    /// </summary>
    private static int[][] positionBonusTable;

    public static int PrimaryFinishPatternLength = 11 * 2 - 1;
		
    // 攻撃パターンのテーブル
    private static int[][] finishPriorityTable;

    /// <summary>
    /// Once this is true, GetFormationData returns at once, so the tables are built only on the
    /// first call.
    /// </summary>
    private static bool m_varInit = false;
    /// <summary>
    /// Only sets the guard flag. GetFormationData checks the flag itself before calling this, so
    /// the table load below it runs once.
    /// </summary>
    private static void varInit()
    {
        if (m_varInit) return;
        m_varInit = true;

    }

    /// <summary>
    /// Every Formation component calls this, but only the first call in a run fills the tables.
    /// </summary>
    void Awake()
    {
        GetFormationData();
    }

    /// <summary>
    /// Fills the three tables from FormationDataManager. The getters below index the tables without
    /// checks, so this must have run before any of them is called.
    /// </summary>
    public static void GetFormationData()
    {        
        if (m_varInit) return;
        varInit();

        int finish_priority_no = FinishPriorityDataManager.AllData.Count;
        int formation_no = FormationDataManager.AllData.Count;
        formations_len = formation_no;
        // All three tables are sized by the formation count, with one slot per formation.
        formationVectorTable = new Vector2[formations_len][];
        positionBonusTable = new int[formations_len][];
        finishPriorityTable = new int[formations_len][];

        for (int i = 0; i < formation_no; i++)
        {
            // Data ids are taken as 1 to count, so slot i holds formation id i+1: slot 0 holds id
            // 1. The tables keep references to the data's own arrays rather than copies.
            FormationData tmp_formation = FormationDataManager.Get(i + 1);
            formationVectorTable[i] = tmp_formation.position_vector;
            positionBonusTable[i] = tmp_formation.position_bonus;
            finishPriorityTable[i] = tmp_formation.finish_priority;
        }

        // A consistency check only. If the finish priority rows don't split evenly across
        // formations (43 rows over 6 formations leaves 1), errors are logged, but the load still
        // counts as done.
        if (finish_priority_no % formation_no > 0)
        {
            Debug.LogError("!!!!! finish_priority_no is not safe !!!!!!");
            Debug.LogError("FinishPriority Length " + FinishPriorityDataManager.AllDataToArray.Length);
            Debug.LogError("Formation Length " + FormationDataManager.AllDataToArray.Length);
        }
    }

    /// <summary>
    /// ポジションを求める関数
    /// </summary>
    /// <param name="_formation_id"></param>
    public static Vector2[] GetFormationVectors(int _formation_id)
    {
        // Formation ids are 1-based, so id 3 reads slot 2. The stored array itself is returned, so
        // writing to it alters the table.
        return formationVectorTable[_formation_id - 1];
    }
    
    public static Vector2 GetFormationVector(int _formation_id, int _position_id)
    {
        // The formation id is 1-based, but _position_id is a 0-based index into that formation's
        // positions.
        return formationVectorTable[_formation_id - 1][_position_id];
    }

    public static int GetFinishPriorityLength(int _formation_id)
    {
        return finishPriorityTable[_formation_id - 1].Length;
    }
    public static int GetFinishPattarnPriorityValue(int _formation_id, int _finish_priority_no)
    {
        return finishPriorityTable[_formation_id - 1][_finish_priority_no];
    }
    public static int GetPositionBonusId(int _formation_id, int _position_id)
    {
        return positionBonusTable[_formation_id - 1][_position_id];
    }

	public static int GetLastLineNum(int _formation_id)
	{
		// Counts the entries TeamTacticsDataManager returns for this formation with the role
		// argument 13.
		return TeamTacticsDataManager.roleActorsNumbers(_formation_id, 13).Length;
	}

	/// <summary>
	/// Maps a position to a broad category in three steps: position bonus id, then
	/// FieldPlayer.getBonusType to a BonusType value, then the switch. A CenterBack type gives DF,
	/// and PlaceKicker gives MF.
	/// </summary>
	public static Player.category GetPositionType(int _formation_id, int _position_id)
	{
		
		int bonus_id = GetPositionBonusId(_formation_id, _position_id);
		int bonusType = FieldPlayer.getBonusType(bonus_id);

		Player.category positionType; 
		switch (bonusType)
		{
		    case (int)Formation.BonusType.CenterBack://CenterBack
		        positionType = Player.category.DF;
		        break;
            case (int)Formation.BonusType.SideBack://SideBack
                positionType = Player.category.DF;
                break;
            case (int)Formation.BonusType.CenterHalf://CenterHalf
		        positionType = Player.category.MF;
		        break;
            case (int)Formation.BonusType.DeffensiveHalf://DeffensiveHalf
                positionType = Player.category.MF;
                break;
		    case (int)Formation.BonusType.SideHalf:
		        positionType = Player.category.MF;
		        break;
		    case (int)Formation.BonusType.SideAttackingMidfielder://左右ＭＦ
		        positionType = Player.category.MF;
		        break;
		    case (int)Formation.BonusType.CenterAttackingMidfielder://中央ＭＦ
		        positionType = Player.category.MF;
		        break;
		    case (int)Formation.BonusType.Forward://フォワード
		        positionType = Player.category.FW;
		        break;
		    case (int)Formation.BonusType.CenterForward://中央FW
		        positionType = Player.category.FW;
		        break;
		    case (int)Formation.BonusType.Wing://左右FW
		        positionType = Player.category.FW;
		        break;
            case (int)Formation.BonusType.OneTop://1TOP
                positionType = Player.category.FW;
                break;
            case (int)Formation.BonusType.SecondTop://SecondTop
                positionType = Player.category.FW;
                break;
            case (int)Formation.BonusType.PlaceKicker://PlaceKicker
                positionType = Player.category.MF;
                break;
		    // POSITION_MAX, and any value outside the enum, throws instead of returning a
		    // category.
		    default:
		        throw new System.Exception("wrong bonusType=" + bonusType);
		}
		return positionType;
		
    	
	}

    /// <summary>
    /// Values count up from 0 (CenterBack) to 12 (PlaceKicker). POSITION_MAX is 13, the number of
    /// real members, and GetPositionType rejects it.
    /// </summary>
    public enum BonusType
    {
        CenterBack,//中央DF
        SideBack,//サイドDF
        DeffensiveHalf,//守備的MF
        CenterHalf,//中央MF
        SideHalf,//サイドMF
        SideAttackingMidfielder,//サイド攻撃MF
        CenterAttackingMidfielder,//中央攻撃MF
        Forward,//フォワード
        CenterForward,//センターフォワード
        Wing,//ウィング
        OneTop,//ワントップ
        SecondTop,//セカンドストライカー
        PlaceKicker,//プレースキッカー
        POSITION_MAX
    }

    //攻撃パターン
    public enum FinishPattern
    {
        /// <summary>
        /// Numbered from 0 (LtoC_Cross) to 27 (ShortRangeFK) in declaration order. Inserting a
        /// member shifts the number of every member after it.
        /// </summary>
        LtoC_Cross,
        RtoC_Cross,
        LtoC_EarlyCross,
        RtoC_EarlyCross,
        LtoL_ShortPass,
        RtoR_ShortPass,
        CtoC_Counter,
        CtoC_Through,
        CtoL_OneTwo,
        CtoR_OneTwo,
        CtoC_PostPlay,
        CtoC_Dribble,
        MiddleShot,
        L_CornerKick,
        R_CornerKick,
        CtoL_PostPlay,
        CtoR_PostPlay,
        LtoC_CutInShot,
        RtoC_CutInShot,
        LtoL_SideBackAttack,
        RtoR_SideBackAttack,
        L_FreeKick,
        PenaltyKick,
        LtoC_Cross_backpass,
        RtoC_Cross_backpass,
        LtoC_CutInDribble,
        RtoC_CutInDribble,
        ShortRangeFK
    }

}
