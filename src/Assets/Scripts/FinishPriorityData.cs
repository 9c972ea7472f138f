/*
 * Holds finish-priority rows, each giving a value for one numbered priority slot of a formation;
 * FormationData.AfterSetup gathers them into per-formation arrays.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

public class FinishPriorityDataManager : DataBase.ManagerBase<FinishPriorityDataManager, FinishPriorityData>
{
	public FinishPriorityDataManager () : base ("finish_priority", 1)
	{
		
	}
}

[System.Serializable]
public class FinishPriorityData : DataBase.DataBasis
{
	#region Database

	readonly public int id;
	readonly public int formation_id;
	/// <summary>
	/// Numbered from 1; FormationData stores the value at index finish_priority_no - 1.
	/// </summary>
	readonly public int finish_priority_no;
	readonly public int value;

	private FinishPriorityData ()
	{
		// empty
	}

	protected FinishPriorityData (SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor (this, info, context);
	}
	#endregion
}
