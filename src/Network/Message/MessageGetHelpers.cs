using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    /// <summary>
    /// 杯戦のヘルパー一覧を取得
    /// </summary>
    public class MessageGetHelpers : Message
    {
        public MessageGetHelpers(int cupScheduleId, int maxFriends, Callback callback, CallbackErrorDialog callbackErrorDialog = null)
            : base(Command.GetCupHelpers, callback, callbackErrorDialog)
        {
            CupScheduleId = cupScheduleId;
            MaxFriends = maxFriends;
        }

        public int CupScheduleId { get; private set; }
        public int MaxFriends { get; private set; }

        public bool IsCupNotOpen { get; private set; }
        public bool IsNotJoinedCup { get; private set; }
        public bool IsNotReachedPhase { get; private set; }
        public bool IsPassedByDefault { get; private set; }

        public List<CupHelper> CupHelperList
        {
            get;
            private set;
        }

        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);
            // MaxFriends goes out as cnt, next to the cup schedule id.
            url += string.Format("&cup_schedule_id={0}&cnt={1}", CupScheduleId, MaxFriends);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            // These flags are set from the status code before the success check, so callers can
            // tell why a failed request was refused.
            IsCupNotOpen      = statusCode == StatusCode.CUP_NOT_OPEN;
            IsNotJoinedCup    = statusCode == StatusCode.USER_NOT_JOINED_CUP;
            IsNotReachedPhase = statusCode == StatusCode.USER_NOT_REACHED_PHASE;
            IsPassedByDefault = statusCode == StatusCode.USER_PASSED_BY_DEFAULT;
            if (!success)
            {
                return false;
            }

            List<object> helpers;
            if (!GetData(data, "helpers", out helpers))
            {
                return false;
            }

            List<CupHelper> temp = new List<CupHelper>();

            // A null helpers list yields an empty CupHelperList rather than null.
            if (helpers != null)
            {
                foreach (object source in helpers)
                {
                    IDictionary dicData = source as IDictionary;
                    // One entry that is not an object aborts the whole response. Nothing partial
                    // is published, and CupHelperList keeps its previous value.
                    if (dicData == null)
                    {
                        Debug.LogWarning("wrong dicData");
                        return false;
                    }

                    UserData user;
                    OwnedFootballerData ownedFootballerData;
                    BarcodeFootballerData barFootballer;
                    ResCupResultInfo cupResult;
                    Nullable<int> footballerType;
                    Nullable<int> footballerId;
                    int leagueRanking;
                    int rankSkip;
                    // All eight fields must read in every entry. One bad field throws away every
                    // helper parsed so far.
                    if (!JsonHelper.FromJson<UserData>(dicData, out user, "user")
                        || !JsonHelper.FromJson<OwnedFootballerData>(dicData, out ownedFootballerData, "user_footballer")
                        || !JsonUtility.GetData(dicData, "footballer_type", out footballerType)
                        || !JsonUtility.GetData(dicData, "footballer_id", out footballerId)
                        || !JsonHelper.FromJson<BarcodeFootballerData>(dicData, out barFootballer, "footballer")
                        || !JsonHelper.FromJson<ResCupResultInfo>(dicData, out cupResult, "cup_result")
                        || !GetData(dicData, "league_ranking", out leagueRanking)
                        || !GetData(dicData, "rank_skip", out rankSkip))
                    {
                        Debug.Log("error helper");
                        return false;
                    }

                    CupHelper item = new CupHelper();
                    item.user             = user;
                    item.user_footballer  = ownedFootballerData;
                    // A null footballer_type or footballer_id falls back to 0.
                    item.footballer_type  = (OwnedFootballerType)(footballerType.HasValue ? footballerType.Value : 0);
                    item.footballer_id    = footballerId.HasValue ? footballerId.Value : 0;
                    item.footballer       = barFootballer;
                    item.cup_result       = new CupResultInfo();
                    item.cup_result.Convert(cupResult);
                    item.league_ranking   = leagueRanking;
                    item.rank_skip        = rankSkip;
                    // Setup runs only after every field has been assigned, including the converted
                    // cup result.
                    item.Setup();

                    temp.Add(item);
                }
            }

            Debug.Log("HelperList: " + temp.Count);

            CupHelperList = temp;

            return true;
        }
    }
}
