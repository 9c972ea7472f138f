/*
 * Defines two string-label attributes for enum members, with extension methods on any enum value
 * that read them back through LabelAttributeBase.Get.
 */
using System;

namespace PlayerAvatar
{
	public class IdntAttribute : LabelAttributeBase
	{
		public IdntAttribute( string str ) : base ( str )
		{

		}
	}

	public class NameFormatAttribute : LabelAttributeBase
	{
		public NameFormatAttribute( string str ) : base ( str )
		{

		}
	}

	public static class IdntAttributeExtensions
	{
		public static string GetIdnt( this Enum value )
		{
			return LabelAttributeBase.Get<IdntAttribute>( value );
		}
	}

	public static class NameFormatAttributeExtensions
	{
		public static string GetNameFormat( this Enum value )
		{
			return LabelAttributeBase.Get<NameFormatAttribute>( value );
		}
	}
}
