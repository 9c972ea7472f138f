/*
 * Close button for a window: Awake hooks CloseTheWindow to the sibling UIButton. Pressing it
 * clears PlayerDragAndDrop.windowOn and destroys this object's parent, and the button along with
 * it.
 */
using UnityEngine;

public class WindowCloseButton : MonoBehaviour
{
    private UIButton button;

	// Use this for initialization
	void Awake ()
    {
        button = this.gameObject.GetComponent<UIButton>();
        button.SetValueChangedDelegate(CloseTheWindow);
    }

    public void CloseTheWindow( IUIObject obj )
    {
        PlayerDragAndDrop.windowOn = false;
        
        Transform parent = this.gameObject.transform.parent;
        Destroy(parent.gameObject);
    }
}
