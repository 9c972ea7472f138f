/*
 * Keeps the mask, the result frame and the touch prompt hidden from Start until callOnMaskActive
 * shows them. That call tints the mask half-transparent white and starts both ping-pong alpha
 * loops with 0.75.
 */
using UnityEngine;

/// <summary>
/// アイテムガチャ 抽選結果の表示 (マスクを掛けて当選枠と「画面をタッチ」を点滅させる)
/// </summary>
public class ItemGachaResultGUI : MonoBehaviour
{
	public GameObject m_maskObj;

	public CObjectAnimation m_frameObj;

	public CObjectAnimation m_preseTouchStringObj;

	private void Start()
	{
		m_maskObj.SetActive(false);
		m_frameObj.gameObject.SetActive(false);
		m_preseTouchStringObj.gameObject.SetActive(false);
	}

	public void callOnMaskActive()
	{
		m_maskObj.SetActive(true);
		m_maskObj.renderer.material.color = new Color(1f, 1f, 1f, 0.5f);
		m_frameObj.gameObject.SetActive(true);
		m_preseTouchStringObj.gameObject.SetActive(true);
		m_frameObj.callAlphaLoopAnimation(0.75f, iTween.LoopType.pingPong);
		m_preseTouchStringObj.callAlphaLoopAnimation(0.75f, iTween.LoopType.pingPong);
	}
}
