/*
 * Lets an enum field carry an array of strings; subclasses pass the array to the protected
 * constructor. Get<T> finds the field named by the value's ToString and returns its T attribute's
 * Labels. An undefined value has no such field and returns null, and so does a field without the
 * attribute.
 */
using System;
using System.Reflection;

/// <summary>
/// enum の値に文字列の配列を付ける属性の基底.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class LabelArrayAttributeBase : System.Attribute
{
	protected LabelArrayAttributeBase(string[] labels)
	{
		this.Labels = labels;
	}

	public string[] Labels { get; private set; }

	/// <summary>
	/// enum の値に付いた属性 T の文字列配列を返す（無ければ null）.
	/// </summary>
	public static string[] Get<T>(Enum value) where T : LabelArrayAttributeBase
	{
		FieldInfo field = value.GetType().GetField(value.ToString());
		if (field == null)
		{
			return null;
		}
		LabelArrayAttributeBase attr = (LabelArrayAttributeBase)Attribute.GetCustomAttribute(field, typeof(T));
		return attr != null ? attr.Labels : null;
	}
}
