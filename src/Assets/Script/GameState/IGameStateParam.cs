/// <summary>
/// サーバーから取るゲーム状態（GameStateParam）を、型を問わず扱うための口.
/// </summary>
public interface IGameStateParam
{
	System.Type TypeGetMessage { get; }		// 取得するメッセージの型
	bool IsExecute { get; set; }			// 取得中か
	void SetupData(Network.Message message);
}
