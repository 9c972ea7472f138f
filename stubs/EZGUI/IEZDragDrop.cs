// Stand-in for EZ GUI's IEZDragDrop (the drag-and-drop side of every EZ GUI control): the object it sits on and the
// user data attached to it.
using UnityEngine;

public interface IEZDragDrop
{
	object Data { get; set; }
	GameObject gameObject { get; }
	Transform transform { get; }
}
