/*
 * Converts data-class objects to and from MiniJSON-style dictionaries by reflecting over public
 * instance fields that lack JsonNonSerialized. ToJsonValue walks a value recursively: primitives
 * pass through, enums become longs, dictionaries get string keys, other sequences become lists and
 * objects become field-name dictionaries. FromJson and JsonUtility.GetData both go through
 * ConvertValue. ConvertValue rebuilds typed values, creates objects even through non-public
 * constructors, fills the fields that match and then calls AfterSetup. Any conversion failure is
 * an exception, which the callers catch and log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// データクラスとJSON辞書(MiniJSON)の相互変換
/// publicなフィールド(JsonNonSerialized以外)をフィールド名のキーで読み書きする(nullのフィールドは書かない)
/// </summary>
public static class JsonHelper
{
    /// <summary>
    /// データクラスをJSON辞書にする(keyがあればその名前で包む)
    /// </summary>
    public static IDictionary ToJson( object value, string key = null )
    {
        // A null value gives null (or {key: null} when wrapped). A string, primitive, enum or list
        // makes this cast throw, because ToJsonValue does not return a dictionary for those.
        var dic = (IDictionary)ToJsonValue( value );
        if ( key == null ) { return dic; }
        var ret = new Dictionary<string,object>();
        ret.Add( key, dic );
        return ret;
    }

    /// <summary>
    /// JSON辞書(keyがあればその中身)からデータクラスを作る
    /// 値がnullならnullで成功、keyが無ければ失敗
    /// </summary>
    public static bool FromJson<T>( IDictionary data, out T result, object key = null )
    {
        result = default( T );
        if ( data == null ) { return false; }
        object source = data;
        if ( key != null ) {
            if ( !data.Contains( key ) ) {
                Debug.LogWarning( "JsonHelper#FromJson not found key=[" + key + "] type=" + typeof( T ) );
                return false;
            }
            source = data[ key ];
        }
        try {
            // A JSON null for a class or Nullable target succeeds with null. For a plain value
            // type ConvertValue throws, so the method returns false.
            result = (T)ConvertValue( source, typeof( T ) );
        } catch ( Exception e ) {
            Debug.LogWarning( "JsonHelper#FromJson wrong data key=[" + key + "] type=" + typeof( T ) + " e=" + e );
            return false;
        }
        return true;
    }

    static IEnumerable<FieldInfo> JsonFields( Type type )
    {
        foreach ( FieldInfo field in type.GetFields( BindingFlags.Public | BindingFlags.Instance ) ) {
            if ( !field.IsDefined( typeof( JsonNonSerializedAttribute ), true ) ) {
                yield return field;
            }
        }
    }

    static object ToJsonValue( object value )
    {
        if ( value == null || value is string || value is bool || value.GetType().IsPrimitive || value is decimal ) {
            return value;
        }
        if ( value is Enum ) {
            // Enums are written as their number; for example, FootballerPositionType.GK becomes
            // 4L.
            return Convert.ToInt64( value );
        }
        if ( value is IDictionary ) {
            var dic = new Dictionary<string,object>();
            foreach ( DictionaryEntry entry in (IDictionary)value ) {
                // Keys are stringified invariantly, so int key 3 becomes "3". Two keys with the
                // same string form make Add throw.
                dic.Add( Convert.ToString( entry.Key, CultureInfo.InvariantCulture ), ToJsonValue( entry.Value ) );
            }
            return dic;
        }
        // Strings were returned earlier, so they are never split into characters. Arrays and lists
        // both become List<object>.
        if ( value is IEnumerable ) {
            var list = new List<object>();
            foreach ( object item in (IEnumerable)value ) {
                list.Add( ToJsonValue( item ) );
            }
            return list;
        }
        var ret = new Dictionary<string,object>();
        // GetFields also returns inherited public fields and readonly ones, so a derived class
        // writes base stats too.
        foreach ( FieldInfo field in JsonFields( value.GetType() ) ) {
            object fieldValue = field.GetValue( value );
            if ( fieldValue != null ) {   // 未設定(null)のフィールドは送らない(呼び出し側が後から足すキーと重ならないように)
                ret.Add( field.Name, ToJsonValue( fieldValue ) );
            }
        }
        return ret;
    }

    /// <summary>
    /// JSONの値を指定の型にする(データクラスはフィールドを埋めてAfterSetupを呼ぶ)
    /// </summary>
    internal static object ConvertValue( object value, Type type )
    {
        Type inner = Nullable.GetUnderlyingType( type );
        if ( value == null ) {
            // null into int throws. null into int? or into a class returns null.
            if ( type.IsValueType && inner == null ) { throw new InvalidCastException( "null to " + type ); }
            return null;
        }
        if ( inner != null ) { type = inner; }
        // && binds before ||. A value already of the target type is returned as is, except that an
        // IList going into an array type always falls through and is copied element by element.
        if ( type == typeof( object ) || type.IsInstanceOfType( value ) && !( value is IList && type.IsArray ) ) {
            return value;
        }
        if ( type == typeof( string ) ) {
            return Convert.ToString( value, CultureInfo.InvariantCulture );
        }
        if ( type.IsEnum ) {
            string text = value as string;
            long number;
            // Non-numeric text is parsed by name ignoring case ("gk" gives GK). "4" and 4L both go
            // through Convert.ToInt64 to value 4.
            if ( text != null && !long.TryParse( text, out number ) ) {
                return Enum.Parse( type, text, true );
            }
            return Enum.ToObject( type, Convert.ToInt64( value, CultureInfo.InvariantCulture ) );
        }
        if ( type == typeof( bool ) ) {
            string text = value as string;
            bool flag;
            if ( text != null && bool.TryParse( text, out flag ) ) { return flag; }
            // Numbers and numeric strings count as true when non-zero: 1L gives true, "0" gives
            // false.
            return Convert.ToDouble( value, CultureInfo.InvariantCulture ) != 0;
        }
        if ( type.IsPrimitive || type == typeof( decimal ) ) {
            // Covers MiniJSON's long into int. Values out of range throw OverflowException, which
            // the callers catch.
            return Convert.ChangeType( value, type, CultureInfo.InvariantCulture );
        }
        if ( type.IsArray ) {
            var source = (IList)value;
            Array array = Array.CreateInstance( type.GetElementType(), source.Count );
            for ( int i = 0; i < source.Count; i++ ) {
                array.SetValue( ConvertValue( source[ i ], type.GetElementType() ), i );
            }
            return array;
        }
        if ( type.IsGenericType && type.GetGenericTypeDefinition() == typeof( List<> ) ) {
            var list = (IList)Activator.CreateInstance( type );
            foreach ( object item in (IList)value ) {
                list.Add( ConvertValue( item, type.GetGenericArguments()[ 0 ] ) );
            }
            return list;
        }
        // Whatever remains must be a dictionary. Any other value makes this cast throw.
        var dic = (IDictionary)value;
        if ( type.IsGenericType && type.GetGenericTypeDefinition() == typeof( Dictionary<,> ) ) {
            var ret = (IDictionary)Activator.CreateInstance( type );
            Type[] args = type.GetGenericArguments();
            foreach ( DictionaryEntry entry in dic ) {
                ret.Add( ConvertValue( entry.Key, args[ 0 ] ), ConvertValue( entry.Value, args[ 1 ] ) );
            }
            return ret;
        }
        // The true argument lets types with a private parameterless constructor, such as
        // BarcodeFootballerData, be created.
        object obj = Activator.CreateInstance( type, true );
        foreach ( FieldInfo field in JsonFields( type ) ) {
            // Keys absent from the JSON leave the field with its constructor or initializer value.
            if ( dic.Contains( field.Name ) ) {
                field.SetValue( obj, ConvertValue( dic[ field.Name ], field.FieldType ) );
            }
        }
        var setup = obj as IDataAfterSetup;
        if ( setup != null ) {
            // Runs only after every field is set, so AfterSetup can derive values from them.
            setup.AfterSetup();
        }
        return obj;
    }
}
