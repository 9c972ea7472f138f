/*
 * Shows a paged purchase history of either footballers or items, chosen by m_CurrentHistoryType.
 * setup clears both list generators and the page labels, then requests page 1. The matching
 * callback stores that page's rows, max_page and panel_Num, starts SetupList to fill the scroll
 * list, and calls SetPage for the labels and buttons. The advance and back buttons request the
 * neighbouring page through ListUpdate; they are ignored while isPushButton is true, which a
 * finished list or a failed request clears. Pages hold 30 rows.
 */
using System;
using System.Collections;
using System.Collections.Generic.Extension;
using Network;

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using GachaListScene.PlayerItem;
using GachaListScene.GachaItem;

namespace GachaListScene
{
	public class GachaHistoryPanel : MonoBehaviour
	{
		/// <summary>
		/// Selects which history request and which list generator are used; GachaHistorySwitch
		/// toggles it between PLAYER and ITEM.
		/// </summary>
		public enum HISTORY_TYPE
		{
			NONE = 0,
			PLAYER,
			ITEM
			
		}
		
		public enum LIST_TYPE
		{
			NONE = 0,
			RARITY,
			POSITION,
			LEVEL,
		};
		
		public UIScrollList historyList;
		/// <summary>
		/// Blocks paging clicks while true.
		/// </summary>
		public bool isPushButton = false;
		public GatyaHistoryData gdata;
		
		public UIButton buttonAdvance;
		public UIButton buttonBack;		
		
		public Label labelpage;
		public Label labelpage2;
		public Label labelpage3;
		public Label labelpage4;	
		
		/// <summary>
		/// 0 means there is no history, which disables paging and makes the range labels show 0.
		/// </summary>
		public int max_page;
		/// <summary>
		/// The number of rows on the current page: 30 for a full page, the row count on the last
		/// page, and 0 when there is no history.
		/// </summary>
		public int panel_Num;
		
		private List<GatyaHistoryData> ownedList = new List<GatyaHistoryData>();
		
		public int now_page = 1;
		
		public HISTORY_TYPE m_CurrentHistoryType = HISTORY_TYPE.PLAYER;
		
		private List<ItemGatyaHistoryData> itemGetList = new List<ItemGatyaHistoryData>();

		/**
		 * 起動完了
		 */
		public void Start()
		{
			// Points both buttons' invoked methods at this component.
			buttonAdvance.scriptWithMethodToInvoke = this;
			buttonBack.scriptWithMethodToInvoke = this;
			ownedList.Clear();
		}
		
		GachaScene mGachaScene;
    
    	public void initialize ( GachaScene gachaScene )
	    {
		    mGachaScene = gachaScene;
	    }
	
	    public void setup (  )
	    {
		    if ( mGachaScene == null )
		    {
			    return;
		    }
			
			itemGetList.Clear();
		
			GachaListScene.GachaItem.GachaItemListGenerator generatorItem =
				historyList.gameObject.GetComponent<GachaListScene.GachaItem.GachaItemListGenerator>();
			// Both generators are cleared whatever the type, so switching type leaves none of the
			// other kind's rows.
			if (generatorItem != null && generatorItem.ClearALL())
            {
            }
			
			ownedList.Clear();
		
			GachaListScene.PlayerItem.GachaPlayerListGenerator generator =
				historyList.gameObject.GetComponent<GachaListScene.PlayerItem.GachaPlayerListGenerator>();
			if (generator != null && generator.ClearALL())
            {
            }
			
			labelpage .Text = "";
			labelpage2.Text = "";
			labelpage3.Text = "";
			labelpage4.Text = "";
			// The page counters are reset before the request so that SetPage works from page 1.
			now_page = 1;
			max_page = 0;
			
			//プレイヤーの履歴取得
			if(m_CurrentHistoryType == HISTORY_TYPE.PLAYER) {
				Debug.Log("<color=yellow>HISTORY_TYPE.PLAYER</color>");
				// Requests page 1; the callback's return value reports whether the message
				// succeeded.
				new Network.MessageGetGatyaHistory(
					(Message _message) =>
					{
						return this.CallbackMessageGetHistoryData(_message);
					},now_page).Send();
			}else{
				Debug.Log("<color=yellow>HISTORY_TYPE.ITEM</color>");
				new Network.MessageGetItemGatyaHistory(
					(Message _message) =>
					{
						return this.CallbackMessageGetItemHistoryData(_message);
					},now_page).Send();
			}
			
			labelpage .Text = "";
	    }
		
		private void SetupPlayerList(LIST_TYPE _type, float _scrollPos = 0)
        {

        }

        /// <summary>
        /// If ClearALL returns true, the coroutine waits one frame before filling the list. The
        /// item list is filled without a row callback.
        /// </summary>
        private IEnumerator SetupList(float _scrollPos)
        {
            Debug.Log("GachaListScene.SetupList() S _scrollPos:" + _scrollPos);
			
			//プレイヤーの場合
			if(m_CurrentHistoryType == HISTORY_TYPE.PLAYER)
			{
				GachaListScene.PlayerItem.GachaPlayerListGenerator generator =
				historyList.gameObject.GetComponent<GachaListScene.PlayerItem.GachaPlayerListGenerator>();
				if (generator != null && generator.ClearALL())
            	{
                	yield return false;
            	}
            
            	if (generator != null)
            	{
                	generator.SetList(ownedList.ToArray()
                	    , delegate(int _index, GatyaHistoryData _data, int _result) { 
						CallbackGachasPlayerListShortCut(_index, _data, _result); 
					}
				);
            	}
			}
			//アイテムの場合
			else
			{
				GachaListScene.GachaItem.GachaItemListGenerator generator =
				historyList.gameObject.GetComponent<GachaListScene.GachaItem.GachaItemListGenerator>();
				if (generator != null && generator.ClearALL())
            	{
                	yield return false;
            	}
            
            	if (generator != null)
            	{
                	generator.SetList(itemGetList.ToArray()
                	    , null
				);
            	}
			}
			
			// Clearing the flag here re-enables paging once the list has been rebuilt.
			isPushButton = false;
			yield return true;
        }

