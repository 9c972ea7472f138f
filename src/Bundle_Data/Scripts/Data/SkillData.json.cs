/*
 * Holds the skills rows: a record id, a shared skill_id, level, next skill, name, the logic values
 * and the id of the item tied to the skill. AfterSetup runs the base setup, clears description,
 * and then hashes the object into hashString. The manager groups rows by skill_id or finds a skill
 * from an item id.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;      // Serializable属性を使う場合のみ必要

using DataBase;

[Serializable]
public class SkillData : DataBasis
{
	public readonly int id;
	public readonly int skill_id;
	public readonly int level;
	public readonly int next_skill_id;
	public readonly string name;

	/// <summary>
	/// Not readonly, because AfterSetup overwrites it with an empty string whatever the data held.
	/// </summary>
	public string description;

	// ロジカル特殊技
	public readonly int possibility;
	public readonly int intensity;
	public readonly int logic_skill_id;
	public readonly int skill_type;

	public readonly int item_id;

	SkillData() {}
	protected SkillData(SerializationInfo info, StreamingContext context)
	{
	    SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		base.AfterSetup();
		// Cleared before the hash is taken, so the hash never depends on the description text.
		description = string.Empty;

		hashString = Utility.GetSha256String(this);
	}
}

#region Manager
public class SkillDataManager : ManagerBase<SkillDataManager, SkillData>
{
    public SkillDataManager() : base("skills"){}

    #region Get Custom

	// スキルIDからリストを作成する
    public static SkillData[] MakeList(int skillId)
    {
        // リスト作成
        List<SkillData> result = new List<SkillData>();
        foreach (var pair in AllData)
        {
            if (pair.skill_id == skillId)
            {
                result.Add(pair);
            }
        }
        return result.ToArray();
    }

	// スキルボールのitem.idから、スキルのデータを取得する
	public static SkillData GetSkill(int in_SkillBall_ItemId)
	{
		foreach(SkillData it in AllData)
		{
			if( it.item_id == in_SkillBall_ItemId ){
		        return it;
			}
		}
		return null;
	}
	
    #endregion
}
#endregion
