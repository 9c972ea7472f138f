// Stand-in for EZ GUI's UIPanelManager: switches between the panels below it. Bringing a panel in makes it the
// current panel and activates it with its parts; the panel it replaces is deactivated. MoveForward goes to the next panel by index,
// MoveBack to the panel shown before (or the previous one by index). Transitions happen at once.
// The scenes' panels are not in the repo: a panel asked for by index or name that the manager doesn't hold is made
// as a blank child panel, so that the screen can go on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
	public UIPanelBase initialPanel;

	UIPanelBase m_current;
	readonly List<UIPanelBase> m_history = new List<UIPanelBase>();

	public UIPanelBase CurrentPanel
	{
		get { return m_current; }
	}

	void Start()
	{
		if (m_current == null && initialPanel != null)
			Show(initialPanel, false);
	}

	public void BringIn(UIPanelBase panel)
	{
		if (panel != null)
			Show(panel, true);
	}

	public void BringIn(string panelName)
	{
		UIPanelBase panel = Panels().FirstOrDefault(p => p.name == panelName);
		Show(panel ?? MakePanel(panelName, Panels().Count), true);
	}

	public void BringIn(int panelIndex)
	{
		Show(PanelAt(panelIndex), true);
	}

	public void BringInImmediate(int panelIndex)
	{
		BringIn(panelIndex);
	}

	public void Dismiss()
	{
		if (m_current == null)
			return;
		m_history.Add(m_current);
		m_current.gameObject.SetActive(false);
		m_current = null;
	}

	public void MoveForward()
	{
		List<UIPanelBase> panels = Panels();
		UIPanelBase next = m_current == null ? panels.FirstOrDefault() : panels.FirstOrDefault(p => p.index > m_current.index);
		if (next != null)
			Show(next, true);
	}

	public void MoveBack()
	{
		UIPanelBase back = null;
		if (m_history.Count > 0)
		{
			back = m_history[m_history.Count - 1];
			m_history.RemoveAt(m_history.Count - 1);
		}
		else if (m_current != null)
		{
			back = Panels().LastOrDefault(p => p.index < m_current.index);
		}
		if (back != null)
			Show(back, false);
	}

	void Show(UIPanelBase panel, bool remember)
	{
		if (panel == m_current)
			return;
		if (m_current != null)
		{
			if (remember)
				m_history.Add(m_current);
			m_current.gameObject.SetActive(false);
		}
		m_current = panel;
		panel.gameObject.SetActiveRecursively(true);	// with its parts, as the scenes' panels deactivate all on dismiss
	}

	// このマネージャの下にあるパネル (index 順)
	List<UIPanelBase> Panels()
	{
		return GetComponentsInChildren<UIPanelBase>(true).OrderBy(p => p.index).ToList();
	}

	UIPanelBase PanelAt(int panelIndex)
	{
		UIPanelBase panel = Panels().FirstOrDefault(p => p.index == panelIndex);
		return panel ?? MakePanel("Panel" + panelIndex, panelIndex);
	}

	UIPanelBase MakePanel(string panelName, int panelIndex)
	{
		GameObject go = new GameObject(panelName);
		go.transform.parent = transform;
		UIPanel panel = go.AddComponent<UIPanel>();
		panel.index = panelIndex;
		return panel;
	}
}
