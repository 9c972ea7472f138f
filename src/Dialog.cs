/*
 * Base for dialog components: Finish passes the dialog and its result to the callback set by
 * SetCallback, then destroys the dialog's game object.
 */
using UnityEngine;

[AddComponentMenu("GUI/Misc/Dialog")]
public class Dialog : MonoBehaviour {

	public delegate void Callback(Dialog dialog, int result);

	// 押されたボタン (Finish に渡る値)
	public enum ButtonSelect {
		Yes = (int)SystemDialog.Result.Yes,
	}

	private Callback callback;

	public DialogManager.CallType CallType { get; set; }

	public virtual void Enter() {
	}

	protected virtual void Finish(int result) {
		Debug.Log("Dialog#Finish result=" + result);
		if (callback != null) callback(this, result);
		Object.Destroy(gameObject);
	}

	public void SetCallback(Callback callback) {
		this.callback = callback;
	}
}
