/*
 * Holds one legend club's record as flat public fields: its identity, one set of uniform part and
 * color ids for field players and another for the keeper, and eleven footballer ids. SetUpUniform
 * copies each flat uniform set into its own UniformAvatarInfomation object. GetLegendCorrection
 * looks up every listed footballer through PcFootballerDataManager and stores the sum of their
 * stats in LegendPlayerPow. Neither method calls the other. The two uniform objects stay null
 * until SetUpUniform runs, and LegendPlayerPow stays 0 until GetLegendCorrection runs.
 */
using UnityEngine;

public class LegendClubData
{

	public int id;
	public string name;
	public string description;
	public int level;
	public int emblem_id;
	
	/// <summary>
	/// Field-player uniform set; SetUpUniform copies these twelve values one to one into
	/// field_uniform, and the keeper set below follows the same pattern.
	/// </summary>
	public PlayerAvatarType field_player_type;
	public int field_shirt_id;
	public int field_shirt_color_id;
	public int field_pants_id;
	public int field_pants_color_id;
	public int field_socks_id;
	public int field_socks_color_id;
	public int field_shoes_id;
	public int field_shoes_color_id;
	public int field_gloves_id;
	public int field_gloves_color_id;
	public int field_number_id;
	
	public PlayerAvatarType keeper_player_type;
	public int keeper_shirt_id;
	public int keeper_shirt_color_id;
	public int keeper_pants_id;
	public int keeper_pants_color_id;
	public int keeper_socks_id;
	public int keeper_socks_color_id;
	public int keeper_shoes_id;
	public int keeper_shoes_color_id;
	public int keeper_gloves_id;
	public int keeper_gloves_color_id;
	public int keeper_number_id;
	
	/// <summary>
	/// Ten outfield ids plus the keeper id, all read by GetLegendCorrection; a repeated id is
	/// looked up and counted again.
	/// </summary>
	public int footballer_id1;
	public int footballer_id2;
	public int footballer_id3;
	public int footballer_id4;
	public int footballer_id5;
	public int footballer_id6;
	public int footballer_id7;
	public int footballer_id8;
	public int footballer_id9;
	public int footballer_id10;
	public int footballer_id_keeper;

    /// <summary>
    /// Both objects are built by SetUpUniform and are null before it runs.
    /// </summary>
    public UniformAvatarInfomation field_uniform;
    public UniformAvatarInfomation keeper_uniform;

    //---------非サーバ　ローカル定義変数---------
    //レジェンドパワー
    public int LegendPlayerPow = 0;


    /// <summary>
    /// Creates new objects on every call rather than updating the old ones, so references taken
    /// earlier keep the previous values; call it again after changing the flat fields.
    /// </summary>
    public void SetUpUniform()
    {
        field_uniform = new UniformAvatarInfomation();
        field_uniform.player_type = this.field_player_type;
        field_uniform.shirt_id = this.field_shirt_id;
        field_uniform.shirt_color_id = this.field_shirt_color_id;
        field_uniform.pants_id = this.field_pants_id;
        field_uniform.pants_color_id = this.field_pants_color_id;
        field_uniform.socks_id = this.field_socks_id;
        field_uniform.socks_color_id = this.field_socks_color_id;
        field_uniform.shoes_id = this.field_shoes_id;
        field_uniform.shoes_color_id = this.field_shoes_color_id;
        field_uniform.gloves_id = this.field_gloves_id;
        field_uniform.gloves_color_id = this.field_gloves_color_id;
        field_uniform.number_id = this.field_number_id;
        keeper_uniform = new UniformAvatarInfomation();
        keeper_uniform.player_type = this.keeper_player_type;
        keeper_uniform.shirt_id = this.keeper_shirt_id;
        keeper_uniform.shirt_color_id = this.keeper_shirt_color_id;
        keeper_uniform.pants_id = this.keeper_pants_id;
        keeper_uniform.pants_color_id = this.keeper_pants_color_id;
        keeper_uniform.socks_id = this.keeper_socks_id;
        keeper_uniform.socks_color_id = this.keeper_socks_color_id;
        keeper_uniform.shoes_id = this.keeper_shoes_id;
        keeper_uniform.shoes_color_id = this.keeper_shoes_color_id;
        keeper_uniform.gloves_id = this.keeper_gloves_id;
        keeper_uniform.gloves_color_id = this.keeper_gloves_color_id;
        keeper_uniform.number_id = this.keeper_number_id;
    }

