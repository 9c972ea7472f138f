/*
 * Keeps a goalkeeper's five stats and handles swapping this keeper with another keeper or with a
 * field player in the team's lineup. The ability arrays and the coach bonus are kept with copies
 * XORed with this object's instance ID, and Checksum and BonusChecksum compare the plain values
 * against those copies, logging an error on a mismatch. The swap methods first update the Team
 * slot arrays and TeamManager labels, then save team data, then swap positionID, startingListIndex
 * and transforms, and finally deselect. GetFootballer and GetFootballerBonusData pack the current
 * values into data objects.
 */
using UnityEngine;
/// <summary>
/// 個の選手のパラメータ管理を行うクラス
/// </summary>
public class GoalKeeper : Player
{
    //GKパラメータ
    public int Jump;//飛距離
    public int Saving;//セービング
    public int Defense;//守備範囲
    public int Toughness;//頑丈さ
    public int Stamina;//スタミナ
    //キーパー専用のパラメータ

    [SerializeField]
    private int _gkCoachSysBonus;
    /// <summary>
    /// The coach bonus XORed with the instance ID. The gkCoachSysBonus setter writes it and
    /// BonusChecksum compares against it.
    /// </summary>
    public int gkCoachSysBonusOriginal;

    /// <summary>
    /// Elements are stored XORed with GetInstanceID, so read them through _xor to get the real
    /// values.
    /// </summary>
    int[] _commonAbilities;
    public int[] commonAbilities {
        get
        {
            return this._commonAbilities;
        }
        set
        {
            // Each assigned element is XORed on the way in, so the getter returns masked numbers,
            // not the ones that were assigned. Assigning null throws at value.Length.
            this._commonAbilities = new int[value.Length];
            for(int i=0; i<value.Length; i++)
            {
                this._commonAbilities[i] = this._xor(value[i]);
            }
        }
    }

    public int[] _ownedAbilities;
    public int[] ownedAbilities {
        get
        {
            return this._ownedAbilities;
        }
        set
        {
            // Uses the same masking as commonAbilities.
            this._ownedAbilities = new int[value.Length];
            for(int i=0; i<value.Length; i++)
            {
                this._ownedAbilities[i] = this._xor(value[i]);
            }
        }
    }

    /// <summary>
    /// Setting this keeps both fields in step, so an assignment through the property never breaks
    /// BonusChecksum, while writing _gkCoachSysBonus alone would.
    /// </summary>
    public int gkCoachSysBonus
    {
        get
        {
            return this._gkCoachSysBonus;
        }
        set
        {
            this._gkCoachSysBonus = value;
            this.gkCoachSysBonusOriginal = this._gkCoachSysBonus ^ GetInstanceID();
        }
    }

    void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Swaps this keeper with keeper. positionID 0 means this is the starting keeper, so keeper
    /// becomes the goalkeeper and this takes keeper's bench slot. Otherwise this sits on the bench
    /// or in reserves: keeper takes that slot, and this takes either the goalkeeper role (if keeper
    /// held it) or keeper's bench slot.
    /// </summary>
    public void KeeperChange(GoalKeeper keeper, Vector3 lastPos, Team userTeam)
    {
        TeamManager tm = FindObjectOfType(typeof(TeamManager)) as TeamManager;
        // 自分のポジションIDを求める
        int playerPositionID = positionID;

        // チームの総合力が変わるかを確かめるフラグ
        bool updateFlag = false;

        switch (playerPositionID)
        {
            case 0:
                userTeam.goalKeeper = keeper.gameObject;
                userTeam.UpdateDefenseLines();
                tm.keeperLabel.text = keeper.gameObject.name;
                // Assumes keeper is on the bench, since its slot is computed from
                // INDEX_START_BENCH.
                userTeam.subPlayers[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH] = gameObject;
                tm.subMembersLabel[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH].text = gameObject.name;
                updateFlag = true;
                break;

            default:
                // IDs below INDEX_START_RESERVER are bench slots counted from INDEX_START_BENCH.
                // All others are reserve slots counted from INDEX_START_RESERVER.
                if (playerPositionID < PlayerPositionLabel.INDEX_START_RESERVER)// ベンチメンバー
                {
                    userTeam.subPlayers[playerPositionID - PlayerPositionLabel.INDEX_START_BENCH] = keeper.gameObject;
                    tm.subMembersLabel[playerPositionID - PlayerPositionLabel.INDEX_START_BENCH].text = keeper.gameObject.name;
                }
                else// 補欠
                {
					userTeam.reserves[playerPositionID - PlayerPositionLabel.INDEX_START_RESERVER] = keeper.gameObject;
                    Debug.Log("aaaaaaaa");
					PlayerAvatar.AvatarController _av = keeper.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
					// A keeper moved into reserves has the avatar under it cleared, when one
					// exists.
					if( _av != null ) _av.CleanAvatar();
                }

                // In this branch updateFlag is set only when the starting keeper changes.
                if(userTeam.goalKeeper == keeper.gameObject)
                {
                    userTeam.goalKeeper = this.gameObject;
                    userTeam.UpdateDefenseLines();
                    tm.keeperLabel.text = gameObject.name;
                    updateFlag = true;
                }
                else
                {
                    userTeam.subPlayers[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH] = gameObject;
                    tm.subMembersLabel[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH].text = gameObject.name;
                }
                break;
        }

        // チームデータの保存
        userTeam.SaveUserTeamData();

        // ポジションIDを入れ替えるのみ
        positionID = keeper.positionID;
        keeper.positionID = playerPositionID;
		
        // ユースの時の順番IDを入れかえる
        int temp2 = startingListIndex;
        startingListIndex = keeper.startingListIndex;
        keeper.startingListIndex = temp2;
		
        // 選択している選手を入れ替えて挙動不審の解消
        Vector3 temp = transform.position;
        transform.position = keeper.gameObject.transform.position;
        // keeper goes to lastPos as supplied by the caller, not to this object's previous
        // position.
        keeper.gameObject.transform.position = lastPos;
		
        NotSelected();
        // Team totals are recomputed only when the starting keeper changed.
        if (updateFlag == true)
            tm.UpdateTheTotal(userTeam);
    }

