using UnityEngine;

public class EffectCoachSystemUpDown : MonoBehaviour
{
	/// <summary>
	/// 底位置
	/// </summary>
	public float m_bottom=0;
	/// <summary>
	/// 天井位置
	/// </summary>
	public float m_top=1;
	/// <summary>
	/// 上下の移動スピード
	/// </summary>
	public float m_floatSpeed=0.01f;
	/// <summary>
	/// 移動方向
	/// </summary>
	private float m_direction = 1f;
	/// <summary>
	/// 回転の中心
	/// </summary>
	public Transform m_center;
	/// <summary>
	/// 回転軸
	/// </summary>
	public Vector3 m_axis = Vector3.up;
	/// <summary>
	/// 中心からの距離
	/// </summary>
	public float m_radius = 2.0f;
	/// <summary>
	/// 中心から半径に近づくスピード
	/// </summary>
	public float m_radiusSpeed = 0.5f;
	/// <summary>
	/// 回転スピード
	/// </summary>
	public float m_rotationSpeed = 80.0f;
	/// <summary>
	/// 回転軸上でのエフェクトの表示フラグ
	/// </summary>
	public bool m_captainEffectFlag=true;
	/// <summary>
	/// 光の玉エフェクトの表示フラグ
	/// </summary>
	public bool m_starEffectFlag = true;
	/// <summary>
	///  回転エフェクトの表示フラグ
	/// </summary>
	public bool m_subEffectFlag = true;
	/// <summary>
	/// 回転軸上でのエフェクト
	/// </summary>
	public TrailRenderer m_captainEffect;
	/// <summary>
	///  光の玉エフェクト
	/// </summary>
	public TrailRenderer m_starEffect;
	/// <summary>
	/// 回転エフェクト
	/// </summary>
	public TrailRenderer m_subEffect;
	// Update is called once per frame
	void Update ()
	{
		//ふわふわ
		Vector3 pos = this.transform.localPosition;
		// Moves m_floatSpeed per frame, not per second, in local space.
		pos.y += m_direction * m_floatSpeed;

		// The step is applied before the check, so y can pass a bound by up to one step; reversing
		// then brings it back.
		if(pos.y>=m_top||pos.y<=m_bottom)
		{
			m_direction*=-1;
		}

		this.transform.localPosition = pos;

		// Assigned every frame so flag changes apply immediately; all three trails must be set.
		m_captainEffect.enabled = m_captainEffectFlag;
		m_starEffect.enabled = m_starEffectFlag;
		m_subEffect.enabled = m_subEffectFlag;

	}
}
