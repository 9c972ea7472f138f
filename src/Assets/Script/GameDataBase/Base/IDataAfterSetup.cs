/// <summary>
/// JSON/マスタから値を読み込んだ直後に呼ばれる処理を持つデータ
/// </summary>
public interface IDataAfterSetup
{
	void AfterSetup();
}
