// Stand-in for EZ GUI's IUIObject: what every EZ GUI control is (passed to the value-changed and snapped delegates).
public interface IUIObject : IEZDragDrop
{
}
