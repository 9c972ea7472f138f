/*
 * Starts simultaneous motions on six objects, four models and two exclamation marks, on Awake.
 * Each object is sent along its own named iTween path and turned by a rotation amount, with no
 * sequencing between objects.
 */
using UnityEngine;

public class GoalCharacter : MonoBehaviour {
	public GameObject gModel;
	public GameObject oModel;
	public GameObject aModel;
	public GameObject lModel;
	public GameObject exclamationA;
	public GameObject exclamationB;
	public GameObject light;

	/// <summary>
	/// Each group of six settings drives one object: the path name is looked up with
	/// iTweenPath.GetPath, speed sets the travel rate instead of a duration, and the rotation is
	/// added to the current one over its own time and easing.
	/// </summary>
	public string pathG;
	public float speedG;
	public iTween.EaseType easeTypeG;
	public Vector3 rotationG;
	public float rotationTimeG;
	public iTween.EaseType rotationEaseTypeG;

	public string pathO;
	public float speedO;
	public iTween.EaseType easeTypeO;
	public Vector3 rotationO;
	public float rotationTimeO;
	public iTween.EaseType rotationEaseTypeO;

	public string pathA;
	public float speedA;
	public iTween.EaseType easeTypeA;
	public Vector3 rotationA;
	public float rotationTimeA;
	public iTween.EaseType rotationEaseTypeA;

	public string pathL;
	public float speedL;
	public iTween.EaseType easeTypeL;
	public Vector3 rotationL;
	public float rotationTimeL;
	public iTween.EaseType rotationEaseTypeL;

	public string pathEX_A;
	public float speedEX_A;
	public iTween.EaseType easeTypeEX_A;
	public Vector3 rotationEX_A;
	public float rotationTimeEX_A;
	public iTween.EaseType rotationEaseTypeEX_A;

	public string pathEX_B;
	public float speedEX_B;
	public iTween.EaseType easeTypeEX_B;
	public Vector3 rotationEX_B;
	public float rotationTimeEX_B;
	public iTween.EaseType rotationEaseTypeEX_B;

	/// <summary>
	/// All twelve tweens start together, so movement and rotation on each object overlap; an
	/// object's move and its rotation end independently, since one uses speed and the other time.
	/// </summary>
	void Awake () {
		// With movetopath set to false, iTween starts on the path itself instead of first adding a
		// curve from the object's current position to the path start.
		iTween.MoveTo(gModel, iTween.Hash("path", iTweenPath.GetPath(pathG), "speed", speedG, "easetype", easeTypeG, "movetopath", false));
		iTween.RotateAdd(gModel, iTween.Hash("amount", rotationG, "time", rotationTimeG, "easetype", rotationEaseTypeG));
		iTween.MoveTo(oModel, iTween.Hash("path", iTweenPath.GetPath(pathO), "speed", speedO, "easetype", easeTypeO, "movetopath", false));
		iTween.RotateAdd(oModel, iTween.Hash("amount", rotationO, "time", rotationTimeO, "easetype", rotationEaseTypeO));
		iTween.MoveTo(aModel, iTween.Hash("path", iTweenPath.GetPath(pathA), "speed", speedA, "easetype", easeTypeA, "movetopath", false));
		iTween.RotateAdd(aModel, iTween.Hash("amount", rotationA, "time", rotationTimeA, "easetype", rotationEaseTypeA));
		iTween.MoveTo(lModel, iTween.Hash("path", iTweenPath.GetPath(pathL), "speed", speedL, "easetype", easeTypeL, "movetopath", false));
		iTween.RotateAdd(lModel, iTween.Hash("amount", rotationL, "time", rotationTimeL, "easetype", rotationEaseTypeL));
		iTween.MoveTo(exclamationA, iTween.Hash("path", iTweenPath.GetPath(pathEX_A), "speed", speedEX_A, "easetype", easeTypeEX_A, "movetopath", false));
		iTween.RotateAdd(exclamationA, iTween.Hash("amount", rotationEX_A, "time", rotationTimeEX_A, "easetype", rotationEaseTypeEX_A));
		iTween.MoveTo(exclamationB, iTween.Hash("path", iTweenPath.GetPath(pathEX_B), "speed", speedEX_B, "easetype", easeTypeEX_B, "movetopath", false));
		iTween.RotateAdd(exclamationB, iTween.Hash("amount", rotationEX_B, "time", rotationTimeEX_B, "easetype", rotationEaseTypeEX_B));
	}
}
