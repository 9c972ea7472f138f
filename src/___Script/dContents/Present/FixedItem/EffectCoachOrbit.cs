/*
 * Circles the object around a center set on the linked EffectCoachSystemUpDown, placing it on the
 * radius at start, then each frame rotating it and easing it back toward that radius.
 */
using UnityEngine;

public class EffectCoachOrbit : MonoBehaviour
{
	public EffectCoachSystemUpDown m_effectCoachSystem;

	// Use this for initialization
	void Start ()
	{
		// If the object starts exactly on the center, the offset normalizes to zero and it stays
		// on the center.
		transform.position = (transform.position -m_effectCoachSystem.m_center.position).normalized * m_effectCoachSystem.m_radius + m_effectCoachSystem.m_center.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.RotateAround (m_effectCoachSystem.m_center.position, m_effectCoachSystem.m_axis, m_effectCoachSystem.m_rotationSpeed * Time.deltaTime);
		Vector3 desiredPosition = (transform.position - m_effectCoachSystem.m_center.position).normalized * m_effectCoachSystem.m_radius + m_effectCoachSystem.m_center.position;
		// Moves at most m_radiusSpeed units per second, so a changed m_radius is reached
		// gradually.
		transform.position = Vector3.MoveTowards (transform.position, desiredPosition, Time.deltaTime * m_effectCoachSystem.m_radiusSpeed);
	}
}
