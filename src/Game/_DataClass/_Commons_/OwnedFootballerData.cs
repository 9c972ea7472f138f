/*
 * Holds one owned footballer's stored stats and, after setup, links them to master data.
 * SetupCommon finds the PC or barcode record and caches it as commonData. It then looks up level
 * data and the level cap, and builds DynamicFootballerData. AfterSetup and SetupMyTeam search only
 * the signed-in user's barcode list. SetupOtherTeam and SetupHelper search a given array and throw
 * if another user's record is missing. The position checks and GetRarity read commonData, so they
 * need a setup that found a record.
 */
using System ;
using System.Collections.Generic ;

/// <summary>
/// 所有選手の種類に関するクラス
/// </summary>
[JsonSerializable]
public class OwnedFootballerData : FootballerInterface , IDataAfterSetup
{
	/// <summary>
	/// These identity fields are readonly and are set only by the four-argument constructor. Equals
	/// compares id alone.
	/// </summary>
	public readonly long id ;
	public readonly int user_id ;
	public readonly OwnedFootballerType footballer_type ;
	public readonly int footballer_id ;
	public int level ;
	public int is_extra_level ;
	public long experience ;
	public int level_experience ;
	public int bonus_point ;
	public int kick ;
	public int heading ;
    public int speed;
	public int toughness ;
	public int finish ;
	public int assist ;
	public int control ;
	public int defense ;
	public int strategy ;
	public int stamina ;
	public int jump;
	public int saving ;
    /// <summary>
    /// A trade value above 0 keeps this footballer out of TeamData reserves during trade-out
    /// setups.
    /// </summary>
    public int trade;
    public int is_cup_helper;
	public int is_legend_helper ;
	public int can_gift ;

	//スキル
	public int skill_id1;
	public int skill_id2;
	public int skill_id3;
    public int skill_slot_number;

	/// <summary>
	/// The cached lookups below are not serialized, and every SetupCommon call rebuilds them from
	/// scratch.
	/// </summary>
	[JsonNonSerialized]
	public PcFootballerData pcData = null ;

	[JsonNonSerialized]
	public BarcodeFootballerData barcodeData = null ;

	/// <summary>
	/// どちらかのデータで使用するのでどちらの選手とも共通で持っているお約束のクラスからキャッシュ
	/// </summary>
	[JsonNonSerialized]
	public CommonFootballerData commonData = null ;

	[JsonNonSerialized]
	public DynamicFootballerData dynamicData = null ;

	[JsonNonSerialized]
	public FootballerLevelData levelData = null ;

	/// <summary>
	/// Level cap for the rarity, taken from the normal or the extra table according to
	/// is_extra_level. It stays 0 until setup finds common data.
	/// </summary>
	[JsonNonSerialized]
	public int levelMax = 0 ;

	/// <summary>
	/// コンストラクター
	/// </summary>
	public OwnedFootballerData()
	{
	}

	public OwnedFootballerData(
			long _id ,
			int _user_id ,
			OwnedFootballerType _type ,
			int _footballer_id
	)
	{
		id = _id ;
		user_id = _user_id ;
		footballer_type = _type ;
		footballer_id = _footballer_id ;
	}

	/// <summary>
	/// マップ上でキャラクターを表示するための情報をセットアップを行う。
	/// </summary>
	public void AfterSetup() { SetupMyTeam() ; }
	/// <summary>
	/// For the own team, barcode footballers come from GameStateManager, so no array is passed.
	/// </summary>
	public void SetupMyTeam() { SetupCommon(true , null) ; }
	/// <summary>
	/// For another user's barcode footballer, barcodeFootballers must be non-null, because
	/// Array.Find throws on a null array.
	/// </summary>
	public void SetupOtherTeam( BarcodeFootballerData[] barcodeFootballers ) { SetupCommon(false , barcodeFootballers) ; }

	public void SetupHelper( BarcodeFootballerData barcodeFootballer ) { SetupCommon(false , new BarcodeFootballerData[]{ barcodeFootballer }) ; }

