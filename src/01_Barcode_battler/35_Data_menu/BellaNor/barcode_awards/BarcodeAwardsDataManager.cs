/*
 * Binds BarcodeAwardsData rows to the "barcode_awards" table path handed to ManagerBase.
 */
using DataBase;

	public class BarcodeAwardsDataManager : ManagerBase<BarcodeAwardsDataManager, BarcodeAwardsData>
	{
		#region テーブルへのパス
		const string PATH = "barcode_awards"; 
		#endregion
		
		public BarcodeAwardsDataManager() : base(PATH, 1){}
	}
