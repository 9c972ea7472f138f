/*
 * Serializable row of the barcode_parts table: an id, a part category from Type and a parts_id,
 * deserialized through SerializeHelper. None is Type's zero value.
 */
using System;
using DataBase;

	[Serializable]
	public class BarcodePartsData : DataBasis
	{ 
		public enum Type
		{
			None,
			Hair,	//!< 髪
			Face,	//!< 顔
			Wrinkle,//!< シワ
			Eye,	//!< 目
			Eyebrow,//!< 眉
			Mouth,	//!< 口
			Bread,
			Skin,	//!< スキン
		};
		
		public readonly int id;
		public readonly Type type;
		public readonly int parts_id;
		
		#region デシリアライズ関連(変更禁止)
		private BarcodePartsData() {}
		protected BarcodePartsData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base()
		{ SerializeHelper.Constructor(this, info, context); }
		#endregion
	}
