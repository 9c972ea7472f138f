/*
 * Binds BarcodeCampaignAwardData rows to the "barcode_campaign_award" table path given to
 * ManagerBase.
 */
using DataBase;


	public class BarcodeCampaignAwardDataManager : ManagerBase<BarcodeCampaignAwardDataManager, BarcodeCampaignAwardData>
	{
		#region テーブルへのパス
		const string PATH = "barcode_campaign_award"; 
		#endregion
		
		public BarcodeCampaignAwardDataManager() : base(PATH, 1){}
	}
