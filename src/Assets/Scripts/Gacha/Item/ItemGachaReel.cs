/*
 * Builds one panel per reward of an item gacha, spins them while the control's m_isStartRoulette
 * flag is true, and stops with the winner centred. m_position, in panel units, is the only scroll
 * state: Update advances and wraps it, layoutPanels maps it to positions, and reposPanels snaps it
 * to m_winningIndex and clears the flag. Call SetWinningItem before reposPanels so the reel stops
 * on the winner.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイテムガチャのリール: 報酬ごとのパネルを縦に並べ、抽選中(ItemGachaControl.m_isStartRoulette)は回し、
/// reposPanels で当選アイテムを中央に止める
/// </summary>
public class ItemGachaReel : MonoBehaviour
{
	public GameObject m_panelPrefab;		// 報酬パネル (アイコンの Renderer と名前の Label を持つ)
	public float m_panelHeight = 110.0f;	// パネルの間隔
	public float m_rollSpeed = 12.0f;		// 回転速度 (パネル数/秒)

	private ItemGachaControl m_ItemGachaControl;
	private ItemGachaRewardData[] m_rewards = new ItemGachaRewardData[0];
	private List<GameObject> m_panels = new List<GameObject>();
	private int m_winningIndex;
	private float m_position;			// 中央にあるパネル位置 (パネル単位)

	public void SetControl(ItemGachaControl _itemGachaControl)
	{
		m_ItemGachaControl = _itemGachaControl;
	}

	/// <summary>
	/// ガチャの報酬パネルを作る
	/// </summary>
	public void SetupItemGachaPanels(ItemGachaData _itemGachaData)
	{
		foreach (GameObject panel in m_panels)
		{
			// Old panels are destroyed first so that a second setup does not leave stale panels on
			// the reel.
			Destroy(panel);
		}
		m_panels.Clear();

		m_rewards = ItemGachaRewardDataManager.MakeList(_itemGachaData.id);
		for (int i = 0; i < m_rewards.Length; i++)
		{
			ItemData item = ItemDataManager.Get(m_rewards[i].item_id);
			GameObject panel = Instantiate(m_panelPrefab) as GameObject;
			panel.transform.parent = transform;
			panel.SetActive(true);
			Renderer icon = panel.GetComponentInChildren<Renderer>();
			if (icon != null && item != null)
			{
				icon.material.mainTexture = item.LoadIcon();
			}
			Label label = panel.GetComponentInChildren<Label>();
			if (label != null)
			{
				// package_name is used when set. Otherwise an item gives "name x count", and with
				// neither the label gets the empty package_name.
				label.Text = string.IsNullOrEmpty(m_rewards[i].package_name) && item != null
					? item.name + " x " + m_rewards[i].item_count
					: m_rewards[i].package_name;
			}
			m_panels.Add(panel);
		}
		m_winningIndex = 0;
		reposPanels();
	}

	/// <summary>
	/// 当選アイテムを設定する
	/// </summary>
	public void SetWinningItem(int _itemGachaRewardId)
	{
		for (int i = 0; i < m_rewards.Length; i++)
		{
			if (m_rewards[i].id == _itemGachaRewardId)
			{
				m_winningIndex = i;
				break;
			}
		}
	}

	/// <summary>
	/// 回転を止めて当選アイテムを中央に並べ直す
	/// </summary>
	public void reposPanels()
	{
		if (m_ItemGachaControl != null)
		{
			m_ItemGachaControl.m_isStartRoulette = false;
		}
		m_position = m_winningIndex;
		layoutPanels();
	}

	void Update()
	{
		if (m_ItemGachaControl == null || !m_ItemGachaControl.m_isStartRoulette || m_panels.Count == 0)
		{
			return;
		}
		// Mathf.Repeat keeps the position in [0, count). Example: 12 panels per second over 0.1 s
		// adds 1.2.
		m_position = Mathf.Repeat(m_position + m_rollSpeed * Time.deltaTime, m_panels.Count);
		layoutPanels();
	}

	private void layoutPanels()
	{
		int count = m_panels.Count;
		for (int i = 0; i < count; i++)
		{
			// 中央からの距離を -count/2 〜 count/2 に丸めて上下に回り込ませる
			float distance = Mathf.Repeat(i - m_position + count / 2.0f, count) - count / 2.0f;
			m_panels[i].transform.localPosition = new Vector3(0, -distance * m_panelHeight, 0);
		}
	}
}
