/*
 * Result list row with name and value labels for the left and right sides.
 */
using UnityEngine;

public class GameResultScreenListItem : UIListItem
{
	/// <summary>
	/// LEFT and RIGHT index viewName and viewValue; Start puts the player's team on the left and
	/// the opponent on the right.
	/// </summary>
	public static readonly int LEFT = 0;

	public static readonly int RIGHT = 1;

	public static readonly int KIND = 2;

	public GameObject[] baseAnchor;

	public Label[] viewName;

	public Label[] viewValue;
}
