/*
 * Shows the user's sent-present history one server page at a time. initialize finds the list
 * generator on the scroll list and registers this panel as its listener. setup resets the paging
 * state and requests page 1 through MessageGetUserBoxSendHistoryItems. Each response goes to
 * CallbackMessageGetHistoryData, which stores the page's items and max_page, rebuilds the list in
 * the SetupList coroutine, then updates the page labels and the back and advance buttons. Those
 * buttons call ListUpdate, which keeps now_page within 1..max_page and requests the new page.
 */
using System.Collections;
using System.Collections.Generic;
using DataBase;
using UnityEngine;

public class InBoxSendHistoryListPanel : MonoBehaviour, InBoxSendHistoryListGenerator.IOnInBoxSendHistoryListGeneratorListener
{
    //リスト
    public ScrollList mInBoxScrollList;
    //シーン
    private InBoxScene mInBoxScene;
    //リスト ジェネレータ
    private InBoxSendHistoryListGenerator mInBoxSendHistoryListGenerator;
    /// <summary>
    /// While true, both page buttons ignore clicks. The response callback and SetupList set it back
    /// to false.
    /// </summary>
    public bool isPushButton = false;
    public Network.MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData gdata;

    //ボタン
    public UIButton buttonAdvance;
    public UIButton buttonBack;
    //文
    public Label labelpage;
    public Label labelpage2;
    public Label labelpage3;
    public Label labelpage4;
    //最大値
    public int max_page = 0;
    public int now_page = 1;
    //1ページに表示する数
    public int panel_Num;
    private List<Network.MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData> ownedList = new List<Network.MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData>();
    private Dictionary<int, Network.MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData> itemList =
        new Dictionary<int, Network.MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData>();
    // 初期化

    //################################################################################

    public void Start()
    {
        buttonAdvance.scriptWithMethodToInvoke = this;
        buttonBack.scriptWithMethodToInvoke = this;
        ownedList.Clear();
    }

    /// <summary>
    /// 初期化する.
    /// </summary>
    /// <param name="inBoxScene">ボックスシーン</param>
    public void initialize(InBoxScene inBoxScene)
    {
        this.mInBoxScene = inBoxScene;
        // The cast assumes the scroll list carries an InBoxSendHistoryListGenerator. initialize
        // must run before setup, which returns early while mInBoxScene is null.
        this.mInBoxSendHistoryListGenerator = (InBoxSendHistoryListGenerator)this.mInBoxScrollList.GetComponent(typeof(InBoxSendHistoryListGenerator));
        this.mInBoxSendHistoryListGenerator.setOnInBoxSendHistoryListGeneratorListener(this);
    }

    /// <summary>
    /// ビューを再設定する
    /// </summary>
    /// <param name="isInvalidate"></param>
    public void setup(bool isInvalidate)
    {
        if (this.mInBoxScene == null)
        {
            return;
        }

       // 送ったプレゼント一覧
       ownedList.Clear();
       // Old rows are cleared before the request, so they are not shown while the response is
       // pending.
       mInBoxSendHistoryListGenerator.ClearALL();

       //ページ
       labelpage.Text = string.Empty;
       labelpage2.Text = string.Empty;
       labelpage3.Text = string.Empty;
       labelpage4.Text = string.Empty;

       //初期値に
       now_page = 1;
       max_page = 0;

       // The response is handled asynchronously in CallbackMessageGetHistoryData.
       new Network.MessageGetUserBoxSendHistoryItems(CallbackMessageGetHistoryData, now_page).Send();
       labelpage.Text = string.Empty;
    }

    /// <summary>
    /// Removes one row and its entry, then returns true when none are left.
    /// </summary>
    public bool reSetup(Network.MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData itemData)
    {
        this.mInBoxSendHistoryListGenerator.removeItem(itemData);
        return this.mInBoxSendHistoryListGenerator.getItemCount() == 0;
    }


    /// <summary>
    /// Returns 0 before initialize has found the generator.
    /// </summary>
    public int GetListNum()
    {
        if (this.mInBoxSendHistoryListGenerator != null)
        {
            return this.mInBoxSendHistoryListGenerator.getItemCount();
        }
        return 0;
    }

    public void onSelectedListItem(Network.MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData itemData)
    {
    }

    //送った
    public void onRequestNextList()
    {
        // Delegates loading the next list to InBoxScene.
        this.mInBoxScene.getNextInBoxItemList();
    }

