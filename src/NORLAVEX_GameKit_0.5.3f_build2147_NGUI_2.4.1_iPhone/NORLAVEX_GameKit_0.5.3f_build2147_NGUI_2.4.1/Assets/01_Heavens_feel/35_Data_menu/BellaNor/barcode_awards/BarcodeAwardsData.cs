/*
 * Serializable, read-only row of the barcode_awards table linking an id to a footballer_id,
 * deserialized through SerializeHelper.
 */
using System;
using DataBase;

	[Serializable]
	public class BarcodeAwardsData : DataBasis
	{
		public readonly int id;
		public readonly int footballer_id;
		
		#region デシリアライズ関連(変更禁止)
		private BarcodeAwardsData() {}
		protected BarcodeAwardsData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base()
		{ SerializeHelper.Constructor(this, info, context); }
		#endregion
	}
