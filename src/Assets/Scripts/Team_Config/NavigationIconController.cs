/*
 * Two-state icon with one child object for the ON look and one for OFF. Awake starts it OFF.
 * setNavigation shows exactly one child for ON or OFF, or hides both for NOT_ACTION, and
 * createPosition places the icon relative to its parent.
 */
using UnityEngine;

public class NavigationIconController : MonoBehaviour
{
    public GameObject m_navigationOn;
    public GameObject m_navigationOff;

    void Awake()
    {
        m_navigationOn.SetActive(false);
        m_navigationOff.SetActive(true);
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// ナビゲーションのON/OFFのセット
    /// </summary>
    public void setNavigation(ENAVIGATION in_eNavigation)
    {
        switch (in_eNavigation)
        {
            case ENAVIGATION.ON:
                m_navigationOn.SetActive(true);
                m_navigationOff.SetActive(false);
                break;
            case ENAVIGATION.OFF:
                m_navigationOn.SetActive(false);
                m_navigationOff.SetActive(true);
                break;

            //どちらもOFFの状態
            case ENAVIGATION.NOT_ACTION:
                m_navigationOn.SetActive(false);
                m_navigationOff.SetActive(false);
                break;
            // Any other value leaves both children as they were.
            default:
                break;
        }
    }


    public void createPosition(Vector3 in_pos)
    {
        transform.localPosition = in_pos;
    }
}
