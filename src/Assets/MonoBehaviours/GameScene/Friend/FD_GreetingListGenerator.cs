/*
 * Lists every greeting comment. Each count request reloads the full comment table, and each row
 * shows the comment text with its id stored in the item's Data.
 */
using System;

public class FD_GreetingListGenerator : ListGenerator
{
	private GreetingCommentData[] dataList = new GreetingCommentData[0];

	public FD_GreetingListGenerator() : base(false)
	{
	}

	protected override int GetListCount()
	{
		this.dataList = DataBase.ManagerBase<GreetingCommentDataManager, GreetingCommentData>.AllDataToArray;
		return this.dataList.Length;
	}

	protected override void SetListItem(ref IUIListObject item)
	{
		int index = item.Index;
		GreetingCommentData greetingCommentData = this.dataList[index];
		item.Text = greetingCommentData.comment;
		item.Data = greetingCommentData.id;
	}
}
