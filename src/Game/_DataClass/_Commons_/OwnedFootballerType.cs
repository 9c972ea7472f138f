/// <summary>
/// 所持選手の種類 (footballer_type)
/// </summary>
public enum OwnedFootballerType
{
	Pc = 1,			// PC選手 (pc_footballers)
	Barcode = 2,	// バーコード選手 (barcode_footballers)
}
