/*
 * Exposes IndividualTrainingData drills through ManagerBase under the name "individual_trainings".
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

/// <summary>
/// 個別練習データ
/// </summary>
public class IndividualTrainingDataManager : DataBase.ManagerBase< IndividualTrainingDataManager, IndividualTrainingData >
{
	public IndividualTrainingDataManager( ) : base( "individual_trainings", 1 ) { }
}
