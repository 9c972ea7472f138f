/*
 * Manages the training_npc_matches rows and picks one opponent at random for a given tactical
 * training.
 */
using System.Collections.Generic;

/// <summary>
/// 戦術トレーニングの試合相手を管理するクラス
/// </summary>
public class TrainingNpcMatchDataManager : DataBase.ManagerBase< TrainingNpcMatchDataManager, TrainingNpcMatchData >
{
	public TrainingNpcMatchDataManager( ) : base( "training_npc_matches", 1 ) { }

	// 戦術トレーニングの相手を１つ選ぶ
	public TrainingNpcMatchData GetRandom( int _tactical_training_id )
	{
		List<TrainingNpcMatchData> list = new List<TrainingNpcMatchData>();
		foreach( TrainingNpcMatchData data in AllData )
		{
			if( data.tactical_training_id == _tactical_training_id )
			{
				list.Add( data );
			}
		}
		if( list.Count == 0 )
		{
			return null;
		}
		// The int overload of Random.Range excludes the maximum, so each matching row is equally
		// likely. With no matching rows, null is returned above.
		return list[ UnityEngine.Random.Range( 0, list.Count ) ];
	}
}
