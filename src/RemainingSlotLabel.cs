/*
 * Each frame, once owned footballer data exists, writes the owned count and the user's maximum
 * footballer count into a localized format string on the label.
 */
using UnityEngine;

public class RemainingSlotLabel : MonoBehaviour
{
	public Label m_remainingSlotLabel;

	private void Update()
	{
		if (GameStateManager.OwnedFootballerData.Value != null)
		{
			int count = GameStateManager.OwnedFootballerData.Value.Count;
			UserData value = GameStateManager.UserData.Value;
			this.m_remainingSlotLabel.text = string.Format(TextDataManager.Change("C_TOP_LABEL_OWNED_FOOTBALLER_VALUE"), count, value.max_footballer_cnt);
		}
	}
}
