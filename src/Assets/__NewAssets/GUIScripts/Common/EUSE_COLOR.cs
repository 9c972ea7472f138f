/// <summary>
/// アニメーションで変える色の成分（組み合わせ可）.
/// </summary>
[System.Flags]
public enum EUSE_COLOR
{
	RED		= 1,
	GRREN	= 2,
	BLUE	= 4,
	ALPHA	= 8,
}
