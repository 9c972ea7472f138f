using UnityEngine;

public class CameraTarget_ForBoundBall : MonoBehaviour 
{	
	public	GameObject	ball;
	
	private	float	Y = 1.5f;
	
	/// <summary>
	/// Initializes the <see cref="CameraTarget_ForBoundBall"/> component.
	/// </summary>
	void Start () 
	{
	}
	
	/// <summary>
	/// Updates the <see cref="CameraTarget_ForBoundBall"/> component.
	/// </summary>
	void Update () 
	{
		Y = ball.transform.position.y > 1 ? ball.transform.position.y : 1;
		
		this.transform.position = new Vector3(ball.transform.position.x, Y, ball.transform.position.z);
	}
}
