/*
 * Present detail child for items: it clears the image preview on activation and on destroy, and
 * always activates with skip set to false.
 */
using UnityEngine;

public class PresentTabPanelChildItem : PresentTabPanelChildCommon
{
  public void OnDestroy()
  {
    ItemTabPanelChildItemDetail.cleanupImagePreview();
  }

  public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
  {
    ItemTabPanelChildItemDetail.cleanupImagePreview();
    base.activate(parent, itemData, count, false);
  }
}