	/// <summary>
	/// マップ上でキャラクターを表示するための情報をセットアップを行う
	/// </summary>
	private void SetupCommon( bool isIgnoreSearch , BarcodeFootballerData[] barcodeFootballers )
	{
		//ヌルを入れる
		pcData = null ;
		// Clearing first means a failed lookup leaves nulls rather than data from an earlier
		// setup.
		barcodeData = null ;
		commonData = null ;
		dynamicData = null ;
		levelData = null ;
		levelMax = 0 ;

		switch( footballer_type )
		{
		case OwnedFootballerType.Pc :
			{
				//通常エネミーのセットアップ
				pcData = PcFootballerDataManager.Get(footballer_id) ;
                commonData = pcData;
                commonData.parent_footballer_id = pcData.parent_footballer_id;
			}
			break ;
		case OwnedFootballerType.Barcode :
			{
				//バーコードフットボーラーデータから探す
                if (user_id == GameStateManager.UserId)
                {
                    // The signed-in user's barcode record is looked up by footballer_id. A missing
                    // record is logged and leaves commonData null; no exception is thrown.
                    System.Collections.Generic.Dictionary<int, BarcodeFootballerData> footballers = GameStateManager.BarcodeFootballerData.Value;
                    if (footballers != null && footballers.ContainsKey(footballer_id))
                    {
                        Debug.Log("OwnedFootballerData#SetupCommon find barcode-footballer idnt=" + footballer_id);
                        barcodeData = footballers[footballer_id];
                    }
                    else {
                        Debug.LogWarning("OwnedFootballerData#SetupCommon nothing barcode-footballer idnt=" + footballer_id);
                        barcodeData = null;
                    }
                } else {
                    // For another user's footballer, SetupMyTeam passes isIgnoreSearch as true, so
                    // no search runs and barcodeData stays null. Otherwise the id must be in the
                    // given array, or an exception is thrown.
                    if (!isIgnoreSearch) { 
                            barcodeData = Array.Find(barcodeFootballers, ((BarcodeFootballerData data) => { return data.id == footballer_id; }));
                            if (barcodeData == null) {
                            // セットアップ後に footballerを消すことがあるので、対策
                                throw new Exception("OwnedFootballerData#SetupCommon nothing barcode-footballer idnt=" + footballer_id + " user_id=" + user_id);
                            }
                        }
                    }
				//共通データに返す
				commonData = barcodeData ;
			}
			break ;
		default :
			// Any footballer_type other than Pc or Barcode is rejected.
			throw new Exception( "OwnedFootballerData#SetupCommon wrong footballer_type=" + footballer_type ) ;
		}

		//フットボーラーレベルデータ
		if( commonData != null )
		{
			// レアリティレベル数を取得する
			levelData = FootballerLevelDataManager.Get( commonData.rarity_id , level , is_extra_level ) ;

			// レアリティのMAXレベル
            if ( is_extra_level == 0 ) {
				// levelMax feeds GetTotalBonus, which adds 8 only when level equals it.
				levelMax = FootballerLevelDataManager.Instance.LevelMax[ commonData.rarity_id ] ;
			} else {
				levelMax = FootballerLevelDataManager.Instance.ExLevelMax[ commonData.rarity_id ] ;
			}

			// ダイナミックフットボーラーデータを作成する
			dynamicData = new DynamicFootballerData( this ) ;
		}
	}

	/// <summary>
	/// 文字列で中身を表現する
	/// </summary>
	public override string ToString()
	{
		return Utility.ToDefaultString( this ) ;
	}

	public void ParamCopyFrom( OwnedFootballerData src )
	{
		// Copies level, experience, ability values and can_gift, but not ids, trade, helper flags
		// or skills. It then reruns setup as the signed-in user's footballer, which leaves another
		// user's barcode footballer without common data.
		level = src.level;
		is_extra_level = src.is_extra_level;
		experience = src.experience;
		level_experience = src.level_experience;
		bonus_point = src.bonus_point;
		kick = src.kick;
		heading = src.heading;
        speed = src.speed ;
		toughness = src.toughness;
		finish = src.finish;
		assist = src.assist;
		control = src.control;
		defense = src.defense;
		strategy = src.strategy;
		stamina = src.stamina;
		jump = src.jump;
		saving = src.saving;
		can_gift = src.can_gift;

		// セットアップを行う
		AfterSetup();
	}

