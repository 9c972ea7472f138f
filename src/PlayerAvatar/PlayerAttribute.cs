/*
 * Attributes hold per-player-type arrays of name formats and material indices; the extension
 * methods pick the entry for a given PlayerType.
 */
using System;

namespace PlayerAvatar
{
	public class PlayerNameFormatAttribute : LabelArrayAttributeBase
	{
		public PlayerNameFormatAttribute( string[] values ) : base ( values )
		{

		}
	}

	public class PlayerMaterialIndexAttribute : IntArrayAttributeBase
	{
		public PlayerMaterialIndexAttribute( int[] values ) : base ( values )
		{

		}
	}

	public static class PlayerAttributeExtensions
	{
		public static string GetNameFormat(this Enum value, PlayerType playerType)
		{
			string[] collections = LabelArrayAttributeBase.Get<PlayerNameFormatAttribute>(value);
			// The PlayerType's integer value indexes the array, so a type whose value is 1 gets
			// the second element; every type used needs an entry.
			return collections[(int)playerType];
		}

		public static int GetMaterialIndex(this Enum value, PlayerType playerType)
		{
			int[] collections = IntArrayAttributeBase.Get<PlayerMaterialIndexAttribute>(value);
			return collections[(int)playerType];
		}
	}
}
