/*
 * Built on ManagerBase with the "barcode_parts" path; GetPartsList returns every row of one Type
 * in AllData order, or an empty array when none match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataBase;

	public class BarcodePartsDataManager : ManagerBase<BarcodePartsDataManager, BarcodePartsData>
	{
		#region テーブルへのパス
		const string PATH = "barcode_parts"; 
		#endregion
		
		public BarcodePartsDataManager() : base(PATH, 1){}
		
		public static BarcodePartsData[] GetPartsList(BarcodePartsData.Type _type)
		{
			List<BarcodePartsData> list = new List<BarcodePartsData>();
			foreach(var val in AllData)
			{
				if(_type == val.type)
				{
					list.Add(val);
				}
			}
			
			return list.ToArray();
		}
	}
