/*
 * Formats a player's stats into a static table of 29 strings, and each renderer shows one slot of
 * it. GetPlayerParameters fills the table from a GoalKeeper or FieldPlayer component. When a
 * TeamManager exists, it hides an opponent's values behind a localized placeholder. Every renderer
 * then calls ShowTheNumber, which copies its chosen slot into its Label. Because all instances
 * share the table, GetPlayerParameters must run before the renderers refresh, and the most recent
 * player wins.
 */
using UnityEngine;

public class PlayerParameterRenderer : MonoBehaviour {

	private Label       fontRenderer;
	public  GameObject  player;
	
	public enum statusType{
		staus = 0,
		bonus = 1
	}
	
	/// <summary>
	/// Each value is a slot in textData. GK_JumpBonus to GK_ToughnessBonus continue implicitly from
	/// 25 to 28, so the array needs 29 entries.
	/// </summary>
	public enum paramIndex{
		/// <summary>
	    /// フィールドプレイヤーのパラメータ
	    /// </summary>
		Kick          = 0,
		// キック
		KickBonus     = 1,
		// キックボーナス
		Header        = 2,
		// ヘッド
		HeaderBonus   = 3,
		// ヘッドボナス
		Speed         = 4,
		// スピード
		SpeedBonus    = 5,
		// スピードボナス
		Toughness     = 6,
		// フィジカル
		ToughnessBonus= 7,
		// フィジカルボナス
		Stamina       = 8,
		// スタミナ
		StaminaBonus  = 9,
		// スタミナボナス
		Agilty        = 10,
		// アジリティ
		AgilityBonus  = 11,
		// アジリティボナス
		Assist        = 12,
		// アシスト
		AssistBonus   = 13,
		// アシストボナス
		Control       = 14,
		// ドリブル
		ControlBonus  = 15,
		//  ドリブルボナス
		Defense       = 16,
		// ディフェンス
		DefenseBonus  = 17,
		// ディフェンスボナス
		Tactics       = 18,
		// 戦術理解

		/// <summary>
		/// GKパラメータ
		/// </summary>
		Jump          = 19,
		// ジャンプ
		Saving        = 20,
		// セーブ

		Level         = 21,
		// レベル
		Exp           = 22,
		// 経験値

		AllocatablePt = 23,
		// 配分可能ポイント
		GK_DefenseBonus = 24,
		GK_JumpBonus,
		GK_SavingBonus,
		GK_StaminaBonus,
		GK_ToughnessBonus
	}

	public paramIndex index;
	public statusType statustype;

	/// <summary>
	/// Shared by all renderers and overwritten on each GetPlayerParameters call; slots that a
	/// branch does not write keep what an earlier call stored.
	/// </summary>
	private static string[] textData = new string[29];

	// GetPlayerParameters の結果 (表示する値は各 PlayerParameterRenderer が ShowTheNumber で読む)
	public class myParameter {
	}

