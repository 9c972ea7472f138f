/*
 * Swaps two squad members between lineup slots of a user team and mirrors the change in the
 * TeamManager's labels and icons. A label first caches its own player through ReadyForDandD.
 * ChangeTheFieldPlayer or ChangeKeeper then exchange that player with another one, covering
 * starting, bench and reserve slots as well as the goalkeeper slot. A slot is encoded in
 * positionID: values below 10 index fieldPlayers directly, 10 to 14 index subPlayers from 10, and
 * 15 upward index reserves from 15, while ChangeKeeper treats 0 as the starting keeper. After the
 * team arrays change, the team is saved, the two players trade positionID, startingListIndex and
 * world position, and bonuses and layouts are recomputed.
 */
using System;
using UnityEngine;

public class PlayerPositionLabel : MonoBehaviour
{
	/// <summary>
	/// Slot IDs from this value up to INDEX_START_RESERVER minus one are bench slots, and
	/// subtracting it gives the subPlayers index, so 12 maps to subPlayers[2].
	/// </summary>
	public static readonly int INDEX_START_BENCH = 10;

	/// <summary>
	/// Slot IDs from this value upward are reserve slots, and subtracting it gives the reserves
	/// index, so 17 maps to reserves[2].
	/// </summary>
	public static readonly int INDEX_START_RESERVER = 15;

	/// <summary>
	/// Object that the parameterless ReadyForDandD forwards to the main overload.
	/// </summary>
	private GameObject player;

	private PlayerPositionLabel targetPositionLabel;

	public PlayerListItem listItem;

	public Player thisPlayer;

	/// <summary>
	/// Chooses which swap rules apply; ReadyForDandD sets it to true when the object has no
	/// FieldPlayer component.
	/// </summary>
	public bool isHeKeeper;

	private UIButton button;

	private GameObject cloneLabel;

	public TeamManager manager;

	/// <summary>
	/// Position category of this label's field player, used to re-icon the slot it moves into; it
	/// is only refreshed for field players.
	/// </summary>
	public int posCat;

	/// <summary>
	/// Slot ID cached when ReadyForDandD runs, while the swap methods read the live positionID
	/// instead.
	/// </summary>
	public int posID;

	public PlayerDragAndDrop dAndD;

	public PlayerPositionIcon icon;

	/// <summary>
	/// Looks up the scene's TeamManager once, which the swap methods use for labels, icons, friend
	/// effects and totals.
	/// </summary>
	private void Awake()
	{
		this.manager = (UnityEngine.Object.FindObjectOfType(typeof(TeamManager)) as TeamManager);
	}

	public void ReadyForDandD()
	{
		this.ReadyForDandD(this.player);
	}

	/// <summary>
	/// Must run before either swap method, since it fills thisPlayer, isHeKeeper, posCat and posID
	/// from _obj; the label's parent is expected to carry the PlayerListItem.
	/// </summary>
	public void ReadyForDandD(GameObject _obj)
	{
		this.dAndD = (UnityEngine.Object.FindObjectOfType(typeof(PlayerDragAndDrop)) as PlayerDragAndDrop);
		Transform parent = this.transform.parent;
		this.listItem = parent.gameObject.GetComponent<PlayerListItem>();
		// Field players are tried first, and an object without FieldPlayer is treated as a
		// goalkeeper, in which case posCat keeps its previous value.
		this.thisPlayer = _obj.GetComponent<FieldPlayer>();
		if (this.thisPlayer == null)
		{
			this.thisPlayer = _obj.GetComponent<GoalKeeper>();
			this.isHeKeeper = true;
		}
		else
		{
			FieldPlayer component = _obj.GetComponent<FieldPlayer>();
			this.isHeKeeper = false;
			this.posCat = component.positionCategory;
		}
		this.posID = this.thisPlayer.positionID;
	}

