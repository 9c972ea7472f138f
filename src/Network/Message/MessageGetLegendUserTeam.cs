/*
 * Fetches the player's legend team and exposes the team, the owned footballers keyed by id and the
 * formation ids. The callback runs three public static parsers in order: GetTeamData,
 * GetOwnedFootballerData and GetFormationData. Each result is assigned before the next parser
 * runs, so a later failure leaves earlier properties updated. In test mode each parser ignores the
 * reply: the team comes from TeamData.SetTest and both collections are empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGetLegendUserTeam : Message
    {
        public MessageGetLegendUserTeam(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
            : base(Command.GetLegendUserTeam, callback, callbackErrorDialog)
        {
        }

        public TeamData TeamData
        {
            get;
            private set;
        }

        public Dictionary<long, OwnedFootballerData> OwnedFootballers
        {
            get;
            private set;
        }

        public List<int> Formations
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

            // チームデータ
            TeamData temp;
            if (!GetTeamData(data, out temp))
            {
                return false;
            }
            this.TeamData = temp;

            // オーナーデータ取得
            Dictionary<long, OwnedFootballerData> ownedFootballers;
            if (!GetOwnedFootballerData(data, out ownedFootballers))
            {
                return false;
            }
            OwnedFootballers = ownedFootballers;

            // formation
            List<int> formations;
            if (!GetFormationData(data, out formations))
            {
                return false;
            }
            Formations = formations;

            return true;
        }

        public static bool GetTeamData(IDictionary data, out TeamData team)
        {
            team = null;
            if (!NetworkTest.IsTest)
            {
                // The team is deserialized from the user_team sub-object rather than from the top
                // level of the reply.
                if (!JsonHelper.FromJson(data, out team, "user_team"))
                {
                    return false;
                }
            }
            else
            {
                team = (new TeamData()).SetTest();
            }
            return true;
        }

        // オーナー選手を辞書型で取得
        public static bool GetOwnedFootballerData(IDictionary data, out Dictionary<long, OwnedFootballerData> footballers)
        {
            footballers = null;
            if (!NetworkTest.IsTest)
            {
                // オーナー選手
                List<object> footballerSources;
                if (!GetData(data, "user_footballers", out footballerSources))
                {
                    return false;
                }

                Dictionary<long, OwnedFootballerData> temp = new Dictionary<long, OwnedFootballerData>();
                // Each element must be an object and must deserialize; the first one that does not
                // fails the whole dictionary.
                foreach (object footballerSource in footballerSources)
                {
                    IDictionary footballer = footballerSource as IDictionary;
                    if (footballer == null)
                    {
                        UnityEngine.Debug.LogWarning("wrong footballerSource");
                        return false;
                    }

                    OwnedFootballerData owner;
                    if (!JsonHelper.FromJson(footballer, out owner))
                    {
                        return false;
                    }

                    // Entries are keyed by the owned footballer's long id, so a repeated id throws
                    // from Dictionary.Add.
                    temp.Add(owner.id, owner);
                }
                footballers = temp;
            }
            else
            {
                footballers = new Dictionary<long, OwnedFootballerData>();
            }
            return true;
        }

        // 初期フォーメーションを配列で取得
        public static bool GetFormationData(IDictionary data, out List<int> formations)
        {
            formations = null;
            if (!NetworkTest.IsTest)
            {
                // フォーメーション
                List<object> items;
                if (!GetData(data, "formation_ids", out items))
                {
                    return false;
                }

                List<int> temp = new List<int>();
                // Convert.ToInt32 handles whichever boxed number type the parser produced. A value
                // that cannot convert is caught, logged together with the raw list, and turned
                // into false.
                try {
                    foreach (object item in items)
                    {
                        temp.Add(System.Convert.ToInt32(item));
                    }
                }
                catch( Exception e)
                {
                    UnityEngine.Debug.LogWarning("wrong formation_ids idnt=["+items+"] e="+e );
                    return false;
                }
                // formations is assigned only after every id converted, so a false return always
                // leaves it null.
                formations = temp;
            }
            else
            {
                formations = new List<int> ();
            }
            return true;
        }

    }
}
