using System;
using UnityEngine;

/// <summary>
/// メモリと端末の状態.
/// </summary>
public static class MemoryUtility
{
	/// <summary>
	/// ガベージコレクトする.
	/// </summary>
	public static void SystemGC()
	{
		GC.Collect();
	}

	/// <summary>
	/// 空きメモリ（KB）.
	/// </summary>
	public static int GetFreeMemory()
	{
		long free = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes - GC.GetTotalMemory(false);
		return (int)(free / 1024);
	}

	/// <summary>
	/// 解放待ちのメモリ（KB）. iOS の inactive ページの分で、ほかの端末には無い.
	/// </summary>
	public static int GetInActiveMemory()
	{
		return 0;
	}

	/// <summary>
	/// 端末のスリープを許すか（false の間は画面を消さない）.
	/// </summary>
	public static void SetDeviceSleep(bool enable)
	{
		Screen.sleepTimeout = enable ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
	}
}