	/// <summary>
	/// 選手能力値合計を取得する
	/// </summary>
	/// <returns>選手能力値</returns>
	public int GetTotal()
	{
		// Returns 0 until setup has built both commonData and dynamicData. The sum uses
		// dynamicData values, not the stored fields: five values for a GK, nine otherwise, and
		// strategy is excluded in both cases.
		int total = 0;

		// エラーチェックしてから計算
		if (commonData != null && dynamicData != null)
		{
			if (commonData.position_id == FootballerPositionType.GK)
			{
				// GKの場合
				total = dynamicData.jump + dynamicData.saving + dynamicData.defense + dynamicData.toughness + dynamicData.stamina;
			}
			else
			{
				// GK以外の場合
				total = dynamicData.kick + dynamicData.heading +
                    dynamicData.finish  + dynamicData.assist  +
                    dynamicData.control + dynamicData.defense +
                    dynamicData.speed   + dynamicData.toughness + dynamicData.stamina;
			}
		}

		// 計算結果を返す
		return total;
	}

	// 選手能力値の合計
	public int GetParamTotal()
	{
		// Sums all twelve stored values, including strategy, jump and saving, whatever the
		// position and whether or not setup has run.
		return	kick + heading + speed +
				toughness + finish + assist + control +
				defense + strategy + stamina + jump + saving;
	}

	/// <summary>
	/// 全能力値
	/// ボーナス、キック、グラウンド、スピート、タフネス、ターゲット、
	/// アシスト、ドリブル、ブロック、知略、スタミナ、ジャンプ、セービング、
	/// ボーナスポイント
	/// の順番でリストをまとめる。
	/// </summary>
	/// <returns>能力配列</returns>
	public int[] GetAbilities()
	{
		// Returns 14 entries: index 0 is GetTotalBonus and index 13 is bonus_point. Callers that
		// read by index depend on this order.
		List<int> list = new List<int>();
		list.Add(GetTotalBonus());
		list.Add(kick);
		list.Add(heading);
		list.Add(speed);
		list.Add(toughness);
		list.Add(finish);
		list.Add(assist);
		list.Add(control);
		list.Add(defense);
		list.Add(strategy);
		list.Add(stamina);
		list.Add(jump);
		list.Add(saving);
		list.Add(bonus_point);
		return list.ToArray();
	}

	/// <summary>
	/// 上がったボーナスの数値
	/// 最大Lvの時は、+8点分上乗せされる
	/// </summary>
	/// <returns>合計値</returns>
	public int GetTotalBonus()
	{
		// Example: level 25 with levelMax 50 gives 24 + 2 + 0 = 26; level 50 with levelMax 50
		// gives 49 + 5 + 8 = 62. Before setup levelMax is 0, so a positive level never gets the
		// extra 8.
		int bonus_up = level / 10 ;
		int bonus_max = level == levelMax ? 8 : 0;

		int total = level - 1 + bonus_up + bonus_max;
		return total;
	}

	/// <summary>
	/// 所属ポジションを返す
	/// </summary>
	/// <returns></returns>
	public bool IsFw()
	{
		// Needs commonData from a setup that found a record, because it is null before that.
		return commonData.position_id == FootballerPositionType.FW;
	}

	public bool IsMf()
	{
		return commonData.position_id == FootballerPositionType.MF;
	}

	public bool IsDf()
	{
		return commonData.position_id == FootballerPositionType.DF;
	}

	public bool IsGk()
	{
		return commonData.position_id == FootballerPositionType.GK;
	}

	public int GetRarity()
	{
		return commonData.rarity_id;
	}

	public int GetLevel()
	{
		return level;
	}

    public override bool Equals(object obj) {
        // obj must be an OwnedFootballerData, since the direct cast fails for any other type.
        return this.id == ((OwnedFootballerData)obj).id;
    }
}
