
/*
 * Holds one cup result as it came from the server. The nullable IDs are null until they are
 * filled, and the arrays are indexed by cup phase, so point[1], win[1] and ranking[1] all describe
 * the second phase.
 */
namespace Network
{
	//==============================
	// 杯戦結果(サーバからの値そのまま、配列は杯戦のフェーズ事)
	[JsonSerializable]
	public class ResCupResultInfo
	{
		public readonly int?	cup_schedule_id	= null;
		public readonly int?	user_id			= null;
		public readonly int?	level			= null;
		public readonly int[]	group_no		= null;
		public readonly int[]	point			= null;
		public readonly int[]	ranking			= null;
		public readonly int[]	passed			= null;
		public readonly int[]	win				= null;
		public readonly int[]	lose			= null;
		public readonly int[]	draw			= null;
		public readonly bool[]	result_viewed	= null;
		public readonly int[]	goal_diff		= null;

		/// <summary>
		/// The constructor assigns nothing, so every field keeps its null initializer unless
		/// something else fills it.
		/// </summary>
		public ResCupResultInfo()
		{
		}
	}
}
