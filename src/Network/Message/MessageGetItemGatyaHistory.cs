/*
 * Requests one page of the history behind Command.GetItemGachaHistories and parses the reply into
 * paging counters and history entries. SendContent builds the URL, adding a page number only when
 * one was asked for. CallbackNetworkContent reads now_page, max_page and count_per_page in that
 * order, then hands the reply to GetHistoryData. GetHistoryData returns the same entries twice: as
 * a dictionary keyed by numeric id and as a list in server order. A missing field or malformed
 * entry makes the callback return false, and in test mode the history collections are empty
 * without reading the reply.
 */
using System.Collections.Generic;

namespace Network
{
    public class MessageGetItemGatyaHistory : Message
    {
        /// <summary>
        /// targetPage is only stored here; SendContent decides from it whether a page parameter is
        /// sent.
        /// </summary>
        public MessageGetItemGatyaHistory(Callback callback, int targetPage)
            : base(Command.GetItemGachaHistories, callback)
        {
            TargetPage = targetPage;
        }

        public int TargetPage
        {
            get;
            private set;
        }

        public int now_page
        {
            get;
            private set;
        }

        public int max_page
        {
            get;
            private set;
        }

        public int count_per_page
        {
            get;
            private set;
        }

        public Dictionary<int, ItemGatyaHistoryData> HistoryItems
        {
            get;
            private set;
        }
        public List<ItemGatyaHistoryData> listHistoryItems
        {
            get;
            private set;
        }

        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);
            // Zero means no page parameter at all, so the server picks the page; for TargetPage 3
            // the URL gains &page=3.
            if (TargetPage != 0)
            {
                url += string.Format("&page={0}",
                                     TargetPage
                    );
            }
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            
            // 現在ページ
            int now   = 0;
            // Each counter is stored right after it is read. If a later read fails, the earlier
            // counters already hold the new values while HistoryItems and listHistoryItems keep
            // their previous ones.
            if (!GetData(data, "now_page", out now))
            {
                return false;
            }
            now_page = now;

            // 全てのページ数
            int max   = 0;
            if (!GetData(data, "max_page", out max))
            {
                return false;
            }
            max_page = max;

            // ページ事数
            int per   = 0;
            if (!GetData(data, "count_per_page", out per))
            {
                return false;
            }
            count_per_page = per;
            
            // 履歴リスト
            Dictionary<int, ItemGatyaHistoryData> histotys;
            List<ItemGatyaHistoryData>    lhistotys;

            // HistoryItems and listHistoryItems are assigned together only after the whole list
            // parsed, so both always come from the same reply.
            if (!GetHistoryData(data, out histotys , out lhistotys))
            {
                return false;
            }
            HistoryItems   = histotys;
            listHistoryItems = lhistotys;
            
            return true;
        }

        private static bool GetHistoryData(System.Collections.IDictionary data,
                                             out Dictionary<int, ItemGatyaHistoryData> histories,
                                             out List<ItemGatyaHistoryData>           listHistories)
        {
            // Both outs start as null and receive the built collections only at the end, so every
            // false return leaves both null.
            histories = null;
            listHistories = null;
            if (!NetworkTest.IsTest)
            {
                // 履歴
                List<object> historySources;
                if (!GetData(data, "item_gacha_histories", out historySources))
                {
                    return false;
                }

                Dictionary<int, ItemGatyaHistoryData> histotyTemp  = new Dictionary<int, ItemGatyaHistoryData>();
                List<ItemGatyaHistoryData>    lhistotyTemp = new List<ItemGatyaHistoryData>();

                // A null history list is accepted and yields two empty collections rather than a
                // failure.
                if (historySources != null)
                {
                    foreach (object historySource in historySources)
                    {
                        System.Collections.IDictionary    historyStory = historySource as System.Collections.IDictionary;
                        // One element that is not an object fails the whole parse, and the entries
                        // already collected are discarded.
                        if (historyStory == null)
                        {
                            UnityEngine.Debug.LogWarning("wrong historySource");
                            return false;
                        }

                        ItemGatyaHistoryData history;
                        if (!JsonHelper.FromJson(historyStory , out history))
                        {
                            return false;
                        }
                        
                        // The id string is parsed as the int key. A non-numeric id throws from
                        // int.Parse and a repeated id throws from Dictionary.Add; neither returns
                        // false.
                        histotyTemp.Add( int.Parse(history.id) , history);
                        lhistotyTemp.Add(history);
                    }
                }

                listHistories = lhistotyTemp;
                histories     = histotyTemp;
            }
            else
            {
                // Test mode skips the reply entirely and hands back empty collections.
                histories     = new Dictionary<int, ItemGatyaHistoryData>();
                listHistories = new List<ItemGatyaHistoryData>();
            }
            return true;
        }
    }
}
