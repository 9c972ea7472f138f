/*
 * Serializable, read-only row of the blocks table (an id, its Region and a name), whose
 * deserialization constructor defers to SerializeHelper.
 */
using System;
using DataBase;

	[Serializable]
	public class BlockData : DataBasis
	{
		public readonly int id;
		public readonly Region region_id;
		public readonly string name;
		
		#region デシリアライズ関連(変更禁止)
		private BlockData() {}
		protected BlockData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base()
		{ SerializeHelper.Constructor(this, info, context); }
		#endregion
	}