		private void CallbackGachasPlayerListShortCut(int _index, GatyaHistoryData _data, int _result)
        {
            Debug.Log("CallbackPlayerListShortCut");

        }
		
		private void ClickAdvanceButton()
		{
			Debug.Log("ClickAdvanceButton");
			// A click while a page is still loading is ignored.
			if (isPushButton)
			{
				return;
			}
			ListUpdate(1);
		}
		
		private void ClickBackButton()
		{
			Debug.Log("ClickBackButton");
			if (isPushButton)
			{
				return;
			}
			ListUpdate(-1);
		}
		
		/**
		 * プレイヤーの購入履歴取得リクエストの返り値
		 */
		private bool CallbackMessageGetHistoryData(Message _message)
		{
			// On failure the flag is cleared and the current rows and labels stay as they were.
			if (!_message.IsSuccess)
			{
				isPushButton = false;
				return false;
			}
			ownedList.Clear();
			MessageGetGatyaHistory msg = (MessageGetGatyaHistory)_message;
			max_page = msg.max_page;
			int _num = msg.HistoryFootBaller.Count;
			Debug.Log("CallbackMessageGetHistoryData" + _num);
			ownedList = msg.listHistoryFootBaller;
			Debug.Log("ownedList.Count "+ownedList.Count);
			// With max_page 3, page 1 gives 30, while page 3 with 7 rows gives 7.
			panel_Num = 30;
			if (msg.max_page == 0) {
				panel_Num = 0;
			} else if (msg.max_page == msg.now_page) {
				panel_Num = ownedList.Count;
			}
			// SetPage runs at once, so the labels update before the coroutine has filled the list.
			StartCoroutine(SetupList(0f));
			SetPage();
			return true;
		}
		
		/**
		 * アイテムの購入履歴取得リクエストの返り値
		 */
		private bool CallbackMessageGetItemHistoryData(Message _message)
		{
			if (!_message.IsSuccess)
			{
				isPushButton = false;
				return false;
			}
			itemGetList.Clear();
			MessageGetItemGatyaHistory msg = (MessageGetItemGatyaHistory)_message;
			max_page = msg.max_page;
			int _num = msg.HistoryItems.Count;
			Debug.Log("CallbackMessageGetItemHistoryData" + _num);
			itemGetList = msg.listHistoryItems;
			Debug.Log("itemGetList.Count "+itemGetList.Count);
			panel_Num = 30;
			if (msg.max_page == 0) {
				panel_Num = 0;
			} else if (msg.max_page == msg.now_page) {
				panel_Num = itemGetList.Count;
			}
			StartCoroutine(SetupList(0f));
			SetPage();
			return true;
		}
		
		private void ListUpdate(int _Add)
		{
			// No paging when there is no history. Back stops at page 1, and forward stops at
			// max_page or 999, whichever comes first. now_page changes before the request is sent.
			if(max_page==0){
				return;
			}
			if(_Add < 0)
			{
				if(now_page == 1){
					return;
				}
			}else{
				if(now_page + _Add > 999){
					return;
				}
				if(now_page + _Add > max_page){
					return;
				}
			}
			now_page += _Add;
			if(m_CurrentHistoryType == HISTORY_TYPE.PLAYER) {
				new Network.MessageGetGatyaHistory(
					(Message _message) =>
					{
						return this.CallbackMessageGetHistoryData(_message);
					},now_page).Send();
			} else {
				new Network.MessageGetItemGatyaHistory(
					(Message _message) =>
					{
						return this.CallbackMessageGetItemHistoryData(_message);
					},now_page).Send();
			}
		}
		
		private void SetPage()
		{
			Debug.Log("<color=lime>" +panel_Num+ "</color>");
			// The range shown is the first and last row numbers: page 2 of a full set shows 31 to
			// 60, and a last page 3 with 7 rows shows 61 to 67.
			labelpage .Text = "" + ((panel_Num <= 0)? "0":"" + ((now_page-1)*30+1));
			labelpage2.Text = "" + ((panel_Num <= 0)? "0":"" + ((now_page-1)*30+1+(panel_Num-1)));
			// Mathf.Min makes a history with max_page 0 show page 0 of 0.
			labelpage3.Text = "" + Mathf.Min(now_page,max_page);
			labelpage4.Text = "" + max_page;
			// Back is hidden on page 1, and advance is hidden on the last page or when max_page is
			// 0.
			if(now_page == 1) {
				buttonBack.gameObject.SetActive(false);
			}
			else {
				buttonBack.gameObject.SetActive(true);
			}
			if(now_page >= max_page) {
				buttonAdvance.gameObject.SetActive(false);
			}
			else{
				buttonAdvance.gameObject.SetActive(true);
			}
		}                 
	}       
}
