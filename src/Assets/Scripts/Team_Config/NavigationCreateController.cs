/*
 * Builds a row of indicator icons and lights one of them. setCreateNavigationIcon computes
 * positions 20 units apart, centred on x 370 at y 233. It instantiates one prefab per position
 * under m_parentNavigation and sets isRunning. changeNavigationIconActive then switches the icon
 * at the given index ON and all others OFF, and does nothing until icons have been created.
 */
using UnityEngine;

public class NavigationCreateController : MonoBehaviour
{
    NavigationIconController[] m_navigationIconArray;
    public GameObject m_navigationPrefab;
    public GameObject m_parentNavigation;
    bool isRunning;

    Vector3[] m_positionArray;

    public void setCreateNavigationIcon(int in_length)
    {
        // Fewer than two icons creates nothing and leaves isRunning false, so later highlight
        // calls are ignored.
        if (in_length > 1)
        {
            isRunning = true;

            m_navigationIconArray = new NavigationIconController[in_length];
            m_positionArray = new Vector3[in_length];

            // An even count of 4 (half 2) gives x 340, 360, 380 and 400, centred on 370 with no
            // icon on the centre itself.
            if (in_length % 2 == 0)
            {
                //偶数
                int count = 0;

                int tmpLength = in_length / 2;

                for (int i = 0; i < tmpLength; ++i)
                {
                    m_positionArray[i] = new Vector3((380 - (tmpLength - i) * 20), 233, 0);
                    ++count;
                }

                for (int i = 1; i < tmpLength + 1; ++i)
                {
                    m_positionArray[count] = new Vector3((360 + i * 20), 233, 0);
                    ++count;
                }
            }
            else if (in_length % 2 == 1)
            {
                //奇数
                int count = 0;

                // An odd count of 3 (half 1) gives x 350, 370 and 390, with the middle icon
                // exactly on 370.
                int tmpLength = in_length / 2;

                for (int i = 0; i < tmpLength; ++i)
                {
                    m_positionArray[i] = new Vector3((370 - (tmpLength - i) * 20), 233, 0);
                    ++count;
                }

                m_positionArray[tmpLength] = new Vector3(370, 233, 0);
                ++count;

                for (int i = 1; i < tmpLength + 1; ++i)
                {
                    m_positionArray[count] = new Vector3((370 + i * 20), 233, 0);
                    ++count;
                }
            }

            for (int i = 0; i < in_length; ++i)
            {
                // Each icon is parented before createPosition sets its localPosition, so the
                // positions are relative to m_parentNavigation.
                GameObject tmp = Instantiate(m_navigationPrefab) as GameObject;
                tmp.transform.parent = m_parentNavigation.transform;

                m_navigationIconArray[i] = tmp.GetComponent<NavigationIconController>();

                m_navigationIconArray[i].createPosition(m_positionArray[i]);

                tmp = null;
            }
        }
        else
        {
            isRunning = false;
        }
    }

    public void changeNavigationIconActive(int in_index)
    {
        if (isRunning == true)
        {
            Debug.Log("<color=lime> Call changeNavigationIconActive</color>");

            for (int i = 0; i < m_navigationIconArray.Length; ++i)
            {
                // An index outside 0 to length - 1 turns every icon OFF.
                if (i == in_index)
                {
                    Debug.Log("<color=lime> Call changeNavigationIconActive continue" + i + "</color>");
                    m_navigationIconArray[i].setNavigation(ENAVIGATION.ON);
                }
                else
                {
                    Debug.Log("<color=lime> Call changeNavigationIconActive next" + i + "</color>");
                    m_navigationIconArray[i].setNavigation(ENAVIGATION.OFF);
                }
            }
        }
    }
    // Use this for initialization 
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
