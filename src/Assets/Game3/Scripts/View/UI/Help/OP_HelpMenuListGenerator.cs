using UnityEngine;

/// <summary>
/// ヘルプメニューリストジェネレータ
/// </summary>
public class OP_HelpMenuListGenerator : ListGenerator
{

	/// <summary>
	/// Starts as an empty array so GetListCount works before SetList is called. Passing null to
	/// SetList makes GetListCount throw.
	/// </summary>
	private HelpMenuData[] dataList = new HelpMenuData[0];
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public OP_HelpMenuListGenerator() : base(false) {}
	
	/// <summary>
	/// ユーザーデータのセットアップ
	/// </summary>
	/// <param name="list"></param>
	public void SetList (HelpMenuData[] _list)
	{
		dataList = _list;
		
		SetupList();
	}
	
	/// <summary>
	/// リストのカウント数を取得
	/// </summary>
	/// <returns></returns>
	protected override int GetListCount()
	{
		return dataList.Length;
	}
	
	/// <summary>
	/// リストアイテムのテキストセット
	/// </summary>
	/// <param name="item"></param>
	protected override void SetListItem(ref IUIListObject item)
	{
		if(dataList != null)
		{
			// The item index must be within dataList. Data carries the menu id for the item.
			int index = item.Index;
			HelpMenuData current = dataList[index];
			
			// テキスト
			item.Text = current.text;
			
			// 配置変更用データ
			item.Data = current.id;
		}
	}
}
