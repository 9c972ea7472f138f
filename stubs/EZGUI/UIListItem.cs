// Stand-in for EZ GUI's UIListItem: a button that is an item of a UIScrollList. A tap selects it in its list (the
// list's selection method is called) and then does what a button tap does.
using UnityEngine;

public class UIListItem : UIButton, IUIListObject
{
	internal UIScrollList m_list;

	public int Index { get; set; }

	public override void Tap()
	{
		if (!controlIsEnabled || !enabled || !gameObject.activeInHierarchy)
			return;
		if (m_list != null)
			m_list.DidSelect(this);
		base.Tap();
	}
}
