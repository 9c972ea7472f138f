/*
 * Requests the list of league match opponents, optionally asking for a set number of them, and
 * exposes the parsed list as Opponents. The whole reply is deserialized into the nested
 * ResponseData shape, and its opponents field is taken as the result.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGetLeagueMatchOpponents : Message
    {
        /// <summary>
        /// Delegates with a count of zero, which SendContent treats as sending no cnt parameter.
        /// </summary>
        public MessageGetLeagueMatchOpponents(Callback callback)
            : this(callback, 0)
        {
        }

        public MessageGetLeagueMatchOpponents(Callback callback, int getCount)
            : base(Command.GetLeagueMatchOpponents, callback)
        {
            GetCount = getCount;
        }

        public int GetCount
        {
            get;
            private set;
        }

        public List<OpponentData> Opponents
        {
            get;
            private set;
        }

        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);
            // With GetCount 5 the URL ends in &cnt=5; zero leaves the count to the server.
            if (GetCount != 0)
            {
                url += string.Format("&cnt={0}",
                                     GetCount
                    );
            }
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }

            ResponseData responseData;

            if (!JsonHelper.FromJson<ResponseData>(data, out responseData)) {
                return false;
            }

            // Opponents is assigned only after deserialization succeeded, so a failed reply keeps
            // the previous value.
            Opponents = responseData.opponents;
            return true;
        }

        [JsonSerializable()]
        protected class ResponseData
        {
            public List<OpponentData> opponents;
        }
    }
}
