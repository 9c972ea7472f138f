/*
 * Holds formation rows whose ten position bonuses and ten x/y positions are stored as separate
 * columns, and after setup packs them into arrays indexed from 0 for slots 1 to 10. Setup also
 * builds the formation's finish priority array from the finish-priority table, so that table's
 * rows must be available when it runs. The three arrays are not serialized and exist only once
 * AfterSetup has run.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

public class FormationDataManager : DataBase.ManagerBase<FormationDataManager, FormationData>
{
	public FormationDataManager () : base ("formations", 1)
	{

	}
}

[System.Serializable]
public class FormationData : DataBase.DataBasis
{
	#region Database

	readonly public int id;																// ID
	readonly public string name;														// 名称
	readonly public int position_bonus_1;												// ポジションボーナス1
	readonly public int position_bonus_2;												// ポジションボーナス2
	readonly public int position_bonus_3;												// ポジションボーナス3
	readonly public int position_bonus_4;												// ポジションボーナス4
	readonly public int position_bonus_5;												// ポジションボーナス5
	readonly public int position_bonus_6;												// ポジションボーナス6
	readonly public int position_bonus_7;												// ポジションボーナス7
	readonly public int position_bonus_8;												// ポジションボーナス8
	readonly public int position_bonus_9;												// ポジションボーナス9
	readonly public int position_bonus_10;												// ポジションボーナス10
	readonly public int parent_id;														// 上位フォーメーションID

	readonly public float position_x_1;													// position_x_1
	readonly public float position_y_1;													// position_y_1
	readonly public float position_x_2;													// position_x_2
	readonly public float position_y_2;													// position_y_2
	readonly public float position_x_3;													// position_x_3
	readonly public float position_y_3;													// position_y_3
	readonly public float position_x_4;													// position_x_4
	readonly public float position_y_4;													// position_y_4
	readonly public float position_x_5;													// position_x_5
	readonly public float position_y_5;													// position_y_5
	readonly public float position_x_6;													// position_x_6
	readonly public float position_y_6;													// position_y_6
	readonly public float position_x_7;													// position_x_7
	readonly public float position_y_7;													// position_y_7
	readonly public float position_x_8;													// position_x_8
	readonly public float position_y_8;													// position_y_8
	readonly public float position_x_9;													// position_x_9
	readonly public float position_y_9;													// position_y_9
	readonly public float position_x_10;												// position_x_10
	readonly public float position_y_10;												// position_y_10

	/// <summary>
	/// Filled by AfterSetup rather than loaded; index 0 holds position_x_1 and position_y_1.
	/// </summary>
	[NonSerialized]
	public Vector2[] position_vector;
	[NonSerialized]
	public int[] position_bonus;
	/// <summary>
	/// One value per finish priority slot, with length Formation.PrimaryFinishPatternLength; slots
	/// with no row stay 0.
	/// </summary>
	[NonSerialized]
	public int[] finish_priority;

	private FormationData ()
	{
		// empty
	}

	protected FormationData (SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor (this, info, context);
	}
	#endregion

	public override void AfterSetup ()
	{
		// Slot n maps to index n - 1, so position_bonus_10 is position_bonus[9].
		position_bonus = new int[] {position_bonus_1, position_bonus_2, position_bonus_3, position_bonus_4, position_bonus_5, position_bonus_6, position_bonus_7, position_bonus_8, position_bonus_9, position_bonus_10};
		position_vector = new Vector2[] {new Vector2 (position_x_1, position_y_1), 
											new Vector2 (position_x_2, position_y_2), 
											new Vector2 (position_x_3, position_y_3), 
											new Vector2 (position_x_4, position_y_4), 
											new Vector2 (position_x_5, position_y_5), 
											new Vector2 (position_x_6, position_y_6), 
											new Vector2 (position_x_7, position_y_7), 
											new Vector2 (position_x_8, position_y_8), 
											new Vector2 (position_x_9, position_y_9), 
											new Vector2 (position_x_10, position_y_10)};

		// 決定優先順位作成
		finish_priority = new int[Formation.PrimaryFinishPatternLength];
		// Scans the whole finish-priority table and keeps only this formation's rows. Priority
		// number 1 goes to index 0, and a repeated number overwrites the earlier value, so the
		// last row in table order stays.
		foreach (FinishPriorityData data in FinishPriorityDataManager.AllData) {
			if (id != data.formation_id)	continue;
			// A priority number of 0, or one above the array length, falls outside the array, so
			// numbers must run from 1 to PrimaryFinishPatternLength.
			finish_priority[data.finish_priority_no - 1] = data.value;
		}
	}
}
