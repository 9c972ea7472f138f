using UnityEngine;

/// <summary>
/// Debug.
/// </summary>
public static class Debug
{
	/// <summary>
	/// Sets up.
	/// </summary>
	public static void SetUp() {
		// 何もしない
	}
	
	/// <summary>
	/// Break.
	/// </summary>
	public static void Break() {
		// 何もしない
	}
	
	/// <summary>
	/// Log the specified message.
	/// </summary>
	/// <param name="message">Message.</param>
	public static void Log(object message) {
		// 何もしない
	}
	/// <summary>
	/// LogWarning the specified message.
	/// </summary>
	/// <param name="message">Message.</param>
	public static void LogWarning(object message) {
		// 何もしない
	}
	/// <summary>
	/// LogError the specified message.
	/// </summary>
	/// <param name="message">Message.</param>
	public static void LogError(object message) {
		// 何もしない
	}
	
	
	/// <summary>
	/// Debug用メッセージの強制表示.
	/// </summary>
	/// <param name="message">メッセージ.</param>
	public static void ForceLog(object message) {
		// 何もしない
	}
	

	
	/// <summary>
	/// Breaks or throw.
	/// </summary>
	/// <param name="message">.</param>
	public static void BreakOrThrow(string message) {
		// 何もしない
	}	
}
