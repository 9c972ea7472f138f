/*
 * Turns the camera toward the ball, the shooter or a target; isFixed moves this work from Update
 * to FixedUpdate, so only one of them acts. When several flags are set, the last LookAt wins.
 */
using UnityEngine;

public class CutSceneCamera : MonoBehaviour {
	public CutScene cutScene;

	public bool lookAtBall;
	public bool lookAtShooter;
	public bool lookAtTarget;
	
	public GameObject ball;
	
	private Transform shooter;
	public Transform target;

	public bool isFixed;
	
	
	void Awake() {
		// The shooter's transform is captured once here, so a later change to cutScene.shooter is
		// not followed.
		if (cutScene.shooter != null) {
			shooter = cutScene.shooter.transform;
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		if (isFixed == true) {
			return;
		}
		
		if (lookAtBall == true) {
			gameObject.transform.LookAt(ball.transform);
		}
		if (lookAtShooter == true) {
			gameObject.transform.LookAt (shooter);
		}
		if (lookAtTarget == true && target != null) {
			gameObject.transform.LookAt (target);
		}
	}
	
	
	void FixedUpdate () {
		if (isFixed == false) {
			return;
		}
		
		if (lookAtBall == true) {
			gameObject.transform.LookAt(ball.transform);
		}
		if (lookAtShooter == true) {
			gameObject.transform.LookAt (shooter);
		}
		if (lookAtTarget == true && target != null) {
			gameObject.transform.LookAt (target);
		}
	}
}
