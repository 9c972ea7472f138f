/*
 * Lets an enum value carry a URL string through UrlAttribute, which the GetUrl extension method
 * reads back.
 */
using UnityEngine;
using System;

namespace Network
{
	public class UrlAttribute : LabelAttributeBase
	{
		public UrlAttribute ( string str ) : base( str )
		{}
	}
	
	public static class UrlAttributeExtensions
	{
		public static string GetUrl( this Enum value )
		{
			return LabelAttributeBase.Get< UrlAttribute >( value ) ;
		}
	}
}
