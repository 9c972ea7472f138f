/// <summary>
/// レジェンドチームの補正パラメータ
/// LegendInfo.correctionValue (レジェンドチームの力と目標の力の差) を選手とパラメータに振り分けて
/// LegendInfo.FP_Param / GK_Param に入れる (TeamManager がレジェンド選手の読込時に plus_minus に従って加減する)
/// </summary>
public class LegendCorrectionParam
{
	private const int FIELD_PLAYER_NUM = 10;
	// FP_CorrectionParam.param の中で力の合計に入るもの (kick, heading, speed, toughness, finish, assist, control, defense, stamina)
	private const int FP_PARAM_NUM = 9;
	// GK_CorrectionParam.param (jump, toughness, saving, stamina, defense)
	private const int GK_PARAM_NUM = 5;

	public void SetLegendCorrectionParam(LegendClubData _legendData, int _formation_id)
	{
		LegendInfo info = GameStateManager.LegendInfo.Value;

		int slots = FIELD_PLAYER_NUM * FP_PARAM_NUM + GK_PARAM_NUM;
		int per = info.correctionValue / slots;
		int rest = info.correctionValue % slots;

		info.FP_Param.Clear();
		for (int i = 0; i < FIELD_PLAYER_NUM; ++i)
		{
			FP_CorrectionParam fp = new FP_CorrectionParam();
			for (int j = 0; j < FP_PARAM_NUM; ++j)
			{
				fp.param[j] = per + ((rest-- > 0) ? 1 : 0);
			}
			info.FP_Param.Add(fp);
		}

		info.GK_Param = new GK_CorrectionParam();
		for (int j = 0; j < GK_PARAM_NUM; ++j)
		{
			info.GK_Param.param[j] = per + ((rest-- > 0) ? 1 : 0);
		}
	}
}
