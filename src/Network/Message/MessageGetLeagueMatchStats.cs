/*
 * Fetches the player's league match states and match histories. It exposes them as States, keyed
 * by league id, and Histories, in server order. The two public static parsers,
 * GetLeagueMatchStates and GetHistoryData, do the work. MessageGetLeagueMatchStatsOfUsers also
 * calls them once per user, so their input is any dictionary holding league_match_stats and
 * league_match_histories. States is filled out so that every league listed in the
 * LeagueDataManager master has an entry, even with no matches played.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGetLeagueMatchStats : Message
    {
        public MessageGetLeagueMatchStats(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
            : base(Command.GetLeagueMatchStats, callback, callbackErrorDialog)
        {
        }

        public Dictionary<int, LeagueMatchState> States
        {
            get;
            private set;
        }

        public List<LeagueMatchHistory> Histories
        {
            get;
            private set;
        }

        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }

            // ステート
            Dictionary<int, LeagueMatchState> temp;
            // States is assigned before histories are parsed, so a history failure leaves States
            // updated and Histories unchanged.
            if (!GetLeagueMatchStates(data, out temp))
            {
                return false;
            }
            States = temp;

            // 対戦履歴
            List<LeagueMatchHistory>    histories;
            if (!GetHistoryData(data, out histories))
            {
                return false;
            }
            Histories = histories;

            return true;
        }

        // ステートを辞書型で取得
        public static bool GetLeagueMatchStates(IDictionary data, out Dictionary<int, LeagueMatchState> states)
        {
            states = null;
            // Test mode ignores the reply and builds a default state for every master league.
            if (!NetworkTest.IsTest)
            {
                // ステート
                List<object> stateSources;
                if (!GetData(data, "league_match_stats", out stateSources))
                {
                    return false;
                }

                Dictionary<int, LeagueMatchState> temp = new Dictionary<int, LeagueMatchState>();
                // A null state list is allowed; the loop below then creates every entry from
                // master data.
                if (stateSources != null)
                {
                    foreach (object stateSource in stateSources)
                    {
                        IDictionary state = stateSource as IDictionary;
                        if (state == null)
                        {
                            UnityEngine.Debug.LogWarning("wrong stateSource");
                            return false;
                        }

                        LeagueMatchState league;
                        if (!JsonHelper.FromJson(state, out league))
                        {
                            return false;
                        }
                        
                        // Entries are keyed by their own league_id, so a second entry with the
                        // same id throws from Dictionary.Add.
                        temp.Add(league.league_id, league);
                    }
                }

                // それぞれのレベルのデータを作成
                foreach (string idnt in DataBase.ManagerBase<LeagueDataManager, LeagueData>.AllIdnt)
                {
                    // Master ids are strings and must parse as ints to match league_id. For
                    // example, if the reply has leagues 1 and 3 and the master lists 1, 2 and 3,
                    // league 2 is added as new LeagueMatchState(2) and the result holds three
                    // entries.
                    int id  = int.Parse(idnt);
                    if ( !temp.ContainsKey(id) ){
                        // 例え1戦もしていなかったとしてもレベル自体はあるはず
                        LeagueMatchState temporary   = new LeagueMatchState(id);
                        temp.Add(temporary.league_id,temporary);
                    }
                }

                states = temp;
            }
            else
            {
                Dictionary<int, LeagueMatchState> temp = new Dictionary<int, LeagueMatchState>();
                foreach (string idnt in DataBase.ManagerBase<LeagueDataManager, LeagueData>.AllIdnt)
                {
                    int id  = int.Parse(idnt);
                    LeagueMatchState temporary   = new LeagueMatchState(id);
                    temp.Add(temporary.league_id,temporary);
                }
                states = temp;
            }
            return true;
        }

        // 対戦履歴を取得
        public static bool GetHistoryData(IDictionary data, out List<LeagueMatchHistory> histories)
        {
            histories = null;
            if (!NetworkTest.IsTest)
            {
                // 対戦履歴
                List<object> historySources;
                if (!GetData(data, "league_match_histories", out historySources))
                {
                    return false;
                }

                List<LeagueMatchHistory> temp = new List<LeagueMatchHistory>();
                if (historySources != null)
                {
                    // The cast below throws InvalidCastException for an element that is not a
                    // dictionary. The catch turns that, and any other exception while parsing,
                    // into a logged false.
                    try {
                        foreach (object historySource in historySources)
                        {
                            LeagueMatchHistory history;
                            if (!JsonHelper.FromJson((System.Collections.IDictionary)historySource, out history))
                            {
                                return false;
                            }
                            temp.Add(history);
                        }
                    }
                    catch( Exception e)
                    {
                        UnityEngine.Debug.LogWarning("wrong league_match_histories idnt=["+historySources +"] e="+e );
                        return false;
                    }
                }
                // histories stays null on every false return; only a fully parsed list is handed
                // out.
                histories = temp;
            }
            else
            {
                // Test mode returns an empty list without reading the reply.
                histories = new List<LeagueMatchHistory> ();
            }
            return true;
        }
    }
}
