/*
 * Reads the device's default time zone ID through Unity's Android Java bridge by calling
 * java.util.TimeZone.getDefault().getID().
 */
using UnityEngine;
using System;

public class TimeZone
{

    public static string GetTimeZoneID(){
	
		AndroidJavaClass timezone = new AndroidJavaClass("java/util/TimeZone"); 
		// デフォルトタイムゾーンを取得
		AndroidJavaObject nativeObj= timezone.CallStatic<AndroidJavaObject>( "getDefault" ); 
		// タイムゾーンからタイムゾーンIDを取得
		string tzid = nativeObj.Call<string>( "getID" ); 
		
		return tzid;
	}
}
