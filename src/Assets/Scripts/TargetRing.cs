/*
 * Shows a targeting marker that follows a chosen object, using three coloured rings whose
 * visibility marks the lock state. Start makes all three pulse in scale forever; Update spins the
 * blue and orange rings and keeps the marker over the target. Catch, Hit and End switch which ring
 * is shown and set or clear the target, and Hit and End also detach the marker from its parent.
 */
using UnityEngine;

public class TargetRing : MonoBehaviour {

	public		GameObject				ring_Bule;
	public		GameObject				ring_Orange;
	public		GameObject				ring_Red;

				GameObject				target;
				float					rot;
				Vector3					pos = new Vector3();

				
	public		float					speed = 100f;

	void Awake () {
	}
	
	void OnDestroy () {
	}
	
	void Start () {
		
		// Each ring ping-pongs between its starting scale and 2.5 over 0.65 seconds, children
		// included, with no end.
		iTween.ScaleTo (this.ring_Bule, iTween.Hash (
													"name", "Scaling",
													"scale", new Vector3(2.5f, 2.5f, 2.5f),
													"includechildren",true,            
													"time", 0.65f,                              
													"easetype", iTween.EaseType.linear,
													"looptype", iTween.LoopType.pingPong
													));

		iTween.ScaleTo (this.ring_Orange, iTween.Hash (
			"name", "Scaling",
			"scale", new Vector3(2.5f, 2.5f, 2.5f),
			"includechildren",true,            
			"time", 0.65f,                              
			"easetype", iTween.EaseType.linear,
			"looptype", iTween.LoopType.pingPong
			));

		iTween.ScaleTo (this.ring_Red, iTween.Hash (
			"name", "Scaling",
			"scale", new Vector3(2.5f, 2.5f, 2.5f),
			"includechildren",true,            
			"time", 0.65f,                              
			"easetype", iTween.EaseType.linear,
			"looptype", iTween.LoopType.pingPong
			));
		
	}

	void Update () {
		if( this.target != null ){
			// A speed of 0 freezes the spin, but the marker still follows the target.
			if( this.speed != 0f ){
				this.ring_Bule.transform.rotation = Quaternion.Euler( 0, 0, -this.rot );
				this.ring_Orange.transform.rotation = this.ring_Bule.transform.rotation;
				// For example, at speed 100 a 0.02-second frame adds 2 degrees; wrapping by
				// subtraction turns 359 + 2 into 1.
				this.rot += Time.deltaTime * this.speed ;
				if( this.rot >= 360f ){
					this.rot -= 360f;
				}
			}
			this.pos.x = this.target.gameObject.transform.position.x;
			this.pos.y = this.target.gameObject.transform.position.y;
			// Depth is pinned at 500 whatever the target's z.
			this.pos.z = 500f;
			this.transform.position = this.pos;
		}
	}
	
	public void Catch( GameObject _obj ){
		// Re-shows orange on a new target or after Hit or End hid it; repeated calls on the same
		// target with orange already showing do nothing.
		if( this.target != _obj || !this.ring_Orange.renderer.enabled ){
			this.ring_Bule.renderer.enabled = false;
			this.ring_Orange.renderer.enabled = true;
			this.ring_Red.renderer.enabled = false;
			this.target = _obj;
		}
	}
	
	public void Hit( GameObject _obj , bool _change ){
		// A true flag shows blue and a false flag shows red; orange is always hidden.
		this.ring_Bule.renderer.enabled = _change;
		this.ring_Orange.renderer.enabled = false;
		this.ring_Red.renderer.enabled = !_change;
		this.target = _obj;
		this.transform.parent = null;
	}
	
	public void End(){
		this.ring_Bule.renderer.enabled = false;
		this.ring_Orange.renderer.enabled = false;
		this.ring_Red.renderer.enabled = false;
		this.target = null;
		this.transform.parent = null;
	}
}
