/*
 * Gets a skill's display name from SkillDataManager keyed as id times ten plus level, so 12 and 3
 * give 123.
 */
using System;
using UnityEngine;
using DataBase;

public class GameText : MonoBehaviour
{
	public static string GetSkillNameByTypeAndLevel( int skillID, int skillLevel )
	{
		string text = String.Empty;
		
		SkillData data = SkillDataManager.Get(skillID * 10 + skillLevel);
		text = data.name;
		
		return text;
	}
}
