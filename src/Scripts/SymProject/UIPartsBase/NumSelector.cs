/*
 * A number picker: a Label shows the current entry of m_strList, and a ScrollListForPrefab of
 * NumberListItem rows, built in Start from that array, opens as a popup. Opening the popup saves
 * the global SimpleButton and CoverFlowList enables and turns them off; closing it by a selection,
 * by a click while the list is disabled, or when a modal dialog appears restores them. Update
 * shows or hides the list every frame according to m_bShowList. A selection sets Index, calls the
 * method named by methodToInvokeOnSelect on the target script through reflection, and plays a
 * sound.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public class NumSelector : MonoBehaviour
{
	/// <summary>
	/// The length is read once in Awake, so resizing the array later does not change the number of
	/// rows built in Start.
	/// </summary>
	public string []		m_strList = new string [ 10 ];
	private int				m_nCount;
	
	public ScrollListForPrefab	m_List;
	public Label			m_Number;
	public bool				m_bUseTextId;
	
	private bool			m_bEnableList = true;
	
	private bool			m_bEnableSimpleButton;
	private bool			m_bEnableCoverFlowList;
	
	private string			m_strNumber = string.Empty;
	/// <summary>
	/// A value of -1 means nothing has been chosen yet; Start then selects entry 0.
	/// </summary>
	private int				m_nIndex = -1;
	
	private bool			m_bShowList;
	
	public MonoBehaviour	scriptWithMethodToInvoke;
	public string			methodToInvokeOnSelect;
	
	/// <summary>
	/// Static, so the value is shared by every NumSelector.
	/// </summary>
	private static bool		m_bEnable = true;
	public static bool Enable
	{
		get
		{
			return m_bEnable;
		}
		set
		{
			m_bEnable = value;
		}
	}
	
	public bool EnableList
	{
		get
		{
			return m_bEnableList;
		}
		set
		{
			m_bEnableList = value;
		}
	}

	// EntrySettingがないので付け足し
	public string m_strSelectedSe = "13_button";
	
	public string Number
	{
		get
		{
			return m_strNumber;
		}
	}

	public int Index
	{
		get
		{
			return m_nIndex;
		}
		set
		{
			m_nIndex = value;
			// There is no bounds check: the value must lie between 0 and m_strList.Length - 1 or
			// the array access throws.
			m_strNumber = m_strList[m_nIndex];
			                            
			if (m_bUseTextId)
			{
				// With m_bUseTextId set, the entries are text ids that are resolved to display
				// text, while Number still returns the raw id.
				m_Number.Text = TextDataManager.Change(m_strNumber);
			}
			else
			{
				m_Number.Text = m_strNumber;
			}
		}
	}
	
	private void Awake()
	{
		m_nCount = m_strList.Length;
	}

	private void Start()
	{
		GameStateManager.DeactivateChildren(m_List.gameObject, false);
		m_List.gameObject.SetActiveRecursively(false);

		if (m_nCount > 0)
		{
			Hashtable [] tbl = new Hashtable [ m_nCount ];

			for (int i = 0; i < m_nCount; i++)
			{
				tbl[i] = new Hashtable();
				// Each row gets its index under "Id" and its string under "Number", the same names
				// as the NumberListItem methods.
				tbl[i].Add("Id", i);
				tbl[i].Add("Number", m_strList[i]);
			}

			Type type = typeof(NumberListItem);
			m_List.SetItem (type, tbl );
			
			if (m_nIndex < 0)
			{
				Index = 0;
			}
		}
	}
	
	private void Update()
	{
		DialogManager dm = DialogManager.Instance;
		// When a modal dialog appears, the popup is closed and the saved enables are restored
		// before the visibility below is applied.
		if (dm.IsModal && m_bShowList)
		{
			SimpleButton.Enable = m_bEnableSimpleButton;
			CoverFlowList.Enable = m_bEnableCoverFlowList;
			
			m_bShowList = false;
		}
		GameStateManager.DeactivateChildren(m_List.gameObject, m_bShowList);
		m_List.gameObject.SetActiveRecursively(m_bShowList);
	}
	
	public void OnClickNumSelect()
	{
		if (!m_bEnableList)
		{
			if (m_bShowList)
			{
				SimpleButton.Enable = m_bEnableSimpleButton;
				CoverFlowList.Enable = m_bEnableCoverFlowList;

				m_bShowList = false;
			}
			return;
		}
		
		m_bShowList = true;
		
		// The current global enables are saved before being turned off, so closing can put back
		// whatever state they had.
		m_bEnableSimpleButton = SimpleButton.Enable;
		SimpleButton.Enable = false;
		m_bEnableCoverFlowList = CoverFlowList.Enable;
		CoverFlowList.Enable = false;
	}
	
	public void OnNumSelect(object objSelectItem)
	{
		m_bShowList = false;
		if (objSelectItem != null)
		{
			UIListItem item = (UIListItem)objSelectItem;
			int index = item.Index;
			Index = index;
			
			if (scriptWithMethodToInvoke != null)
			{
				Type scriptType = scriptWithMethodToInvoke.GetType();
				// Type.GetMethod with only a name looks up public methods; if none is found, the
				// call is skipped without error.
				MethodInfo methodInfo = scriptType.GetMethod(methodToInvokeOnSelect);
				if (methodInfo != null)
				{
					methodInfo.Invoke(scriptWithMethodToInvoke, null);
				}
			}
		}
		
		// The sound and the restore of the enables also run when the selected object is null.
		Sound.PlaySe (m_strSelectedSe);		
		SimpleButton.Enable = m_bEnableSimpleButton;
		CoverFlowList.Enable = m_bEnableCoverFlowList;
	}
}
