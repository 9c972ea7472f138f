/*
 * Built on ManagerBase with the "blocks" path; MakeList reads GameTotalDataManager.Region once per
 * call and returns the matching rows in AllData order.
 */
using System.Collections.Generic;
using System.Linq;
using DataBase;

	public class BlockDataManager : ManagerBase<BlockDataManager, BlockData>
	{
		#region テーブルへのパス
const string PATH = "blocks";
		#endregion

		public BlockDataManager() : base(PATH, 1){}
		
		public static BlockData[] MakeList()
		{
			var region = GameTotalDataManager.Region;
			List<BlockData> list = new List<BlockData>();
			foreach(var val in AllData)
			{
				if( val.region_id != region ) continue;
				list.Add( val );
			}
			return list.ToArray();
		}
	}
