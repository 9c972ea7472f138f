/*
 * Shows a credits window. OpendWindow adds a screen mask as a child, switches the window on, shows
 * the master data version and builds the help-text list. CloseWindow destroys that mask, switches
 * the window off and calls back with 0.
 */
using UnityEngine;

public class OP_CreditView : MonoBehaviour {
	
    
    public ScrollList CreditList;
    public OP_HelpDataView helpDataPrefab;
    private OP_HelpDataView helpDataObject;
	public Label labelMasterDataVersion;
	public UnityEngine.GameObject prefabScreenMask;
    private UnityEngine.GameObject objectScreenMask;
    
    public delegate void Callback(int _result); 
	private Callback callback;
    
    void Awake()
	{
		
	}
	
	void Start()
	{
        
    }

	void Update()
	{

	}
	
	public void OpendWindow(Callback _callback)
	{
		//Generate screen mask.
		objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
		objectScreenMask.transform.parent = transform;
		
		//Deactivate the controls of child classes.
		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively(true);
		
		labelMasterDataVersion.Text = "DataVer:" + TextDataManager.Instance.MasterVersion;
		//Setup member list.
		SetupWindow();
		callback = _callback;

    }
	
	public void CloseWindow()
	{
		// Each open instantiates a new mask, so closing destroys it to keep masks from stacking
		// up.
		Destroy(objectScreenMask);
		GameStateManager.DeactivateChildren(gameObject, false);
		gameObject.SetActiveRecursively(false);
		
		if ( callback != null ) callback(0);
	}

    private void SetupWindow()
    {
        // The list is built only on the first open; later opens reuse the cached helpDataObject.
        if (helpDataObject == null)
        {
            // The generator is looked up by type name; if it is missing, nothing is built and the
            // next open tries again.
            OP_HelpListGenerator generator = CreditList.GetComponent("OP_HelpListGenerator") as OP_HelpListGenerator;
            if (generator != null)
            {
                if (helpDataObject != null)
                {
                    Destroy(helpDataObject);
                    helpDataObject = null;
                }
                // The instantiated view is filled with the help text list and handed to the
                // generator, which shows it in CreditList.
                helpDataObject = Instantiate(helpDataPrefab) as OP_HelpDataView;

                helpDataObject.SetData(HelpTextDataManager.GetHelpTextDataList(-1), Label.Align.Left, 40);
                generator.SetList(helpDataObject);
            }
        }
    }
    
    public void OnButtonClickCancel()
	{
        Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);
        CloseWindow();
	}
}
