/*
 * Animates the gacha lever when it is dragged: the lever moves down to y 50, returns to its
 * starting height, then calls StartRoulette on the control set through SetControl. The back panel
 * and the pull hints hide on the first drag. m_drag is never cleared in this class, so later drags
 * are ignored.
 */
using UnityEngine;

public class ItemGachaLever : MonoBehaviour
{
	private ItemGachaControl m_ItemGachaControl;
	public LabelButton m_LeverButton;
	public CObjectAnimation m_arrowDown;
	public CObjectAnimation m_pullImage;
	public GameObject m_backButtonPanel;

	private bool m_isAnimationEnd;
	private bool m_drag;


	private float m_defaultPosY = 198;	
	public float m_fLeverSpeed = 0.5f;
	public iTween.EaseType m_easeType = iTween.EaseType.easeInOutCubic;

	public void SetControl(ItemGachaControl _itemGachaControl)
	{
		m_ItemGachaControl = _itemGachaControl;
	}


	public void OnDrag()
	{
		if (m_drag)
		{
			return;
		}

		m_drag = true;
		m_isAnimationEnd = false;

		// onCompleteparams captures m_isAnimationEnd when the hash is built, which is false here,
		// so the first completion takes the return branch.
		iTween.MoveTo(m_LeverButton.gameObject, iTween.Hash("y", 50, "time", m_fLeverSpeed, "oncomplete", "CompleteHandler", "oncompletetarget", this.gameObject, "onCompleteparams", m_isAnimationEnd, "easetype", m_easeType));
		m_LeverButton.isPlaySeClick = false;
		m_backButtonPanel.SetActive(false);
		m_arrowDown.gameObject.SetActive(false);
		m_pullImage.gameObject.SetActive(false);
	}

	public void CompleteHandler(bool in_isAnimationEnd)
	{
		//レバーが上から下
		if (!in_isAnimationEnd)
		{
			m_isAnimationEnd = true;
			// This second move passes true, so its completion calls StartRoulette.
			iTween.MoveTo(m_LeverButton.gameObject, iTween.Hash("y", m_defaultPosY, "time", m_fLeverSpeed, "oncomplete", "CompleteHandler", "oncompletetarget", this.gameObject, "onCompleteparams", m_isAnimationEnd, "easetype", m_easeType));
		}
		//レバーのドラッグ終了処理
		else
		{
			m_ItemGachaControl.StartRoulette();
		}
	}

	void Start()
	{
		m_drag = false;
		m_isAnimationEnd = false;
		// The return height is read from the button's position at start, replacing 198.
		m_defaultPosY = m_LeverButton.transform.position.y;
		m_arrowDown.callAlphaLoopAnimation(1.0f, iTween.LoopType.loop);
		m_pullImage.callAlphaLoopAnimation(1.0f, iTween.LoopType.loop);
	}
}
