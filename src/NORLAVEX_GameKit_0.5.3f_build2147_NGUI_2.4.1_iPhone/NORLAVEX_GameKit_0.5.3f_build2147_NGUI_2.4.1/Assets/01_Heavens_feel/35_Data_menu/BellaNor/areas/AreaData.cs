/*
 * Serializable row of the areas table, tied to a Region and a block. AfterSetup runs base setup,
 * then resolves block_id into blockData through BlockDataManager.Get. blockData is marked
 * NonSerialized and JsonNonSerialized.
 */
using System;
using DataBase;

	[Serializable]
	public class AreaData : DataBasis
	{
		public readonly int id;
		public readonly Region region_id;
		public readonly int block_id;
		public readonly string name;
		[NonSerialized][JsonNonSerialized]
		public BlockData blockData;
		
		#region デシリアライズ関連(変更禁止)
		private AreaData() {}
		protected AreaData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base()
		{ SerializeHelper.Constructor(this, info, context); }
		#endregion
		
		public override void AfterSetup()
		{
			base.AfterSetup();
			blockData = BlockDataManager.Get( block_id );
		}
	}
