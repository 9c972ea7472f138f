// Stand-in for EZ GUI's IUIListObject: an item of a UIScrollList (UIListItem, UIListItemContainer), with its place in
// the list and its text.
public interface IUIListObject : IUIObject
{
	int Index { get; set; }
	string Text { get; set; }
}
