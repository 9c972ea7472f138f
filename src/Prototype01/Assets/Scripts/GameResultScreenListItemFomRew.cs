/*
 * List row for the formation heading or one training reward item.
 */
using UnityEngine;

public class GameResultScreenListItemFomRew : UIListItem
{
	public Label viewItemName;

	public Renderer viewItemRenderer;

	public Label viewFormationName;
}
