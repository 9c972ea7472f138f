/// <summary>
/// 初めての画面で出すヘルプを見たかのフラグ（UserData.help のビット位置）.
/// </summary>
public enum HelpFlag
{
	Team							= 0,
	PrepareGame_RepresentationGame	= 1,
	Friends							= 2,
	League							= 3,
}
