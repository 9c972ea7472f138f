/*
 * Grows the object's uniform scale from m_startScale to m_endScale, then shrinks it, and destroys
 * the object once m_destroyTimer seconds have passed.
 */
using System;
using UnityEngine;

public class PopUpEffect : MonoBehaviour
{
	public float m_startScale = 0.1f;

	public float m_endScale = 1.2f;

	private float m_popInSpeed;

	private float m_popOutSpeed;

	public float m_popInTime = 1f;

	public float m_popOutTime = 1f;

	public float m_currentScale;

	private float m_direction = 1f;

	public float m_destroyTimer = 1f;

	private void Awake()
	{
		base.transform.localScale = new Vector3(this.m_startScale, this.m_startScale, this.m_startScale);
		this.m_currentScale = this.m_startScale;
		// Rates are scale units per second, fixed here from the inspector values; 0.1 to 1.2 over
		// one second grows by 1.1 per second.
		this.m_popInSpeed = (this.m_endScale - this.m_startScale) / this.m_popInTime;
		this.m_popOutSpeed = (this.m_endScale - this.m_startScale) / this.m_popOutTime;
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (this.m_direction < 0f)
		{
			this.m_currentScale += this.m_popOutSpeed * this.m_direction * Time.deltaTime;
		}
		else
		{
			this.m_currentScale += this.m_popInSpeed * this.m_direction * Time.deltaTime;
		}
		// Reaching m_endScale reverses direction, so later frames shrink at m_popOutSpeed.
		if (this.m_currentScale >= this.m_endScale)
		{
			this.m_direction *= -1f;
		}
		Vector3 localScale = base.transform.localScale;
		localScale = new Vector3(this.m_currentScale, this.m_currentScale, this.m_currentScale);
		base.transform.localScale = localScale;
		// Destruction depends on the timer alone, whatever the current scale.
		this.m_destroyTimer -= Time.deltaTime;
		if (this.m_destroyTimer < 0f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
