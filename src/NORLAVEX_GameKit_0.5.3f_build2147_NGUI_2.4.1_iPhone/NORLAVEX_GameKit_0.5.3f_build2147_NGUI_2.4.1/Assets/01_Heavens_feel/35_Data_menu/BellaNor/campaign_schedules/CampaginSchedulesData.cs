/*
 * Serializable row of the campaign_schedules table: a campaign type, a target id, text, and start
 * and end times kept as strings that the manager parses with DateTime.Parse.
 */
using System;
using DataBase;

	[Serializable]
	public class CampaginSchedulesData : DataBasis
	{
		public readonly int id;
		public readonly int campaign_type;
		public readonly int target_id;
		public readonly string text;
		public readonly string start_at;
		public readonly string end_at;
		
		#region デシリアライズ関連(変更禁止)
		private CampaginSchedulesData() {}
		protected CampaginSchedulesData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base()
		{ SerializeHelper.Constructor(this, info, context); }
		#endregion
	}
