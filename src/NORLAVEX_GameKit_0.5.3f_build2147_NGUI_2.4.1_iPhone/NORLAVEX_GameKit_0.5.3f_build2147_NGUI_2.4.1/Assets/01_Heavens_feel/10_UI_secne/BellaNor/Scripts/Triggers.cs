/*
 * Holds only the ten-value parameterType enum; the component has no behavior.
 */
using UnityEngine;

public class Triggers : MonoBehaviour {
	public enum parameterType {
		Kick,
		Header,
		Speed,
		Toughness,
		Agility,
		Assist,
		Control,
		Defense,
		Jump,
		Saving
	}

}
