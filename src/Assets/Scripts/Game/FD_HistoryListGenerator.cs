/*
 * Fills a scroll list with one row per ActivityData. Rows are stacked downward by item height,
 * each row carries its record as Data, and the array is cached between calls. Count, FrontObject
 * and ItemResetPosition pass through to scrollFriendList, and the two Push overloads always return
 * false.
 */
using UnityEngine;
using System.Collections.Generic;

public class FD_HistoryListGenerator : MonoBehaviour {
	public ScrollList scrollFriendList;
	public FriendList friendList;

	private ActivityData[] activityDataArray;
	private int currentSelectedIndex;

	public void SetFriendHistoryList(ActivityData[] _item)
	{
		// Null input clears the cache and leaves one null entry in the list, unless the cache was
		// already null, in which case nothing changes; non-null input replaces the cache only when
		// the length or an id at some position differs.
		if (_item == null) {
			if(activityDataArray == null
			   )return;
			activityDataArray = null;
		}

		if (activityDataArray != null) {
			if(activityDataArray.Length == _item.Length){
				for(int i = 0 ; i < activityDataArray.Length ; i++){
					if(activityDataArray[i].id != _item[i].id){
						activityDataArray = _item;
						break;
					}
				}
			}else{
				activityDataArray = _item;
			}
						
		} else {
			activityDataArray = _item;
		}

		
		List<UIListItemContainer> item_list = new List<UIListItemContainer>();
		if( activityDataArray != null )
		{
			// Rows are one collider height apart: a prefab Y scale of 2 with a collider size of 40
			// gives a half height of 40, so rows sit at -40, -120, -200.
			float half_height = friendList.itemPrefab.transform.localScale.y * friendList.itemPrefab.GetComponent<BoxCollider>().size.y * 0.5f;
			
			for( int i = 0; i < activityDataArray.Length; i++ )
			{
				UIListItemContainer listItem;

				listItem = (UIListItemContainer)friendList.Instantiate();

				listItem.Data = activityDataArray[i];

				listItem.transform.localPosition = new Vector3(listItem.transform.localPosition.x
				                                               , -(half_height + ( i * ( half_height * 2.0f ) ))) ;
				item_list.Add(listItem);

			}
		}
		else
		{
			item_list.Add( null );
		}
		scrollFriendList.Clear();
		scrollFriendList.AddRange( item_list );
		scrollFriendList.Refresh();
	}


	/// <summary>
	/// Both Push overloads return false without adding anything to the list.
	/// </summary>
	public bool Push(IUIObject obj)
	{
		return false;
	}

	public bool Push(int index, IUIObject obj)
	{
		return false;
	}

	/// <summary>
	/// Reports the scroll list's own item count, which includes the null placeholder entry after a
	/// null input.
	/// </summary>
	public int Count
	{
		get { return scrollFriendList.Count; }
	}

	public IUIObject FrontObject
	{
		get{
			return scrollFriendList.FrontObject;
		}
	}

	public void ItemResetPosition()
	{
		scrollFriendList.ListResetPosition();
	}
}
