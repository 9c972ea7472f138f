/*
 * Lets the user drag players on a team formation screen and asks for confirmation before swapping
 * two of them. Each physics step FixedUpdate reads the first touch or the Fire1 button and casts
 * rays from the GUI camera. While input is held, DragObjectByRay picks up a field player,
 * goalkeeper or reserve position label, moves it with the pointer and checks the object under it
 * as a swap target. On release, ChangeObjectsConfirm opens a MemberChangeWindow. Its callback runs
 * ChangeObjects to commit the swap, including star, captain, super-sub and keeper bonus updates,
 * or CancelChange to put everything back. The drag fields are shared across frames and cleared
 * only at the end of those paths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake, OnEnable and the drag code use the inspector fields (teamManager, the three scroll lists,
/// labelTouchArea, mask, targetRing and both window prefabs) without null checks, so all of them
/// must be assigned.
/// </summary>
public class PlayerDragAndDrop : MonoBehaviour {

	public TeamManager teamManager;
	
	/// <summary>
	/// Set in OnEnable and compared with teamManager.nowShowing, so drags only start while the
	/// user's own team is on screen.
	/// </summary>
	Team userTeam;
	
	public UIScrollList list;
	public UIScrollList reserveList;
	
	public UIScrollList formationlist;
	
	Camera guiCamera;
	
	GameObject player;
	
	/// <summary>
	/// Where the dragged object is sent back when the drag ends without a swap; the swap methods
	/// also receive it as the dragged player's original place.
	/// </summary>
	Vector3 lastPos = Vector3.zero;

	/// <summary>
	/// The object highlighted last, so its scale can be reset to 48 when another non-label object
	/// is picked.
	/// </summary>
	GameObject lastSelected;
	
	/// <summary>
	/// Components of the object being dragged; at most one of thisPlayer and thisKeeper is set,
	/// chosen by the hit collider's tag.
	/// </summary>
	FieldPlayer thisPlayer;
	/// <summary>
	/// Components of the object the dragged one is hovering over; a candidate is marked with
	/// StartScaling and unmarked with StopScaling.
	/// </summary>
	FieldPlayer nextPlayer;		
	GoalKeeper thisKeeper;
	GoalKeeper nextKeeper;	
	/// <summary>
	/// Non-null only while a reserve position label is dragged; many branches in ChangeObjects use
	/// it to pick the reserve-promotion path.
	/// </summary>
	PlayerPositionLabel thisLabel;	
	
	/// <summary>
	/// The object under the dragged one that passed the swap checks; null when there is no valid
	/// target, so releasing puts the dragged object back.
	/// </summary>
	GameObject whoToChange;
	/// <summary>
	/// Static flags shared by every instance; while either is true FixedUpdate ignores input, and
	/// ShowTheWindow sets windowOn.
	/// </summary>
	public static bool isMoving = false;
	public static bool windowOn = false;

	public LayerMask mask;
	 
	/// <summary>
	/// Static so other code can tell whether a drag is in progress; ShowTheWindow checks it before
	/// opening the info window.
	/// </summary>
	public static bool isDragging = false;
	 
	/// <summary>
	/// Depth along the pick ray at which the dragged object is held: the hit distance minus 100, so
	/// a hit at 350 keeps the object at 250, nearer the camera. It is also the start point of the
	/// target ray.
	/// </summary>
	float dToP;
	
	bool isDragKeeper;

	/// <summary>
	/// Passed to teamManager.ChangeDragIcon; for a label whose player is not loaded yet it is
	/// PlayerPositionLabel.INDEX_START_BENCH.
	/// </summary>
	int dragPositonID;
	
	public GameObject labelTouchArea;//position labelを触る際の判定を行うオブジェクト

	/// <summary>
	/// Renderer of labelTouchArea; its bounds decide whether a touch on a label collider starts a
	/// drag.
	/// </summary>
	Renderer mRenderer;

	void Awake () {
		// Static fields outlive this object, so a new instance resets them here to start with
		// input enabled and no drag in progress.
		windowOn = false;
		isMoving = false;
		isDragging = false;	
		mRenderer = (Renderer)labelTouchArea.GetComponent("Renderer");
	}
	void OnEnable() {
		// Needs active scene objects with these exact names when the component is enabled;
		// GameObject.Find returns null otherwise, and the GetComponent call then throws.
		userTeam = GameObject.Find("Player Team").GetComponent<Team>();
		guiCamera = GameObject.Find("GUI Camera").GetComponent<Camera>();
	}
	void FixedUpdate () {
		// Each guard stops input handling: an open modal dialog, a move in progress, or an open
		// player info window.
		if (DialogManager.Instance.IsModal) { //modal起動中は処理しない
			return;
		}
		if ( isMoving ) {
			return;
		}
		if (true == windowOn)
		{
			return;
		}

		// Mobile platforms use only the first touch. Other platforms use the Fire1 button and the
		// mouse position. In both cases a step with no input counts as a release.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) { //スマホ系なら
			if (Input.touchCount > 0) {
				Ray ray = guiCamera.ScreenPointToRay(Input.GetTouch(0).position);
				DragObjectByRay(ray);
			}
			else {
				ChangeObjectsConfirm();
			}
		} 
		else {
			if (Input.GetButton("Fire1")) {
				Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
				DragObjectByRay(ray);
			} 
			else {
				ChangeObjectsConfirm();
			}
		}
	}
	
	/// <summary>
	/// Has two phases keyed on isDragging. The first call picks the object under the ray and starts
	/// the drag. Later calls move the object and search for a swap target.
	/// </summary>
	void DragObjectByRay (Ray ray) {
		RaycastHit hit;
		if ( !isDragging ) {		
			if(teamManager.nowShowing != userTeam ) { // 敵チームが表示されている状態ではドラッグ操作しない
				return;
			}
			
			// Only layers in mask are hit, and a hit on the Stadium tag does not start a drag.
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask)) {
				if (hit.collider.tag == "Stadium") {
					return;
				}
				player = hit.collider.gameObject;
				lastPos = player.transform.position;
				dToP = hit.distance - 100;
				
				if (hit.collider.tag == "Position Label") {
					//show the highlighted
					#region タッチ判定処理
					//タッチ位置をScreenPointからWorldPointへ変換しています。
					Vector3 v3 = Input.mousePosition;
					// Converts the pointer to a world point at the depth of labelTouchArea. A
					// label hit outside that renderer's bounds is ignored, so isDragging stays
					// false.
					v3.z = labelTouchArea.transform.position.z - 0.0f;
					Vector3 v3Tmp = guiCamera.ScreenToWorldPoint(v3);
					//ヒット判定の閾値を変更しています。
					bool ret = mRenderer.bounds.Contains(v3Tmp);
					if( !ret ) {
						return;
					}
					#endregion タッチ判定処理
					
					
					thisLabel = player.GetComponent<PlayerPositionLabel>();
					lastSelected = player;
					if (thisLabel.thisPlayer != null) {
						lastPos = thisLabel.thisPlayer.gameObject.transform.position;
					}
					else {
						// A label whose reserve player has not been loaded has no object to return
						// to, so this fixed point is stored instead.
						lastPos = new Vector3(0.0f, 0.0f, 510.0f);
					}
					isDragging = true;
					// For example, a label holding a loaded player at positionID 7 gives 7; a
					// label with no loaded player gives INDEX_START_BENCH.
					dragPositonID = (thisLabel.thisPlayer != null) ? thisLabel.thisPlayer.positionID : PlayerPositionLabel.INDEX_START_BENCH;
					isDragKeeper = thisLabel.isHeKeeper;
				} 
				else {
					//show the highlighted
					if (lastSelected && lastSelected.tag != "Position Label") {
						// Labels are skipped because they are never scaled; field objects go back
						// to the normal scale of 48, and the new pick grows to 64.
						lastSelected.transform.localScale = new Vector3(48, 48, 48);
					}
					lastSelected = player;
					player.transform.localScale = new Vector3(64, 64, 64);
					// Both are cleared before the tag checks, so an object with neither tag starts
					// a drag with both null and dragPositonID left from an earlier drag.
					thisPlayer = null;
					thisKeeper = null;
					if (hit.collider.tag == "Field Player") {
						thisPlayer = player.GetComponent<FieldPlayer>();
						thisPlayer.isDragged = true;
						dragPositonID = thisPlayer.positionID;
						isDragKeeper = false;
					}
					if (hit.collider.tag == "Goal Keeper") {
						thisKeeper = player.GetComponent<GoalKeeper>();
						dragPositonID = thisKeeper.positionID;
						isDragKeeper = true;
					}
					isDragging = true;
				}
				// Reached for every accepted pick, label or not, so the target ring is attached to
				// the dragged object before any target is found.
				targetRing.Catch(player);
			}
			
			// The drag icon is shown once, when the drag starts, and hidden by whichever path ends
			// the drag.
			if(isDragging == true) {
				teamManager.ChangeDragIcon(true, isDragKeeper, dragPositonID, false);
			}
		
		}
		// すでにドラッグ状態になっている場合
		else {
			if (teamManager.nowShowing == userTeam ) {
				// Scrolling is turned off while dragging so the pointer does not also scroll the
				// lists; every path that ends a drag turns it back on.
				list.touchScroll = false;
				reserveList.touchScroll = false;
				formationlist.touchScroll = false;
				if (thisLabel) {
					//アイコンタイプだった時は、ドラッグ時にz = 400の位置に移動させるようちょっと浮かしてマウス位置に表示
					Vector3 p = ray.GetPoint(10);
					// Labels float at z = 400 just in front of the camera. Other objects stay at
					// dToP and are lowered by 40 along world up.
					p.z = 400;
					player.transform.position = p;
				}
				else {
					player.transform.position = ray.GetPoint(dToP) - Vector3.up * 40;
				}
			}
			Vector3 dir = Vector3.forward;
			Vector3 o = ray.GetPoint(dToP);
			
			// Set up the ray
			ray = new Ray(o, dir);
			
			// If it hits something..
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask)) {
				// The second ray starts at the drag depth and points along +z to find what lies
				// beneath the dragged object; Stadium hits are ignored.
				if (hit.collider.tag == "Stadium") {
					return;
				}
				// Returns while the same object stays under the pointer, so scaling and ring
				// feedback change only when the target changes.
				if (whoToChange != null && whoToChange == hit.collider.gameObject) {
					return;
				}
				else {
					whoToChange = hit.collider.gameObject;
				}
				
				// judge: different player and the same type
				// 入れ替え可能かどうかの判定
				if (nextPlayer != null) {
					// The previous candidate stops pulsing before the new one is judged, so at
					// most one candidate scales at a time.
					nextPlayer.StopScaling();
				}
				if (nextKeeper != null) {
					nextKeeper.StopScaling();
				}
				if (whoToChange.tag == "Field Player") {
					nextPlayer = whoToChange.GetComponent<FieldPlayer>();
					
					// ゴールキーパーの処理
					if (player.tag == "Goal Keeper" && (dragPositonID < PlayerPositionLabel.INDEX_START_BENCH || nextPlayer.positionID < PlayerPositionLabel.INDEX_START_BENCH)) { // check
						targetRing.Hit(whoToChange, false);
						whoToChange = null;
						nextPlayer = null;
						return;
					}
					if (thisLabel != null) {
						// The reserve is loaded only to learn its tag and object, then destroyed.
						// Unity's == null reports the reference as null once the Destroy takes
						// effect, so later checks and ChangeObjectsConfirm load it again.
						if (thisLabel.thisPlayer == null) {
							GameObject newPlayer = teamManager.LoadReserve(thisLabel.listItem.reserveListIndex);
							if (thisLabel.isHeKeeper) {
								thisLabel.thisPlayer = newPlayer.GetComponent<GoalKeeper>();
							}
							else {
								thisLabel.thisPlayer = newPlayer.GetComponent<FieldPlayer>();
							}
							GameObject.Destroy(newPlayer);
						} 
						// Dropping a label on the very player it represents is rejected.
						if (thisLabel.thisPlayer.gameObject == whoToChange) { // 入れ替え先がLabelの場合
							targetRing.Hit(whoToChange, false);
							whoToChange = null;
							nextPlayer = null;
							return;
						}
						// Repeats the keeper rule using the label's player's tag, because player
						// here is the label object, whose tag is Position Label.
						if (thisLabel.thisPlayer.gameObject.tag == "Goal Keeper" && (dragPositonID < PlayerPositionLabel.INDEX_START_BENCH || nextPlayer.positionID < PlayerPositionLabel.INDEX_START_BENCH)) { // check
							targetRing.Hit(whoToChange, false);
							whoToChange = null;
							nextPlayer = null;
							return;
						}
					}
					nextPlayer.StartScaling();
				}
				else if (whoToChange.tag == "Goal Keeper") {
					nextKeeper = whoToChange.GetComponent<GoalKeeper>();
					
					// The mirror rule for a field player over a keeper: rejected unless both
					// positionIDs are at least INDEX_START_BENCH.
					if (player.tag == "Field Player" && (nextKeeper.positionID < PlayerPositionLabel.INDEX_START_BENCH || dragPositonID < PlayerPositionLabel.INDEX_START_BENCH)) { // check
						targetRing.Hit(whoToChange, false);
						whoToChange = null;
						nextKeeper = null;
						return;
					}
					if (thisLabel) {
						if (thisLabel.thisPlayer == null) {
							GameObject newPlayer = teamManager.LoadReserve(thisLabel.listItem.reserveListIndex);
							if (thisLabel.isHeKeeper) {
								thisLabel.thisPlayer = newPlayer.GetComponent<GoalKeeper>();
							}
							else {
								thisLabel.thisPlayer = newPlayer.GetComponent<FieldPlayer>();
							}
							GameObject.Destroy(newPlayer);
						} 
						if (thisLabel.thisPlayer.gameObject == whoToChange) { // Label
							targetRing.Hit(whoToChange, false);
							whoToChange = null;
							nextKeeper = null;
							return;
						}
						if (thisLabel.thisPlayer.gameObject.tag == "Field Player" && (nextKeeper.positionID < PlayerPositionLabel.INDEX_START_BENCH || dragPositonID < PlayerPositionLabel.INDEX_START_BENCH)) { // check
							targetRing.Hit(whoToChange, false);
							whoToChange = null;
							nextKeeper = null;
							return;
						}
					}
					nextKeeper.StartScaling();
				}
				else {// fieldPlayerやkeeper以外
					// Any other tag is not a swap target, so releasing now ends the drag without a
					// confirmation window.
					whoToChange = null;
				}
				if (whoToChange != null) {
					// A valid target turns the ring on the dragged object into its accepted state.
					targetRing.Hit(player, true); // 入れ替え可能
				}
				return;
			}
			else { // Ray範囲内にhitしなかった場合
				// Nothing under the dragged object: the ring returns to its catch state, and both
				// candidates stop scaling and are forgotten.
				if ( player != null ) {
					targetRing.Catch(player);
				}
				whoToChange = null;
				if (nextPlayer) {
					nextPlayer.StopScaling();
					nextPlayer = null;						
				}
				if (nextKeeper) {
					nextKeeper.StopScaling();
					nextKeeper = null;
				}
				return;
			}
		}
	}
	
	void ChangeObjectsConfirm () {
		// Runs every step without input, so it returns while the confirmation window is open and
		// handles each release only once.
		if ( memberChangeWindowObject != null ) { // 交換確認ウィンドウが表示されている場合処理を抜ける
			return;
		}
			
		if (isDragging ) { // ドラッグ処理が終了した場合
			// With a valid target it opens the confirmation window and returns early. All drag
			// fields stay set for ChangeObjects or CancelChange to use. Without a target it
			// restores the object and resets everything below.
			if (whoToChange) {
				Debug.Log("ChangeObjectsConfirm");
				GameObject newPlayer = null;				
				if (thisLabel) { // ReserveListからの入れ替え
					// Unlike the hover check, the reserve loaded here is kept; it becomes the
					// player that enters the formation.
					if (thisLabel.thisPlayer == null) {
						Debug.Log("thisLabel.listItem.reserveListIndex : " + thisLabel.listItem.reserveListIndex);
						if (thisLabel.isHeKeeper) {
							thisLabel.thisPlayer = teamManager.LoadReserve(thisLabel.listItem.reserveListIndex).GetComponent<GoalKeeper>();
						} else {
							thisLabel.thisPlayer = teamManager.LoadReserve(thisLabel.listItem.reserveListIndex).GetComponent<FieldPlayer>();
						}
					}
					newPlayer = thisLabel.thisPlayer.gameObject;
					Debug.Log("<color=yellow># newPlayer = " + newPlayer.name + "########</color>");
					if (nextPlayer) {					
						ChangeMember(newPlayer.gameObject, nextPlayer.gameObject);
					}
					else {
						ChangeMember(newPlayer.gameObject, nextKeeper.gameObject);
					}
					return;
				}
				else if (thisPlayer) { // フォーメーション内の選手の入れ替え
					if (nextPlayer) {
						ChangeMember(thisPlayer.gameObject, nextPlayer.gameObject);
						return;
					}
					else if (nextKeeper) {
						ChangeMember(thisPlayer.gameObject, nextKeeper.gameObject);
						return;
					}
				}
				else if (thisKeeper) { // フォーメーション内のゴールキーパーの入れ替え
					if (nextPlayer) {
						ChangeMember(thisKeeper.gameObject, nextPlayer.gameObject);
						return;
					}
					else if (nextKeeper) {
						ChangeMember(thisKeeper.gameObject, nextKeeper.gameObject);
						return;
					}
					
				}
			} // メンバー交換確認ウィンドウ
			else if (player != null) {
				// A field object goes back to scale 48 at lastPos; a label snaps back to its
				// parent position offset by (-132, 0, -5).
				if (thisLabel == null) {
					player.transform.localScale = new Vector3(48, 48, 48);
					player.transform.position = lastPos;
				}
				else {
					thisLabel.gameObject.transform.position = thisLabel.gameObject.transform.parent.position + new Vector3(-132, 0, -5);
				}
			}
			

			// The same reset appears in ChangeObjects and CancelChange; targetRing.End is called
			// last, after every reference is cleared.
			teamManager.ChangeDragIcon(false, isDragKeeper, dragPositonID, false);
			list.touchScroll = true;
			reserveList.touchScroll = true;
			formationlist.touchScroll = true;
			player = null;
			thisKeeper = null;
			thisPlayer = null;
			thisLabel = null;
			nextKeeper = null;
			nextPlayer = null;
			whoToChange = null;
			isDragging = false;
			targetRing.End();
			
		}
	}
	
	/// <summary>
	/// Called only through CallbackCloseMemberChangeWindow with a non-zero result, and relies on
	/// the drag fields ChangeObjectsConfirm left set. It branches on the dragged kind (label, field
	/// player, keeper), then on the target kind. Afterwards it advances the tutorial, updates the
	/// reserve list and the drag icon, and resets the drag state.
	/// </summary>
	void ChangeObjects () { // 交換確認ウィンドウから「入れ替える」が押された際の処理
				
		
		// playerA -> ユーザのドラッグオブジェクト
		// playerB -> 入れ替え先オブジェクト
		
		
		if (isDragging) {
			if (whoToChange) {
				Debug.Log("ChangeObjects");
               	GameObject newPlayer=null;
						
				// startingListIndex values of the dragged and target players. They choose which
				// starting list rows to update and drive the tutorial check. They stay 0 on any
				// path that does not assign them.
				int playerAIndex = 0;
				int playerBIndex = 0;							
				if (thisLabel) { // PositionLabelをドラッグしている場合
					Debug.Log("<color=yellow>label</color>");
					if (nextPlayer) { // field player
					
						Debug.Log("player:" + isDragKeeper);
						playerBIndex = nextPlayer.startingListIndex;
						 
						newPlayer = thisLabel.thisPlayer.gameObject;
						Debug.Log("<color=yellow>F# newPlayer = " + newPlayer.gameObject.name + "#### thisPlayersIndex=" + playerAIndex + "####</color>");
						// Assigned after the log line above, so that log always prints 0.
						playerAIndex = thisLabel.thisPlayer.startingListIndex;

						
						{
							
							// スーパーサブメンバーから外す
							Player subPlayer = whoToChange.GetComponent<Player>();
							// subPlayer is the target leaving for the reserves. If it is a super
							// sub and the incoming player's positionID is 9 or less, or 15 or
							// more, the status is removed, but not during half time. For example,
							// 12 keeps it, while 3 or 16 removes it.
							if ( subPlayer.hisTeam.isSuperSubList(subPlayer) ) {
								Player thisKeeperTmp = newPlayer.GetComponent<Player>() ;
								if ( thisKeeperTmp != null ) {
									if ( thisKeeperTmp.positionID <= 9 || thisKeeperTmp.positionID >= 15 ) {
										if( ! teamManager.isHalf ) {
											userTeam.removeSuperSubList(subPlayer);
											teamManager.DeleteCoachSystemEffect(subPlayer.gameObject);
										}
									}
								}
							}
							else {
								FieldPlayer thisKeeperTmp = newPlayer.GetComponent<FieldPlayer>() as FieldPlayer;
								if (thisKeeperTmp != null && thisKeeperTmp.hisTeam.isSuperSubList(thisKeeperTmp)) {
									if (subPlayer.positionID <= 9 || subPlayer.positionID >= 15) {
										if( ! teamManager.isHalf ) {
											userTeam.removeSuperSubList(thisKeeperTmp);
											teamManager.DeleteCoachSystemEffect(thisKeeperTmp.gameObject);
										}
									}								
								}
							}
																		
							// スターから外す
							if (subPlayer.GetComponent<Player>().NumberInTheClub == subPlayer.hisTeam.starPlayerID) {
								// The target is the star here. The star is cleared, outside half
								// time, only if the incoming field player's positionID is above 9
								// or below 0. A keeper or plain Player component on newPlayer
								// skips the check.
								FieldPlayer newFieldPlayer = newPlayer.GetComponent<FieldPlayer>();
								if (newFieldPlayer != null) {
									if (newFieldPlayer.positionID > 9 || newFieldPlayer.positionID < 0) {
										if( ! teamManager.isHalf ) {
											userTeam.starPlayerID = null;
											teamManager.DeleteCoachSystemEffect(subPlayer.gameObject);
										}
									}
								}
							} else { 
								// The incoming player is the star, so the target's positionID
								// decides whether the star is cleared.
								if (newPlayer.GetComponent<Player>().NumberInTheClub == subPlayer.hisTeam.starPlayerID) {
									FieldPlayer subFieldPlayer = newPlayer.GetComponent<FieldPlayer>();
									if (subFieldPlayer != null) {
										if (subPlayer.positionID > 9 || subPlayer.positionID < 0) {
											if( ! teamManager.isHalf ) {
												userTeam.starPlayerID = null;
												teamManager.DeleteCoachSystemEffect(subFieldPlayer.gameObject);
											}
										}
									}
								}
							}

							// キャプテンから外す
							Debug.Log("<color=yellow>subF#  " + subPlayer.name + " /" + subPlayer.positionID + " /" + userTeam.captainPlayerID +  " ####</color>");
							FieldPlayer fieldPlayer = newPlayer.GetComponent<FieldPlayer>();
							if (fieldPlayer != null) {
								Debug.Log("<color=yellow>subF#  " + fieldPlayer.name + " /" + fieldPlayer.positionID + " ####</color>");
								if (subPlayer.NumberInTheClub == userTeam.captainPlayerID) {
									if (fieldPlayer.positionID > 9 || fieldPlayer.positionID < 0) {
										userTeam.captainPlayerID = null;
										teamManager.DeleteCoachSystemEffect(subPlayer.gameObject);
									}
								}
								else if (fieldPlayer.NumberInTheClub == userTeam.captainPlayerID) {
									if (subPlayer.positionID > 9 || subPlayer.positionID < 0) {
										userTeam.captainPlayerID = null;
										teamManager.DeleteCoachSystemEffect(fieldPlayer.gameObject);
									}
								}
							}
						}

						// field Player              
			            int newSelPlayerIndex = GetReserveScrollListIndex(thisLabel);                // scroll list の何番目に新しいプレイヤがいるか
						// GetReserveScrollListIndex runs before the rows change. The target's
						// starting row then shows the incoming player, and the label's reserve row
						// shows the player being benched.
						list.GetItem(playerBIndex).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(newPlayer);	
						thisLabel.listItem.UpdatePlayer(whoToChange);
						if (isDragKeeper) {
							// isDragKeeper came from the label's isHeKeeper when the drag started,
							// so it picks the keeper or field-player placement method.
							GoalKeeper k = newPlayer.GetComponent(typeof(GoalKeeper)) as GoalKeeper;
							thisLabel.ChangeKeeper(k, nextPlayer.gameObject.transform.position, userTeam);
									    
						}
						else {
							FieldPlayer p = newPlayer.GetComponent(typeof(FieldPlayer)) as FieldPlayer;
							thisLabel.ChangeTheFieldPlayer(p, nextPlayer.gameObject.transform.position, userTeam);
							
						}
						nextPlayer.StopScaling();
						// Removes the reserve row only when GetReserveScrollListIndex returned 0
						// or more, that is, when the benched player does not match the active
						// filter.
						RemoveReserveListItem(newSelPlayerIndex); // 選出メンバー scroll listから外す
					}
					else if (nextKeeper) { // keeper
						Debug.Log("keeper:" + isDragKeeper);
						playerBIndex = nextKeeper.startingListIndex;
						 
						newPlayer = thisLabel.thisPlayer.gameObject;
						Debug.Log("<color=yellow>K# newPlayer = " + newPlayer.gameObject.name + "#### thisPlayersIndex=" + playerAIndex + "####</color>");
						playerAIndex = thisLabel.thisPlayer.startingListIndex;

						{							
							
							// スーパーサブメンバーから外す
							Player subPlayer = whoToChange.GetComponent<Player>();
							// The keeper target branch follows the field branch but reads
							// GoalKeeper components, and also clears the keeper's gkCoachSysBonus
							// when the star is removed.
							Debug.Log("<color=yellow>subK#  " + subPlayer.name + " #### long_id:" + subPlayer.NumberInTheClub + " star:" + subPlayer.hisTeam.starPlayerID + "</color>");
							if ( subPlayer.hisTeam.isSuperSubList(subPlayer) ) {
								Player thisKeeperTmp = newPlayer.GetComponent<Player>() ;
								if ( thisKeeperTmp != null ) {
									if ( thisKeeperTmp.positionID <= 9 || thisKeeperTmp.positionID >= 15 ) {
										if( ! teamManager.isHalf ) {
											subPlayer.hisTeam.removeSuperSubList(subPlayer);
											teamManager.DeleteCoachSystemEffect(thisKeeperTmp.gameObject);
										}
									}
								}
							}
							else {
								GoalKeeper thisKeeperTmp = newPlayer.GetComponent<GoalKeeper>() as GoalKeeper;
								if (thisKeeperTmp != null && thisKeeperTmp.hisTeam.isSuperSubList(thisKeeperTmp)) {
									if (subPlayer.positionID <= 9 || subPlayer.positionID >= 15) {
										if( ! teamManager.isHalf ) {
											userTeam.removeSuperSubList(thisKeeperTmp);
											teamManager.DeleteCoachSystemEffect(thisKeeperTmp.gameObject);
										}
									}								
								}
							}
														
							// スターから外す
							if (subPlayer.GetComponent<Player>().NumberInTheClub == subPlayer.hisTeam.starPlayerID) {
								Debug.Log("<color=yellow>1 starPlayer K#  " + subPlayer.name + " ####</color>");
								GoalKeeper thisKeeperTmp = newPlayer.GetComponent<GoalKeeper>();
								if (thisKeeperTmp != null) {
									if (thisKeeperTmp.positionID > 9 || thisKeeperTmp.positionID < 0) {
										if( ! teamManager.isHalf ) {
											subPlayer.hisTeam.starPlayerID = null;
											teamManager.DeleteCoachSystemEffect(subPlayer.gameObject);
									
											GoalKeeper subKeeper = subPlayer.GetComponent<GoalKeeper>();
											if( subKeeper != null ) {
												subKeeper.gkCoachSysBonus = 0;
											}
										}
									}
								}
							} else { 
								if (newPlayer.GetComponent<Player>().NumberInTheClub == subPlayer.hisTeam.starPlayerID) {
									GoalKeeper subKeeper = newPlayer.GetComponent<GoalKeeper>();
									if (subKeeper != null) {
										if (subPlayer.positionID > 9 || subPlayer.positionID < 0) {
											if( ! teamManager.isHalf ) {
												userTeam.starPlayerID = null;
												teamManager.DeleteCoachSystemEffect(subKeeper.gameObject);
											}
									
										}
									}
								}	
							}
							
														
							// キャプテンから外す
							if (subPlayer.GetComponent<Player>().NumberInTheClub == subPlayer.hisTeam.captainPlayerID) {
								// Captain removal for the keeper target; unlike star and super-sub
								// changes it does not depend on teamManager.isHalf.
								Debug.Log("<color=yellow>1 captain K#  " + subPlayer.name + " ####</color>");
								GoalKeeper newFieldPlayer = newPlayer.GetComponent<GoalKeeper>();
								if (newFieldPlayer != null) {
									if (newFieldPlayer.positionID > 9 || newFieldPlayer.positionID < 0) {
										userTeam.captainPlayerID = null;
										teamManager.DeleteCoachSystemEffect(subPlayer.gameObject);
									}
								}
							} else { 
								if (newPlayer.GetComponent<Player>().NumberInTheClub == subPlayer.hisTeam.captainPlayerID) {
									GoalKeeper subFieldPlayer = subPlayer.GetComponent<GoalKeeper>();
									if (subFieldPlayer != null) {
										if (subPlayer.positionID > 9 || subPlayer.positionID < 0) {
											userTeam.captainPlayerID = null;
											teamManager.DeleteCoachSystemEffect(newPlayer);
										}
									}
								}
							}							

							// When a keeper label replaces a keeper, the nationality bonus is
							// checked for the incoming keeper at the target's position. Each
							// keeper's coach bonus is computed from the other's positionID, since
							// each takes the other's slot.
							if (isDragKeeper) {
								GoalKeeper kp = subPlayer.GetComponent<GoalKeeper>();
								GoalKeeper kp2 = newPlayer.GetComponent<GoalKeeper>();
								Team.MaxNationality maxNationality = kp2.hisTeam.GetMaxNationalityNum(nextKeeper.positionID, kp2);
								FieldPlayer.checkNationalityBonus(maxNationality.num, maxNationality.nationarityID);
								Debug.Log("<color=yellow># _maxNationality.num= " + maxNationality.num + "####</color>");
								kp.gkCoachSysBonus = userTeam.setGkCoachBonus(kp, kp2.positionID);
								kp2.gkCoachSysBonus = userTeam.setGkCoachBonus(kp2, kp.positionID);
							}
						}

			            int newSelPlayerIndex = GetReserveScrollListIndex(thisLabel);                // scroll list の何番目に新しいプレイヤがいるか
						// Same list update as in the field branch, done after the status changes
						// so the rows show the final assignment.
						list.GetItem(playerBIndex).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(newPlayer);	
						thisLabel.listItem.UpdatePlayer(whoToChange);
						if (isDragKeeper) {
							GoalKeeper k = newPlayer.GetComponent(typeof(GoalKeeper)) as GoalKeeper;
							thisLabel.ChangeKeeper(k, nextKeeper.gameObject.transform.position, userTeam);
						}
						else {                  
							FieldPlayer p = newPlayer.GetComponent(typeof(FieldPlayer)) as FieldPlayer;
							thisLabel.ChangeTheFieldPlayer(p, nextKeeper.gameObject.transform.position, userTeam);
						}
						nextKeeper.StopScaling();
						RemoveReserveListItem(newSelPlayerIndex); // 選出メンバー scroll listから外す
					}
					// ラベルを元の位置に戻す
					thisLabel.gameObject.transform.position = thisLabel.gameObject.transform.parent.position + new Vector3(-132, 0, -5);
				}
				else if (thisPlayer) { // フォーメーション内の選手の入れ替え
					Debug.Log("<color=yellow>thisPlayer</color>");
					if (nextPlayer) { // フォーメーション内の選手の入れ替え

						playerAIndex = thisPlayer.startingListIndex;	// フォーメーション内の選出リスト番号
						playerBIndex = nextPlayer.startingListIndex;	// 入れ替え先フォーメーション内の選出リスト番号
						{
							// For two formation field players, each one's super-sub, star and
							// captain checks use the other's positionID, because each moves into
							// the other's slot; DropIntoThePosition runs only after these checks.
							if (userTeam.isSuperSubList(thisPlayer)) {
								if (nextPlayer.positionID <= 9 || nextPlayer.positionID >= 15) {
									if (!teamManager.isHalf) {
										userTeam.removeSuperSubList(thisPlayer);
										teamManager.DeleteCoachSystemEffect(thisPlayer.gameObject);
									}
								}
							}
							else if (userTeam.isSuperSubList(nextPlayer)) {
								if (thisPlayer.positionID <= 9 || thisPlayer.positionID >= 15) {
									if (!teamManager.isHalf) {
										userTeam.removeSuperSubList(nextPlayer);
										teamManager.DeleteCoachSystemEffect(nextPlayer.gameObject);
									}
								}
							}
							// For example, if the star has positionID 4 and is swapped with a
							// player at 11, the star is cleared outside half time; a swap with a
							// player at 7 keeps it.
							if (thisPlayer.NumberInTheClub == userTeam.starPlayerID) {
								if (nextPlayer.positionID > 9 || nextPlayer.positionID < 0) {
									if (!teamManager.isHalf) {
										userTeam.starPlayerID = null;
										teamManager.DeleteCoachSystemEffect(thisPlayer.gameObject);
									}
								}
								
							} else if (nextPlayer.NumberInTheClub == userTeam.starPlayerID) {
								if (thisPlayer.positionID > 9 || thisPlayer.positionID < 0) {
									if (!teamManager.isHalf) {
										userTeam.starPlayerID = null;
										teamManager.DeleteCoachSystemEffect(nextPlayer.gameObject);
									}
								}
							}
							
							if (thisPlayer.NumberInTheClub == userTeam.captainPlayerID) {
								if (nextPlayer.positionID > 9 || nextPlayer.positionID < 0) {
									userTeam.captainPlayerID = null;
									teamManager.DeleteCoachSystemEffect(thisPlayer.gameObject);
								}
							} else if (nextPlayer.NumberInTheClub == userTeam.captainPlayerID) {
								if (thisPlayer.positionID > 9 || thisPlayer.positionID < 0) {
									userTeam.captainPlayerID = null;
									teamManager.DeleteCoachSystemEffect(nextPlayer.gameObject);
									Debug.Log("<color=cyan>thisPlayer.name=" + thisPlayer.name + " pos=" + thisPlayer.positionID
											  + " nextPlayer.name=" + nextPlayer.name + " pos=" + nextPlayer.positionID + "</color>");
								}
							}
							
							Debug.Log("<color=yellow>thisPlayer.name=" + thisPlayer.name + " pos=" + thisPlayer.positionID 
										+ " nextPlayer.name=" + nextPlayer.name + " pos=" + nextPlayer.positionID + "</color>");

							// lastPos is the dragged player's original place, where the target
							// player ends up.
							thisPlayer.DropIntoThePosition(nextPlayer, lastPos, userTeam);
							
						}
						// Row B now shows the dragged object and row A the target, matching their
						// swapped positions.
						list.GetItem(playerBIndex).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(player);	
						list.GetItem(playerAIndex).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(whoToChange);
						// Only this branch recomputes all keeper coach bonuses and the team total
						// after the swap.
						userTeam.setGkCoachBonus();
						teamManager.UpdateTheTotal(userTeam);
						nextPlayer.StopScaling();
						
					}
					else if (nextKeeper) { // フォーメーション内のゴールキーパーへの選手の入れ替え
						playerAIndex = thisPlayer.startingListIndex;	// フォーメーション内の選出リスト番号
						playerBIndex = nextKeeper.startingListIndex;	// 入れ替え先フォーメーション内の選出リスト番号
						// The field player and the keeper trade places; list rows are then swapped
						// the same way.
						thisPlayer.ChangeKeeperOnTheBench(nextKeeper, lastPos, userTeam);
						list.GetItem(playerBIndex).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(player);	
						list.GetItem(playerAIndex).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(whoToChange);
						nextKeeper.StopScaling();
					}
				}
				else if (thisKeeper) { // フォーメーション内のゴールキーパーの入れ替え
					Debug.Log("thisKeeper");
					// キャプテンから外す
					if (thisKeeper.NumberInTheClub == userTeam.captainPlayerID) {
						// A dragged keeper loses the captaincy whatever the target, and also loses
						// the star outside half time.
						userTeam.captainPositionCategory = Player.category.None;
						userTeam.captainPlayerID = null;
						teamManager.DeleteCoachSystemEffect(thisKeeper.gameObject);
					}
						
					// スターから外す
					if (thisKeeper.NumberInTheClub == userTeam.starPlayerID) {
						if ( ! teamManager.isHalf ) {
							userTeam.starPlayerID = null;
							teamManager.DeleteCoachSystemEffect(thisKeeper.gameObject);
						}
					}
					if (nextPlayer) { // フォーメーション内のゴールキーパーへの選手の入れ替え

						playerAIndex = thisKeeper.startingListIndex;	// フォーメーション内の選出リスト番号
						playerBIndex = nextPlayer.startingListIndex;	// 入れ替え先フォーメーション内の選出リスト番号
						// Places are swapped first; the super-sub check and the coach bonus then
						// use the field player's positionID, the slot the keeper takes.
						thisKeeper.ChangePositionWithFieldPlayer(nextPlayer, lastPos, userTeam);
						list.GetItem(playerBIndex).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(player);	
						list.GetItem(playerAIndex).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(whoToChange);
						nextPlayer.StopScaling();
						if (userTeam.isSuperSubList(thisKeeper)) {
							Debug.Log("<color=yellow>K1# this keeper "+thisKeeper.name+" nextKeeper="+nextKeeper+" ####</color>");
							if (nextPlayer.positionID <= 9 || nextPlayer.positionID >= 15) {
								if( ! teamManager.isHalf ) {
									userTeam.removeSuperSubList(thisKeeper);
								}
							}
						} 
						thisKeeper.gkCoachSysBonus = userTeam.setGkCoachBonus(thisKeeper, nextPlayer.positionID);
					}
					else if (nextKeeper) { // フォーメーション内のゴールキーパーへのゴールキーパーの入れ替え
						// キャプテンから外す
						if (nextKeeper.NumberInTheClub == userTeam.captainPlayerID) {
							// For two keepers both lose captain and star status. Their super-sub,
							// nationality and coach bonus values are computed from each other's
							// positionIDs before KeeperChange moves them.
							userTeam.captainPositionCategory = Player.category.None;
							userTeam.captainPlayerID = null;
							teamManager.DeleteCoachSystemEffect(nextKeeper.gameObject);
						}
						
						// スターから外す
						if (nextKeeper.NumberInTheClub == userTeam.starPlayerID) {
							if ( ! teamManager.isHalf ) {
								userTeam.starPlayerID = null;
								teamManager.DeleteCoachSystemEffect(nextKeeper.gameObject);
							}
						}
						if (userTeam.isSuperSubList(thisKeeper)) {
							Debug.Log("<color=yellow>K2# this keeper "+thisKeeper.name+" nextKeeper="+nextKeeper+" ####</color>");
							if (nextKeeper.positionID <= 9 || nextKeeper.positionID >= 15) {
								if( ! teamManager.isHalf ) {
									userTeam.removeSuperSubList(thisKeeper);
									teamManager.DeleteCoachSystemEffect(thisKeeper.gameObject);
								}
							}
						} else if (userTeam.isSuperSubList(nextKeeper)) {
							Debug.Log("<color=yellow>K2# this keeper "+thisKeeper.name+" nextKeeper="+nextKeeper+" ####</color>");
							if (thisKeeper.positionID <= 9 || thisKeeper.positionID >= 15) {
								if( ! teamManager.isHalf ) {
									userTeam.removeSuperSubList(nextKeeper);
									teamManager.DeleteCoachSystemEffect(nextKeeper.gameObject);
								}
							}
						}
						Team.MaxNationality maxNationality = thisKeeper.hisTeam.GetMaxNationalityNum(nextKeeper.positionID, thisKeeper);
						FieldPlayer.checkNationalityBonus(maxNationality.num, maxNationality.nationarityID);
						thisKeeper.gkCoachSysBonus = userTeam.setGkCoachBonus(thisKeeper, nextKeeper.positionID);
						if (userTeam.isSuperSubList(nextKeeper)) {
							Debug.Log("<color=yellow>K3# this keeper "+thisKeeper+" nextKeeper="+nextKeeper+" ####</color>");
							if (thisKeeper.positionID <= 9 || thisKeeper.positionID >= 15) {
								if( ! teamManager.isHalf ) {
									userTeam.removeSuperSubList(nextKeeper);
								}
							}
						}	
						Team.MaxNationality maxNationality2 = nextKeeper.hisTeam.GetMaxNationalityNum(thisKeeper.positionID, nextKeeper);
						FieldPlayer.checkNationalityBonus(maxNationality2.num, maxNationality2.nationarityID);
						nextKeeper.gkCoachSysBonus = userTeam.setGkCoachBonus(nextKeeper, thisKeeper.positionID);
						
						playerAIndex = thisKeeper.startingListIndex;	// フォーメーション内の選出リスト番号
						playerBIndex = nextKeeper.startingListIndex;	// 入れ替え先フォーメーション内の選出リスト番号
						thisKeeper.KeeperChange(nextKeeper, lastPos, userTeam);
						list.GetItem(playerBIndex).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(player);	
						list.GetItem(playerAIndex).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(whoToChange);
						nextKeeper.StopScaling();
					}
					thisKeeper.StopScaling();
					// Every field player is repositioned after a keeper moves; this assumes each
					// entry in fieldPlayers has a FieldPlayer component.
					foreach( GameObject obj in userTeam.fieldPlayers ) {
						FieldPlayer field = obj.GetComponent<FieldPlayer>();
						field.Positioning();
					}
				}
				Debug.Log(playerAIndex+" -> "+playerBIndex);
				
				// 先頭(GKのポジション) == 0 である
				// 0～12選手の入れ替えに対して、選出メンバーに追加 == 13かどうか == PlayerBIndexが13ならリストの最後に新メンバーが追加された -> 選出メンバー追加
				// 0～12選手の入れ替えに対して、ベンチメンバーに追加 == 13ではない == PlayerAIndexが13ならリストの最後に新メンバーが追加された -> ベンチメンバー追加
				if ( TutorialManager.IsTutorialStateEasy(TutorialState.TRAINING_STARTING_MEMBER_CHANGE) ) {
					// The tutorial step ends when exactly one side index is 13 or more. For
					// example, A = 15 with B = 4 ends it, and A = 2 with B = 5 does not.
					if ( (playerAIndex >= 13 && playerBIndex < 13) || (playerAIndex < 13 && playerBIndex >= 13) ) {
						TutorialManager.EndTutorialStateEasy(TutorialState.TRAINING_STARTING_MEMBER_CHANGE);
					}
				}

				// 最後にvenchメンバーをスクロールリストから外す
				if (newPlayer != null && playerAIndex <= 0) { // promoted from the bench list
					// Reached only from the label paths, because newPlayer stays null elsewhere.
					// The promoted player gets its point labels, the reserves are switched, and a
					// removeIndex of 0 or more destroys the replaced object.
					teamManager.SetupPointLabels(newPlayer, true);

					int removeIndex = teamManager.SwitchReserves(whoToChange, newPlayer); // After switch, scroll list updated
					if( removeIndex >= 0 ) {
						Destroy(whoToChange);
					}
					
					// After the switch, reserve order has changed. While the reserve list is
					// shown, each row's reserveListIndex is set to the position of the same
					// playerId in reservesListSorted, using the first matching row.
					if ( teamManager.getNowClipItem() == TeamManager.clipItemName.RESERVE ) {
						// ベンチメンバーが入れ替わってるので、ListItemの参照インデックスを最新化
						List<TeamManager.playerIdData> rservesSorted = teamManager.reservesListSorted;
						UIScrollList reserveMemberList = teamManager.m_ReserveMemberList;
						for ( int listSortIdx=0; listSortIdx<rservesSorted.Count; ++listSortIdx ) {
							for ( int listIdx=0; listIdx<reserveMemberList.Count; ++listIdx ) {
								PlayerListItem item = reserveMemberList.GetItem(listIdx).gameObject.GetComponent<PlayerListItem>();
								if( item != null && item.playerId == rservesSorted[listSortIdx].PlayerID ) {
									item.reserveListIndex = listSortIdx; // list中に格納されている場所を取得し直す
									break;
								}
							}
						}
					}
					
					//Unity4移行 - s
					teamManager.ResetReserveAvatar();	
					//Unity4移行 - e
					Resources.UnloadUnusedAssets();
				}
				// The last ChangeDragIcon argument is true only when the target row index is below
				// 13.
				if (playerBIndex < 13) {
					teamManager.ChangeDragIcon(false, isDragKeeper, dragPositonID, true); // 背番号をonに設定
				} else {
					teamManager.ChangeDragIcon(false, isDragKeeper, dragPositonID, false);
				}
			}
			else {
				// No target was set: the dragged object is put back as in ChangeObjectsConfirm,
				// but the icon is updated with true as the last argument.
				if (player != null) {
					if (thisLabel == null) {
						player.transform.localScale = new Vector3(48, 48, 48);
						player.transform.position = lastPos;
					}
					else {
						thisLabel.gameObject.transform.position = thisLabel.gameObject.transform.parent.position + new Vector3(-132, 0, -5);
					}
				}
				teamManager.ChangeDragIcon(false, isDragKeeper, dragPositonID, true);
			}
			list.touchScroll = true;
			reserveList.touchScroll = true;
			formationlist.touchScroll = true;
			player = null;
			thisKeeper = null;
			thisPlayer = null;
			thisLabel = null;
			whoToChange = null;
			nextKeeper = null;
			nextPlayer = null;
			isDragging = false;
			targetRing.End();
		}
		// Runs on every call, even when no drag was in progress.
		Resources.UnloadUnusedAssets();
	}
	
	// もとに戻す
	public void	CancelChange() {
		// 手前のDEFを外したときに、コーチシステムの表示が消えなかった
		if (nextPlayer != null) {
			// CancelChange undoes a pending swap: candidates stop pulsing, the dragged object or
			// label goes back, and all drag state is reset. It is public so it can be called from
			// outside as well as from the window callback.
			nextPlayer.StopScaling();
		}
		if (nextKeeper != null) {
			nextKeeper.StopScaling();
		}
		if (player != null) {
			if (thisLabel == null) {
				player.transform.localScale = new Vector3(48, 48, 48);
				player.transform.position = lastPos;
			}
			else {
				// For a label, a reserve loaded for the drag whose positionID is at least
				// FIELD_PLAYER_NUM + SUB_PLAYER_NUM has no real slot, so it is destroyed here;
				// this expects thisLabel.thisPlayer to be non-null.
				thisLabel.gameObject.transform.position = thisLabel.gameObject.transform.parent.position + new Vector3(-132, 0, -5);
				// まだ選出メンバーの枠が空いているのに交換・移動処理をキャンセルすると、選出メンバー枠に交換用プレイヤーが残っていたのを削除する
				if (thisLabel.thisPlayer.positionID >= TeamManager.FIELD_PLAYER_NUM + TeamManager.SUB_PLAYER_NUM) { // ベンチメンバー枠（reservelist[12〜18]）
					// その枠にまだ本選手が割り当てられていない、交換・移動用プレイヤーの場合
					Destroy (thisLabel.thisPlayer.gameObject);
				}
			}
		}
		teamManager.ChangeDragIcon(false, isDragKeeper, dragPositonID, false);
		list.touchScroll = true;
		reserveList.touchScroll = true;
		formationlist.touchScroll = true;
		player = null;
		thisKeeper = null;
		thisPlayer = null;
		thisLabel = null;
		whoToChange = null;
		nextKeeper = null;
		nextPlayer = null;
		isDragging = false;
		targetRing.End();
	}
	
	void MoveFieldPlayer (GameObject player, float distance) {
		
		// Uses the main camera, not guiCamera, and puts the object at the given distance along the
		// ray through the mouse.
		Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
		player.transform.position = ray.GetPoint(distance);
		
	}
	
	void LeaveFieldPlayer (GameObject player, float distance) {
	}
	
	void ChangeThePlayer(GameObject player) {
		
	}
	
	public void	FormationChanged() {
	}

	public void	ShowTheWindow(GameObject player) {
		Debug.Log("ShowTheWindow");
		if (player == null) {
			return;
		}
		// Not shown while a drag is in progress or while an info window already exists.
		if (true == isDragging) // 選出メンバーをドラッグ中にフォーメーションが表示されている場合を考慮してチェック
		{
			return;
		}		
		if (infoWindowObj != null) {
			// window already showing up, do not show again
			return;
		}
		bool ignoreContractDate = false;
		// Setting windowOn stops FixedUpdate from handling input while the info window is open.
		windowOn = true;
		// When the opposing team is on screen, the window is opened without contract end data.
		if( teamManager.nowShowing != teamManager.playerTeam ) { // 敵チームが表示されている場合は契約終了日データ無しでプレイヤー詳細ウィンドウ表示
			ignoreContractDate = true;
		}
		infoWindowObj = Instantiate(infoWindowPrefab, new Vector3(0, 40, 390), Quaternion.identity) as PlayerInformationWindow;
		infoWindowObj.UpdateTheInformation(player, ignoreContractDate, false /* keeper viewは表示しない */, null);
	}
	
	public void SetTargetRing (GameObject _obj, bool _active) {
	}

	///////////////////////////////////////////////////////////////
	//// 選出メンバーとベンチメンバーの交換
	///////////////////////////////////////////////////////////////
	public TargetRing targetRing;
	/// <summary>
	/// The confirmation window instance is non-null from ChangeMember until the callback clears it;
	/// ChangeObjectsConfirm checks it to block further release handling.
	/// </summary>
	public MemberChangeWindow memberChangeWindowPrefab;
	private MemberChangeWindow memberChangeWindowObject;
	public PlayerInformationWindow infoWindowPrefab;
	private PlayerInformationWindow infoWindowObj;
	public void ChangeMember(GameObject _playerA, GameObject _playerB) {
		// Opens the confirmation window for the dragged and target objects and registers the close
		// callback; if the instance is null, no window opens and no callback comes.
		memberChangeWindowObject = Instantiate(memberChangeWindowPrefab) as MemberChangeWindow;
		if( memberChangeWindowObject != null ) {
			memberChangeWindowObject.OpendWindow(_playerA, _playerB, CallbackCloseMemberChangeWindow);
		}
	}
	public void CallbackCloseMemberChangeWindow(int _result) {
		Debug.Log("CallbackCloseMemberChangeWindow:"+_result);
		// A non-zero result commits the swap, and zero cancels it. Either runs while the window
		// reference is still set, and the window is destroyed afterwards.
		if ( _result != 0 ) {
			ChangeObjects();
		}
		else {
			CancelChange();
		}
		Destroy(memberChangeWindowObject.gameObject);
		// Clearing the reference lets ChangeObjectsConfirm handle the next release.
		memberChangeWindowObject = null;
	}

	///////////////////////////////////////////////////////////////
	//// ベンチメンバーフィルタ処理はここから
	///////////////////////////////////////////////////////////////
	private bool IsSameAsFilter(Player player)
	{
		// True when the player matches the current reserve filter: ALL matches everyone and FW,
		// MF, DF, GK compare positionCategory. A filter value with no case returns false.
		bool ret = false;
		var filter = teamManager.GetFootballerFilterAndSort().GetFilter();
		switch( filter ) {
		case FootballerFilterAndSort<TeamManager.playerIdData>.FILTER.ALL:
			ret = true;
			break;
		case FootballerFilterAndSort<TeamManager.playerIdData>.FILTER.FW:
			ret = player.positionCategory == (int)Player.category.FW;
			break;
		case FootballerFilterAndSort<TeamManager.playerIdData>.FILTER.MF:
			ret = player.positionCategory == (int)Player.category.MF;
			break;
		case FootballerFilterAndSort<TeamManager.playerIdData>.FILTER.DF:
			ret = player.positionCategory == (int)Player.category.DF;
			break;
		case FootballerFilterAndSort<TeamManager.playerIdData>.FILTER.GK:
			ret = player.positionCategory == (int)Player.category.GK;
			break;
		}
		return ret;
	}
	/// <summary>
	/// シーンスクロールリストの何番目に新しいプレイヤがいるか
	/// </summary>
	/// <returns>The reserve scroll list index.</returns>
	/// <param name="label">Label.</param>
	private int GetReserveScrollListIndex(PlayerPositionLabel label)
	{
		// Returns -1 unless the reserve list is shown and the benched player (whoToChange) does
		// not match the active filter. In that case it returns the row holding thisLabel.listItem,
		// the last match if several.
		int index = -1;
		
		UIScrollList list = teamManager.m_ReserveMemberList;
		
		if ( teamManager.getNowClipItem () == TeamManager.clipItemName.RESERVE ) {
			if( ! IsSameAsFilter( whoToChange.GetComponent<Player>() ) ) {
				for(var i=0;i<list.Count;i++) {
					UIListItemContainer item = (UIListItemContainer)list.GetItem(i);
					var listItem = item.GetComponent<PlayerListItem>();
					if( listItem != null && listItem == thisLabel.listItem ) {
						index = i;
					}
				}
			}
		}
		return index;
	}
	/// <summary>
	/// 選出メンバー scroll listから外す
	/// </summary>
	/// <param name="index">Index.</param>
	private void RemoveReserveListItem(int index)
	{
		// Does nothing for -1. After removing the row, every remaining row with a PlayerListItem
		// is renumbered from 0, so removing row 2 of 5 leaves indices 0 to 3.
		if( index > -1 ) {
			// 選出メンバー scroll listから外す
			UIScrollList list = teamManager.m_ReserveMemberList;
			list.RemoveItem(index,true);
			
			// indexの再代入
			int idx = 0;
			for(var i=0;i<list.Count;i++) {
				UIListItemContainer item = (UIListItemContainer)list.GetItem(i);
				var listItem = item.GetComponent<PlayerListItem>();
				if( listItem != null) {
					listItem.reserveListIndex = idx++;
				}
			}
		}
	}
}
