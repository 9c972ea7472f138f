/*
 * Builds a scrolling lineup list by instantiating prefabs and appending each instance to the
 * UIScrollList in call order, so the caller decides how headings and player rows are interleaved.
 * Player rows carry a PlayerListItem that is set up with the player, team flag and reserve index
 * before it is added. ResetAll empties the list.
 */
using UnityEngine;

/// <summary>
/// 选择阵容界面的滚动列表
/// </summary>
public class SelectStartingLinup : MonoBehaviour
{
	public UIScrollList list;
	public GameObject listItem;						// 选手项
	public GameObject startingLineupsLabel;			// 首发阵容文本
	public GameObject subLabel;						// 替补文本
	public GameObject reserveLabel;					// 候补文本
	public GameObject m_remainingSlotLabel;			// 剩余槽位描述


    /// <summary>
    /// 添加首发阵容列表
    /// </summary>
    /// <param name="player"></param>
	public void AddStartingLinup(GameObject player, bool isPlayerTeam)
	{
		// Forwards with a reserve index of -1, so callers without a reserve position share the
		// three-argument path.
		AddStartingLinup (player, isPlayerTeam, -1);
	}
	/// <summary>
	/// 添加首发阵容列表
	/// </summary>
	/// <param name="player">Player.</param>
	/// <param name="reserveListIndex">Reserve list index.</param>
	public void AddStartingLinup(GameObject player, bool isPlayerTeam, int reserveListIndex)
	{
		GameObject obj = Instantiate(listItem, Vector3.zero, Quaternion.identity) as GameObject;
		PlayerListItem item = obj.GetComponent<PlayerListItem>();
        // InitiatePlayer runs before Init, and both run before AddItem, so the row is fully set up
        // when the list receives it.
        item.InitiatePlayer(player, isPlayerTeam, reserveListIndex);
		item.Init();
		list.AddItem(obj);
	}

	/// <summary>
	/// 添加首发文本
	/// </summary>
	public void AddStartingLineupsLabel()
	{
		GameObject obj = Instantiate( startingLineupsLabel, Vector3.zero,Quaternion.identity) as GameObject;
		list.AddItem(obj);
	}
	
	/// <summary>
	/// 添加替补文本
	/// </summary>
	public void AddSubLabel()
	{
		GameObject obj = Instantiate( subLabel, Vector3.zero,Quaternion.identity) as GameObject;
		list.AddItem(obj);
	}
	
	/// <summary>
	/// 添加预备文本
	/// </summary>
	public void AddReservesLabel()
	{
		GameObject obj = Instantiate( reserveLabel, Vector3.zero,Quaternion.identity) as GameObject;
		list.AddItem(obj);
	}

	/// <summary>
	/// 添加剩余槽位说明文本
	/// </summary>
	public void AddRemainingSlotLabel()
	{
		GameObject obj = Instantiate( m_remainingSlotLabel, Vector3.zero,Quaternion.identity) as GameObject;
		list.AddItem(obj);
	}
	
	public void ResetAll()
	{
		// Removes every entry added through the methods above, rows and labels alike.
		list.ClearList(true);
	}
}