    /// <summary>
    /// Swaps this keeper, which is on the bench or in reserves, with a field player whose slot is
    /// read as a bench slot. The player takes this keeper's slot and this keeper takes the player's
    /// bench slot, with labels and position icons updated. There is no positionID 0 case, and
    /// unlike KeeperChange, team totals are not recomputed.
    /// </summary>
    public void ChangePositionWithFieldPlayer(FieldPlayer player, Vector3 lastPos, Team userTeam)
    {
        TeamManager tm = FindObjectOfType(typeof(TeamManager)) as TeamManager;
        // 自分のポジションIDを求める
        int playerPositionID = positionID;

        // 選択された選手のポジションIDを確認し保存
        if (playerPositionID < PlayerPositionLabel.INDEX_START_RESERVER)// ベンチメンバー
        {
            userTeam.subPlayers[playerPositionID - PlayerPositionLabel.INDEX_START_BENCH] = player.gameObject;
            tm.subMembersLabel[playerPositionID - PlayerPositionLabel.INDEX_START_BENCH].text = player.gameObject.name;
            tm.subMembersIcons[playerPositionID - PlayerPositionLabel.INDEX_START_BENCH].SetIcon(player.positionCategory);
        }
        else// 補欠
        {
            userTeam.reserves[playerPositionID - PlayerPositionLabel.INDEX_START_RESERVER] = player.gameObject;
            Debug.Log("bbbbbbb");
	        PlayerAvatar.AvatarController _av = player.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
	        if( _av != null ) _av.CleanAvatar();
        }

        // キーパーの総合力が変わったため更新
        userTeam.subPlayers[player.positionID - PlayerPositionLabel.INDEX_START_BENCH] = gameObject;
        tm.subMembersLabel[player.positionID - PlayerPositionLabel.INDEX_START_BENCH].text = gameObject.name;
        tm.subMembersIcons[player.positionID - PlayerPositionLabel.INDEX_START_BENCH].SetIcon(positionCategory);
		
        // チームデータの保存
        userTeam.SaveUserTeamData();

        // ポジションIDを入れ替えるのみ
        positionID = player.positionID;
        player.positionID = playerPositionID;
		
        // ユースの時の順番IDを入れかえる
        int temp2 = startingListIndex;
        startingListIndex = player.startingListIndex;
        player.startingListIndex = temp2;
		
        // 選択している選手を入れ替えて挙動不審の解消
        Vector3 temp = transform.position;
        transform.position = player.gameObject.transform.position;
        player.gameObject.transform.position = lastPos;
		
        NotSelected();
    }

    public int GetTotal()
    {
        // Jump 10, Saving 12, Defense 8, Toughness 9 and Stamina 11 give 50.
        return Jump + Saving + Defense + Toughness + Stamina;
    }

