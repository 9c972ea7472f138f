/*
 * Relays a coach-system button click to the assigned PlayerListItem's handler.
 */
using UnityEngine;

public class CoachSystemButton : MonoBehaviour
{
	public PlayerListItem m_PlayerListItemObject;
	
	private void OnClickCoachSystemButton()
	{
		m_PlayerListItemObject.OnClickCoachSystemButton();
	}
}
