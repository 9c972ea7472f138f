using UnityEngine;

/// <summary>
/// ヘルプリストジェネレータ
/// </summary>
public class OP_HelpListGenerator : ListGenerator
{
	/// <summary>
	/// // コンストラクタ
	/// </summary>
	public OP_HelpListGenerator() : base(false) {}

	/// <summary>
	/// This list shows a single item that hosts the whole help content view.
	/// </summary>
	private OP_HelpDataView data;
	
	/// <summary>
	/// データのセット
	/// </summary>
	/// <param name="list"></param>
	public void SetList (OP_HelpDataView _data )
	{

		data = _data;
		
		if(data != null)
		{
			UIListItem listItem = itemPrefab.gameObject.GetComponent("UIListItem") as UIListItem;
		 
			// The prefab's height is set to the content height before SetupList, so the list is
			// built with an item tall enough for the content.
			listItem.height = data.height;
			
			SetupList();
		}
		
	}
	
	/// <summary>
	/// リストのカウント数を取得
	/// </summary>
	/// <returns></returns>
	protected override int GetListCount()
	{
		if(data != null)
		{
			return 1;
		}
		
		return 0;
	}
	
	/// <summary>
	/// リストアイテムのテキストセット
	/// </summary>
	/// <param name="item"></param>
	protected override void SetListItem(ref IUIListObject _item)
	{
		if(data != null)
		{
			// The content view is reparented under the list item and moved onto its position.
			data.transform.parent = _item.gameObject.transform;
			data.transform.position = _item.gameObject.transform.position;
		}
	}
}