    /// <summary>
    /// Sums the unmasked elements from index 1 on. Index 0 is left out because Checksum compares it
    /// separately as a stored total.
    /// </summary>
    private int _GetTotal(int[] abilities)
    {
        int s = 0;
        for (int i = 0; i < abilities.Length; ++i)
        {
            if (i == 0) continue;
            s += this._xor(abilities[i]);
        }
        return s;
    }

    public bool Checksum()
    {
        // id 0 passes without any checks.
        if(this.id == 0) return true;
        
        if (this.Jump < 0 || this.Saving < 0 || this.Defense < 0 || this.Toughness < 0 || this.Stamina < 0)
        {
            Debug.LogError(string.Format("Found Negative number on {0}", this.name));
            return false;
        }

        if (CurrentLevel > this.MaxLevel && this.MaxLevel != 0)
        {
            Debug.LogError(string.Format("CurrentLevel over MaxLevel on {0}", this.name));
            return false;
        }

        // Both sides use the stat total plus AllocatablePt. For example, 50 + 5 = 55 must equal
        // the unmasked common[0] + owned[0], and also the unmasked sum of every other element of
        // both arrays. Each array needs an element 0 here, and commonAbilities needs at least 13
        // elements for the next check.
        if (this.GetTotal() + this.AllocatablePt != this._xor(this.commonAbilities[0]) + this._xor(this.ownedAbilities[0])
            || this.GetTotal() + this.AllocatablePt != this._GetTotal(this.commonAbilities) + this._GetTotal(this.ownedAbilities))
        {
            Debug.LogError(string.Format("{0} checksum error[fl:{1},t1:{2},t2:{3}]",
                this.name,
                this.GetTotal() + this.AllocatablePt,
                this._xor(this.commonAbilities[0]) + this._xor(this.ownedAbilities[0]),
                this._GetTotal(this.commonAbilities) + this._GetTotal(this.ownedAbilities)
            ));
            return false;
        }

        // Elements 4, 8, 10, 11 and 12 of commonAbilities are lower bounds for Toughness, Defense,
        // Stamina, Jump and Saving. Any stat below its bound fails.
        if(this.Toughness < this._xor(this.commonAbilities[4])
        || this.Defense < this._xor(this.commonAbilities[8])
        || this.Stamina < this._xor(this.commonAbilities[10])
        || this.Jump < this._xor(this.commonAbilities[11])
        || this.Saving < this._xor(this.commonAbilities[12]))
        {
            Debug.LogError(string.Format("{0} of common abilities over the dynamic abilities", this.name));
            return false;
        }

        return true;
    }

    public bool BonusChecksum()
    {
        if(this.id == 0) return true;
        // XOR with the instance ID undoes the masking, so this holds exactly when both fields were
        // last written through the gkCoachSysBonus setter on this same object.
        if(!this.gkCoachSysBonus.Equals(this.gkCoachSysBonusOriginal ^ GetInstanceID()))
        {
            Debug.LogError(string.Format("{0} bonus checksum failed", this.name));
            return false;
        }
        return true;
    }

	public FootballerData GetFootballer()
    {
		// currectUsedPoint is the stat total plus AllocatablePt, minus the unmasked
		// commonAbilities sum from index 1 on: 55 - 40 = 15. calculatePoint is the unmasked
		// ownedAbilities[0].
		return new FootballerData {
			user_footballer_id = this.NumberInTheClub,
			footballer_id = id,
			footballer_type = (int)this.footballer_type,
			jump = Jump,
			saving = Saving,
			defense = Defense,
			toughness = Toughness,
			stamina = Stamina,
			level = CurrentLevel,
			currectUsedPoint = GetTotal() + this.AllocatablePt - this._GetTotal(this.commonAbilities),//自動補正値算出のため、アプリが帳尻あわせた分は取り戻す
			calculatePoint = this._xor(this.ownedAbilities[0])
		};
    }

    public FootballerBonusData GetFootballerBonusData()
    {
        // gk_coach_sys_bonus is sent plain, while gk_coach_sys_bonus_original is still the masked
        // copy.
        return new FootballerBonusData {
            user_footballer_id = this.NumberInTheClub,
            footballer_id = id,
            footballer_type = (int)this.footballer_type,
            level = CurrentLevel,
            gk_coach_sys_bonus = this.gkCoachSysBonus,
            gk_coach_sys_bonus_original = this.gkCoachSysBonusOriginal
        };
    }

    /// <summary>
    /// XOR is its own inverse: applying it once masks a value, and applying it again restores it.
    /// The instance ID differs per object, so masked values decode only on the object that produced
    /// them.
    /// </summary>
    private int _xor(int val)
    {
        return val ^ GetInstanceID();
    }
}
