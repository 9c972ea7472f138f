/*
 * Requests the list of legend helpers and builds one LegendHelper per entry of the reply's helpers
 * array. Each entry carries five parts: a user object, a user_footballer object, footballer_type,
 * footballer_id and a footballer object. Every part must be present and parse, or the whole call
 * returns false. The parts are copied into a new LegendHelper and Setup is called on it before it
 * joins the list. That list replaces LegendHelperList only when every entry succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGetLegendHelpers : Message
    {
        public MessageGetLegendHelpers(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
            : base(Command.GetLegendHelpers, callback, callbackErrorDialog)
        {
        }
        
        public List<LegendHelper> LegendHelperList
        {
            get;
            private set;
        }

        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }

            List<object> helpers;
            if (!GetData(data, "helpers", out helpers))
            {
                return false;
            }

            List<LegendHelper> temp = new List<LegendHelper>();

            // A null helpers array is accepted and yields an empty list.
            if (helpers != null)
            {
                foreach (object source in helpers)
                {
                    IDictionary dicData = source as IDictionary;
                    if (dicData == null)
                    {
                        UnityEngine.Debug.LogWarning("wrong dicData");
                        return false;
                    }

                    // disUser is reused for the user, user_footballer and footballer sub-objects;
                    // each read overwrites it just before its own deserialization.
                    IDictionary    disUser = null;
                    Nullable<int>  inttemp = 0;
                    if (!GetData(dicData , "user", out disUser))
                    {
                        UnityEngine.Debug.Log("error user");
                        return false;
                    }

                    UserData    user = null;
                    if (!JsonHelper.FromJson<UserData>(disUser, out user))
                    {
                        UnityEngine.Debug.Log("error");
                        return false;
                    }

                    if (!GetData(dicData , "user_footballer", out disUser))
                    {
                        UnityEngine.Debug.Log("error user_footballer");
                        return false;
                    }

                    OwnedFootballerData ownedFootballerData = null;
                    if (!JsonHelper.FromJson<OwnedFootballerData>(disUser, out ownedFootballerData))
                    {
                        UnityEngine.Debug.Log("error");
                        return false;
                    }

                    inttemp = 0;
                    // JsonUtility.GetData reads into a nullable int, and inttemp is reset to 0
                    // before each such read.
                    if (!JsonUtility.GetData(dicData , "footballer_type", out inttemp))
                    {
                        UnityEngine.Debug.Log("error footballer_type");
                        return false;
                    }
                    
                    // A present but null value ends up as 0 here, so footballer_type and
                    // footballer_id default to 0 instead of failing.
                    int footballerType = inttemp.HasValue ? inttemp.Value : 0;

                    inttemp = 0;
                    if (!JsonUtility.GetData(dicData , "footballer_id", out inttemp))
                    {
                        UnityEngine.Debug.Log("error footballer_id");
                        return false;
                    }
                    int footballerId = inttemp.HasValue ? inttemp.Value : 0;

                    if (!GetData(dicData, "footballer", out disUser))
                    {
                        UnityEngine.Debug.Log("error footballer");
                        return false;
                    }
                    BarcodeFootballerData barFootballer;
                    if (!JsonHelper.FromJson<BarcodeFootballerData>(disUser, out barFootballer))
                    {
                        UnityEngine.Debug.Log("error");
                        return false;
                    }
                    
                    LegendHelper item = new LegendHelper();
                    item.user             = user;
                    item.user_footballer  = ownedFootballerData;
                    // A C# enum cast accepts any int, so a number from the reply is kept as is
                    // even if OwnedFootballerType has no member for it.
                    item.footballer_type  = (OwnedFootballerType) footballerType;
                    item.footballer_id    = footballerId;
                    item.footballer       = barFootballer;
                    // Setup runs only after all five fields are assigned.
                    item.Setup();

                    temp.Add(item);
                }
            }

            UnityEngine.Debug.Log("HelperList: " + temp.Count);

            // Any earlier false return leaves the previous LegendHelperList in place.
            LegendHelperList = temp ;

            return true;
        }
    }
}
