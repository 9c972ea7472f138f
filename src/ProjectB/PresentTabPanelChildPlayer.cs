/// <summary>
/// Present detail child for footballers: it clears the avatar on footballer activation and on
/// destroy, and always activates with skip set to false.
/// </summary>
public class PresentTabPanelChildPlayer : PresentTabPanelChildCommon
{
  public void OnDestroy()
  {
    ItemTabPanelChildAvatarDetail.cleanupAvatar();
  }

  public override void activate(ItemTabPanel parent, CommonFootballerData itemData, int count, bool skip = false)
  {
    ItemTabPanelChildAvatarDetail.cleanupAvatar();
    base.activate(parent, itemData, count, false);
  }
}
