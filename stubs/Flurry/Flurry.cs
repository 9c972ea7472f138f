// Stand-in for the Flurry analytics wrapper (Analytics.Flurry): events are not sent anywhere; the events logged are
// kept in memory only.
using System.Collections.Generic;

namespace Analytics
{
	public class Flurry : MonoSingleton<Flurry>
	{
		public readonly List<string> loggedEvents = new List<string>();

		public void LogEvent(string eventName, string parameterName, string parameterValue)
		{
			loggedEvents.Add(eventName + " " + parameterName + "=" + parameterValue);
		}
	}
}
