/// <summary>
/// Holds a user, an owned footballer, its type, ID and barcode data; Setup passes the barcode data
/// to that footballer's SetupHelper.
/// </summary>
public class LegendHelper
{
	public UserData user;//ユーザデータ
	public OwnedFootballerData user_footballer;//所持FP
	public OwnedFootballerType footballer_type;//種類
	public int footballer_id;//FPのID
	public BarcodeFootballerData footballer;//バーコード
	
	public LegendHelper()
	{
	}
	
	public void Setup()
	{
		user_footballer.SetupHelper( footballer );
	}
}
