/*
 * Holds a serialized tutorial footballer and, after deserialization, builds a runtime
 * OwnedFootballerData of type Pc from it. AfterSetup runs Setup, which first creates ownData with
 * the id, level and skills. It then attaches a PcFootballerData carrying rarity, position, name,
 * stats and avatar ids. Finally it derives level data, the level cap and dynamic data from the
 * master-data managers. ownData is excluded from serialization, so it exists only after AfterSetup
 * has run.
 */
using UnityEngine;
using System.Xml.Serialization;

[JsonSerializable]
public class TutorialFootballerData : IDataAfterSetup
{
	//-NATIONALITY·POSITION系はローカルで保持する為に必要
	public readonly int              rarity_id          ;
	/// <summary>
	/// Nothing in this class assigns the readonly fields, so they keep whatever values the object
	/// was created with.
	/// </summary>
	public readonly FootballerPositionType position_id          ;
	public int              nationality_id     ;
	public readonly string           name               ;
	public readonly string      playing_year       ;
	public int						 kick;
	public int						 heading;
	public int						 speed;
	public int						 toughness;
	public int						 finish;
	public int						 assist;
	public int						 control;
	public int						 defense;
	public int						 strategy;
	public int						 stamina;
	public int						 jump;
	public int						 saving;
	public int              		 skill_id1;
	public int              		 skill_id2;
	public int              		 skill_id3;
	public int                    skin_id;
	public int                    hair_shape_id;
	public int                    hair_color_id;
	public int                    hair_texture_id;
	public int                    face_shape_id;
	public int                    face_all_id;
	public int                    wrinkle_id;
	public int                    eye_id;
	public int                    eyebrow_id;
	public int                    mouth_id;
	public int                    beard_id;
	//OwnedFootballerData
	public readonly long           id          ;
	public int                  level       ;
	
	/// <summary>
	/// Built by Setup; it stays null until AfterSetup is called.
	/// </summary>
	[JsonNonSerialized]
	public OwnedFootballerData ownData;
	
	public void AfterSetup()
	{
		Setup();
	}
	
	//----------------メソッド----------------//
	
	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}
	
	//============================================================
	private void Setup()
	{
		// Order matters: SetupPcFootballerData does nothing unless ownData already exists, and the
		// block below reads pcData through commonData.
		SetupOwnedFootballerData();
		SetupPcFootballerData();

		if (ownData != null)
		{
			// The common view points at the Pc data, so the rarity lookups below use this object's
			// rarity_id.
			ownData.commonData = ownData.pcData;
			if (ownData.commonData != null)
			{
				ownData.levelData = FootballerLevelDataManager.Get(ownData.commonData.rarity_id, ownData.level, ownData.is_extra_level);
				// is_extra_level picks the cap table indexed by rarity: 0 uses LevelMax, and any
				// other value uses ExLevelMax.
				if (ownData.is_extra_level == 0)
				{
					ownData.levelMax = FootballerLevelDataManager.Instance.LevelMax[ownData.commonData.rarity_id];
				}
				else
				{
					ownData.levelMax = FootballerLevelDataManager.Instance.ExLevelMax[ownData.commonData.rarity_id];
				}
				// Created after levelData and levelMax are assigned, once every other part of
				// ownData set here is in place.
				ownData.dynamicData = new DynamicFootballerData(ownData);
			}
		}
	}
	
	private void SetupOwnedFootballerData()
	{
		// Owned stats, experience and flags are all zeroed. Only id, level and the three skill ids
		// come from this object; the per-stat values go to pcData instead.
		ownData = new OwnedFootballerData(
			id,                 //long	   id,
			0,                  //int    user_id,
			OwnedFootballerType.Pc,       //footballer_type
			0                   //deleted_at
		);
		ownData.level = level;                     // int    level               ,
		ownData.experience = 0;                 // long   experience          ,
		ownData.level_experience = 0;           // int    level_experience    ,
		ownData.bonus_point = 0;                   // int    bonus_point         ,
		ownData.kick = 0;                   // int    kick                ,
		ownData.heading = 0;                   // int    heading             ,
		ownData.speed = 0;                   // int    speed               ,
		ownData.toughness = 0;                   // int    toughness           ,
		ownData.finish = 0;                   // int    finish              ,
		ownData.assist = 0;                   // int    assist              ,
		ownData.control = 0;                   // int    control             ,
		ownData.defense = 0;                   // int    defense             ,
		ownData.strategy = 0;                   // int    strategy            ,
		ownData.stamina = 0;                   // int    stamina             ,
		ownData.jump = 0;                   // int    jump                ,
		ownData.saving = 0;                   // int    saving              ,
		ownData.trade = 0;                   // int    trade               ,
		ownData.is_cup_helper = 0;                   // int    is_cup_helper       ,
		ownData.is_legend_helper = 0;                   // int    is_legend_helper    ,
		ownData.can_gift = 0;                   // int    can_gift            ,
		ownData.skill_id1 = skill_id1;                   // int    skill_id1           ,
		ownData.skill_id2 = skill_id2;                   // int    skill_id2           ,
		ownData.skill_id3 = skill_id3;                   // int    skill_id3           ,
		ownData.skill_slot_number = 0;                   // int    skill_slot_number   ,
	}
	//------------------------------------------------------------
	private void SetupPcFootballerData()
	{
		if (ownData != null)
		{
			// Copies the eleven appearance ids into one avatar description for the Pc data.
			PersonAvatarInfomation avatarInfomation = new PersonAvatarInfomation();
			avatarInfomation.skin_id = skin_id;
			avatarInfomation.hair_shape_id = hair_shape_id;
			avatarInfomation.hair_color_id = hair_color_id;
			avatarInfomation.hair_texture_id = hair_texture_id;
			avatarInfomation.face_shape_id = face_shape_id;
			avatarInfomation.face_all_id = face_all_id;
			avatarInfomation.wrinkle_id = wrinkle_id;
			avatarInfomation.eye_id = eye_id;
			avatarInfomation.eyebrow_id = eyebrow_id;
			avatarInfomation.mouth_id = mouth_id;
			avatarInfomation.beard_id = beard_id;

			// Arguments are positional, so their order must match the PcFootballerData constructor
			// exactly.
			ownData.pcData = new PcFootballerData(
				rarity_id                  ,
				position_id                  ,
				nationality_id             ,
				name                       ,
				playing_year               ,
				-1							,
				kick						,
				heading						,
				speed						,
				toughness					,
				finish						,
				assist						,
				control						,
				defense						,
				strategy					,
				stamina						,
				jump						,
				saving						,
				skill_id1					,
				skill_id2					,
				skill_id3					,
				avatarInfomation
			) ;
			// Runs the Pc data's own post-setup step before Setup reads it through commonData.
			ownData.pcData.AfterSetup();
		}
	}
}
