/*
 * Each physics tick, this script reads a touch on Android or iPhone, or the Fire1 button
 * elsewhere, and casts a ray from the main camera against every layer but 8. The object it hits is
 * enlarged and remembered as the selection. On touch devices, touching an object tagged "Field
 * Player" starts a drag: the object follows the finger, and another field player under it is
 * highlighted. Releasing the touch swaps the two players' spots and positionIDs, or returns the
 * dragged player to its start. Setting isMoving pauses all input handling, and ShowParameters
 * copies the selected object's stats into the SpriteText labels.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour {
	Vector3 lastPos = Vector3.zero;
	public Material normal, outlined;
	public SpriteText Total;
	public SpriteText ShotPower;
	public SpriteText Header;
	public SpriteText Agility;
	public SpriteText AgilityBonus;
	public SpriteText Assist;
	public SpriteText AssistBonus;
	public SpriteText Control;
	public SpriteText ControlBonus;
	public SpriteText Defense;
	public SpriteText DefenseBonus;
	public SpriteText Tactics;
	public SpriteText Speed;
	public SpriteText Toughness;
	public SpriteText Stamina;
	public SpriteText GK_Defense;
	public SpriteText GK_Toughness;
	public SpriteText GK_Stamina;
	public SpriteText GK_Saving;

	public UIPanelManager panelManager;

	GameObject player;
	GameObject lastSelected;
	FieldPlayer fieldPlayer;

	FieldPlayer nextPlayer;
	GameObject whoToChange;

	public bool isMoving;

	/// <summary>
	/// Start inverts this to ~(1&lt;&lt;8), so every raycast ignores layer 8 and can hit all other
	/// layers.
	/// </summary>
	int mask = 1<<8;

	bool isDragging = false;

void Start () {
		mask = ~mask;
	}

	/// <summary>
	/// Camera-to-object distance recorded when the drag starts; ray.GetPoint(dToP) keeps the
	/// dragged player at that same depth as the finger moves.
	/// </summary>
	float dToP;

	void FixedUpdate () {

		if (isMoving) {
			return;
		}

		Ray ray;

		// Only the touch branch supports dragging and swapping; the mouse branch below only
		// selects.
		if (Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.IPhonePlayer) {

			if (Input.touchCount>0) {
				ray = Camera.main.ScreenPointToRay (Input.GetTouch(0).position);

			RaycastHit hit;

			if (!isDragging) {

			if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask)) {
					player = hit.collider.gameObject;
						// Kept so a drag that ends over nothing can snap back here, and so a
						// swapped partner can be moved into this spot.
						lastPos = player.transform.position;
						dToP = hit.distance;
						if (lastSelected) {
							// The previous selection returns to scale 2 before the new one grows
							// to scale 4.
							lastSelected.transform.localScale = new Vector3 (2f, 2f, 2f);
						}
						player.transform.localScale = new Vector3 (4f, 4f, 4f);
						ChangeThePlayer (player);
						if (hit.collider.tag == "Field Player") {
					isDragging = true;
					fieldPlayer = player.GetComponent<FieldPlayer> ();

					fieldPlayer.isDragged = true;
					}
				}
			}

			else {
					
				player.transform.position = ray.GetPoint (dToP);

				Vector3 d = ray.direction;

				// A second ray, cast from the dragged player's new position in the same direction,
				// finds whatever lies behind it.
				ray = new Ray (player.transform.position, d);

				if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask) && hit.collider.tag == "Field Player") {
					// Scaling stops only when the candidate changes, so hovering over one player
					// keeps its highlight running.
					if (nextPlayer && nextPlayer.gameObject != hit.collider.gameObject) {
						nextPlayer.StopScaling();
					}
					whoToChange = hit.collider.gameObject;
					nextPlayer = whoToChange.GetComponent<FieldPlayer>();
					nextPlayer.StartScaling();
				}

				else {
					if (nextPlayer) {
					nextPlayer.StopScaling();
					nextPlayer = null;
					whoToChange = null;
					}
				}

			}

				}
			
			else {
			// Finger lifted during a drag. The ids pass through a temporary, so a dragged player
			// with id 3 dropped on one with id 7 ends with 7, and the other gets 3.
			if (isDragging) {
				if (nextPlayer) {
					player.transform.position = whoToChange.transform.position;
					int id = fieldPlayer.positionID;
					fieldPlayer.positionID = nextPlayer.positionID;
					nextPlayer.positionID = id;
					nextPlayer.StopScaling();
					whoToChange.transform.position = lastPos;
					nextPlayer = null;
					whoToChange = null;
				}
				else {
					player.transform.position = lastPos;
				}
				isDragging = false;
			}
		}
			}
		else {	

		if (Input.GetButton ("Fire1")) {
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);

			RaycastHit hit;
			
				if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask)) {
					
					GameObject player = hit.collider.gameObject;

					if (!isDragging) {
						if (lastSelected) {
							lastSelected.transform.localScale = new Vector3 (2f, 2f, 2f);
						}
						player.transform.localScale = new Vector3 (4f, 4f, 4f);
						ChangeThePlayer (player);
						if (hit.collider.tag == "Field Player") {
							isDragging = true;
							FieldPlayer fp = player.GetComponent<FieldPlayer> ();

							fp.isDragged = true;
						}
					}
				}		
			}

		else  {
			// Releasing the mouse clears the drag flag; while it is set, further clicks do not
			// change the selection.
			isDragging = false;
			}
		}

	}
	
  /// <summary>
  /// Places the object on the current mouse ray, the given distance from the camera.
  /// </summary>
  void MoveFieldPlayer(GameObject player, float distance){
		
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		player.transform.position = ray.GetPoint(distance);

  }
	
 void LeaveFieldPlayer(GameObject player, float distance){

}

void ChangeThePlayer(GameObject player){
		lastSelected	=	player;
	}

	
	public void FormationChanged(){
		if (lastSelected) {
			}	
		}

	/// <summary>
	/// lastSelected must be set before this is called. A FieldPlayer brings in panel 0 and a
	/// GoalKeeper panel 1; if the object has both components, both run in that order.
	/// </summary>
	void ShowParameters(){

		FieldPlayer fp = lastSelected.GetComponent<FieldPlayer> ();
		if (fp) {
			panelManager.BringIn (0);

			ShotPower.Text = fp.ShotPower.ToString ();
			Header.Text = fp.Header.ToString ();
			Agility.Text = fp.Agility.ToString ();
			// A zero bonus leaves its label blank instead of showing 0; the other three bonuses
			// below follow the same rule.
			if (fp.AgilityBonus != 0) {
				AgilityBonus.Text = fp.AgilityBonus.ToString ();
			} 
			else {
				AgilityBonus.Text = string.Empty;
			}
			Assist.Text = fp.Assist.ToString ();
			if (fp.AssistBonus != 0) {
				AssistBonus.Text = fp.AssistBonus.ToString ();
			}
			else {
				AssistBonus.Text = string.Empty;
			}
			Control.Text = fp.Control.ToString ();
			if (fp.ControlBonus != 0) {
				ControlBonus.Text = fp.ControlBonus.ToString ();
			}
			else {
				ControlBonus.Text = string.Empty;
			}
			Defense.Text = fp.Defense.ToString ();
			if (fp.DefenseBonus != 0){
				DefenseBonus.Text = fp.DefenseBonus.ToString ();
			}
			else {
				DefenseBonus.Text = string.Empty;
			}
			Tactics.Text = fp.Tactics.ToString ();
			Speed.Text = fp.Speed.ToString ();
			Toughness.Text = fp.Toughness.ToString ();
			Stamina.Text = fp.Stamina.ToString ();
			Total.Text = fp.Total.ToString ();
		}

		GoalKeeper goalKeeper = lastSelected.GetComponent<GoalKeeper>();
		if (goalKeeper) {
			panelManager.BringIn(1);
			GK_Saving.Text = goalKeeper.Saving.ToString();
			GK_Defense.Text = goalKeeper.Defense.ToString();
			GK_Toughness.Text = goalKeeper.Toughness.ToString();
			GK_Stamina.Text = goalKeeper.Stamina.ToString();
		}
	}
}
