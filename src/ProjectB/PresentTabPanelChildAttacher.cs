/*
 * Static helpers that move a shared button or text object under a target and activate it.
 * attachText only records the label and the object. The static Update must then be called, for
 * example every frame, and writes the label into the object's first Label child once one exists.
 * Afterwards it clears the pending state, so calling attachText again before that replaces the
 * pending label.
 */
using System;
using UnityEngine;

public class PresentTabPanelChildAttacher
{
  private static bool updateAtatachTextFlg;
  private static GameObject _attachText;
  private static string labelBuf = string.Empty;

  public static void Update()
  {
    if ((UnityEngine.Object) PresentTabPanelChildAttacher._attachText == (UnityEngine.Object) null)
      return;
    Label componentInChildren = PresentTabPanelChildAttacher._attachText.GetComponentInChildren<Label>();
    // Waits while no Label child is found, and does nothing once the pending label has been
    // written.
    if (PresentTabPanelChildAttacher.updateAtatachTextFlg || !((UnityEngine.Object) componentInChildren != (UnityEngine.Object) null))
      return;
    PresentTabPanelChildAttacher.updateAtatachTextFlg = true;
    componentInChildren.Text = PresentTabPanelChildAttacher.labelBuf;
    PresentTabPanelChildAttacher._attachText = (GameObject) null;
    PresentTabPanelChildAttacher.labelBuf = string.Empty;
  }

  public static void attachButton(GameObject attachButton, GameObject attachTo, MonoBehaviour buttonListener)
  {
    // Every LabelButton already under attachTo is hidden first, including attachButton itself if
    // it is already there; it is switched back on below.
    foreach (LabelButton componentsInChild in attachTo.GetComponentsInChildren<LabelButton>())
    {
      GameStateManager.DeactivateChildren(componentsInChild.gameObject, false);
      componentsInChild.gameObject.SetActiveRecursively(false);
    }
    attachButton.transform.parent = attachTo.transform;
    GameStateManager.DeactivateChildren(attachButton, true);
    attachButton.SetActiveRecursively(true);
    // Each button under the attached object invokes its methods on buttonListener.
    foreach (LabelButton componentsInChild in attachButton.GetComponentsInChildren<LabelButton>())
      componentsInChild.scriptWithMethodToInvoke = buttonListener;
  }

  public static void attachText(GameObject attachText, GameObject attachTo, string label)
  {
    attachText.transform.parent = attachTo.transform;
    GameStateManager.DeactivateChildren(attachText, true);
    attachText.SetActiveRecursively(true);
    PresentTabPanelChildAttacher.updateAtatachTextFlg = false;
    PresentTabPanelChildAttacher.labelBuf = label;
    PresentTabPanelChildAttacher._attachText = attachText;
  }
}
