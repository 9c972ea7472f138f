/*
 * Serializable row of the campaigns table, whose id is a string rather than an int. start_at and
 * end_at are strings that CampaignDataManager parses and shifts by TIME_DIFFERENCE. AfterSetup
 * adds nothing beyond base setup.
 */
using System;
using DataBase;

	[Serializable]
	public class CampaignData : DataBasis
	{
		public readonly string id;		//!< ID
		public readonly string name;
		public readonly int type_id;
		public readonly string description;//!< 説明
		public readonly string start_at;
		public readonly string end_at;
		public readonly string serial;	//!< 経験値アップ専用
		public readonly int is_multiple_serial;	//!< 経験値アップ専用
		public readonly int footballer_id;//!< 初期経験値特別支給用
		public readonly int item_id;//!< ゲームチケット特別支給用
		public readonly int cnt;//!< ゲームチケット特別支給用
		
		#region デシリアライズ関連(変更禁止)
		private CampaignData() {}
		protected CampaignData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base()
		{ SerializeHelper.Constructor(this, info, context); }
		#endregion
		
		public override void AfterSetup(){
			base.AfterSetup();
		}
					
	}
