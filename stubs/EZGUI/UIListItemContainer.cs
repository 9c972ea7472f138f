// Stand-in for EZ GUI's UIListItemContainer: an item of a UIScrollList made of other controls. A tap selects it in
// its list (the list's selection method is called).
using UnityEngine;

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	internal UIScrollList m_list;

	public int Index { get; set; }
	public string Text { get; set; }
	public object Data { get; set; }

	public void Tap()
	{
		if (m_list != null && enabled && gameObject.activeInHierarchy)
			m_list.DidSelect(this);
	}
}
