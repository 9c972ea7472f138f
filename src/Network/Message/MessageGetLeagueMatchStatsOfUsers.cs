/*
 * Requests league match stats for one or more users in a single call and splits the reply per
 * user. Each constructor reduces its input to UserIDs. SendContent joins those ids into the query,
 * and the callback walks them in the same order. For each id, that user's section of the reply's
 * users object goes to MessageGetLeagueMatchStats.GetLeagueMatchStates and GetHistoryData, so
 * States[i] and Histories[i] belong to UserIDs[i]. A missing or malformed user fails the whole
 * response.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGetLeagueMatchStatsOfUsers : Message
    {
        public MessageGetLeagueMatchStatsOfUsers(Callback callback, int _userID)
            : base(Command.GetLeagueMatchStatsOfUsers, callback)
        {
            UserIDs = new List<int>() { _userID };
        }
        public MessageGetLeagueMatchStatsOfUsers(Callback callback, List<int> _userIDs)
            : base(Command.GetLeagueMatchStatsOfUsers, callback)
        {
            UserIDs = _userIDs;
        }
        /// <summary>
        /// Only the UserData.id of each friend is kept, in list order.
        /// </summary>
        public MessageGetLeagueMatchStatsOfUsers(Callback callback, List<FriendData> _friends)
            : base(Command.GetLeagueMatchStatsOfUsers, callback)
        {
            List<int> userIDs = new List<int>();
            foreach (var dataItem in _friends)
            {
                userIDs.Add(dataItem.UserData.id);
            }
            UserIDs = userIDs;
        }

        public List<int> UserIDs
        {
            get;
            private set;
        }

        public List<Dictionary<int, LeagueMatchState>> States
        {
            get;
            private set;
        }

        public List<List<LeagueMatchHistory>> Histories
        {
            get;
            private set;
        }

        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);
            // Ids are joined with commas and no spaces: [12, 34] gives &user_ids=12,34. A single
            // id gives no comma, and a null list sends no parameter.
            if (UserIDs != null)
            {
                string str = "&user_ids=";
                for (int i = 0; i < UserIDs.Count; i++)
                {
                    if(i!=0)
                    {
                        str += ",";
                    }
                    str += UserIDs[i];
                }
                url += str;
            }
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }

            IDictionary users;
            if (! GetData(data, "users", out users))
            {
                UnityEngine.Debug.Log("not found users");
                return false;
            }

            // Both lists are replaced before the loop, so after a failure they hold the users
            // parsed up to that point.
            States = new List<Dictionary<int, LeagueMatchState>>();
            Histories = new List<List<LeagueMatchHistory>>();
            for (int i = 0; i < UserIDs.Count; i++ )
            {
                IDictionary Userdata;
                int key = UserIDs[i];
                UnityEngine.Debug.Log("Search id:"+key  );
                // The users object is keyed by the id as a decimal string, so key 12 is looked up
                // as "12".
                if(GetData(users, key.ToString() , out Userdata)){
                    Dictionary<int, LeagueMatchState> state;
                    if (!MessageGetLeagueMatchStats.GetLeagueMatchStates(Userdata, out state))
                    {
                        UnityEngine.Debug.Log("error1");
                        return false;
                    }
                    // 対戦履歴
                    List<LeagueMatchHistory>    histories;
                    if (!MessageGetLeagueMatchStats.GetHistoryData(Userdata, out histories))
                    {
                        UnityEngine.Debug.Log("error1");
                        return false;
                    }
                    // Both adds happen only after both parsers succeed, which keeps the two lists
                    // the same length.
                    States.Add(state);
                    Histories.Add(histories);
                }
                else
                {
                    UnityEngine.Debug.Log("Not Found id="+key);
                    return false;
                }
            }
            return true;
        }
    }
}
