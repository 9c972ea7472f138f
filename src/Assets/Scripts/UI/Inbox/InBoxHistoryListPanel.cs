/*
 * Drives the paged inbox history view. setup resets to page 1 and asks the server for it, and the
 * advance and back buttons ask for neighbouring pages. CallbackMessageGetHistoryData stores each
 * reply, rebuilds the rows through InBoxHistoryListGenerator and refreshes the page labels and
 * buttons. A page holds 30 records. initialize must run first, because setup does nothing while
 * the scene is unset.
 */
using System.Collections;
using System.Collections.Generic;
using Network;
using UnityEngine;

public class InBoxHistoryListPanel : MonoBehaviour, InBoxHistoryListGenerator.IOnInBoxHistoryListGeneratorListener
{
	public ScrollList               mInBoxScrollList;
    private InBoxScene               mInBoxScene;
    private InBoxHistoryListGenerator mInBoxHistoryListGenerator;

    /// <summary>
    /// While true, advance and back clicks are ignored. The reply callback and SetupList set it
    /// back to false.
    /// </summary>
    public bool isPushButton = false;
    public MessageGetUserBoxHistoryItems.InBoxHistoryItemData gdata;

    public UIButton buttonAdvance = null;
    public UIButton buttonBack    = null;

    public Label labelpage  = null;
    public Label labelpage2 = null;
    public Label labelpage3 = null;
    public Label labelpage4 = null;

    /// <summary>
    /// max_page comes from each reply and stays 0 until one arrives, which blocks paging. panel_Num
    /// is the number of records on the current page.
    /// </summary>
    public int max_page;
    public int now_page = 1;
    public int panel_Num;

    /// <summary>
    /// Both are replaced by the reply's own collections. itemList's values are what the generator
    /// receives.
    /// </summary>
    private List<MessageGetUserBoxHistoryItems.InBoxHistoryItemData> ownedList = new List<MessageGetUserBoxHistoryItems.InBoxHistoryItemData>();
    private Dictionary<int, MessageGetUserBoxHistoryItems.InBoxHistoryItemData> itemList = new Dictionary<int, MessageGetUserBoxHistoryItems.InBoxHistoryItemData>();

    public void Start()
    {
        buttonAdvance.scriptWithMethodToInvoke = this;
        buttonBack.scriptWithMethodToInvoke = this;
        ownedList.Clear();
    }

    /// <summary>
    /// Finds the generator on the scroll list's object and registers this panel as its listener.
    /// </summary>
    public void initialize(InBoxScene inBoxScene)
	{
		mInBoxScene               = inBoxScene;
		mInBoxHistoryListGenerator = mInBoxScrollList.gameObject.GetComponent(typeof(InBoxHistoryListGenerator)) as InBoxHistoryListGenerator;
		mInBoxHistoryListGenerator.setOnInBoxHistoryListGeneratorListener(this);
	}

    public void setup( bool isInvalidate )
    {
        if ( mInBoxScene == null )
        {
            return;
        }

        ownedList.Clear();
        mInBoxHistoryListGenerator.ClearALL();

        labelpage.Text = string.Empty;
        labelpage2.Text = string.Empty;
        labelpage3.Text = string.Empty;
        labelpage4.Text = string.Empty;

        now_page = 1;
        max_page = 0;

        // The reply arrives later through CallbackMessageGetHistoryData, which sets max_page and
        // the rows.
        new MessageGetUserBoxHistoryItems( CallbackMessageGetHistoryData, now_page ).Send();

        labelpage.Text = string.Empty;
    }

    /// <summary>
    /// Removes one row and returns true when the list is then empty.
    /// </summary>
    public bool reSetup(MessageGetUserBoxHistoryItems.InBoxHistoryItemData itemData)
    {
        mInBoxHistoryListGenerator.removeItem(itemData);

        return (0 == mInBoxHistoryListGenerator.getItemCount());
    }

	public int GetListNum()
	{
		if( null != mInBoxHistoryListGenerator )
		{
			return mInBoxHistoryListGenerator.getItemCount();
		}

		return 0;
	}

