/*
 * Adds the reserve header to the team screen's reserve list, and points every button inside the
 * header at the given TeamManager so their clicks reach it.
 */
using UnityEngine;

/// <summary>
/// チーム画面のリザーブメンバーリスト。見出しのページ送り・ソート・フィルタボタンはチームマネージャーを呼ぶ
/// (NextReservePage / PrevReservePage / SortReserveMemberList / FilterReserveMemberList)
/// </summary>
public class SelectReserveMemberEX : SelectReserveMember
{
	/// <summary>
	/// リザーブ見出しを追加
	/// </summary>
	public void AddReservesLabel(TeamManager teamManager)
	{
		GameObject obj = Instantiate(reserveLabel, Vector3.zero, Quaternion.identity) as GameObject;
		// Passing true also picks up inactive buttons, so hidden buttons are wired as well.
		foreach (UIButton button in obj.GetComponentsInChildren<UIButton>(true))
		{
			button.scriptWithMethodToInvoke = teamManager;
		}
		list.AddItem(obj);
	}
}