    //ページ送りボタン
    void ClickAdvanceButton()
    {
        Debug.Log("ClickAdvanceButton");
        if (isPushButton) return;
        ListUpdate(1);
    }

    //ページ戻りボタン
    void ClickBackButton()
    {
        Debug.Log("ClickBackButton");
        if (isPushButton) return;
        ListUpdate(-1);
    }

    //ResponseRequestGetUserBoxHistoryItems -> student_present_boxs/historyの解析  --------ここがメインのプログラム-------
    bool CallbackMessageGetHistoryData(Network.Message _message)
    {
        // On failure, only the button lock is released; the list and page labels stay as they
        // were.
        if (!_message.IsSuccess)
        {
            this.isPushButton = false;
            return false;
        }

        //初期化
        ownedList.Clear();
        Network.MessageGetUserBoxSendHistoryItems message = (Network.MessageGetUserBoxSendHistoryItems)_message;
        this.max_page = message.max_page;
        int num = message.InBoxSendHistoryItemList.Count;
        Debug.Log("CallbackMessageGetHistoryData" + num);

        //プレゼント ここで該当箇所のリストを回す
        ownedList = message.listInBoxSendHistoryItemList;//プレゼント
        itemList = message.InBoxSendHistoryItemList;

        Debug.Log("ownedList.Count " + ownedList.Count);

        // 30件ずつにしたい
        panel_Num = 30;

        if (message.max_page == message.now_page)
        {
            panel_Num = ownedList.Count;
        }

        // A Unity coroutine runs synchronously up to its first yield, so the list is rebuilt
        // before SetPage runs.
        StartCoroutine(SetupList(1f));

        SetPage();
        return true;
    }


    //リスト更新 返すHistoryデータ  ページ送り数
    private void ListUpdate(int _Add) 
    {
        // max_page is 0 until a successful response arrives, so paging does nothing before then.
        if (max_page == 0) return;

        if (_Add < 0)
        {
            // For example, with now_page 2 and max_page 2, advance is refused and back moves to
            // page 1.
            if (now_page == 1) return;
        }
        else
        {
            if (now_page + _Add > 999) return;
            if (now_page + _Add > max_page) return;
        }

        // now_page changes before the request is sent, and the callback's SetPage reads it.
        now_page += _Add;
        new Network.MessageGetUserBoxSendHistoryItems(CallbackMessageGetHistoryData, now_page).Send();
    }

    //ページ変更 HistoryListが変わる毎に↓呼ばれる
    private void SetPage()
    {
        // labelpageに
        int _page = max_page;
        //now_pege 現在のページ
        labelpage.Text = "" + ((1) + (now_page  - 1)  * 30);
        //＋panel_Num 現在ページ最後のアイテム番号
        labelpage2.Text = "" + ((1) + (now_page  - 1)  * 30 + panel_Num - 1);
        //現在のページ
        labelpage3.Text = "" + now_page;
        //最後のページ
        labelpage4.Text = "" + _page;
        // When there are no pages, the labels show items 0 to 0 on page 1 of 1.
        if (_page <= 0)
        {
            labelpage.Text = "0";
            labelpage2.Text = "0";
            labelpage3.Text = "1";
            labelpage4.Text = "1";
        }

        // １ページ目なら
        if (now_page == 1)
        {
            //戻るを押せないように
            this.buttonBack.gameObject.SetActive(false);
        }
        else
        {
            // The back button is shown on every page after the first, and the advance button on
            // every page before max_page.
            this.buttonBack.gameObject.SetActive(true);
        }
        //　最終ページなら
        if (now_page >= max_page)
        {
            this.buttonAdvance.gameObject.SetActive(false);
        }
        else
        {
            this.buttonAdvance.gameObject.SetActive(true);
        }
    }

    // コルーチンの初期化
    // _scrollPosには1が入ってる
    private IEnumerator SetupList(float _scrollPos)
    {
        Debug.Log("GachaListScene.SetupList() S _scrollPos:" + _scrollPos);
        //ここクリアしてた
        mInBoxSendHistoryListGenerator.ClearALL();

        mInBoxSendHistoryListGenerator.addItems(itemList.Values);
        //ここでリスト生成

        mInBoxSendHistoryListGenerator.SetupList();
        isPushButton = false;
        yield return true;
    }
}
