/*
 * Shows the usage-agreement text as a scroll list inside a modal window. Awake loads the agreement
 * strings if none are present, and OnDestroy resets that data. Start builds one list item per
 * string, with a height derived from the text length. Opening and closing add or remove a screen
 * mask, toggle activation and fire the stored callback with 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class Login_UserPolicyScrollViewWindow : MonoBehaviour
{
	public delegate void Callback( int _result );

    private Callback    callback;

    public GameObject  prefabScreenMask;
    private GameObject  objectScreenMask;

    private bool        isPushButton;
	private bool		m_bSetupScrollList	= false;		//	スクロールリストのリストが生成されているかどうか

	void Awake()
	{
		if( UseAgreementDataManager.Count == 0 )
		{
			UseAgreementDataManager.Instance.Load();
		}
	}

	private void OnDestroy()
	{
		if( UseAgreementDataManager.IsExistInstance )
		{
			UseAgreementDataManager.Instance.Reset();
		}
	}

    // Use this for initialization
    private void Start()
    {
        setupScrollList();
    }

    // Update is called once per frame
    private void Update()
    {
        
    }

    private void setupScrollList()
    {
		// Guards against adding the items twice if setup runs again.
		if( m_bSetupScrollList )	return;
		
		List<string> strList = UseAgreementDataManager.GetStrList();

        // The item prefab comes from Resources, and the scroll view is found by its scene name, so
        // an object named "UserPolicyScrollView" must exist when Start runs.
        GameObject objItem = (GameObject)Resources.Load("Login/UserPolicyListItem");

        GameObject objScrollView = GameObject.Find("UserPolicyScrollView");
        UIScrollList scrollViewList = objScrollView.GetComponent<UIScrollList>();

        for (int i = 0; i < strList.Count; ++i)
        {
            GameObject objListItem = (GameObject)Instantiate(objItem);
            UIListItem listItem = objListItem.GetComponent<UIListItem>();
            Label label = objListItem.GetComponentInChildren<Label>();
            label.text = strList[i];

            // Rows = length / 80, rounded up, with one row raised to two; each row is 28 units.
            // 170 characters give 3 rows (84), 50 characters give 2 rows (56), and an empty string
            // gives 0.
            int	nCount	= strList[i].Length / 80;
            if(	strList[i].Length % 80 > 0 )
            {
            	nCount ++;
        	}
            if( nCount == 1)
            	nCount ++;

			listItem.height = 28 * nCount;
			label.textHeight	= 28 * nCount;
			scrollViewList.AddItem(listItem);
        }

		m_bSetupScrollList	= true;
    }

    public void OpendWindow(Callback _callback)
    {
        objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
        objectScreenMask.transform.parent = transform;
        objectScreenMask.transform.position = transform.position;

        GameStateManager.DeactivateChildren(gameObject, true);
        gameObject.SetActiveRecursively(true);

        callback = _callback;
        isPushButton = false;
    }

    public void CloseWindow()
    {
        Destroy(objectScreenMask);

        GameStateManager.DeactivateChildren(gameObject, false);
        gameObject.SetActiveRecursively(false);

        if( callback != null )
		{
			callback( 0 );
		}
    }

    /// <summary>
    /// The first tap closes the window; isPushButton ignores further taps until OpendWindow runs
    /// again.
    /// </summary>
    public void OnButtonClickClose()
    {
        if (isPushButton)
        {
            return;
        }

        isPushButton = true;

        CloseWindow();
    }
}
