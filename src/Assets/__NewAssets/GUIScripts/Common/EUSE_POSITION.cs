/// <summary>
/// アニメーションで動かす軸（組み合わせ可）.
/// </summary>
[System.Flags]
public enum EUSE_POSITION
{
	NONE	= 0,
	X		= 1,
	Y		= 2,
	Z		= 4,
	POS_Y	= Y,
	POS_Z	= Z,
}
