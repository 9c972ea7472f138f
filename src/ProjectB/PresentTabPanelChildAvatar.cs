/*
 * Present detail child for avatars: it clears the avatar preview on activation and on destroy, and
 * always activates with skip set to false.
 */
using UnityEngine;

public class PresentTabPanelChildAvatar : PresentTabPanelChildCommon
{
  public void OnDestroy()
  {
    ItemTabPanelChildAvatarDetail.cleanupAvatar();
  }

  public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
  {
    ItemTabPanelChildAvatarDetail.cleanupAvatar();
    base.activate(parent, itemData, count, false);
  }
}
