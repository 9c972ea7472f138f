/*
 * Moves a skill board upward at speed. Once DrawLine is called, it draws a line from just below
 * the board to a player's on-screen position, and it destroys itself after timer seconds.
 */
using UnityEngine;

public class ShowingParameter : MonoBehaviour
{
	public float timer;
	public float speed;
	public Color lineColor;
	
	public Label uniformNumber;
	public Label playerName;
	public Label paramType;
	public Label param;

	GameObject player;
	LineRenderer line;
	float t;
	
	public void DrawLine(GameObject target,float duration)
	{
		player = target;
		timer = duration;
		line = gameObject.GetComponent<LineRenderer>();
        line.enabled = true;
        line.materials[0].color = lineColor;
        line.SetColors(lineColor,lineColor);
        // Both ends sit 500 units further along z, and the board end is 40 units below the board's
        // centre; Update repeats this each frame as the board and player move.
        line.SetPosition(0, transform.position - Vector3.up * 40 + Vector3.forward * 500);
        line.SetPosition(1, GetPlayerPosition(player) + Vector3.forward * 500);
	}

	void Update()
	{
		transform.Translate(Vector3.up * Time.deltaTime * speed);
		
		t += Time.deltaTime;
		// Destroy takes effect at the end of the frame, so the line update below still runs in
		// this frame.
		if(t >= timer)
		{
			DestroyAll();
		}
		
		if(line)
		{
			line.SetPosition(0, transform.position - Vector3.up * 40 + Vector3.forward * 500);
			line.SetPosition(1, GetPlayerPosition(player) + Vector3.forward * 500);
		}
	}
	
	/// <summary>
	/// Projects a point half a unit above target through the cut-scene camera into screen space,
	/// then back out through the overlay camera, using the screen point's depth as the distance.
	/// </summary>
	Vector3 GetPlayerPosition(GameObject target)
	{
		GameObject overlayCamera = GameObject.Find("GUICamera");
		GameObject cutSceneCamera = GameObject.Find("CutSceneCamera");
		
		var pos = target.gameObject.transform.position + Vector3.up * 0.5f;
		pos = cutSceneCamera.camera.WorldToScreenPoint(pos);
		pos = overlayCamera.camera.ScreenToWorldPoint(pos);
		
		return pos;
	}
	
	public void DestroyAll()
	{
		Destroy(line);
		Destroy(gameObject);
	}
}