	/// <summary>
	/// Places player into this label's former slot and this label's player into player's former
	/// slot, with either a field player or a goalkeeper on this label; lastPos is where player's
	/// transform ends up. Example: thisPlayer at 3 and player at 12 gives fieldPlayers[3] = player
	/// and subPlayers[2] = thisPlayer, after which the IDs become 12 and 3.
	/// </summary>
	public void ChangeTheFieldPlayer(FieldPlayer player, Vector3 lastPos, Team userTeam)
	{
		Debug.Log("ChangeTheFieldPlayer");
		// Captured before any change so the later positionID swap can hand it to player.
		int posID = this.thisPlayer.positionID;
		PlayerAvatar.AvatarController avatarController = null;
		// Friend effects on both players are cleared here and set again at the end, once the
		// players have moved.
		this.manager.DeleteFriendPlayerEffect(this.thisPlayer.gameObject);
		this.manager.DeleteFriendPlayerEffect(((Component)player).gameObject);
		if (!this.isHeKeeper)
		{
			// The incoming player goes into this label's old slot.
			if (posID < PlayerPositionLabel.INDEX_START_BENCH)
			{
				userTeam.fieldPlayers[posID] = ((Component)player).gameObject;
				this.manager.fieldPlayersLabel[posID].text = ((Component)player).gameObject.name;
				this.manager.fieldPlayerIcons[posID].SetIcon(player.positionCategory);
			}
			else if (posID < PlayerPositionLabel.INDEX_START_RESERVER)
			{
				userTeam.subPlayers[posID - PlayerPositionLabel.INDEX_START_BENCH] = ((Component)player).gameObject;
				this.manager.subMembersLabel[posID - PlayerPositionLabel.INDEX_START_BENCH].text = ((Component)player).gameObject.name;
				this.manager.subMembersIcons[posID - PlayerPositionLabel.INDEX_START_BENCH].SetIcon(player.positionCategory);
			}
			else
			{
				// A player moved into reserves has its avatar cleaned.
				userTeam.reserves[posID - PlayerPositionLabel.INDEX_START_RESERVER] = ((Component)player).gameObject;
				avatarController = ((Component)player).gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
				if (avatarController != null)
				{
					avatarController.CleanAvatar();
				}
			}
			// This label's player goes into the incoming player's old slot.
			if (player.positionID < PlayerPositionLabel.INDEX_START_BENCH)
			{
				userTeam.fieldPlayers[player.positionID] = ((Component)this.thisPlayer).gameObject;
				this.manager.fieldPlayersLabel[player.positionID].text = ((Component)this.thisPlayer).gameObject.name;
				this.manager.fieldPlayerIcons[player.positionID].SetIcon(this.posCat);
			}
			else if (player.positionID < PlayerPositionLabel.INDEX_START_RESERVER)
			{
				userTeam.subPlayers[player.positionID - PlayerPositionLabel.INDEX_START_BENCH] = ((Component)this.thisPlayer).gameObject;
				this.manager.subMembersLabel[player.positionID - PlayerPositionLabel.INDEX_START_BENCH].text = ((Component)this.thisPlayer).gameObject.name;
				this.manager.subMembersIcons[player.positionID - PlayerPositionLabel.INDEX_START_BENCH].SetIcon(this.posCat);
			}
			else
			{
				// thisPlayer goes into reserves, so its avatar is cleaned and it is hidden, while
				// player, which held that reserve slot, gets its avatar generated, is shown and
				// starts running.
				userTeam.reserves[player.positionID - PlayerPositionLabel.INDEX_START_RESERVER] = ((Component)this.thisPlayer).gameObject;
				avatarController = ((Component)this.thisPlayer).gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
				if (avatarController != null)
				{
					avatarController.CleanAvatar();
				}
				this.thisPlayer.ShowOrHide(false);
				avatarController = ((Component)player).gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
				if (avatarController != null)
				{
					avatarController.Generate();
				}
				player.ShowOrHide(true);
				player.StartRunningAnimation();
			}
		}
		else
		{
			// A goalkeeper on this label is only swapped through bench or reserve slots, and a
			// starting slot here is logged as an error.
			if (posID < PlayerPositionLabel.INDEX_START_BENCH)
			{
				Debug.LogError("Trying to change a field player and the starting goal keeper.");
			}
			else if (posID < PlayerPositionLabel.INDEX_START_RESERVER)
			{
				userTeam.subPlayers[posID - PlayerPositionLabel.INDEX_START_BENCH] = ((Component)player).gameObject;
				this.manager.subMembersLabel[posID - PlayerPositionLabel.INDEX_START_BENCH].text = ((Component)player).gameObject.name;
				this.manager.subMembersIcons[posID - PlayerPositionLabel.INDEX_START_BENCH].SetIcon(player.positionCategory);
			}
			else
			{
				userTeam.reserves[posID - PlayerPositionLabel.INDEX_START_RESERVER] = ((Component)player).gameObject;
				avatarController = ((Component)player).gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
				if (avatarController != null)
				{
					avatarController.CleanAvatar();
				}
			}
			// In this branch only bench and reserve IDs of player's old slot receive thisPlayer.
			if (player.positionID >= PlayerPositionLabel.INDEX_START_BENCH)
			{
				if (player.positionID < PlayerPositionLabel.INDEX_START_RESERVER)
				{
					userTeam.subPlayers[player.positionID - PlayerPositionLabel.INDEX_START_BENCH] = ((Component)this.thisPlayer).gameObject;
					this.manager.subMembersLabel[player.positionID - PlayerPositionLabel.INDEX_START_BENCH].text = ((Component)this.thisPlayer).gameObject.name;
					this.manager.subMembersIcons[player.positionID - PlayerPositionLabel.INDEX_START_BENCH].SetIcon(this.thisPlayer.positionCategory);
				}
				else
				{
					userTeam.reserves[player.positionID - PlayerPositionLabel.INDEX_START_RESERVER] = ((Component)this.thisPlayer).gameObject;
					avatarController = ((Component)this.thisPlayer).gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
					if (avatarController != null)
					{
						avatarController.CleanAvatar();
					}
					this.thisPlayer.ShowOrHide(false);
					avatarController = ((Component)player).gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
					if (avatarController != null)
					{
						avatarController.Generate();
					}
					player.ShowOrHide(true);
					player.StartRunningAnimation();
				}
			}
		}
		// The team arrays are saved before positionID and startingListIndex are exchanged.
		userTeam.SaveUserTeamData();
		// Exchanges slot IDs using posID captured at entry, then exchanges startingListIndex
		// through a temporary.
		this.thisPlayer.positionID = player.positionID;
		player.positionID = posID;
		int startingListIndex = this.thisPlayer.startingListIndex;
		this.thisPlayer.startingListIndex = player.startingListIndex;
		player.startingListIndex = startingListIndex;
		// thisPlayer moves to player's current spot, and player moves to lastPos.
		this.thisPlayer.gameObject.transform.position = player.gameObject.transform.position;
		player.gameObject.transform.position = lastPos;
		// Only a field-player swap recalculates captain category, the goalkeeper-coach bonus and
		// the nationality bonus, re-positions each starting field player and refreshes team
		// totals.
		if (!this.isHeKeeper)
		{
			userTeam.setCaptainCategory(this.thisPlayer, player);
			userTeam.setGkCoachBonus();
			Team.MaxNationality maxNationalityNum = userTeam.GetMaxNationalityNum();
			// The nationality bonus is driven by the largest count of one nationality in the team
			// and its ID, as returned by GetMaxNationalityNum.
			FieldPlayer.checkNationalityBonus(maxNationalityNum.num, maxNationalityNum.nationarityID);
			foreach (GameObject gameObject in userTeam.fieldPlayers)
			{
				FieldPlayer component = gameObject.GetComponent<FieldPlayer>();
				Debug.Log(string.Concat(new object[]
				{
					"<color=yellow># name",
					component.name,
					string.Empty,
					component.HeaderBonus,
					"</color>"
				}));
				// The HeaderBonus logs around this call show its value before and after
				// re-positioning.
				component.Positioning(component.positionID, true, new bool?(false));
				Debug.Log(string.Concat(new object[]
				{
					"<color=cyan># name",
					component.name,
					string.Empty,
					component.HeaderBonus,
					"</color>"
				}));
			}
			Debug.Log("<color=cyan># PlayerPositionLabel.cs #</color>");
			this.manager.UpdateTheTotal(userTeam);
			this.thisPlayer.gameObject.GetComponent<FieldPlayer>().Positioning();
			Debug.Log("<color=lime>#ChangeTheFieldPlayer  1 @PlayerPositionLabel.cs#</color>");
		}
		// player is re-positioned in both branches, thisPlayer only in the field-player branch
		// above.
		player.Positioning();
		Debug.Log("<color=lime>#ChangeTheFieldPlayer 2 @PlayerPositionLabel.cs#</color>");
		// Friend effects are restored on both players at their new places.
		this.manager.SetFriendPlayerEffect(this.thisPlayer.gameObject, true);
		this.manager.SetFriendPlayerEffect(((Component)player).gameObject, true);
	}

