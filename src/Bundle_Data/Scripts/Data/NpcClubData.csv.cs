/*
 * Holds the npc_clubs rows, each describing a club's level, emblem, the outfield and keeper
 * uniform columns, and the footballer ids of its squad. After loading, AfterSetup packs each
 * uniform column set into a UniformAvatarInfomation. field_uniform and keeper_uniform are
 * NonSerialized, so they stay null until that step runs. The manager overrides AfterSetup with an
 * empty body.
 */
using System;

using System.Runtime.Serialization;      // Serializable属性を使う場合のみ必要

using CsvHelperEx;
using DataBase;

[Serializable]
public class NpcClubData : DataBasis
{
	public readonly int id;
	public readonly string name;
	public readonly string description;
	public readonly int level;
	public readonly int emblem_id;
	public readonly PlayerAvatarType field_player_type;
	public readonly int field_shirt_id;
	public readonly int field_shirt_color_id;
	public readonly int field_pants_id;
	public readonly int field_pants_color_id;
	public readonly int field_socks_id;
	public readonly int field_socks_color_id;
	public readonly int field_shoes_id;
	public readonly int field_shoes_color_id;
	public readonly int field_gloves_id;
	public readonly int field_gloves_color_id;
	public readonly int field_number_id;
	public readonly PlayerAvatarType keeper_player_type;
	public readonly int keeper_shirt_id;
	public readonly int keeper_shirt_color_id;
	public readonly int keeper_pants_id;
	public readonly int keeper_pants_color_id;
	public readonly int keeper_socks_id;
	public readonly int keeper_socks_color_id;
	public readonly int keeper_shoes_id;
	public readonly int keeper_shoes_color_id;
	public readonly int keeper_gloves_id;
	public readonly int keeper_gloves_color_id;
	public readonly int keeper_number_id;
	/// <summary>
	/// Ten outfield footballer ids follow, and npc_footballer_id_keeper after them names the
	/// goalkeeper.
	/// </summary>
	public readonly int npc_footballer_id1;
	public readonly int npc_footballer_id2;
	public readonly int npc_footballer_id3;
	public readonly int npc_footballer_id4;
	public readonly int npc_footballer_id5;
	public readonly int npc_footballer_id6;
	public readonly int npc_footballer_id7;
	public readonly int npc_footballer_id8;
	public readonly int npc_footballer_id9;
	public readonly int npc_footballer_id10;
	public readonly int npc_footballer_id_keeper;

	/// <summary>
	/// Not read from data; AfterSetup builds it from the field_ columns.
	/// </summary>
	[NonSerialized]
	public UniformAvatarInfomation field_uniform;
	/// <summary>
	/// Built by AfterSetup from the keeper_ columns, in the same way as field_uniform.
	/// </summary>
	[NonSerialized]
	public UniformAvatarInfomation keeper_uniform;

	NpcClubData() {}
	protected NpcClubData(SerializationInfo info, StreamingContext context)
	{
	    SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// Every call creates new uniform objects, so any reference taken from an earlier call keeps
	/// the old values. The two blocks differ only in their source prefix, so a uniform column added
	/// to the record must be copied into both.
	/// </summary>
	public override void AfterSetup()
	{
		field_uniform = new UniformAvatarInfomation();
		field_uniform.player_type      = this.field_player_type;
		field_uniform.shirt_id         = this.field_shirt_id;
		field_uniform.shirt_color_id   = this.field_shirt_color_id;
		field_uniform.pants_id         = this.field_pants_id;
		field_uniform.pants_color_id   = this.field_pants_color_id;
		field_uniform.socks_id         = this.field_socks_id;
		field_uniform.socks_color_id   = this.field_socks_color_id;
		field_uniform.shoes_id         = this.field_shoes_id;
		field_uniform.shoes_color_id   = this.field_shoes_color_id;
		field_uniform.gloves_id        = this.field_gloves_id;
		field_uniform.gloves_color_id  = this.field_gloves_color_id;
		field_uniform.number_id		   = this.field_number_id;

		keeper_uniform = new UniformAvatarInfomation();
		keeper_uniform.player_type     = this.keeper_player_type;
		keeper_uniform.shirt_id        = this.keeper_shirt_id;
		keeper_uniform.shirt_color_id  = this.keeper_shirt_color_id;
		keeper_uniform.pants_id        = this.keeper_pants_id;
		keeper_uniform.pants_color_id  = this.keeper_pants_color_id;
		keeper_uniform.socks_id        = this.keeper_socks_id;
		keeper_uniform.socks_color_id  = this.keeper_socks_color_id;
		keeper_uniform.shoes_id        = this.keeper_shoes_id;
		keeper_uniform.shoes_color_id  = this.keeper_shoes_color_id;
		keeper_uniform.gloves_id       = this.keeper_gloves_id;
		keeper_uniform.gloves_color_id = this.keeper_gloves_color_id;
		keeper_uniform.number_id	   = this.keeper_number_id;
	}
}

#region Manager
public class NpcClubDataManager : ManagerBase<NpcClubDataManager, NpcClubData>
{
    public NpcClubDataManager() : base("npc_clubs"){}

    /// <summary>
    /// The empty override does not call base.AfterSetup, so no manager-level step runs after
    /// loading.
    /// </summary>
    public override void AfterSetup()
    {

    }
}
#endregion
