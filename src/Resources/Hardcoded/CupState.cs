/*
 * Plain data for one cup phase row, shown by CupGameStatePanel.
 */
using UnityEngine;

public class CupState
{
	public string	name;
	public int		rank;
	public string	state;
	public string	state2;
	public int		id;
	public int		phase;
}
