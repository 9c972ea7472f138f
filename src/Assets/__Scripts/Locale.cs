using UnityEngine;

public class Locale
{
    /// <summary>
    /// Called to get the locale's ISO3166 Country Code.
    /// </summary>
    /// <returns>empty, or the ISO3166 Country Code. (e.g. "JP" )</returns>
    public static string GetLocaleCountry()
    {
        // This works only in an Android player, where the Java bridge exists. It returns the JVM's
        // default locale country, which can be empty.
        AndroidJavaClass localeClass = new AndroidJavaClass("java/util/Locale");
        AndroidJavaObject defaultLocale = localeClass.CallStatic<AndroidJavaObject>("getDefault");
        string country = defaultLocale.Call<string>("getCountry");
        return country;
    }
}
