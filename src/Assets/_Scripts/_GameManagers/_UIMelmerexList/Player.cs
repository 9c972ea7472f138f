/*
 * MonoBehaviour base for field players and keepers, holding player data, team slot and match
 * energy; Awake keeps it alive across scene loads. The display helpers toggle renderers and
 * colliders, set layers recursively and handle drag scaling. BeginScale records baseScale once and
 * EndScale restores it, while StartScaling runs a coroutine that pulses the size until isScaling
 * is cleared. The skill helpers read the 3×3 ownedSkill table, find a slot by logic skill id and
 * look up name, intensity or activation chance at that slot's level. The chance is scaled by
 * remaining energy.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 選手の共通部分 (FieldPlayer と GoalKeeper の基底)
/// 選手のアバターと同じ GameObject に付けて使う
/// </summary>
public class Player : MonoBehaviour
{
	/// <summary>
	/// ロジカル特殊技 (skills.logic_skill_id)
	/// </summary>
	public enum SkillID
	{
		NULL = 0,
		/// <summary>
		/// Members after NULL are numbered implicitly from 1 in declaration order, so inserting or
		/// reordering members changes the numbers compared with LOGIC_ID.
		/// </summary>
		FantasicShot,
		Intercept,
		CutInShot,
		Wizard,
		StopPK,
		SpinlessShot,
		SuperSaving,
		TechnicalKick,
		PunchingSave,
		BallHunter,
		Regista,
		Overlap,
		Sprint,
		PinpointCross,
		SuperClear,
		Dribbling,
		Chasing,
		OneOnOne,
		DribbleMaster,
		CutInDribble,
		KillerPass,
		Fantasista,
		DefenseCovering,
		ControlShot,
		PostPlay,
		DirectShot,
		SuperHeader,
		TargetMan,
		Craque,
		Maestro,
		MayaHead,
		MayaClear,
		Striker,
		Pivote,
		PlayMaker,
	}

	/// <summary>
	/// ポジションの種類 (positionCategory, FootballerPositionType と同じ番号)
	/// </summary>
	public enum category
	{
		None = 0,
		FW = 1,
		MF = 2,
		DF = 3,
		GK = 4,
	}

	/// <summary>
	/// ownedSkill の2番目の添字
	/// </summary>
	public enum OWNED_SKIN
	{
		ID = 0,			// skills.skill_id
		LEVEL = 1,		// skills.level
		LOGIC_ID = 2,	// skills.logic_skill_id
	}

	public static readonly int SKILL_MAX = 3;

	/// 監督画面での大きさ
	private static readonly float MANAGEMENT_SCALE = 48f;
	/// ドラッグ先の選手の拡大率
	private static readonly float SCALING_RATE = 1.2f;

	// 選手の情報
	public string Name;
	public string PlayingYear;
	public int ParentFootballerID = -1;
	public long NumberInTheClub;		// user_footballer id
	public int id;						// footballer_id (pc / barcode)
	public long npcID;					// NPC選手のID
	public OwnedFootballerType footballer_type;
	public int positionCategory;		// Player.category
	public int nationalityID;
	public int rarityCount;
	public int legend;
	public int AllocatablePt;
	public int MaxLevel;
	public int CurrentLevel;
	public int NeededEXP;
	public int CurrentEXP;

	// [スキル, OWNED_SKIN]
	public int[,] ownedSkill = new int[3, 3];

	// 助っ人
	public CupHelper helperData;
	public LegendHelper legend_helperData;

	// チーム内の位置
	public Team hisTeam;
	public int positionID;
	public int startingListIndex;

	// 試合中
	public float MaxEnergy = 100f;
	public float Energy = 100f;
	public float ratingOnThePlay;
	public int EXPinTheGame;

	private Vector3 baseScale;		// 拡大する前の大きさ
	/// <summary>
	/// True while baseScale holds the unenlarged size; it keeps a second BeginScale from recording
	/// an enlarged scale as the base.
	/// </summary>
	private bool isScaled;
	/// <summary>
	/// Keeps the Scaling coroutine looping; clearing it ends the coroutine the next time it
	/// resumes.
	/// </summary>
	private bool isScaling;

	public bool IsHelper
	{
		get { return helperData != null; }
	}

	public bool IsLegendHelper
	{
		get { return legend_helperData != null; }
	}

	/// <summary>
	/// 選手はシーン (ロッカールーム・カットシーン) をまたいで残る
	/// (消すのは Team.ResetTeamAndPlayers や ReturnButton)
	/// </summary>
	public void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	#region 表示

	/// <summary>
	/// 選手の表示・非表示
	/// </summary>
	public void ShowOrHide(bool _show)
	{
		// GetComponentsInChildren includes this object itself, so its own renderers and colliders
		// switch too.
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = _show;
		}
		foreach (Collider c in GetComponentsInChildren<Collider>())
		{
			c.enabled = _show;
		}
		PlayerAvatar.AvatarController avatar = GetComponentInChildren<PlayerAvatar.AvatarController>();
		if (avatar != null)
		{
			avatar.SetVisible(_show);
		}
	}

	/// <summary>
	/// 自分と子のレイヤーを変える
	/// </summary>
	public void ChangeLayerTo(Transform _target, string _layerName)
	{
		_target.gameObject.layer = LayerMask.NameToLayer(_layerName);
		foreach (Transform child in _target)
		{
			ChangeLayerTo(child, _layerName);
		}
	}

	private void BeginScale()
	{
		if (!isScaled)
		{
			baseScale = transform.localScale;
			isScaled = true;
		}
	}

	private void EndScale()
	{
		if (isScaled)
		{
			transform.localScale = baseScale;
			isScaled = false;
		}
	}

	/// <summary>
	/// 選択された (ドラッグ中)
	/// </summary>
	public void Selected()
	{
		isScaling = false;
		BeginScale();
		// Scaling always starts from baseScale, so repeated calls do not compound: a base of 1
		// gives 1.2 each time.
		transform.localScale = baseScale * SCALING_RATE;
	}

	public void NotSelected()
	{
		isScaling = false;
		EndScale();
	}

	/// <summary>
	/// 入れ替え先として拡大縮小を繰り返す
	/// </summary>
	public void StartScaling()
	{
		// Prevents a second coroutine from starting while one is already pulsing.
		if (isScaling)
		{
			return;
		}
		BeginScale();
		isScaling = true;
		StartCoroutine(Scaling());
	}

	public void StopScaling()
	{
		isScaling = false;
		EndScale();
	}

	private IEnumerator Scaling()
	{
		float t = 0f;
		while (isScaling)
		{
			t += Time.deltaTime * 4f;
			// The factor runs from 1.0 to 1.2 as (sin t + 1) / 2 goes from 0 to 1. t grows by 4
			// per second, so one pulse takes about 1.57 s, and the first frame is near 1.1.
			transform.localScale = baseScale * (1f + (SCALING_RATE - 1f) * (Mathf.Sin(t) + 1f) * 0.5f);
			yield return null;
		}
	}

	#endregion

	#region アニメーション・状態

	public Animation[] GetAnimations()
	{
		return GetComponentsInChildren<Animation>();
	}

	/// <summary>
	/// 監督画面で走っている
	/// </summary>
	public void StartRunningAnimation()
	{
		PlayerAvatar.AvatarController avatar = GetComponentInChildren<PlayerAvatar.AvatarController>();
		if (avatar != null && avatar.GetAnimations() != null)
		{
			avatar.PlayAnimation(PlayerAvatar.AnimationId.F_Halfspeed);
		}
	}

	public void ResetAnimationState()
	{
		PlayerAvatar.AvatarController avatar = GetComponentInChildren<PlayerAvatar.AvatarController>();
		if (avatar != null && avatar.GetAnimations() != null)
		{
			avatar.StopAnimation();
			avatar.PlayAnimation(PlayerAvatar.AnimationId.F_Stand);
		}
	}

	/// <summary>
	/// 監督画面用の大きさ・向きにする
	/// </summary>
	public void ReadyForManagement()
	{
		StopScaling();
		// StopScaling runs first, so the restored base is replaced by this fixed size, which a
		// later BeginScale records as the new base.
		transform.localScale = new Vector3(MANAGEMENT_SCALE, MANAGEMENT_SCALE, MANAGEMENT_SCALE);
		transform.localRotation = Quaternion.Euler(0, 180, 0);
		ResetAnimationState();
	}

	/// <summary>
	/// カットシーン用の大きさ・向きにする (トリガーに当たるよう剛体を付ける)
	/// </summary>
	public void ReadyForCutScene()
	{
		StopScaling();
		transform.localScale = Vector3.one;
		transform.localRotation = Quaternion.identity;
		// Added only once; it is kinematic and gravity-free, so physics does not move the player
		// but trigger contacts still register.
		if (GetComponent<Rigidbody>() == null)
		{
			Rigidbody body = gameObject.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
		}
		ResetAnimationState();
	}

	public void RemoveRigidBody()
	{
		Rigidbody body = GetComponent<Rigidbody>();
		if (body != null)
		{
			Destroy(body);
		}
	}

	#endregion

	#region スキル

	private SkillData GetOwnedSkillData(int _index)
	{
		int skill_id = ownedSkill[_index, (int)OWNED_SKIN.ID];
		// An empty slot gives null; otherwise the row at the slot's level is picked from that
		// skill id's rows, or null if no level matches.
		if (skill_id <= 0)
		{
			return null;
		}
		foreach (SkillData data in SkillDataManager.MakeList(skill_id))
		{
			if (data.level == ownedSkill[_index, (int)OWNED_SKIN.LEVEL])
			{
				return data;
			}
		}
		return null;
	}

	private static int GetOwnedSkillIndex(SkillID _skill, int[,] _ownedSkill)
	{
		// NULL never matches; otherwise the first non-empty slot with that logic id wins.
		if (_skill == SkillID.NULL)
		{
			return -1;
		}
		for (int i = 0; i < _ownedSkill.GetLength(0); ++i)
		{
			if (_ownedSkill[i, (int)OWNED_SKIN.ID] > 0 && _ownedSkill[i, (int)OWNED_SKIN.LOGIC_ID] == (int)_skill)
			{
				return i;
			}
		}
		return -1;
	}

	public string GetSkillNameByIndex(int _index)
	{
		SkillData data = GetOwnedSkillData(_index);
		// Shows "-" for an empty slot, while GetSkillNameByLogicID returns an empty string for a
		// skill that is not owned.
		return (data != null) ? data.name : "-";
	}

	public string GetSkillNameByLogicID(SkillID _skill)
	{
		int index = GetOwnedSkillIndex(_skill, ownedSkill);
		return (index >= 0) ? GetSkillNameByIndex(index) : string.Empty;
	}

	/// <summary>
	/// 持っているスキルの発動率 (持っていなければ 0)
	/// </summary>
	public static int GetSkillUseRatioByLogicID(SkillID _skill, int[,] _ownedSkill)
	{
		int index = GetOwnedSkillIndex(_skill, _ownedSkill);
		if (index < 0)
		{
			return 0;
		}
		foreach (SkillData data in SkillDataManager.MakeList(_ownedSkill[index, (int)OWNED_SKIN.ID]))
		{
			if (data.level == _ownedSkill[index, (int)OWNED_SKIN.LEVEL])
			{
				return data.possibility;
			}
		}
		return 0;
	}

	/// <summary>
	/// 試合中の発動率 (体力で下がる, 0～100)
	/// </summary>
	public int GetSkillUseRatioByLogicID(SkillID _skill)
	{
		if (!CanUseSkill())
		{
			return 0;
		}
		// Example: possibility 40 at 50 of 100 energy gives 20, and possibility 150 at full energy
		// is capped at 100.
		return Mathf.Min(100, (int)(GetSkillUseRatioByLogicID(_skill, ownedSkill) * GetSkillRatioMutiplier()));
	}

	/// <summary>
	/// 発動率に掛かる倍率 (残り体力の割合)
	/// </summary>
	public float GetSkillRatioMutiplier()
	{
		// A max energy of 0 or less gives 0 instead of dividing by zero.
		return (MaxEnergy > 0f) ? Energy / MaxEnergy : 0f;
	}

	public int GetSkillIntensityByLogicID(SkillID _skill)
	{
		int index = GetOwnedSkillIndex(_skill, ownedSkill);
		SkillData data = (index >= 0) ? GetOwnedSkillData(index) : null;
		return (data != null) ? data.intensity : 0;
	}

	public int GetSkillLevelByLogicID(SkillID _skill)
	{
		int index = GetOwnedSkillIndex(_skill, ownedSkill);
		return (index >= 0) ? ownedSkill[index, (int)OWNED_SKIN.LEVEL] : 0;
	}

	/// <summary>
	/// スキルを持っていて、まだ体力が残っている
	/// </summary>
	public bool CanUseSkill()
	{
		// At 1 energy or less no skill fires, even if skills are owned.
		if (Energy <= 1f)
		{
			return false;
		}
		for (int i = 0; i < ownedSkill.GetLength(0); ++i)
		{
			if (ownedSkill[i, (int)OWNED_SKIN.ID] > 0)
			{
				return true;
			}
		}
		return false;
	}

	#endregion
}