	/// <summary>
	/// Swaps this label's player with a goalkeeper. flag records that the starting keeper slot
	/// (positionID 0) changed hands, and only then are the nationality bonus, starting field player
	/// positions and totals recomputed. Example: this keeper at 0 and keeper on bench at 11 gives
	/// goalKeeper = keeper and subPlayers[1] = thisPlayer, after which the IDs become 11 and 0.
	/// </summary>
	public void ChangeKeeper(GoalKeeper keeper, Vector3 lastPos, Team userTeam)
	{
		Debug.Log("ChangeKeeper");
		int posID = this.thisPlayer.positionID;
		bool flag = false;
		PlayerAvatar.AvatarController avatarController = null;
		this.manager.DeleteFriendPlayerEffect(this.thisPlayer.gameObject);
		this.manager.DeleteFriendPlayerEffect(((Component)keeper).gameObject);
		// A field player on this label can trade only with a goalkeeper on the bench or in
		// reserves, and a starting keeper or a starting field slot is logged as an error.
		if (!this.isHeKeeper)
		{
			if (keeper.positionID == 0)
			{
				Debug.LogError("Trying to change a field player and the starting goal keeper.");
			}
			else
			{
				if (posID < PlayerPositionLabel.INDEX_START_BENCH)
				{
					Debug.LogError("Trying to change a starting field player and a goal keeper.");
				}
				else if (posID < PlayerPositionLabel.INDEX_START_RESERVER)
				{
					userTeam.subPlayers[posID - PlayerPositionLabel.INDEX_START_BENCH] = ((Component)keeper).gameObject;
					this.manager.subMembersLabel[posID - PlayerPositionLabel.INDEX_START_BENCH].text = ((Component)keeper).gameObject.name;
					this.manager.subMembersIcons[posID - PlayerPositionLabel.INDEX_START_BENCH].SetIcon(keeper.positionCategory);
				}
				else
				{
					userTeam.reserves[posID - PlayerPositionLabel.INDEX_START_RESERVER] = ((Component)keeper).gameObject;
					avatarController = ((Component)keeper).gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
					if (avatarController != null)
					{
						avatarController.CleanAvatar();
					}
				}
				// keeper's old slot receives this label's player; since it is not 0 here, IDs
				// below 15 are read as bench slots.
				if (keeper.positionID < PlayerPositionLabel.INDEX_START_RESERVER)
				{
					userTeam.subPlayers[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH] = ((Component)this.thisPlayer).gameObject;
					this.manager.subMembersLabel[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH].text = ((Component)this.thisPlayer).gameObject.name;
					this.manager.subMembersIcons[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH].SetIcon(this.posCat);
				}
				else
				{
					userTeam.reserves[keeper.positionID - PlayerPositionLabel.INDEX_START_RESERVER] = ((Component)this.thisPlayer).gameObject;
					avatarController = ((Component)this.thisPlayer).gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
					if (avatarController != null)
					{
						avatarController.CleanAvatar();
					}
					this.thisPlayer.ShowOrHide(false);
					avatarController = ((Component)keeper).gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
					if (avatarController != null)
					{
						avatarController.Generate();
					}
					keeper.ShowOrHide(true);
					keeper.StartRunningAnimation();
				}
			}
		}
		else
		{
			// The dragged keeper is the starting keeper, so thisPlayer, a bench or reserve keeper,
			// becomes goalKeeper and the defense lines are rebuilt, while keeper goes into
			// thisPlayer's old slot.
			if (keeper.positionID == 0)
			{
				if (posID < PlayerPositionLabel.INDEX_START_BENCH)
				{
					Debug.LogError("The keeper's poistion id is between 1 - 9. It is not possible." + posID);
				}
				else if (posID < PlayerPositionLabel.INDEX_START_RESERVER)
				{
					userTeam.subPlayers[posID - PlayerPositionLabel.INDEX_START_BENCH] = ((Component)keeper).gameObject;
					this.manager.subMembersLabel[posID - PlayerPositionLabel.INDEX_START_BENCH].text = ((Component)keeper).gameObject.name;
				}
				else
				{
					userTeam.reserves[posID - PlayerPositionLabel.INDEX_START_RESERVER] = ((Component)keeper).gameObject;
					avatarController = ((Component)keeper).gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
					if (avatarController != null)
					{
						avatarController.CleanAvatar();
					}
				}
				userTeam.goalKeeper = this.thisPlayer.gameObject;
				userTeam.UpdateDefenseLines();
				this.manager.keeperLabel.text = this.thisPlayer.gameObject.name;
				flag = true;
			}
			else
			{
				// thisPlayer is the starting keeper, so keeper takes the goalKeeper slot and
				// thisPlayer goes into keeper's old bench or reserve slot below.
				if (posID == 0)
				{
					userTeam.goalKeeper = ((Component)keeper).gameObject;
					userTeam.UpdateDefenseLines();
					this.manager.keeperLabel.text = ((Component)keeper).gameObject.name;
					flag = true;
				}
				else if (posID < PlayerPositionLabel.INDEX_START_BENCH)
				{
					Debug.LogError("The keeper's poistion id is between 1 - 9. It is not possible.");
				}
				else if (posID < PlayerPositionLabel.INDEX_START_RESERVER)
				{
					userTeam.subPlayers[posID - PlayerPositionLabel.INDEX_START_BENCH] = ((Component)keeper).gameObject;
					this.manager.subMembersLabel[posID - PlayerPositionLabel.INDEX_START_BENCH].text = ((Component)keeper).gameObject.name;
				}
				else
				{
					userTeam.reserves[posID - PlayerPositionLabel.INDEX_START_RESERVER] = ((Component)keeper).gameObject;
					avatarController = ((Component)keeper).gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
					if (avatarController != null)
					{
						avatarController.CleanAvatar();
					}
				}
				if (keeper.positionID < PlayerPositionLabel.INDEX_START_RESERVER)
				{
					userTeam.subPlayers[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH] = ((Component)this.thisPlayer).gameObject;
					this.manager.subMembersLabel[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH].text = ((Component)this.thisPlayer).gameObject.name;
				}
				else
				{
					userTeam.reserves[keeper.positionID - PlayerPositionLabel.INDEX_START_RESERVER] = ((Component)this.thisPlayer).gameObject;
					avatarController = ((Component)this.thisPlayer).gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
					if (avatarController != null)
					{
						avatarController.CleanAvatar();
					}
					this.thisPlayer.ShowOrHide(false);
					avatarController = ((Component)keeper).gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
					if (avatarController != null)
					{
						avatarController.Generate();
					}
					keeper.ShowOrHide(true);
					keeper.StartRunningAnimation();
				}
			}
		}
		// Saved before the IDs are swapped, as in ChangeTheFieldPlayer.
		userTeam.SaveUserTeamData();
		this.thisPlayer.positionID = keeper.positionID;
		keeper.positionID = posID;
		int startingListIndex = this.thisPlayer.startingListIndex;
		this.thisPlayer.startingListIndex = keeper.startingListIndex;
		keeper.startingListIndex = startingListIndex;
		this.thisPlayer.gameObject.transform.position = ((Component)keeper).gameObject.transform.position;
		((Component)keeper).gameObject.transform.position = lastPos;
		// Only a field player on this label is re-positioned here, not the keeper.
		if (!this.isHeKeeper)
		{
			this.thisPlayer.gameObject.GetComponent<FieldPlayer>().Positioning();
			Debug.Log("<color=lime>#ChangeKeeper @PlayerPositionLabel.cs#</color>");
		}
		// Same recalculation as in ChangeTheFieldPlayer, without the captain and goalkeeper-coach
		// steps, run only when the starting keeper changed.
		if (flag)
		{
			Team.MaxNationality maxNationalityNum = userTeam.GetMaxNationalityNum();
			FieldPlayer.checkNationalityBonus(maxNationalityNum.num, maxNationalityNum.nationarityID);
			foreach (GameObject gameObject in userTeam.fieldPlayers)
			{
				FieldPlayer component = gameObject.GetComponent<FieldPlayer>();
				Debug.Log(string.Concat(new object[]
				{
					"<color=yellow># name",
					component.name,
					string.Empty,
					component.HeaderBonus,
					"</color>"
				}));
				component.Positioning(component.positionID, true, new bool?(false));
				Debug.Log(string.Concat(new object[]
				{
					"<color=cyan># name",
					component.name,
					string.Empty,
					component.HeaderBonus,
					"</color>"
				}));
			}
			Debug.Log("<color=cyan># PlayerPositionLabel.cs 2#</color>");
			this.manager.UpdateTheTotal(userTeam);
		}
		this.manager.SetFriendPlayerEffect(this.thisPlayer.gameObject, true);
		this.manager.SetFriendPlayerEffect(((Component)keeper).gameObject, true);
	}
}
