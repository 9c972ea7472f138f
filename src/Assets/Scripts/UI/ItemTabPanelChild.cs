/*
 * Gives the common base for item-tab sub-panels such as detail, confirm and result screens, plus
 * the base for the per-category activators that switch between them. initialize must run before
 * activate, because activate does nothing while no panel manager is stored. The activate overloads
 * for specific data types narrow to the DataBasis version. A static button reference lets any
 * caller ask for a button label to be rewritten on the next frame. Helpers compute and store the
 * club's game points, capped at a configured maximum.
 */
using UnityEngine;
using DataBase;

public abstract partial class ItemTabPanelChild : MonoBehaviour
{
    // 子パネルのボタン押下を受け取るリスナーの共通型 (各子パネルの OnClickListener の基底)
    public interface OnClickListenerBase { }
    /// <summary>
    /// Listener marker that a sub-panel's button handlers can be given through initialize.
    /// </summary>
    public interface CallbackTabChild : OnClickListenerBase { }

    protected UIPanelManager mPanelManager;
    protected ItemTabPanel mParent;
    protected DataBasis mCurrentItemData;
    protected int mCurrentCount;
    protected OnClickListenerBase mOnClickListener;
    /// <summary>
    /// Shared by all instances: whichever instance updates first after changeButtonLabel handles
    /// the relabel.
    /// </summary>
    static GameObject _buttonObj = null;

    public virtual void initialize(UIPanelManager panelManager, OnClickListenerBase onClickListener)
    {
        mPanelManager = panelManager;
        mOnClickListener = onClickListener;
    }

    public virtual void activate(ItemTabPanel parent, DataBasis itemData, int count, bool skip = false)
    {
        if (mPanelManager == null)
        {
            return;
        }
        mParent = parent;
        mCurrentItemData = itemData;
        mCurrentCount = count;

    }

    public virtual void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
    {
        // The typed overloads forward with skip set to false, whatever the caller passed.
        activate(parent, (DataBasis)itemData, count, false);
    }

    public virtual void activate(ItemTabPanel parent, CommonFootballerData itemData, int count, bool skip = false)
    {
        activate(parent, (DataBasis)itemData, count, false);
    }
    void Update()
    {
        // Deferred relabel: only the first LabelButton with ITEM_BUTTON_NEG_OTHER gets the "back"
        // text, and then the request is cleared.
        if(_buttonObj != null)
        {
            LabelButton[] label = _buttonObj.GetComponentsInChildren<LabelButton>();
            if (label != null)
            {
                foreach (LabelButton btn in label)
                {
                    if (btn.textId.Equals(ItemConstants.ITEM_BUTTON_NEG_OTHER))
                    {
                        btn.Text = TextDataManager.Change(ItemConstants.ITEM_BUTTON_BACK);
                        break;
                    }
                }
                _buttonObj = null;
            }
        }
    }
    public static void changeButtonLabel(GameObject buttonObj)
    {
        _buttonObj = buttonObj;
    }
    /// <summary>
    /// Returns the current points, or 0 with no user data, plus addValue, capped at MAX_GAME_POINT.
    /// For example, with a maximum of 1000, 900 points plus 200 gives 1000. Only the upper bound is
    /// applied.
    /// </summary>
    public long getClubMoney(int addValue)
    {
        UserData userData = GameStateManager.UserData.Value;
        long max = GameConstantDataManager.Get("MAX_GAME_POINT").longValue;
        long currentMoney = userData != null ? userData.game_point : 0;
        currentMoney = currentMoney + addValue;
        if (currentMoney > max)
        {
            currentMoney = max;
        }
        return currentMoney;
    }
    public void setClubMoney(int addValue)
    {
        UserData userData = GameStateManager.UserData.Value;
        if (userData != null)
        {
            // Nothing is written when no user data is loaded.
            userData.game_point = getClubMoney(addValue);
        }
    }
}
/// <summary>
/// Base for the per-category coordinators that own a set of ItemTabPanelChild screens. activate
/// only records the parent, item and count so that later button callbacks can reopen screens for
/// the same item.
/// </summary>
public abstract class ItemTabPanelChildActivator : MonoBehaviour
{
    protected ItemTabPanel mParent;
    protected DataBasis mCurrentItemData;
    protected int mCurrentCount;

    public abstract void initialize(UIPanelManager panelManager);

    public virtual void activate(ItemTabPanel parent, DataBasis itemData, int count, bool skip = false)
    {
        mParent = parent;
        mCurrentItemData = itemData;
        mCurrentCount = count;
    }

    public virtual void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
    {
        activate(parent, (DataBasis)itemData, count, false);
    }

    public virtual void activate(ItemTabPanel parent, CommonFootballerData itemData, int count, bool skip = false)
    {
        activate(parent, (DataBasis)itemData, count, false);
    }
}
