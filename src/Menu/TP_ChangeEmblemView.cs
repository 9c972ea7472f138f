/*
 * Lets the user pick a club emblem, from the emblems in the item inventory, in a cover-flow list.
 * Setup collects these emblems, gives the list one parameter table for each (icon, name, id) and
 * preselects a given emblem id. Update keeps the name label in step with the selected item. OK
 * reports the selected emblem's id and Cancel reports -1; the caller closes the window with
 * CloseWindow.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TP_ChangeEmblemView : MonoBehaviour {
	public	delegate void	Callback( int _result );
	public	CoverFlowList	emblemList;
	public	Label			emblemName;

	/// <summary>
	/// Emblem count from the last Setup, equal to list.Count.
	/// </summary>
	int				itemNum;
	Callback		callback;

	/// <summary>
	/// Same order as the cover-flow items, so a SelectIndex is also an index into this list.
	/// </summary>
	List<EmblemData>	list	= new List<EmblemData>();

	/// <summary>
	/// Id reported by OK; Setup sets it to the requested id, and it is kept when no item is
	/// selected.
	/// </summary>
	int				selectID	= -1;
	int				oldIndex	= -1;

	public	GameObject		prefabScreenMask;
	GameObject		objectScreenMask;
	
	// Use this for initialization
	public	void		Awake () {
		// The first CoverFlowList in the scene gets the default GUI camera if it has none.
		CoverFlowList	cf	= FindObjectOfType(typeof(CoverFlowList)) as CoverFlowList;
		if( cf.m_Camera == null ) {
			cf.m_Camera		= GameObject.Find( "GUI Camera Default" ).camera;
		}

		CameraUtility.setupCamera();
	}
	public	void		Start () {
	}

	// Update is called once per frame
	public	void		Update () {
		int		index	= emblemList.SelectIndex;
		// The label is rewritten only when the index changes; a negative index leaves it as it is.
		if( index != oldIndex && index >= 0 ) {
			EmblemData[] emblem_list	= EmblemDataManager.MakeListForCreateClub();
			emblemName.Text		= list[index].name;
			oldIndex				= index;
		}
	}

	public	void Setup( int _id ) {
		emblemList.Clear();
		list.Clear();

		// Every inventory stack is checked; non-emblem items, and emblems without EmblemData, are
		// left out.
		ItemStack[]	data	=	new List<ItemStack>(GameStateManager.ItemStack.Value.Values).ToArray();
		for( int j = 0; j < data.Length; ++j ) {
			Debug.Log(j + ":" + data[j].item_id);
			ItemData	item	=	ItemDataManager.Get( data[j].item_id );
			if( item.category_id != ItemCategoryId.EMBLEM ) {
				continue;
			}

			EmblemData	emblem		=	EmblemDataManager.GetData( item );
			if (emblem != null) {
				list.Add(emblem);
			}
		}

		AssetBundle	bundle	= ResourceLoaderCache.Instance.getCacheData( AssetBundleData.Type.ITEM.GetLabel() ).bundle;

		itemNum			= list.Count;
		Hashtable[]	listParam	= new Hashtable[itemNum];
		for( int index = 0; index < itemNum; ++index ) {
			EmblemData	emblem		= (EmblemData)list[ index ];
			listParam[ index ]		= new Hashtable();
			// Without a loaded bundle, items get no texture but still get a name and id.
			if( bundle != null ) {
				listParam[ index ].Add( "SetTexture", bundle.Load( emblem.icon ) as Texture2D );
			}
			listParam[ index ].Add( "Name", 	emblem.name );
			listParam[ index ].Add( "Id", 		emblem.id);
		}
		// The cache is released only after all icons are loaded.
		ResourceLoaderCache.Instance.releaseCacheData( AssetBundleData.Type.ITEM.GetLabel() );

		Type	type		= typeof( CoverFlowListItem );
		emblemList.SetItem( type, listParam );

		selectID	= _id;
		int	select_index	= -1;
		for (int i = 0; i < list.Count; i++) {
			if (list[i].id == _id) {
				select_index = i;
				break;
			}
		}

		emblemList.Reset();

		// With no match, the middle item is selected: 5 emblems give index 2, 4 give 2, and 0 give
		// 0.
		if (select_index >= 0) {
			emblemList.SelectIndex	= select_index;
		} else {
			emblemList.SelectIndex	= itemNum / 2;
		}
	}

	public	void		OpenWindow(Callback _callback) {
		UserData		user	= GameStateManager.UserData.Value;
		// The user's current emblem is preselected.
		Setup( user.emblem_id );

		objectScreenMask	= Instantiate(prefabScreenMask) as GameObject;
		objectScreenMask.transform.parent = transform;

		GameStateManager.DeactivateChildren( gameObject, true );
		gameObject.SetActiveRecursively(true);
		callback = _callback;
	}

	public	void		CloseWindow() {
		Destroy( objectScreenMask );

		GameStateManager.DeactivateChildren( gameObject, false );
		gameObject.SetActiveRecursively(false);
	}

	public	void		OnClickButtonOK() {
		Debug.Log("OnClickButtonOK:" + emblemList.SelectIndex);

		// With no emblems, OK reports -1, as Cancel does.
		if (itemNum == 0) {
			selectID	= -1;
		} else if(emblemList.SelectIndex >= 0) {
			int	index	= emblemList.SelectIndex;
			selectID		= list[ index ].id;
		}

		if (callback != null) { callback( selectID ); }
	}

	public	void		OnClickButtonCancel() {
		Debug.Log("OnClickButtonCancel");
		if (callback != null) { callback( -1 ); }
	}
}
