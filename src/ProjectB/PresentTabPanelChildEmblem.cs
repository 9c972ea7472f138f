/*
 * Present detail child for emblems that always activates with skip set to false.
 */
using UnityEngine;

public class PresentTabPanelChildEmblem : PresentTabPanelChildCommon
{
  public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
  {
    base.activate(parent, itemData, count, false);
  }
}
