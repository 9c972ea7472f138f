// Stand-in for EZ GUI's UIPanel: the ordinary panel; everything it is used for sits in UIPanelBase.
public class UIPanel : UIPanelBase
{
}
