/*
 * Reads typed values from server JSON, either from an already parsed dictionary or from a raw
 * string that MiniJSON parses first. Conversion is done by JsonHelper.ConvertValue. A missing key
 * or a bad type is logged and reported as false or as a fallback value.
 */
using System;
using System.Collections;

/// <summary>
/// サーバから返ってきたJSON(辞書・文字列)の読み出し
/// </summary>
public static class JsonUtility
{
    /// <summary>
    /// key事の値を指定の型で取得(キーが無い・型が違えば失敗)
    /// </summary>
    public static bool GetData<T>( IDictionary data, object key, out T ret )
    {
        ret = default( T );
        if ( !IsKeyData( data, key ) ) {
            Debug.LogWarning( "JsonUtility#GetData not found key=[" + key + "]" );
            return false;
        }
        try {
            // A null stored under the key succeeds as null for reference types. For non-nullable
            // value types it fails.
            ret = (T)JsonHelper.ConvertValue( data[ key ], typeof( T ) );
        } catch ( Exception e ) {
            Debug.LogWarning( "JsonUtility#GetData wrong value key=[" + key + "] type=" + typeof( T ) + " e=" + e );
            return false;
        }
        return true;
    }

    /// <summary>
    /// keyがあるか判定
    /// </summary>
    public static bool IsKeyData( IDictionary data, object key )
    {
        return data != null && key != null && data.Contains( key );
    }

    /// <summary>
    /// データログ出力
    /// </summary>
    public static void DumpLog( ICollection data )
    {
        Debug.Log( "JsonUtility#DumpLog " + ( data == null ? "null" : MiniJSON.Json.Serialize( data ) ) );
    }

    /// <summary>
    /// JSON文字列のkeyの数値を取得(無ければ-1)
    /// </summary>
    public static long getLongValue( string json, string key )
    {
        long ret;
        // Invalid JSON, or JSON that is not an object, fails IsKeyData and gives -1. A stored -1
        // looks the same as a miss.
        return GetData( MiniJSON.Json.Deserialize( json ) as IDictionary, key, out ret ) ? ret : -1;
    }

    /// <summary>
    /// JSON文字列のkeyの文字列を取得(無ければ空)
    /// </summary>
    public static string getStringValue( string json, string key )
    {
        string ret;
        // The string target also accepts numbers: a stored 7 comes back as "7".
        return GetData( MiniJSON.Json.Deserialize( json ) as IDictionary, key, out ret ) ? ret : string.Empty;
    }
}