    /// <summary>
    /// Outfield players add nine stats each and the keeper adds five, with no weighting. For
    /// example, if every stat is 10, each outfield player gives 90, the ten give 900, the keeper
    /// gives 50, and LegendPlayerPow becomes 950. Each id is logged before its lookup, so the last
    /// logged id shows which lookup came before a failure.
    /// </summary>
    public void GetLegendCorrection()
    {
        Debug.LogWarning(footballer_id1);
        // Running total; the first player assigns it and every later player adds to it.
        int buf = 0;
        // If a lookup returned null, the stat access on the next line would throw and
        // LegendPlayerPow would keep its old value.
        PcFootballerData baller = PcFootballerDataManager.GetPcFootBaller(footballer_id1);
        buf = baller.kick + baller.heading + baller.finish + baller.assist + baller.control + baller.defense + baller.speed + baller.toughness + baller.stamina;
        baller = null;
        Debug.LogWarning(footballer_id2);
        baller = PcFootballerDataManager.GetPcFootBaller(footballer_id2);
        buf += baller.kick + baller.heading + baller.finish + baller.assist + baller.control + baller.defense + baller.speed + baller.toughness + baller.stamina;
        baller = null;
        Debug.LogWarning(footballer_id3);
        baller = PcFootballerDataManager.GetPcFootBaller(footballer_id3);
        buf += baller.kick + baller.heading + baller.finish + baller.assist + baller.control + baller.defense + baller.speed + baller.toughness + baller.stamina;
        baller = null;
        Debug.LogWarning(footballer_id4);
        baller = PcFootballerDataManager.GetPcFootBaller(footballer_id4);
        buf += baller.kick + baller.heading + baller.finish + baller.assist + baller.control + baller.defense + baller.speed + baller.toughness + baller.stamina;
        baller = null;
        Debug.LogWarning(footballer_id5);
        baller = PcFootballerDataManager.GetPcFootBaller(footballer_id5);
        buf += baller.kick + baller.heading + baller.finish + baller.assist + baller.control + baller.defense + baller.speed + baller.toughness + baller.stamina;
        baller = null;
        Debug.LogWarning(footballer_id6);
        baller = PcFootballerDataManager.GetPcFootBaller(footballer_id6);
        buf += baller.kick + baller.heading + baller.finish + baller.assist + baller.control + baller.defense + baller.speed + baller.toughness + baller.stamina;
        baller = null;
        Debug.LogWarning(footballer_id7);
        baller = PcFootballerDataManager.GetPcFootBaller(footballer_id7);
        buf += baller.kick + baller.heading + baller.finish + baller.assist + baller.control + baller.defense + baller.speed + baller.toughness + baller.stamina;
        baller = null;
        Debug.LogWarning(footballer_id8);
        baller = PcFootballerDataManager.GetPcFootBaller(footballer_id8);
        buf += baller.kick + baller.heading + baller.finish + baller.assist + baller.control + baller.defense + baller.speed + baller.toughness + baller.stamina;
        baller = null;
        Debug.LogWarning(footballer_id9);
        baller = PcFootballerDataManager.GetPcFootBaller(footballer_id9);
        buf += baller.kick + baller.heading + baller.finish + baller.assist + baller.control + baller.defense + baller.speed + baller.toughness + baller.stamina;
        baller = null;
        Debug.LogWarning(footballer_id10);
        baller = PcFootballerDataManager.GetPcFootBaller(footballer_id10);
        buf += baller.kick + baller.heading + baller.finish + baller.assist + baller.control + baller.defense + baller.speed + baller.toughness + baller.stamina;
        baller = null;
        Debug.LogWarning(footballer_id_keeper);
        baller = PcFootballerDataManager.GetPcFootBaller(footballer_id_keeper);
        // The keeper counts a different set of stats from outfield players. Only toughness,
        // stamina and defense appear in both sets, and kick, heading, finish, assist, control and
        // speed are left out for the keeper.
        buf += baller.jump + baller.toughness + baller.saving + baller.stamina + baller.defense;
        Debug.Log("<color=lime>buf = </color>" + buf);

        // Replaces the previous value rather than adding to it, and runs only after all eleven
        // lookups have succeeded.
        this.LegendPlayerPow = buf;
    }


}
