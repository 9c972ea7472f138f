/*
 * Serializable, read-only row of the barcode_campaign_award table: the award's name, its barcode
 * campaign, a footballer, an item with a count, and text, deserialized through SerializeHelper.
 */
using System;
using DataBase;

	[Serializable]
	public class BarcodeCampaignAwardData : DataBasis
	{
		public readonly int id;
		public readonly string name;
		public readonly int barcode_campaign_id;
		public readonly int footballer_id;
		public readonly int item_id;
		public readonly int cnt;
		public readonly string text;
		
		#region デシリアライズ関連(変更禁止)
		private BarcodeCampaignAwardData() {}
		protected BarcodeCampaignAwardData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base()
		{ SerializeHelper.Constructor(this, info, context); }
		#endregion
	}
