/*
 * On each release of the left mouse button, casts a ray from the mouse position through
 * m_dialogCamera. When the first collider hit is this object's own, it calls the method named
 * m_invokeMethodName on m_targetObject through Invoke with zero delay.
 */
using UnityEngine;

public class ITemSkillBallUse_BGTrigger : MonoBehaviour {

	public Camera m_dialogCamera;

	public string m_invokeMethodName;

	public MonoBehaviour m_targetObject;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if( Input.GetMouseButtonUp(0) ) {
			
			Ray ray = (Ray)( m_dialogCamera.ScreenPointToRay(Input.mousePosition));
			RaycastHit hit;
			if( Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity)) {
				
				Debug.Log("<color=cyan> Hit !!!</color>");

				// A nearer collider in front of this one takes the hit, so the method is not
				// called.
				if( hit.collider == this.gameObject.collider) {
					Debug.Log("<color=cyan> Hit !!!</color>");
					
					m_targetObject.Invoke( m_invokeMethodName, 0.0f);
				}
				
			}

		}
	}
}
