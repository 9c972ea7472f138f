/// <summary>
/// ユニフォームの色ID (PlayerAvatar.ColorType と同じ番号)
/// </summary>
public static class PlayerColor
{
	public enum Colour
	{
		kWhite = (int)PlayerAvatar.ColorType.White,
		kBlack = (int)PlayerAvatar.ColorType.Black,
	}
}
