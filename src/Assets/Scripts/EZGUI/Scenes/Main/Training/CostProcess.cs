/// <summary>
/// トレーニングポイント・マッチポイント・レジェンドポイントを使う処理
/// 足りなければダイアログを出して false を返す
/// </summary>
public class CostProcess
{
	/// <summary>
	/// 使うポイントの種類
	/// </summary>
	public enum CostType
	{
		Training,	// トレーニングポイント
		Match,		// マッチポイント (リーグ・親善試合)
		Cup,		// マッチポイント (カップ戦・ナイトカップ)
		Legend,		// レジェンドポイント
	}

	/// <summary>
	/// 試合の種類ごとの必要ポイント
	/// </summary>
	public enum MatchMode
	{
		KNOCKOUT = 0,	// 勝ち抜き (ポイントは試合側で使う)
	}

	public delegate void Callback(CostProcess _process);

	private readonly CostType Type;
	private readonly int Cost;

	private CostProcess(CostType _type, int _cost)
	{
		Type = _type;
		Cost = _cost;
	}

	/// <summary>
	/// ポイントが足りるか調べる
	/// _test が true なら調べるだけ (試合は TheGame が試合開始時に使う), false ならここで使う
	/// 足りない時はダイアログを出し、閉じた後に _callback を呼ぶ
	/// </summary>
	public static bool StartProcess(CostType _type, int _cost, bool _test = true, Callback _callback = null)
	{
		CostProcess process = new CostProcess(_type, _cost);
		if (!process.AddCost(true))
		{
			DialogManager.Instance.CallAppliDialog(TextDataManager.Change(process.LackMessage()), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
				delegate(Dialog _dialog, int _result)
				{
					if (_callback != null)
					{
						_callback(process);
					}
				}, 0f, -1);
			return false;
		}
		if (!_test)
		{
			process.AddCost(false);
		}
		return true;
	}

	/// <summary>
	/// ポイントを減らす (_test なら足りるか調べるだけ)
	/// </summary>
	private bool AddCost(bool _test)
	{
		switch (Type)
		{
		case CostType.Training:
			return GameStateManager.UserDataAddCostTraining(-Cost, _test);
		case CostType.Legend:
			return GameStateManager.UserDataAddCostLegend(-Cost, _test);
		default:
			return GameStateManager.UserDataAddCostMatch(-Cost, _test);
		}
	}

	private string LackMessage()
	{
		switch (Type)
		{
		case CostType.Training:
			return "C_COST_MESSAGE_LACK_TRAINING_POINT";
		case CostType.Legend:
			return "C_COST_MESSAGE_LACK_LEGEND_POINT";
		default:
			return "C_COST_MESSAGE_LACK_MATCH_POINT";
		}
	}
}
