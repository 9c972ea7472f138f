// Stand-in for the Unity engine's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJNI). The stand-in's
// platform is never Android, so the game does not take these paths; a call that is made anyway finds no Java VM,
// except what the game asks Java for on every platform: the device's default time zone (java/util/TimeZone getID)
// and locale (java/util/Locale getCountry), answered from this machine's settings (AndroidDevice).
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>The device's settings that Java answers: this machine's time zone (TZ) and culture's country. A test
	/// may set the zone, as a device set to another zone; the engine's reset puts the machine's back.</summary>
	public static class AndroidDevice
	{
		static string s_timeZoneId;
		public static string TimeZoneId { get { return s_timeZoneId ?? TimeZoneInfo.Local.Id; } set { s_timeZoneId = value; } }
		public static string Country
		{
			get
			{
				string name = CultureInfo.CurrentCulture.Name;	// "zh-TW"; "" when invariant, as Java's locale without a country
				int i = name.LastIndexOf('-');
				return i < 0 ? "" : name.Substring(i + 1).ToUpperInvariant();
			}
		}
	}

	public struct jvalue { public IntPtr l; public bool z; public int i; }
	public class AndroidJavaObject : IDisposable
	{
		protected string m_className;	// java/util/TimeZone or java/util/Locale, the only classes answered
		public AndroidJavaObject(string className, params object[] args) { throw new NotSupportedException("No Java VM: " + className); }
		protected AndroidJavaObject() { }
		public T Call<T>(string methodName, params object[] args)
		{
			if (m_className == "java/util/TimeZone" && methodName == "getID") return (T)(object)AndroidDevice.TimeZoneId;
			if (m_className == "java/util/Locale" && methodName == "getCountry") return (T)(object)AndroidDevice.Country;
			throw new NotSupportedException("No Java VM");
		}
		public void Call(string methodName, params object[] args) { throw new NotSupportedException("No Java VM"); }
		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (m_className != null && methodName == "getDefault") return (T)(object)new AndroidJavaObject() { m_className = m_className };
			throw new NotSupportedException("No Java VM");
		}
		public void CallStatic(string methodName, params object[] args) { throw new NotSupportedException("No Java VM"); }
		public T GetStatic<T>(string fieldName) { throw new NotSupportedException("No Java VM"); }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			if (className != "java/util/TimeZone" && className != "java/util/Locale") throw new NotSupportedException("No Java VM: " + className);
			m_className = className;
		}
	}
	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return -1; }
		public static int PushLocalFrame(int capacity) { return -1; }
		public static IntPtr PopLocalFrame(IntPtr ptr) { return IntPtr.Zero; }
		public static IntPtr FindClass(string name) { throw new NotSupportedException("No Java VM"); }
		public static IntPtr GetStaticMethodID(IntPtr clazz, string name, string sig) { throw new NotSupportedException("No Java VM"); }
		public static bool CallStaticBooleanMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { throw new NotSupportedException("No Java VM"); }
	}
	public static class AndroidJNIHelper
	{
		public static jvalue[] CreateJNIArgArray(object[] args) { return new jvalue[args.Length]; }
	}
}
