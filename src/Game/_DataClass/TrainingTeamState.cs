/// <summary>
/// WBチーム一つ分の状態
/// </summary>
[JsonSerializable]
public class TrainingTeamState
{
    /// <summary>
    /// ステータス
    /// </summary>
	public enum Status
    {
        /// <summary> ロック状態 </summary>
        Lock   ,
        /// <summary> アンロック状態 </summary>
        Unlock ,

        /// <summary> マスター </summary>
        Master ,
        /// <summary> 野獣 </summary>
        Kind   ,
    }

    /// <summary>
    /// アイデンティファイ
    /// </summary>
    public readonly int tactical_training_id ;
    /// <summary>
    /// 現在のステータス
    /// </summary>
	public Status status ;
    /// <summary>
    /// 監督の数
    /// </summary>
	public int supporter_cnt ;

    /// <summary>
    /// デシリアライズ用
    /// </summary>
    private TrainingTeamState()
	{
	}

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="idnt"></param>
	public TrainingTeamState( int idnt )
	{
        // New teams start locked with no supporters. The readonly id cannot change after
        // construction.
        tactical_training_id = idnt ;
		status = Status.Lock ;
		supporter_cnt = 0 ;
	}

    /// <summary>
    /// 表現文字列の取得
    /// </summary>
    /// <returns></returns>
    public override string ToString()
	{
		return Utility.ToDefaultString( this ) ;
	}
}
