/*
 * Adds up wall-clock intervals between Start and Stop in elapsed, and GetElapsed also adds the
 * interval still running. Start while running and Stop while stopped do nothing, and Reset drops
 * the running interval too.
 */
using System;

/// <summary>
/// 端末の時計で経過時間を計るストップウォッチ. 時計を戻すと経過時間も戻る（時間操作の検出に使う）.
/// </summary>
public class StopWatchTimer
{
	private DateTime startTime;
	private TimeSpan elapsed = TimeSpan.Zero;
	private bool isRunning = false;

	public void Start()
	{
		if (!isRunning)
		{
			startTime = DateTime.Now;
			isRunning = true;
		}
	}

	public void Stop()
	{
		if (isRunning)
		{
			elapsed += DateTime.Now - startTime;
			isRunning = false;
		}
	}

	/// <summary>
	/// 止めて 0 に戻す.
	/// </summary>
	public void Reset()
	{
		elapsed = TimeSpan.Zero;
		isRunning = false;
	}

	public TimeSpan GetElapsed()
	{
		if (isRunning)
		{
			return elapsed + (DateTime.Now - startTime);
		}
		return elapsed;
	}
}
