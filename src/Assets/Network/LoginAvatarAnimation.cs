/*
 * On start, tweens this object's local position to dest over time seconds using easeType, then
 * removes this script component.
 */
using UnityEngine;

public class LoginAvatarAnimation : MonoBehaviour {
	public Vector3 dest = new Vector3(-512f, 0f, 0f);
	public float time = 0.5f;
	public iTween.EaseType easeType = iTween.EaseType.easeOutQuad;

	protected void Start()
	{
		iTween.MoveTo( gameObject, iTween.Hash( "position", dest, "islocal", true, "time", time, "easetype", easeType ));
		Object.Destroy(this);
	}
}
