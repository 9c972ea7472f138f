/*
 * A scroll-list row that shows one of four layouts picked by m_nItemType and, in layout 0, a
 * selection frame, rarity stars and a name label. Outside code fills the row through the setters.
 * Start links the child button to the enclosing list's callback script and gathers the Star1 to
 * Star8 sprites. Update then reapplies the layout every frame and writes the name to the text
 * renderer once after each Name call. Start expects the list components on the grandparent
 * transform.
 */
using UnityEngine;

public class PlayerNameListItem : MonoBehaviour {

	public long m_nId = -1;
	public int m_nPosition;
	public string m_strName;
	public int m_nRare = -1;
	public int m_nItemType;
	public int m_nNumber;
	public object m_Player;
	public GameObject m_NameType;
	public GameObject m_StamenType;
	public GameObject m_BenchType;
	public GameObject m_ReserveType;
	public GameObject m_SelectFrame;
	public ImageSelectSprite m_Position;
	public ImageSelectSprite[ ] m_objStars = new ImageSelectSprite[8];
	bool m_bUpdate = false;
	UIScrollList m_List;
	ScrollListForPrefab m_ListScript;
	
	//0:NameType 1:StamentType 2:BenchType 3;ReserveType

	public void Id(long nId) {
		m_nId = nId;
	}
	public void Name(string strName) {
		m_strName = strName;
		// Update clears this flag only after it finds a SystemFontRenderer while the name layout
		// is active, so a name set under another layout waits until layout 0 is shown.
		m_bUpdate = true;
	}
	public void ItemType(int nItemType) {
		m_nItemType = nItemType;
	}
	public void Position(int nPosition) {
		m_nPosition = nPosition;
		// The position sprite's frame is set at once, so m_Position must be assigned before this
		// is called.
		m_Position.SelectImage = nPosition;
	}
	public void Number(int nNumber) {
		m_nNumber = nNumber;
	}
	public void Player(object player) {
		m_Player = player;
	}
	public void Rare(int nRare) {
		m_nRare = nRare;
	}
	
	void Start() {
		Transform	parent;
		
		parent = this.transform.parent.parent;
		
		if(m_List == null)	{	m_List = (UIScrollList)parent.GetComponent("UIScrollList");	}
		if(m_ListScript == null)	{	m_ListScript = (ScrollListForPrefab)parent.GetComponent("ScrollListForPrefab");	}
		
		
		SimpleButton button = this.GetComponentInChildren<SimpleButton>();
		button.scriptWithMethodToInvoke = m_ListScript.scriptWithMethodToInvoke;
		// The row passes itself as the button parameter, so the list's callback receives this
		// component and can read its fields.
		button.methodParam = this;
			button.m_Camera = m_List.renderCamera;
			button.PushOfs = 5f;
		
		// Child names count from 1: slot 0 looks for "Star1" and slot 7 for "Star8". A missing
		// child leaves its slot unchanged, and every star found starts unlit.
		for( int n = 0;n < m_objStars.Length;n ++ ) {
			Transform	tr = this.transform.FindChild("Star" + (n + 1));
			if(tr != null) {
				m_objStars[n] = tr.GetComponent<ImageSelectSprite>();
			}
			
			if(m_objStars[n] != null) {
				m_objStars[n].SelectImage = 0;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// Any value outside 0 to 3 matches no case, so the visibility left from an earlier frame
		// stays.
		switch(m_nItemType) {
		case 0:
			GameStateManager.DeactivateChildren(m_NameType, true);
			GameStateManager.DeactivateChildren(m_StamenType, false);
			GameStateManager.DeactivateChildren(m_BenchType, false);
			GameStateManager.DeactivateChildren(m_ReserveType, false);
			m_NameType.SetActiveRecursively(true);
			m_StamenType.SetActiveRecursively(false);
			m_BenchType.SetActiveRecursively(false);
			m_ReserveType.SetActiveRecursively(false);
			
			// The frame and stars refresh only while the list has a selected item. With no
			// selection they keep their last state.
			UIListItem	uilistitem = m_ListScript.SelectItem;
			if(uilistitem != null) {
				PlayerNameListItem script = (PlayerNameListItem)uilistitem.GetComponent("PlayerNameListItem");
				if(script == this) {
					m_SelectFrame.active = true;
				}
				else {
					m_SelectFrame.active = false;
				}
				
				if(m_nRare >= 0) {
					RarityData rarityData = DataBase.ManagerBase<RarityDataManager, RarityData>.Get( m_nRare );
					if(rarityData != null) {
						for(int n = 0;n < m_objStars.Length;n ++) {
							if(m_objStars[n] != null) {
								// The rarity id is the count of lit stars: an id of 3 lights slots
								// 0 to 2 and clears slots 3 to 7.
								if(n < rarityData.id) {
									m_objStars[n].SelectImage = 1;
								}
								else {
									m_objStars[n].SelectImage = 0;
								}
							}
						}
					}
				}
			}
			break;
		case 1:
			GameStateManager.DeactivateChildren(m_NameType, false);
			GameStateManager.DeactivateChildren(m_StamenType, true);
			GameStateManager.DeactivateChildren(m_BenchType, false);
			GameStateManager.DeactivateChildren(m_ReserveType, false);
			m_NameType.SetActiveRecursively(false);
			m_StamenType.SetActiveRecursively(true);
			m_BenchType.SetActiveRecursively(false);
			m_ReserveType.SetActiveRecursively(false);
			break;
		case 2:
			GameStateManager.DeactivateChildren(m_NameType, false);
			GameStateManager.DeactivateChildren(m_StamenType, false);
			GameStateManager.DeactivateChildren(m_BenchType, true);
			GameStateManager.DeactivateChildren(m_ReserveType, false);
			m_NameType.SetActiveRecursively(false);
			m_StamenType.SetActiveRecursively(false);
			m_BenchType.SetActiveRecursively(true);
			m_ReserveType.SetActiveRecursively(false);
			break;
		case 3:
			GameStateManager.DeactivateChildren(m_NameType, false);
			GameStateManager.DeactivateChildren(m_StamenType, false);
			GameStateManager.DeactivateChildren(m_BenchType, false);
			GameStateManager.DeactivateChildren(m_ReserveType, true);
			m_NameType.SetActiveRecursively(false);
			m_StamenType.SetActiveRecursively(false);
			m_BenchType.SetActiveRecursively(false);
			m_ReserveType.SetActiveRecursively(true);
			break;
		}

		// The label is written only while the name layout is visible.
		if(m_bUpdate && m_NameType.active) {
			SystemFontRenderer systemFontRenderer = gameObject.GetComponentInChildren<SystemFontRenderer>();
			if(systemFontRenderer != null) {
				systemFontRenderer.text = m_strName;
				systemFontRenderer.Update();
				m_bUpdate = false;
			}
		}
	}
}
