// Part of the EZ GUI stand-in: calls a control's "method to invoke" on its script by name, as EZ GUI does through
// Unity's MonoBehaviour.Invoke. The method may be private and declared in a base class; it takes no arguments.
// An exception in the called script is reported the way the Unity stand-in reports script exceptions.
using System;
using System.Reflection;
using UnityEngine;

internal static class EZInvoke
{
	internal static void Call(MonoBehaviour script, string method)
	{
		if (script == null || string.IsNullOrEmpty(method))
			return;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = script.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(method, flags, null, Type.EmptyTypes, null);
			if (m == null)
				continue;
			try
			{
				// Runs now; Unity's Invoke would run it later.
				m.Invoke(script, null);
			}
			catch (TargetInvocationException e)
			{
				Engine.OnException?.Invoke(e.InnerException);
			}
			return;
		}
		Debug.LogError("EZ GUI: " + script.GetType().Name + " has no method " + method);
	}
}
