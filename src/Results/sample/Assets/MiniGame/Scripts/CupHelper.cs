/// <summary>
/// 杯戦の助っ人
/// </summary>
public class CupHelper
{
	public UserData user;//ユーザデータ
	public OwnedFootballerData user_footballer;//所持FP
	public OwnedFootballerType footballer_type;//種類
	public int footballer_id;//FPのID
	public BarcodeFootballerData footballer;//バーコード
	public int rank_skip;//予選免除
	public CupResultInfo cup_result;//杯戦成績
	public int league_ranking;//順位

	public CupHelper()
	{
	}

	public void Setup()
	{
		user_footballer.SetupHelper( footballer );
	}
}
