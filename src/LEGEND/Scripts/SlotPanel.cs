/*
 * Holds a panel's vertical screen position and moves the object in world space to match it through
 * the slot camera.
 */
using UnityEngine;

public class SlotPanel : MonoBehaviour
{
    public Camera m_slotCamera;

    Vector3 m_pos;

    float m_scrrenPosY;
    public float ScrrenPosY
    {
        get
        {
            return m_scrrenPosY;
        }
        set
        {
            // The setter reuses the x and depth captured in Start, so it must not be called before
            // Start has run.
            m_scrrenPosY = value;
            m_pos.y = m_scrrenPosY;
            gameObject.transform.position = m_slotCamera.ScreenToWorldPoint(m_pos);
        }
    }

    void Start()
    {
        m_pos = m_slotCamera.WorldToScreenPoint(gameObject.transform.position);
        Debug.Log(m_pos.ToString());

        m_scrrenPosY = m_pos.y;
    }

    void Update()
    {
    
    }
}