	public static myParameter GetPlayerParameters(GameObject player, bool isOpponent) {

	    string invalidText = TextDataManager.Change("C_PLAYER_WINDOW_OPPONENT_INVAID");
	    // 選手選択画面でのみ、相手チームの選手情報を参照する場合がある
	    bool isChallenging = false;
		// Stats are hidden only when a TeamManager exists, so screens without one show opponents'
		// values.
		var teamManager = FindObjectOfType (typeof(TeamManager)) as TeamManager;
		if (teamManager) {
		    isChallenging = true;    // 代表戦の出力選手変更の場合は、TeamManagerが存在しない
		}
		
		// Only the exact tag "Goal Keeper" is read as a goalkeeper; every other object is read as
		// a FieldPlayer.
		if (player.tag == "Goal Keeper") {
			GoalKeeper gk = player.GetComponent<GoalKeeper>();
			Debug.LogWarning (gk);
			textData[21] = gk.CurrentLevel.ToString(); 
			// For example, level 5 with a cap of 30 shows "5 / 30"; a level above the cap shows
			// the bare number.
			if( gk.CurrentLevel <= gk.MaxLevel){
				textData[21] += " / " + gk.MaxLevel.ToString();
			}
			textData[19] = gk.Jump.ToString();
			textData[6] = gk.Toughness.ToString();
			textData[20] = gk.Saving.ToString();
			textData[8] = gk.Stamina.ToString();
			textData[16] = gk.Defense.ToString();
			textData[22] = string.Empty;
			// 育成実績の確認の場合は、敵将選手データの経験値は表示させない
			// （自分の選手データにある同じ名前の選手の経験値を表示させないため）
			if (!isOpponent) {
			    if (gk.CurrentLevel < gk.MaxLevel) {
			        // Integer percentage: CurrentEXP 37 and NeededEXP 120 give 3700/120 = 30,
			        // shown as "30%". At max level the slot stays empty.
			        textData[22] = (gk.CurrentEXP*100/gk.NeededEXP) + "%";  
			    }
                textData[23] = gk.AllocatablePt.ToString();
                // GKへのコーチシステムボーナス記載
                if (gk.gkCoachSysBonus > 0) {
                    textData[24] = gk.gkCoachSysBonus.ToString();	// ディフェンスボナス
                    textData[25] = gk.gkCoachSysBonus.ToString();	// 能力ジャンプ
                    textData[26] = gk.gkCoachSysBonus.ToString();	// 能力セービング
                    textData[27] = gk.gkCoachSysBonus.ToString();	// 能力スタミナ
                    textData[28] = gk.gkCoachSysBonus.ToString();	// 能力フィジカル
                } else {
                    textData[24] = string.Empty;	// ディフェンスボナス
                    textData[25] = string.Empty;	// 能力ジャンプ
                    textData[26] = string.Empty;	// 能力セービング
                    textData[27] = string.Empty;	// 能力スタミナ
                    textData[28] = string.Empty;	// 能力フィジカル
                }
			} else {
				textData[23] = string.Empty;
				textData[24] = string.Empty;
				textData[25] = string.Empty;
				textData[26] = string.Empty;
				textData[27] = string.Empty;
				textData[28] = string.Empty;
			}
			// 相手チームの場合は表示を秘匿する
			if (isOpponent && isChallenging) {
				textData[19] = invalidText;
				textData[6] = invalidText;
				textData[20] = invalidText;
				textData[8] = invalidText;
				textData[16] = invalidText;
				textData[24] = string.Empty;
				textData[25] = string.Empty;
				textData[26] = string.Empty;
				textData[27] = string.Empty;
				textData[28] = string.Empty;
			}
		}else{
			// This branch does not write slots 19, 20 or 24 to 28.
			FieldPlayer fp = player.GetComponent<FieldPlayer>();
			Debug.LogWarning (fp);
			textData[21] = fp.CurrentLevel.ToString(); 
			if( fp.CurrentLevel <= fp.MaxLevel){
				textData[21] += " / " + fp.MaxLevel.ToString();
			}
			textData[0] = fp.ShotPower.ToString();
			// A bonus slot holds text only for a positive bonus, so zero or negative bonuses show
			// nothing.
			if (fp.ShotBonus > 0) {
				textData [1] = fp.ShotBonus.ToString();
			} else {
				textData [1] = string.Empty;
			}
			textData[2] = fp.Header.ToString();
			if (fp.HeaderBonus > 0) {
				textData[3] = fp.HeaderBonus.ToString();
			} else {
				textData [3] = string.Empty;
			}
			textData[4] = fp.Speed.ToString();
			if (fp.SpeedBonus > 0) {
				textData[5] = fp.SpeedBonus.ToString();
			} else {
				textData [5] = string.Empty;
			}
			textData[6] = fp.Toughness.ToString();
			if (fp.ToughnessBonus > 0) {
				textData[7] = fp.ToughnessBonus.ToString();
			} else {
				textData [7] = string.Empty;
			}
			textData[8] = fp.Stamina.ToString();
			if (fp.StaminaBonus > 0) {
				textData[9] = fp.StaminaBonus.ToString();
			} else {
				textData [9] = string.Empty;
			}
			textData[10] = fp.Agility.ToString();
			if (fp.AgilityBonus > 0) {
				textData[11] = fp.AgilityBonus.ToString();
			} else {
				textData [11] = string.Empty;
			}
			textData[12] = fp.Assist.ToString();
			if (fp.AssistBonus > 0) {
				textData[13] = fp.AssistBonus.ToString();
			} else {
				textData [13] = string.Empty;
			}
			textData[14] = fp.Control.ToString();
			if (fp.ControlBonus > 0) {
				textData[15] = fp.ControlBonus.ToString();
			} else {
				textData [15] = string.Empty;
			}
			textData[16] = fp.Defense.ToString();
			if (fp.DefenseBonus > 0) {
				textData[17] = fp.DefenseBonus.ToString();
			} else {
				textData [17] = string.Empty;
			}
			textData[18] = fp.Tactics.ToString();
			
			textData[22] = string.Empty;
			if (!isOpponent) {
			    if (fp.CurrentLevel < fp.MaxLevel) {
			        textData[22] = (fp.CurrentEXP*100/fp.NeededEXP) + "%";	
			    }
				textData[23] = fp.AllocatablePt.ToString();
			} else {
				textData[23] = string.Empty;
			}
			// 対戦チームに対しては能力値の秘匿が必要（FPのみ。GKはボーナスの記載がないので出現する能力値そのものを判別できない。その為、パラメータ変更になると、問題となるが、
			// プレイヤー数で表されていなく、ボーナス値もないため、（今回は）問題ない
			if (isOpponent && isChallenging) {
				textData[0] = invalidText;
				textData[2] = invalidText;
				textData[4] = invalidText;
				textData[6] = invalidText;
				textData[8] = invalidText;
				textData[10] = invalidText;
				textData[12] = invalidText;
				textData[14] = invalidText;
				textData[16] = invalidText;
				textData[18] = invalidText;
				// ボーナス
				textData[1] = string.Empty;
				textData[3] = string.Empty;
				textData[5] = string.Empty;
				textData[7] = string.Empty;
				textData[9] = string.Empty;
				textData[11] = string.Empty;
				textData[13] = string.Empty;
				textData[15] = string.Empty;
				textData[17] = string.Empty;
			}
		}
		// The returned object carries no data; callers read the results through ShowTheNumber.
		return new myParameter();
	}
	
	public void ShowTheNumber() {
		fontRenderer = GetComponent<Label>();
		fontRenderer.Text = textData[(int)index];
		// The points slot is white when its text is exactly "0" and yellow for any other text.
		if (index == paramIndex.AllocatablePt) {
			// ストリングをFloatに変換してやっていた処理をストリングの比較に変更
			if (fontRenderer.Text.CompareTo ("0") == 0) {
				fontRenderer.textColor = Color.white;
			} else {
				fontRenderer.textColor = Color.yellow;
			}
		}
	}
}
