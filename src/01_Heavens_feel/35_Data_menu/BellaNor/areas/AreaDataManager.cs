/*
 * Filters the AreaData rows in AllData into a new array, either by the current
 * GameTotalDataManager.Region or by a given block_id. Rows keep AllData order, and when nothing
 * matches the result is an empty array rather than null.
 */
using System.Collections.Generic;
using System.Linq;
using DataBase;

	public class AreaDataManager : ManagerBase<AreaDataManager, AreaData>
	{
		#region テーブルへのパス
const string PATH = "areas";
		#endregion

		public AreaDataManager() : base(PATH, 1){}
		
		public static AreaData[] MakeList()
		{
			var region = GameTotalDataManager.Region;
			List<AreaData> list = new List<AreaData>();
			foreach(var val in AllData)
			{
				if( val.region_id != region ) continue;
				list.Add( val );
			}
			return list.ToArray();
		}
		
		public static AreaData[] MakeList( int block )
		{
			List<AreaData> list = new List<AreaData>();
			foreach(var val in AllData)
			{
				if( val.block_id != block ) continue;
				list.Add( val );
			}
			return list.ToArray();
		}
	}