    public void onSelectedListItem(MessageGetUserBoxHistoryItems.InBoxHistoryItemData itemData)
    {

    }

    public void onRequestNextList()
    {
		mInBoxScene.getNextInBoxItemList();
    }

    private void ClickAdvanceButton()
    {
        Debug.Log( "ClickAdvanceButton" );

        if ( isPushButton )
        {
            return;
        }

        ListUpdate( 1 );
    }

    private void ClickBackButton()
    {
        Debug.Log( "ClickBackButton" );

        if ( isPushButton )
        {
            return;
        }

        ListUpdate( -1 );
    }

    private bool CallbackMessageGetHistoryData( Message _message )
    {
        // A failed reply re-enables paging and returns false, leaving the rows and labels as they
        // were.
        if (!_message.IsSuccess)
        {
            isPushButton = false;
            return false;
        }

        ownedList.Clear();

        MessageGetUserBoxHistoryItems message = (MessageGetUserBoxHistoryItems)_message;

        max_page = message.max_page;

        var itemNumber = message.InBoxHistoryItemList.Count;

        Debug.Log("CallbackMessageGetHistoryData" + itemNumber );

        ownedList = message.listInBoxHistoryItemList;

        itemList  = message.InBoxHistoryItemList;

        Debug.Log("ownedList.Count " + ownedList.Count );

        // Every page before the last is taken to be full. On the last page the count is what was
        // returned, for example 12.
        panel_Num = 30;

        if ( message.max_page == message.now_page )
        {
            panel_Num = ownedList.Count;
        }

        // StartCoroutine runs SetupList up to its yield at once, so the rows are rebuilt before
        // SetPage runs.
        StartCoroutine( SetupList(1f) );

        SetPage();

        return true;
    }

    /// <summary>
    /// Moves by _Add pages and requests the new page. Back stops at page 1, and forward stops past
    /// max_page or 999: now_page 3 with max_page 3 ignores +1.
    /// </summary>
    private void ListUpdate( int _Add )
    {
        if ( max_page == 0 )
        {
            return;
        }

        if ( _Add < 0 )
        {
            if ( now_page == 1 )
            {
                return;
            }
        }
        else
        {
            if (now_page + _Add > 999)
            {
                return;
            }

            if (now_page + _Add > max_page)
            {
                return;
            }
        }

        now_page += _Add;

        new MessageGetUserBoxHistoryItems( CallbackMessageGetHistoryData, now_page ).Send();
    }

    /// <summary>
    /// Page 2 with 30 records shows 31 to 60; last page 3 with 12 records shows 61 to 72.
    /// </summary>
    private void SetPage()
    {
        labelpage.Text = string.Empty + (1 + ( now_page - 1 ) * 30);
        labelpage2.Text = string.Empty + (1 + ( now_page - 1 ) * 30 + panel_Num - 1);
        labelpage3.Text = string.Empty + now_page;
        labelpage4.Text = string.Empty + max_page;

        // An empty result shows 0 to 0 on page 1 of 1 instead of the computed values.
        if(panel_Num <= 0)
        {
            labelpage.Text = "0";
            labelpage2.Text = "0";
            labelpage3.Text = "1";
            labelpage4.Text = "1";
        }

        // Back is hidden on page 1, and advance is hidden from max_page on.
        if (now_page == 1)
        {
            buttonBack.gameObject.SetActive( false );
        }
        else
        {
            buttonBack.gameObject.SetActive( true );
        }
        
        if (now_page >= max_page)
        {
            buttonAdvance.gameObject.SetActive( false );
        }
        else
        {
            buttonAdvance.gameObject.SetActive( true );
        }
    }

    /// <summary>
    /// Replaces every row with the current itemList and re-enables paging. _scrollPos appears only
    /// in the log.
    /// </summary>
    private IEnumerator SetupList( float _scrollPos )
    {
        Debug.Log( "GachaListScene.SetupList() S _scrollPos:"+_scrollPos );
        mInBoxHistoryListGenerator.ClearALL();

        mInBoxHistoryListGenerator.addItems( itemList.Values );

        mInBoxHistoryListGenerator.SetupList();

        isPushButton = false;

        yield return true;
    }
}
