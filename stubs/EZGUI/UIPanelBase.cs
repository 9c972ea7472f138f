// Stand-in for EZ GUI's UIPanelBase: a panel (a page of a screen) that a UIPanelManager brings in and dismisses,
// with its place in the manager's order.
using UnityEngine;

public class UIPanelBase : MonoBehaviour
{
	public int index;
}
