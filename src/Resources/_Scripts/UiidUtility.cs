/*
 * Returns an installation identifier fetched from an Android Java class through JNI, and holds a
 * helper that salts a device identifier and hashes it with SHA-256.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

public class UiidUtility
{
    private const string UDID_HASH_KEY = "UDID_HASH";
    private const string UDID_HASH_SALT = "YOUR_HASH_SALT";
    private static readonly string UIID_SAVE_FILE = "uiid.sav";

    private static AndroidJavaClass unityInterface;
    
    private static string GenerateHash(string udid) {
        // The result is the Base64 form of a 32-byte SHA-256 digest, so it is always 44 characters
        // long.
        string targetStr = udid + UDID_HASH_SALT;
        
        var sha = new SHA256Managed ();
        byte[] hash = sha.ComputeHash (Encoding.UTF8.GetBytes (targetStr));
        
        return Convert.ToBase64String (hash);
    }
    private static string GetUnityUDID() {
        return UnityEngine.SystemInfo.deviceUniqueIdentifier;
    }
	public static string Get() {
        Debug.Log("Uiid_Get");
        string uiidStr = "androidtest";
        // The thread is attached to the JVM and the Java call is bracketed in a local reference
        // frame; the Java class handle is created once and cached in a static field, and its
        // result replaces the default string.
        AndroidJNI.AttachCurrentThread();
        AndroidJNI.PushLocalFrame(0);
        if (unityInterface == null)
        {
            unityInterface = new AndroidJavaClass("jp.co.miladex.bfb.BFBUiidUtility");
        }
        uiidStr = unityInterface.CallStatic<string>("CallUniqueInstallationIdentifier");
        AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
        Debug.Log("uiid: " + uiidStr);
        return uiidStr;
    }

    public static void Reset()
    {
    }
}
