/*
 * Lets an enum field carry one string. Get<T> finds the field named by the value's ToString and
 * returns the Label of its T attribute. An undefined value has no such field and returns null, as
 * does a missing attribute.
 */
using System;
using System.Reflection;

/// <summary>
/// enum の値に文字列を付ける属性の基底.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class LabelAttributeBase : System.Attribute
{
	protected LabelAttributeBase(string label)
	{
		this.Label = label;
	}

	public string Label { get; private set; }

	/// <summary>
	/// enum の値に付いた属性 T の文字列を返す（無ければ null）.
	/// </summary>
	public static string Get<T>(Enum value) where T : LabelAttributeBase
	{
		FieldInfo field = value.GetType().GetField(value.ToString());
		if (field == null)
		{
			return null;
		}
		LabelAttributeBase attr = (LabelAttributeBase)Attribute.GetCustomAttribute(field, typeof(T));
		return attr != null ? attr.Label : null;
	}
}
