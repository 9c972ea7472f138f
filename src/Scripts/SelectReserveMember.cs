/*
 * Appends rows to a scroll list for the reserve players. Each player row is a prefab copy made at
 * the origin; its PlayerListItem gets the player, the team side and the reserve index before Init,
 * and then it is added to the list. When there is no player to show, a placeholder copy can be
 * appended instead.
 */
using UnityEngine;

/// <summary>
/// リザーブメンバー(控え選手)のスクロールリスト
/// </summary>
public class SelectReserveMember : MonoBehaviour
{
	public UIScrollList list;
	public GameObject listItem;						// 選手項目
	public GameObject reserveLabel;					// リザーブ見出し
	public GameObject noFootballerLabel;			// 選手なし表示

	/// <summary>
	/// 選手を追加
	/// </summary>
	public void AddStartingLinup(GameObject player, bool isPlayerTeam, int reserveListIndex)
	{
		GameObject obj = Instantiate(listItem, Vector3.zero, Quaternion.identity) as GameObject;
		PlayerListItem item = obj.GetComponent<PlayerListItem>();
		// Player data is handed over before Init, so Init runs with it already set.
		item.InitiatePlayer(player, isPlayerTeam, reserveListIndex);
		item.Init();
		list.AddItem(obj);
	}

	/// <summary>
	/// 選手なし表示を追加
	/// </summary>
	public void AddNoFootballerLabel()
	{
		// The placeholder is appended without any component setup.
		GameObject obj = Instantiate(noFootballerLabel, Vector3.zero, Quaternion.identity) as GameObject;
		list.AddItem(obj);
	}
}
