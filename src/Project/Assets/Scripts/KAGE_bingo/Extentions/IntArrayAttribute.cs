/*
 * Attaches an int array to enum members and reads the array back through reflection, using the
 * member's name.
 */
using System;
using System.Reflection;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class IntArrayAttributeBase: System.Attribute
{
	protected IntArrayAttributeBase(int[] values){
		this.Values = values;
	}	
	
	public int[] Values{get; private set;}
	
	/// <summary>
	/// Looks up the field named by value.ToString(). An undefined or combined enum value has no
	/// such field, and a member without a T attribute gives null; either case throws.
	/// </summary>
	public static int[] Get<T>(Enum value) where T : IntArrayAttributeBase {
		// Get a bit information
		string valueName = value.ToString();
		FieldInfo field = value.GetType().GetField(valueName);
		Type type = typeof(T);
		IntArrayAttributeBase attr = (IntArrayAttributeBase)Attribute.GetCustomAttribute(field, type);
		return attr.Values;
	}
}

public class IntArrayAttribute : IntArrayAttributeBase{
	public IntArrayAttribute(int[] values) : base(values){
	}
}

public static class IntArrayAttributeExtensions{
	public static int[] GetIntArray(this Enum value){
		return IntArrayAttributeBase.Get<IntArrayAttribute>(value);
	}
}
