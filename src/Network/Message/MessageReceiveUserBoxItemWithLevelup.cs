using System.Collections;
using System.Collections.Generic;

namespace Network
{
    /// <summary>
    /// Receives a user box item whose response is accepted only when the server answers
    /// USER_BOX_RAISED_LEVEL.
    /// </summary>
    public class MessageReceiveUserBoxItemWithLevelup : Message
    {
        /// <summary>
        /// user_boxのIDをもつリスト
        /// </summary>
        public int id { get; private set; }

        /// <summary>
        /// レベルが上がったかどうかの判定
        /// </summary>
        /// <value><c>true</c> if the level was raised; otherwise, <c>false</c>.</value>
        public bool IsRaisedLevel { get; private set; }
        #region Response proprties
        /// <summary>
        /// 選手情報. persistより引用した場合は保存して使いまわすのはやめたほうがいい
        /// </summary>
        public OwnedFootballerData OwnedFootballer { get; private set; }

        /// <summary>
        /// チーム情報. 新規取得または、チーム名、レベルなどこの情報が返却されないこともあるのでやめたほうがいいかもしれない
        /// </summary>
        public TeamData TeamData { get; private set; }

        /// <summary>
        /// ユーザー情報. 新規取得または、チーム名、レベルなどこの情報が返却されないこともあるのでやめたほうがいいかもしれない
        /// </summary>
        public UserData MyData { get; private set; }

        /// <summary>
        /// Status
        /// </summary>
        public StatusCode StatusCode { get; private set; }
        #endregion Response proprties

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name='callback'>コールバック</param>
        /// <param name='playerId'> プレイヤーのID</param>
        public MessageReceiveUserBoxItemWithLevelup(Callback callback, int playerId) : base(Command.MessageReceiveUserBoxItemWithLevelup, callback)
        {
            // The constructor argument named playerId is what gets sent as "id".
            id = playerId;
        }

        /// <summary>
        /// Make send content. この方法は、サブクラスを再定義する必要はありません
        /// </summary>
        /// <param name="url">URL.</param>
        /// <param name="data">data.</param>
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);
            data = new Dictionary<string, object>();
            data.Add("id", id);
            // パラメータ初期化
            // ------------
            TeamData = null;
            // Only the team and footballer are cleared. MyData and IsRaisedLevel keep their
            // previous values until the callback runs.
            OwnedFootballer = null;

            return true;
        }

        /// <summary>
        /// Callback receiving content. この方法は、サブクラスを再定義する必要はありません.
        /// </summary>
        /// <returns>The network content.</returns>
        /// <param name="success">If set to <c>true</c> success.</param>
        /// <param name="data">data</param>
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            Debug.Log("CallbackNetworkContent:" + success + " " + statusCode);

            // Only USER_BOX_RAISED_LEVEL counts as success, and the success argument is ignored. A
            // plain Success status therefore fails this message.
            IsRaisedLevel = statusCode == Network.StatusCode.USER_BOX_RAISED_LEVEL;

            // 取得系エラーは終了
            // ----------------
            if (!IsRaisedLevel)
            {
                return false;
            }
            statusCode = Network.StatusCode.Success;

            // UserFootball取得
            // ----------------
            OwnedFootballerData uFootData;
            // The footballer, team and user are all required, in this order. A missing part fails
            // the message, and the earlier ones stay stored.
            if (!JsonHelper.FromJson<OwnedFootballerData>(data, out uFootData, "user_footballer"))
            {
                return false;
            }
            this.OwnedFootballer = uFootData;

            // チーム取得
            // ----------------
            TeamData team;
            if (!MessageGetUserTeam.GetTeamData(data, out team))
            {
                return false;
            }
            this.TeamData = team;

            // ユーザーデータ取得
            // ----------------
            UserData dataMyData;
            if (!JsonHelper.FromJson(data, out dataMyData, "user"))
            {
                return false;
            }
            MyData = dataMyData;

            return true;
        }
    }
}
