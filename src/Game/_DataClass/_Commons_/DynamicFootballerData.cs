/// <summary>
/// 所有選手の実際の能力値（選手の基本値＋育成で上げた値）
/// </summary>
public class DynamicFootballerData
{
	public readonly int kick;
	public readonly int heading;
	public readonly int speed;
	public readonly int toughness;
	public readonly int finish;
	public readonly int assist;
	public readonly int control;
	public readonly int defense;
	public readonly int strategy;
	public readonly int stamina;
	public readonly int jump;
	public readonly int saving;

	public DynamicFootballerData( OwnedFootballerData owned )
	{
		CommonFootballerData common = owned.commonData;
		kick		= common.kick		+ owned.kick;
		heading		= common.heading	+ owned.heading;
		speed		= common.speed		+ owned.speed;
		toughness	= common.toughness	+ owned.toughness;
		finish		= common.finish		+ owned.finish;
		assist		= common.assist		+ owned.assist;
		control		= common.control	+ owned.control;
		defense		= common.defense	+ owned.defense;
		strategy	= common.strategy	+ owned.strategy;
		stamina		= common.stamina	+ owned.stamina;
		jump		= common.jump		+ owned.jump;
		saving		= common.saving		+ owned.saving;
	}
}
