/*
 * Shows a player's PlayingYear in the Label on the same object when UpdatePlayerYear is called.
 */
using UnityEngine;

public class PlayerYearLabel : MonoBehaviour
{
	private Label yearLabel;

	public string playerYear;

	public void UpdatePlayerYear(Player player)
	{
		this.yearLabel = base.GetComponent<Label>();
		string text = " ";
		if (!string.IsNullOrEmpty(text))
		{
			text = player.PlayingYear;
		}
		this.yearLabel.Text = text;
	}
}
