/*
 * Asks the server for a legend skill slot for one legend circle and exposes the returned skill id,
 * nickname and nickname element ids. The circle id travels in the request body dictionary, not in
 * the URL. The callback records the status code first. It then accepts the reply only if skill_id
 * is nonzero, nickname is non-empty and nickname_ids is a non-empty list of integers, returning
 * false at the first check that fails.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGetLegendSkillSlot : Message
    {
        public MessageGetLegendSkillSlot(Callback in_callback, int in_legend_circle_id, CallbackErrorDialog in_callbackErrorDialog = null)
            : base(Command.GetPlaySkillSlot, in_callback, in_callbackErrorDialog)
        {
            legend_circle_id = in_legend_circle_id;
        }

        public int		legend_circle_id {
            get;
            private set;
        }

        public StatusCode _StatusCode {
            get;
            private set;
        }

        public int skill_id {
            get;
            private set;
        }

        // 該当するニックネーム
        public string nickname {
            get;
            private set;
        }

        // 該当するニックネームの要素IDのリスト
        public List<int> nickname_ids {
            get;
            private set;
        }

        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);

            // Replacing data with a new dictionary sends legend_circle_id as a body field; any
            // dictionary passed in is discarded.
            data = new Dictionary<string, object>();
            data.Add("legend_circle_id"		, legend_circle_id);

            return true;
        }

        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            UnityEngine.Debug.Log("<color=lime>CallbackNetworkContent</color>");
            // The status is stored before the success check, so callers can read it even when the
            // request failed.
            _StatusCode = statusCode;
            if (!success)
            {
                UnityEngine.Debug.Log("<color=lime>" + _StatusCode.ToString() + "</color>");
                
                return false;
            }
            UnityEngine.Debug.Log("<color=lime> success</color>");

            int skill_id = 0;
            if (!GetData(data, "skill_id", out skill_id))
            {
                UnityEngine.Debug.Log("<color=lime>skill_id not found</color>");

                return false;
            }
            // Each property is set as soon as its value is read, so a later failed check leaves
            // earlier properties filled from this reply.
            this.skill_id = skill_id;
            UnityEngine.Debug.Log("<color=lime>GetData skill_id</color>");

            if (this.skill_id == 0)
            {
                return false;
            }

            string str = string.Empty;
            if (!GetData(data, "nickname", out str))
            {
                UnityEngine.Debug.Log("<color=lime>nickname not found</color>");

                return false;
            }
            nickname = str;
            UnityEngine.Debug.Log("<color=lime>GetData nickname</color>");

            if (string.IsNullOrEmpty(this.nickname))
            {
                return false;
            }

            // This local hides the property of the same name, which is why the property is reached
            // through this below.
            List<object> nickname_ids = new List<object>();
            if (!GetData(data, "nickname_ids", out nickname_ids))
            {
                UnityEngine.Debug.Log("<color=lime>nickname_ids not found</color>");

                return false;
            }
            // System.Convert.ToInt32 accepts the boxed numeric types a JSON parser produces. An
            // element that cannot convert throws and the catch returns false, with the property
            // holding the ids converted so far.
            try
            {
                this.nickname_ids	= new List<int> ();
                foreach( object item in nickname_ids){
                    this.nickname_ids.Add( System.Convert.ToInt32(item) );
                }
            }
            catch(System.Exception )
            {
                return false;
            }
            UnityEngine.Debug.Log("<color=lime>GetData nickname_ids</color>");

            if (this.nickname_ids.Count == 0)
            {
                return false;
            }

            return true;
        }
    }
}
