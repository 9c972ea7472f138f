// Stand-in for the Unity engine's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJNI). The stand-in's
// platform is never Android, so the game does not take these paths; a call that is made anyway finds no Java VM.
using System;

namespace UnityEngine
{
	public struct jvalue { public IntPtr l; public bool z; public int i; }
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { throw new NotSupportedException("No Java VM: " + className); }
		protected AndroidJavaObject() { }
		public T Call<T>(string methodName, params object[] args) { throw new NotSupportedException("No Java VM"); }
		public void Call(string methodName, params object[] args) { throw new NotSupportedException("No Java VM"); }
		public T CallStatic<T>(string methodName, params object[] args) { throw new NotSupportedException("No Java VM"); }
		public void CallStatic(string methodName, params object[] args) { throw new NotSupportedException("No Java VM"); }
		public T GetStatic<T>(string fieldName) { throw new NotSupportedException("No Java VM"); }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { throw new NotSupportedException("No Java VM: " + className); }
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
