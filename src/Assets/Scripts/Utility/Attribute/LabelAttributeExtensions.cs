using System;

public static class LabelAttributeExtensions
{
	/// <summary>
	/// [Label] 属性の文字列を返す（付いていなければ null）.
	/// </summary>
	public static string GetLabel(this Enum value)
	{
		return LabelAttributeBase.Get<LabelAttribute>(value);
	}
}
