/*
 * Defines the server API vocabulary and the component that sends signed HTTP requests to it.
 * Command ties each request kind to an endpoint path through its Url attribute, StatusCode lists
 * result numbers, and ErrorType is a coarse failure class. NetworkManager is a lazily created
 * singleton built from a Resources prefab that survives scene loads; it holds the session id, a
 * device id kept in PlayerPrefs, the server-time-gap check state and per-URL debug text. Send adds
 * a Content-Type header, a SHA-256 request hash over path, body and key, and the session id, then
 * starts a coroutine. That coroutine waits for completion or TIME_OUT, logs failures, releases the
 * DialogManager network-access count and calls the caller's callback with the response text.
 */
using UnityEngine;
using Facebook.MiniJSON;
using Network;

namespace Network {
    /// <summary>
    /// Each member's Url attribute holds the endpoint path segment for that request, so adding a
    /// server call means adding a member with its attribute. Members take their default numbering,
    /// so inserting one in the middle renumbers every member after it; anything that stores these
    /// values as numbers would then read different commands.
    /// </summary>
    public enum Command{
        /// <summary>
        /// アプリケーション状態取得
        /// </summary>
        [Url("get_application_status")]
        GetApplicationStatus,

        /// <summary>
        /// マスターバージョン取得
        /// </summary>
        [Url("get_master_versions")]
        GetMasterVersions,
        
        /// <summary>
        /// マスター全データ取得
        /// </summary>
        [Url("get_masters")]
        GetMasters,

        /// <summary>
        /// リダイレクトURL取得(ゲーム変更)
        /// </summary>
        [Url("get_url_redirect")]
        GetURLRedirect,

        // ----------------------------------------------
        // ユーザー
        // ----------------------------------------------
        /// <summary>
        /// ログイン
        /// </summary>
        [Url("login")]
        Login,

        /// <summary>
        /// サインアップ
        /// </summary>
        [Url("sign_up")]
        SignUp,

        /// <summary>
        /// サインアップダミー
        /// </summary>
        [Url("create_dummy_user")]
        SignUpDummy,

        /// <summary>
        /// ユーザーデータ取得
        /// </summary>
        [Url("get_user")]
        GetUser,

        /// <summary>
        /// ユーザーデータ保存
        /// </summary>
        [Url("save_user")]
        SaveUser,

        // ----------------------------------------------
        // チーム
        // ----------------------------------------------

        /// <summary>
        /// ユーザーチーム取得
        /// </summary>
        [Url("get_user_team")]
        GetUserTeam,

        /// <summary>
        /// ユーザーチーム保存
        /// </summary>
        [Url("save_user_team")]
        SaveUserTeam,

        // ----------------------------------------------
        // バーコードフットボーラー
        // ----------------------------------------------
        /// <summary>
        /// バーコードフットボーラー一覧取得
        /// </summary>
        [Url("get_barcode_footballers")]
        GetBarcodeFootballers,

        // ----------------------------------------------
        // クラブハウス
        // ----------------------------------------------
        /// <summary>
        /// 戦術個別訓練状態取得
        /// </summary>
        [Url("get_tactical_training_states")]
        GetTacticalTrainingStates,

        /// <summary>
        /// 戦術個別訓練トランザクションの開始
        /// </summary>
        [Url("begin_tactical_training_transaction")]
        BeginTacticalTrainingTransaction,

        /// <summary>
        /// フットボーラー個別訓練状態保存
        /// </summary>
        [Url("save_tactical_training_state")]
        SaveTacticalTrainingState,

        // ----------------------------------------------
        // トレーニングマッチ
        // ----------------------------------------------
        /// <summary>
        /// トレーニングマッチのトランザクションの開始
        /// </summary>
        [Url("begin_training_match_transaction")]
        BeginTrainingMatchTransaction,

        /// <summary>
        /// トレーニングマッチの開始
        /// </summary>
        [Url("start_training_match")]
        StartTrainingMatch,

        /// <summary>
        /// トレーニングマッチの状態の保存
        /// </summary>
        [Url("save_training_match")]
        SaveTrainingMatch,

        // ----------------------------------------------
        // ボーナスポイント
        // ----------------------------------------------

        /// <summary>
        /// ボーナスポイントの割り当て
        /// </summary>
        [Url("assign_bonus_points")]
        AssignBonusPoints,

        // ----------------------------------------------
        // フットボーラー個別トレーニング
        // ----------------------------------------------

        /// <summary>
        /// 個別訓練のトランザクションの開始
        /// </summary>
        [Url("begin_individual_training_transaction")]
        BeginIndividualTraining,

        /// <summary>
        /// 個別訓練の開始
        /// </summary>
        [Url("start_individual_training")]
        StartIndividualTraining,

        /// <summary>
        /// 個別訓練の保存
        /// </summary>
        [Url("save_individual_training")]
        SaveIndividualTraining,

        // ----------------------------------------------
        // ショップ
        // ----------------------------------------------

        /// <summary>
        /// ゲーム内通貨で購入
        /// </summary>
        [Url("purchase_shop_item")]
        PurchaseShopItem,

        /// <summary>
        /// リアル通貨で購入(iOS)
        /// </summary>
        [Url("purchase_money")]
        PurchaseMoney,

        /// <summary>
        /// リアル通貨で購入(ANDROID)
        /// </summary>
        [Url("purchase_money_android")]
        PurchaseMoneyAndroid,

        /// <summary>
        /// 課金状態取得(ANDROID)
        /// </summary>
        [Url("get_purchase_status_android")]
        GetPurchaseStatusAndroid,

        // ----------------------------------------------
        // リーグマッチ
        // ----------------------------------------------
        /// <summary>
        /// リーグマッチ状態取得
        /// </summary>
        [Url("get_league_match_stats")]
        GetLeagueMatchStats,

        /// <summary>
        /// リーグマッチ状態の複数ユーザー対象取得
        /// </summary>
        [Url("get_league_match_stats_of_users")]
        GetLeagueMatchStatsOfUsers,

        /// <summary>
        /// リーグマッチで戦えるクラブを問い合わせ
        /// </summary>
        [Url("get_league_match_opponents")]
        GetLeagueMatchOpponents,

        /// <summary>
        /// リーグマッチのトランザクションの開始
        /// </summary>
        [Url("begin_league_match_transaction")]
        BeginLeagueMatchTransaction,

        /// <summary>
        /// リーグマッチの開始
        /// </summary>
        [Url("start_league_match")]
        StartLeagueMatch,

        /// <summary>
        /// リーグマッチ状態保存
        /// </summary>
        [Url("save_league_match")]
        SaveLeagueMatch,

        // ----------------------------------------------
        // フレンドマッチ
        // ----------------------------------------------

        /// <summary>
        /// フレンドマッチで戦えるクラブを問い合わせ
        /// </summary>
        [Url("get_friend_match_opponents")]
        GetFriendMatchOpponents,

        /// <summary>
        /// フレンドマッチのトランザクション開始
        /// </summary>
        [Url("begin_friend_match_transaction")]
        BeginFriendMatchTransaction,

        /// <summary>
        /// フレンドマッチ開始
        /// </summary>
        [Url("start_friend_match")]
        StartFriendMatch,

        /// <summary>
        /// フレンドマッチの状態保存
        /// </summary>
        [Url("save_friend_match")]
        SaveFriendMatch,

        // ----------------------------------------------
        // ジャマイカカップ
        // ----------------------------------------------

        /// <summary>
        /// 開催情報取得
        /// </summary>
        [Url("get_cup_info")]
        GetCupInfo,

        /// <summary>
        /// 表示済み(ユーザー)
        /// </summary>
        [Url("save_cup_result_viewed")]
        SaveCupResultViewed,

        /// <summary>
        /// フラグ
        /// </summary>
        [Url("get_cup_calculated_flags")]
        GetCupCalculatedFlags,

        /// <summary>
        /// ランキング情報取得
        /// </summary>
        [Url("get_cup_rank_users")]
        GetCupRankUsers,

        /// <summary>
        /// ユーザーの大会履歴
        /// </summary>
        [Url("get_user_cup_results")]
        GetUserCupResults,

        /// <summary>
        /// ヘルパー一覧を取得
        /// </summary>
        [Url("get_cup_helpers")]
        GetCupHelpers,

        /// <summary>
        /// 指定した相手と試合する
        /// </summary>
        [Url("get_cup_match_opponent")]
        GetCupMatchOpponent,

        /// <summary>
        /// ユーザーアクセス履歴
        /// </summary>
        [Url("save_access_history")]
        SaveAccessHistory,

        /// <summary>
        /// トランザクションの開始
        /// </summary>
        [Url("begin_cup_match_transaction")]
        BeginCupMatchTransaction,

        /// <summary>
        /// 試合開始
        /// </summary>
        [Url("start_cup_match")]
        StartCupMatch,

        /// <summary>
        /// 試合終了
        /// </summary>
        [Url("save_cup_match")]
        SaveCupMatch,

        // ----------------------------------------------
        // ナイトカップ
        // ----------------------------------------------

        /// <summary>
        /// 開催情報取得
        /// </summary>
        [Url("get_night_cup_info")]
        GetNightCupInfo,

        /// <summary>
        /// 指定した相手と試合する
        /// </summary>
        [Url("get_night_cup_match_opponent")]
        GetNightCupMatchOpponent,

        /// <summary>
        /// 表示済み(ユーザー)
        /// </summary>
        [Url("save_night_cup_result_viewed")]
        SaveNightCupResultViewed,

        /// <summary>
        /// ユーザーの大会履歴
        /// </summary>
        [Url("get_user_night_cup_results")]
        GetUserNightCupResults,

        /// <summary>
        /// ランキング情報取得
        /// </summary>
        [Url("get_night_cup_rank_users")]
        GetNightCupRankUsers,

        /// <summary>
        /// フラグ
        /// </summary>
        [Url("get_night_cup_calculated_flags")]
        GetNightCupCalculatedFlags,

        /// <summary>
        /// トランザクションの開始
        /// </summary>
        [Url("begin_night_cup_match_transaction")]
        BeginNightCupMatchTransaction,

        /// <summary>
        /// 試合開始
        /// </summary>
        [Url("start_night_cup_match")]
        StartNightCupMatch,

        /// <summary>
        /// 試合終了
        /// </summary>
        [Url("save_night_cup_match")]
        SaveNightCupMatch,

        /// <summary>
        /// バーコードIDチェック
        /// </summary>
        [Url("check_barcode_id")]
        CheckBarcodeId,
        
        /// <summary>
        /// バーコードフットボーラー生成
        /// </summary>
        [Url("create_barcode_footballer")]
        CreateBarcodeFootballer,

        /// <summary>
        /// キャンペーンシリアル付きバーコードIDチェック
        /// </summary>
        [Url("check_barcode_id_with_campaign_serial")]
        CheckBarcodeIdWithCampaignSerial,
        
        // ----------------------------------------------
        // フレンド
        // ----------------------------------------------

        /// <summary>
        /// フレンド申請一覧を取得
        /// </summary>
        [Url("get_friendships")]
        GetFriendships,

        /// <summary>
        /// おすすめフレンド取得
        /// </summary>
        [Url("get_friend_candidates")]
        GetFriendCandidates,

        /// <summary>
        /// フレンド申請を送る
        /// </summary>
        [Url("propose_friendships")]
        ProposeFriendships,

        /// <summary>
        /// フレンド申請を取り消す
        /// </summary>
        [Url("withdraw_friendship_proposals")]
        WithdrawFriendshipProposals,

        /// <summary>
        /// フレンド解除
        /// </summary>
        [Url("cancel_friendships")]
        CancelFriendships,

        /// <summary>
        /// フレンド申請を承認する(自分への申請のみ)
        /// </summary>
        [Url("accept_friendship_proposals")]
        AcceptFriendshipProposals,

        /// <summary>
        /// フレンド申請を承認しない(自分への申請のみ)
        /// </summary>
        [Url("decline_friendship_proposals")]
        DeclineFriendshipProposals,

        /// <summary>
        /// 挨拶の送信
        /// </summary>
        [Url("greeting")]
        Greeting,

        /// <summary>
        /// ユーザーアクティビティ取得
        /// </summary>
        [Url("get_activity")]
        GetActivity,

        /// <summary>
        /// 招待
        /// </summary>
        [Url("invite")]
        Invite,

        // ----------------------------------------------
        // ガチャ
        // ----------------------------------------------
        /// <summary>
        /// ガチャ履歴取得
        /// </summary>
        [Url("get_gacha_play_histories")]
        GetGachaPlayHistories,

        /// <summary>
        /// ガチャを引く
        /// </summary>
        [Url("play_gacha")]
        PlayGacha,

        /// <summary>
        ///	 11連ガチャを引く
        /// </summary>
        [Url("play_gacha_eleven")]
        PlayGachaEleven,

        /// <summary>
        /// 期間限定のガチャ対象選手一覧を取得
        /// </summary>
        [Url("get_gacha_footballer_histories")]
        GetGachaListHistories,

        /// <summary>
        /// アイテムガチャを引く
        /// </summary>
        [Url("play_item_gacha")]
        PlayItemGacha,

        /// <summary>
        /// アイテムガチャ履歴取得
        /// </summary>
        [Url("get_item_gacha_history")]
        GetItemGachaHistories,
        // ----------------------------------------------
        // 贈り物BOX
        // ----------------------------------------------
        /// <summary>
        /// レベルアップボーナス教えて
        /// </summary>
        [Url("receive_user_box_item_with_levelup")]
        MessageReceiveUserBoxItemWithLevelup,

        /// <summary>
        /// 受け取り上限オーバー
        /// </summary>
        [Url("receive_user_box_item_with_exceed_limit")]
        MessageReceiveUserBoxItemWithExceedLimit,

        /// <summary>
        /// 贈り物BOXから贈り物を送る
        /// </summary>
        [Url("send_gift_from_user_box")]
        SendGiftFromUserBox,

        /// <summary>
        /// 受取可能な贈り物BOX一覧取得
        /// </summary>
        [Url("get_user_box_items")]
        GetUserBoxItems,

        /// <summary>
        /// 贈り物BOX受け取り：複数個
        /// </summary>
        [Url("receive_multi_user_box_item")]
        ReceiveMultiUserBoxItem,

        /// <summary>
        /// 贈り物BOX受け取り：単体
        /// </summary>
        [Url("receive_user_box_item")]
        ReceiveUserBoxItem,

        /// <summary>
        /// 贈り物BOX一括売却
        /// </summary>
        [Url("sell_user_box_item")]
        SellUserBoxItem,

        /// <summary>
        /// 贈り物BOX取得履歴
        /// </summary>
        [Url("get_user_box_histories")]
        GetUserBoxHistoryItems,

        /// <summary>
        /// Has no summary of its own and carries the same path as GetUserBoxHistoryItems above, so
        /// both members name one endpoint.
        /// </summary>
        [Url("get_user_box_histories")]
        GetUserBoxSendHistoryItems,
        // ----------------------------------------------
        // アイテムスタック
        // ----------------------------------------------
        /// <summary>
        ///　アイテムスタック取得
        /// </summary>
        [Url("get_user_item_stacks")]
        GetUserItemStacks,

        /// <summary>
        /// アイテム使用
        /// </summary>
        [Url("use_item")]
        UseItem,

        /// <summary>
        /// アイテムでレベルアップ
        /// </summary>
        [Url("use_item_footballer_level_up")]
        UseLevelupItem,

        /// <summary>
        ///  アイテムでステータスリセット
        /// </summary>
        [Url("use_item_footballer_status_reset")]
        UseStatusResetItem,

        /// <summary>
        /// アイテム売却
        /// </summary>
        [Url("sell_item")]
        SellItem,
        
        // ----------------------------------------------
        // プレゼント
        // ----------------------------------------------
        /// <summary>
        ///　プレゼント一覧取得
        /// </summary>
        [Url("get_gifts")]
        GetGifts,

        /// <summary>
        /// プレゼント送信
        /// </summary>
        [Url("send_gift")]
        SendGift,

        // ----------------------------------------------
        // フットボーラー交換
        // ----------------------------------------------
        /// <summary>
        ///　交換ステータス一覧取得
        /// </summary>
        [Url("get_trade_status_of_friends")]
        GetTradeStatusOfFriend,

        /// <summary>
        /// フットボーラー交換
        /// </summary>
        [Url("propose_trade")]
        ProposeTrade,

        /// <summary>
        /// 交換のキャンセル
        /// </summary>
        [Url("cancel_trade")]
        CancelTrade,

        /// <summary>
        /// 交換を承認する
        /// </summary>
        [Url("accept_trade")]
        AcceptTrade,

        /// <summary>
        /// 指定した交換ステータス取得
        /// </summary>
        [Url("get_trade")]
        GetTrade,

        /// <summary>
        /// 交換通知を受け取る
        /// </summary>
        [Url("notify_trade")]
        TradeNotify,

        // ----------------------------------------------
        // ジャマイカカップヘルパー
        // ----------------------------------------------

        /// <summary>
        /// 取得
        /// </summary>
        [Url("get_user_cup_helper_setting")]
        GetUserCupHelperSetting,

        /// <summary>
        /// 更新
        /// </summary>
        [Url("save_user_cup_helper_setting")]
        SaveCupHelperSetting,

        /// <summary>
        /// ヘルパーフットボーラー取得
        /// </summary>
        [Url("get_user_cup_helper_footballer")]
        GetUserCupHelperFootballer,

        /// <summary>
        /// ヘルパーフットボーラー保存
        /// </summary>
        [Url("save_user_cup_helper_footballer")]
        SaveUserCupHelperFootballer,

        /// <summary>
        /// 結果ブーストの実行
        /// </summary>
        [Url("spread_result")]
        SpreadResult,

        /// <summary>
        /// シリアルコード
        /// </summary>
        [Url("activate_serial")]
        Serial,

        /// <summary>
        /// 機種情報保存
        /// </summary>
        [Url("get_device_model_info")]
        GetDeviceModelInfo,

        /// <summary>
        /// ペイロード作成
        /// </summary>
        [Url("create_payload")]
        CreatePayload,

        /// <summary>
        /// 初回起動
        /// </summary>
        [Url("save_first_boot")]
        SaveFirstBoot,

        /// <summary>
        /// 規約バージョンを保存(新規ユーザーのみ)
        /// </summary>
        [Url("save_use_agreement2")]
        SaveUseAgreement2,

        /// <summary>
        /// チュートリアルをはじめからやり直す
        /// </summary>
        [Url("restart_tutorial")]
        RestartTutorial,

        /// <summary>
        /// チュートリアルの状態を維持する
        /// </summary>
        [Url("get_tutorial_team")]
        GetTutorialTeam,

        /// <summary>
        /// チュートリアル完了時にDBに保存する
        /// </summary>
        [Url("save_team_established")]
        SaveTeamEstablished,

        /// <summary>
        /// ユニフォームの記録
        /// </summary>
        [Url("save_user_uniform")]
        SaveUserUniform,

        // ----------------------------------------------
        // レジェンド選抜
        // ----------------------------------------------

        /// <summary>
        ///レジェンド選抜大会情報取得
        /// </summary>
        [Url("get_legend_info")]
        GetLegendInfo,

        /// <summary>
        ///表示済み(ユーザー)
        /// </summary>
        [Url("save_legend_result_viewed")]
        SaveLegendResultViewed,

        /// <summary>
        ///レジェンド選抜ヘルパー一覧を取得
        /// </summary>
        [Url("get_legend_helpers")]
        GetLegendHelpers,

        /// <summary>
        ///レジェンド選抜トランザクションの開始
        /// </summary>
        [Url("begin_legend_match_transaction")]
        BeginLegendMatchTransaction,

        /// <summary>
        ///レジェンド選抜の大会開始
        /// </summary>
        [Url("start_legend_match")]
        StartLegendMatch,

        /// <summary>
        ///レジェンド選抜試合終了
        /// </summary>
        [Url("save_legend_match")]
        SaveLegendMatch,

        /// <summary>
        ///レジェンド選抜後の更新
        /// </summary>
        [Url("save_Legend_user_team")]
        SaveLegendUserTeam,

        /// <summary>
        ///レジェンド選抜後の情報取得
        /// </summary>
        [Url("get_legend_user_team")]
        GetLegendUserTeam,

        /// <summary>
        /// 選手設定を取得
        /// </summary>
        [Url("get_user_legend_helper_setting")]
        GetUserLegendHelperSetting,

        /// <summary>
        /// ヘルパー使用設定
        /// </summary>
        [Url("save_user_legend_helper_setting")]
        SaveUserLegendHelperSetting,

        /// <summary>
        /// レジェンド選抜のヘルパーフットボーラー取得
        /// </summary>
        [Url("get_user_legend_helper_footballer")]
        GetUserLegendHelperFootballer,

        /// <summary>
        /// レジェンド選抜のヘルパーフットボーラー保存
        /// </summary>
        [Url("save_user_legend_helper_footballer")]
        SaveUserLegendHelperFootballer,

        /// <summary>
        /// スキルスロットGC
        /// </summary>
        [Url("play_skill_slot")]
        GetPlaySkillSlot,

        /// <summary>
        /// ニックネーム一覧を取得
        /// </summary>
        [Url("get_user_nicknames")]
        GetNickNames,

        /// <summary>
        /// ニックネーム登録
        /// </summary>
        [Url("save_user_nicknames")]
        SaveNickName,

        /// <summary>
        /// スキルの付与
        /// </summary>
        [Url("use_item_footballer_give_skill")]
        GetUseItemFootballerGiveSkill,

        /// <summary>
        /// スキル解除
        /// </summary>
        [Url("use_item_footballer_del_skill")]
        GetUseItemFootballerDelSkill,

        /// <summary>
        /// レジェンド選抜のエントリー時更新
        /// </summary>
        [Url("save_legend_entry_viewed")]
        SaveLegendEntryViewed,

        /// <summary>
        /// チートログタグ送信
        /// </summary>
        [Url("log_user_cheat")]
        LogCheat,

        /// <summary>
        /// マッチ目チェック
        /// </summary>
        [Url("check_match_data")]
        CheckMatchData,

        /// <summary>
        /// ホームタウン切替
        /// </summary>
        [Url("request_switch_hometown")]
        RequestSwitchHometown,

        // ----------------------------------------------
        // チーム経験値を使用してレベルアップ
        // ----------------------------------------------
        /// <summary>
        /// 経験値バーでフットボーラーの経験値を上げる
        /// </summary>
        [Url("use_item_footballer_experience_up")]
        UseItemFootballerExperienceUp,

        /// <summary>
        /// キャンペーンガチャ履歴取得
        /// </summary>
        [Url("get_campaign_gacha_play_histories")]
        GetCampaignGachaPlayHistories,

        /// <summary>
        /// Has no Url attribute and comes after the last command, so with default numbering its
        /// value equals the number of commands declared before it. That makes it usable as an array
        /// size or loop bound over all commands.
        /// </summary>
        Kind,
    }

    /// <summary>
    /// Coarse failure class, separate from the numeric StatusCode values. Non stands for no error.
    /// </summary>
    public enum ErrorType {
        Non,            // エラーなし
        Connect,        // 接続エラー
        Etc,            // その他エラー

        Maintainance,
        Session,
        
        /// <summary>
        /// Follows Non, Connect, Etc, Maintainance and Session, so its value is 5, the number of
        /// classes.
        /// </summary>
        Kind,
    }

    /// <summary>
    /// Values from 0 up to the client block are numbered to match the server's result codes, so a
    /// number from a response can be cast straight to this enum. Client-side codes start at 10000.
    /// The BARCODE_ variants sit a further 100000 above their campaign codes. Because every value
    /// is set explicitly, the order of declaration does not matter: the item-gacha group
    /// (3001–3003) is declared before the legend group (2000s).
    /// </summary>
    public enum StatusCode {
        //========================================//
        // サーバーと同じエラー番号
        //========================================//
        //成功/////////////////////////////////////
        Success                                  = 0,

        //共通/////////////////////////////////////
        UNKNOWN_ERROR                            = 1,
        /// <summary>
        /// Codes 2 to 5 cover requests the server could not parse or accept as sent, including a
        /// request hash check (INVALID_REQUEST_HASH) that ties to the X-BFB-RequestHash header Send
        /// computes.
        /// </summary>
        INVALID_JSON                             = 2,
        SESSION_ERROR                            = 3,
        INVALID_REQUEST_HASH                     = 4,
        INVALID_REQUEST_PARAMETER                = 5,

        //ユーザ///////////////////////////////////
        USER_NOT_FOUND                           = 6,
        USER_ALREADY_EXISTS                      = 7,
        USER_FOOTBALLER_NOT_FOUND                = 8,
        USER_CLUB_NOT_FOUND                      = 9,

        //トレーニング関連/////////////////////////
        NOT_ENOUGH_TRAINING_POINT                = 10,
        NOT_ENOUGH_MATCH_POINT                   = 11,
        NOT_ENOUGH_BONUS_POINT                   = 12,
        TOO_MANY_USER_FOOTBALLERS                = 13,
        TACTICAL_TRAINING_NOT_AVAILABLE          = 14,
        TACTICAL_TRAINING_NOT_READY_FOR_COMPLETE = 15,
        TACTICAL_TRAINING_ALREADY_COMPLETED      = 16,
        HAS_SAME_FOOTBALLER                      = 17,

        //フレンド/////////////////////////////////
        ALREADY_FRIEND                           = 20,
        NOT_FRIEND                               = 21,
        ALREADY_INVITING                         = 22,
        ALREADY_INVITED                          = 23,
        INCONSISTENT                             = 24,
        TARGET_REACHED_MAX_NUM_FRIEND            = 25,
        INVITER_REACHED_MAX_NUM_FRIEND           = 26,
        INVALID_FRIEND_STATE                     = 27,

        //トランザクション/////////////////////////
        TRANSACTION_NOT_FOUND                    = 30,
        TRANSACTION_ALREADY_COMMITTED            = 31,
        INVALID_TRANSACTION_STATE                = 32,

        //サーバー/////////////////////////////////
        SHOP_ITEM_NOT_FOUND                      = 40,
        ALREADY_PURCHASED                        = 41,
        INVALID_PAYMENT_METHOD                   = 42,
        NOT_ENOUGH_MONEY                         = 43,
        NOT_ENOUGH_GAME_POINT                    = 44,
        NOT_ENOUGH_INVITATION_POINT              = 45,
        FAILED_GACHA                             = 46,
        NOT_ENOUGH_FRIEND_POINT                  = 47,
        /// <summary>
        /// Receipt and verification failures for the two store platforms are separate codes (48 for
        /// the App Store receipt, 49 for Android).
        /// </summary>
        APP_STORE_RECEIPT_VERIFICATOIN_ERROR     = 48,
        ANDROID_VERIFICATION_ERROR               = 49,
        HAS_SAME_BARCODE_FOOTBALLER              = 50,
        NOT_SUPPORTED_CHARACTER                  = 51,
        INVALID_BARCODE                          = 52,

        //その他///////////////////////////////////
        USER_BOX_ITEM_NOT_FOUND                  = 60,
        USER_BOX_ITEM_ALREADY_RECEIVED           = 61,
        USER_BOX_RAISED_LEVEL                    = 62,
        ALREADY_SENT_GREETING_MESSAGE            = 70,
        INVITATION_ID_NOT_FOUND                  = 80,
        INVITATION_BONUS_ALREADY_RECEIVED        = 81,
        PRESENT_BLACKLIST_USER_FROM              = 88,
        PRESENT_BLACKLIST_USER_TO                = 89,
        GIFT_NOT_FOUND			                 = 90,
        ITEM_CANNOT_BE_USED		                 = 91,
        ITEM_COUNT_NOT_ENOUGH	                 = 92,
        ITEM_NEED_NOT_BE_USED	                 = 93,
        ITEM_CANNOT_SELL		                 = 94,
        ITEM_CANNOT_SELL_STATE	                 = 95,
        ITEM_CANNOT_GIFT_STATE	                 = 96,
        /// <summary>
        /// A server number in the range copied from the server, distinct from the client-only codes
        /// at 10000 and above.
        /// </summary>
        MAINTAINANCE                             = 100,
        REQUEST_TIMEOUT                          = 101,

        ALREADY_SPREAD                           = 110,

        // ジャマイカカップ
        CUP_NOT_OPEN                             = 120,
        USER_NOT_JOINED_CUP                      = 121,
        USER_NOT_REACHED_PHASE                   = 122,
        USER_PASSED_BY_DEFAULT                   = 123,
        CANNOT_JOIN_REGISTRATION_CUP_MATCH       = 124,

        // バーコードキャンペーン
        CAMPAIGN_ID_IS_NOT_FOUND                 = 131, // 所持キャンペーン リスト外のID
        CAMPAIGN_ID_AND_SERIAL_NOT_MATCH         = 132, // サーバーにあるキャンペーンのシリアルと不一致
        CAMPAIGN_EXPIRED                         = 133, // キャンペーン期間切れ
        CAMPAIGN_ALREADY_USED                    = 134, // キャンペーンの回数が上限を超えている
        CAMPAING_SERIAL_IS_NOT_FOUND             = 135, // キャンペーン リスト外のシリアル
        CAMPAIGN_SERIAL_ALREADY_USED             = 136, // キャンペーンのシリアルが使用済み
        CAMPAIGN_USER_ALREADY_USED               = 137, // キャンペーンをユーザーが使用済み

        // 交換
        TRADE_IS_ALREADY_OPEN                    = 141,
        TRADE_IS_ANOTHER_PROPOSE                 = 142,
        TRADE_IS_CANCELED_FROM_USER              = 143,
        TRADE_IS_ALREADY_COMPLETED               = 144,
        TRADE_IS_CANCELED_DEAD                   = 145,
        TRADE_BLACKLIST_USER_FROM                = 151,
        TRADE_BLACKLIST_USER_TO                  = 152,

        // 選手固有アイテム
        USE_ITEM_FOOTBALLER_MAX_LEVEL            = 201,
        USE_ITEM_FOOTBALLER_NO_STATUS_BONUS      = 202,
        USE_ITEM_FOOTBALLER_INCORRECT_MISANGA    = 203,
        USE_ITEM_FOOTBALLER_INCORRECT_COACH      = 204,

        // パスワード変更
        USER_PASSWORD_FORMAT_ERROR               = 301,
        USER_PASSWORD_IS_EQUAL                   = 302,
        USER_PASSWORD_NEW_CLUB_REGIST_ERROR      = 303,

        // 端末変更
        TERMINAL_CHANGE_DISABLED                 = 311, //端末変更不可
        TERMINAL_CHANGE_UUID_ALREADY_EXIST       = 312, //新規UUIDが既にDB登録済み
        TERMINAL_CHANGE_USER_PASSWORD_NOT_SET    = 313, //パスワード未登録
        TERMINAL_CHANGE_USER_BANNED              = 314, //アカウント変更を含むBAN機能フラグエラー
        TERMINAL_CHANGE_USER_PASSWORD_BANNED     = 315, //パスワード入力ミス回数オーバーによるBAN
        TERMINAL_CHANGE_USER_PASSWORD_IS_NOT_CORRECT = 316, //パスワード入力ミス
        TERMINAL_CHANGE_BLACK_LIST_USER             = 317, //BANLIST該当者

        // サインアップ
        SAME_DEVICE_TOKEN_LIMIT                  = 411, //端末IDごとの作成可能数超え

        // ガチャ
        GACHA_NG_DIFF_BFB_POINT                  = 421, //ガチャ情報とポイントが異なる
        GACHA_NG_DIFF_CLUB_MOMEY                 = 422, //ガチャ情報とマネーが異なる
        GACHA_NG_DIFF_FRIEND_POINT                = 423,

        // ログイン
        LOGIN_BLACKLIST                          = 1000,

        // 試合
        HALF_MATCH_RESULT_DECRYPTION_FAILURE     = 1110, //試合結果復号失敗
        HALF_MATCH_RESULT_AUTHENTICATION_FAILURE = 1111, //試合結果不正(ハーフ)
        TOTAL_MATCH_RESULT_AUTHENTICATION_FAILURE = 1120, //試合結果不正(フル)
        
        // アイテムガチャ
        ITEM_GACHA_NO_DATA                       = 3001, // 取得データが無い
        ITEM_GACHA_NOT_ENOUGH_POINT              = 3002, // ポイントが足りない
        ITEM_GACHA_CAMPAIGN_NOT_OPEN             = 3003, // 開催してない

        // レジェンド選抜
        LEGEND_NOT_OPEN                          = 2000, //レジェンド大会開催していない.
        LEGEND_NOT_PARTICIPATION                 = 2004, //レジェンド大会参加していない
        LEGEND_ENTRY_VIEWED                      = 2007, //レジェンド大会エントリー結果表示済み
        LEGEND_RESULT_VIEWED                     = 2008, //レジェンド大会結果表示済み

        // 限定ガチャ
        CAMPAIGN_GACHA_CANT_GIFTING              = 5201, //限定ガチャは送れない

        //========================================//
        // クライアント独自のエラー番号
        //========================================//
        Non                                = 10000,

        // デバッグ関連///////////////////////////
        DebugForceError                    = 10100,

        // ゲームバージョン取得///////////////////
        NothingHtml                        = 11000,
        /// <summary>
        /// Client-detected failures while reading the game-version response, grouped in the 11000
        /// range.
        /// </summary>
        WrongJson                          = 11010,
        
        NothingStatusCode                  = 11100, 
        WrongStatusCode                    = 11101, 
        
        NothingServerTime                  = 11110, 
        WrongServerTime                    = 11111, 

        NothingOffsetTime                  = 11110, 
        WrongOffsetTime                    = 11111, 

        /// <summary>
        /// Client-side time checks use the 12000 range. The server-time gap check relates by name
        /// to the IsSererTimeCheck and GetServerTimeGap state on NetworkManager.
        /// </summary>
        ServerTimeOverGapError             = 12000,
        FrameTimeBackError                 = 12010,

        /// <summary>
        /// Bonus-point assignment failures are split by whether the footballer is new (13000) or
        /// already owned (13010).
        /// </summary>
        AssignBonusPointsNewFootballerError      = 13000, //新規フットボーラーへのポイント割り振りエラー
        AssignBonusPointsOwnedFootballerError    = 13010, //既存フットボーラーへのポイント割り振りエラー


        // ネットワークマネージャー///////////////
        NetworkManagerError                = 19999,

        // AssetBundle downLoad
        AssetBundleDownLoadError           = 20000,
        /// <summary>
        /// Asset-bundle download failures have their own codes, separate from the network manager's
        /// 19999.
        /// </summary>
        AssetBundleDownLoadTimeOutError    = 21000,
        
        /// <summary>
        /// Each barcode variant is its campaign code plus 100000. For example
        /// CAMPAIGN_ID_IS_NOT_FOUND (131) becomes 100131, and CAMPAIGN_USER_ALREADY_USED (137)
        /// becomes 100137. This keeps barcode-path failures apart from plain campaign failures
        /// while the original code can still be recovered by subtracting 100000.
        /// </summary>
        BARCODE_CAMPAIGN_ID_IS_NOT_FOUND                 = StatusCode.CAMPAIGN_ID_IS_NOT_FOUND + 100000, // 所持キャンペーン リスト外のID
        BARCODE_CAMPAIGN_ID_AND_SERIAL_NOT_MATCH         = StatusCode.CAMPAIGN_ID_AND_SERIAL_NOT_MATCH + 100000, // サーバーにあるキャンペーンのシリアルと不一致
        BARCODE_CAMPAIGN_EXPIRED                         = StatusCode.CAMPAIGN_EXPIRED + 100000, // キャンペーン期間切れ
        BARCODE_CAMPAIGN_ALREADY_USED                    = StatusCode.CAMPAIGN_ALREADY_USED + 100000, // キャンペーンの回数が上限を超えている
        BARCODE_CAMPAING_SERIAL_IS_NOT_FOUND             = StatusCode.CAMPAING_SERIAL_IS_NOT_FOUND + 100000, // キャンペーン リスト外のシリアル
        BARCODE_CAMPAIGN_SERIAL_ALREADY_USED             = StatusCode.CAMPAIGN_SERIAL_ALREADY_USED + 100000, // キャンペーンのシリアルが使用済み
        BARCODE_CAMPAIGN_USER_ALREADY_USED               = StatusCode.CAMPAIGN_USER_ALREADY_USED + 100000, // キャンペーンをユーザーが使用済み
        
        /// <summary>
        /// Set directly to 100150, which places it in the same +100000 band as the barcode codes
        /// above.
        /// </summary>
        GACHA_NOT_ACTIVE        = 100150 // ガチャ非対応
    }
}


/// <summary>
/// サーバとの通信を行うマネージャ
/// </summary>
public class NetworkManager : MonoBehaviour
{
    /// <summary>
    /// 通信終了時のコールバック
    /// </summary>
    public delegate bool Callback(object idnt, bool success, string html);

    // 自分自身
    static NetworkManager instance;

    // プレファブロード
    static readonly string MANAGER_PREFAB = "Network/NetworkManager";

    // 端末識別子の保存キー
    const string UIID_KEY = "UIID";

    // 通信用キー
    const string NETWORK_KEY = "YOUR_NETWORK_KEY";

    // URL事のデバッグログ
    readonly System.Collections.Generic.Dictionary<string, string> debugLog = new System.Collections.Generic.Dictionary<string, string>();

    /// <summary>
    /// Reading this property goes through GetInstance, so the first read anywhere can load and
    /// instantiate the prefab.
    /// </summary>
    public static NetworkManager Instance
    {
        get
        {
            return GetInstance();
        }
    }

    /// <summary>
    /// Lazy singleton access. The first call creates the manager, and later calls return the cached
    /// component.
    /// </summary>
    public static NetworkManager GetInstance()
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so this
        // branch also runs again if the manager object was destroyed.
        if (instance == null)
        {
            // Loads the prefab from the Resources path "Network/NetworkManager". The prefab must
            // carry this component, or nothing ever assigns instance.
            UnityEngine.Object LoadObj = Resources.Load(MANAGER_PREFAB);
            // The clone is not kept. Instantiating an active prefab runs Awake on it before this
            // call returns, and Awake stores the component in instance.
            GameObject.Instantiate(LoadObj);
        }
        // Holds whatever Awake assigned during the Instantiate above.
        return instance;
    }

    /// <summary>
    /// Enforces a single manager. It also covers a copy placed in a scene, which reaches Awake
    /// without going through GetInstance.
    /// </summary>
    void Awake()
    {
        // A second copy destroys its whole GameObject, so the first manager, with its session and
        // running coroutines, stays the only one.
        if (instance != null)
        {
            GameObject.Destroy(gameObject);
            // Returning here keeps the duplicate from overwriting instance or from being marked to
            // persist.
            return;
        }
        // Persists across scene loads. The coroutines started in Send run on this component, and a
        // scene change would otherwise destroy it and stop requests still in flight.
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    /// <summary>
    /// Drives NetManager once per frame, so that traffic only advances while this component is
    /// active and enabled.
    /// </summary>
    void Update()
    {
        // NetManager(APIを直接呼ぶ通信)の送受信を進める
        NetManager.getInstance().update();
    }

    /// <summary>
    /// セッションID
    /// </summary>
    public string SessionId { get; private set; }

    /// <summary>
    /// セッション中かどうか
    /// </summary>
    public bool IsSession
    {
        // Both null and an empty string count as no session.
        get { return !string.IsNullOrEmpty(SessionId); }
    }

    /// <summary>
    /// セッション開始
    /// </summary>
    public void StartSession(string sessionId)
    {
        // The id is stored unchecked; passing null or "" leaves IsSession false.
        SessionId = sessionId;
    }

    /// <summary>
    /// セッション終了
    /// </summary>
    public void EndSession()
    {
        // After this, Send still adds X-BFB-SessionId, but with an empty value.
        SessionId = null;
    }

    /// <summary>
    /// 端末識別子(無ければ作成して保存する)
    /// </summary>
    public string Uiid
    {
        // The id is created on first read and then stays the same across launches until UpdateUiid
        // replaces it.
        get
        {
            // Checks for the key rather than an empty value, so a key that exists with an empty
            // string is returned as is.
            if (!PlayerPrefs.HasKey(UIID_KEY))
            {
                // Writes and saves a new id so that the read below finds it.
                UpdateUiid();
            }
            // Reads back the stored value.
            return PlayerPrefs.GetString(UIID_KEY);
        }
    }

    /// <summary>
    /// 端末識別子を作り直す
    /// </summary>
    public void UpdateUiid()
    {
        // Guid.ToString() with no argument gives the 36-character hyphenated form. Any earlier id
        // is overwritten.
        PlayerPrefs.SetString(UIID_KEY, System.Guid.NewGuid().ToString());
        // Flushes PlayerPrefs right away, so the new id survives even if the app quits before
        // Unity's own save.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// サーバ時間と端末時間の差をチェックするかどうか
    /// </summary>
    public bool IsSererTimeCheck { get; private set; }

    /// <summary>
    /// チェック開始時のサーバ時間と端末時間の差
    /// </summary>
    public System.TimeSpan GetServerTimeGap { get; private set; }

    /// <summary>
    /// Stores the gap before setting the flag, so code that sees the flag on also sees the matching
    /// gap.
    /// </summary>
    public void StartServerTimeCheck(System.TimeSpan gap)
    {
        // Records the server-minus-device time difference measured when the check starts.
        GetServerTimeGap = gap;
        IsSererTimeCheck = true;
    }

    /// <summary>
    /// Only turns the flag off; GetServerTimeGap keeps the last recorded value.
    /// </summary>
    public void EndServerTimeCheck()
    {
        IsSererTimeCheck = false;
    }

    /// <summary>
    /// 通信用キー取得
    /// </summary>
    public string getKeyNetwork()
    {
        // Send appends this value to the hashed text, so changing it changes every
        // X-BFB-RequestHash the client sends.
        return NETWORK_KEY;
    }

    /// <summary>
    /// URL事のデバッグログに追加
    /// </summary>
    public void AddDebugLog(string url, string log)
    {
        // TryGetValue leaves text null when the URL has no entry yet.
        string text;
        // A null URL uses the empty-string key, so logs without a URL still go to one shared
        // entry.
        debugLog.TryGetValue(url ?? string.Empty, out text);
        // Concatenating onto a null text yields just log, so the first append for a URL starts a
        // fresh entry.
        debugLog[url ?? string.Empty] = text + log;
    }

    /// <summary>
    /// URL事のデバッグログを設定(nullで消す)
    /// </summary>
    public void SetDebugLog(string url, string log)
    {
        // Only null removes the entry; an empty string is stored as an empty log.
        if (log == null)
        {
            // Removing a key that is not present is allowed and does nothing.
            debugLog.Remove(url ?? string.Empty);
        }
        else
        {
            // Replaces any text gathered by AddDebugLog for that URL.
            debugLog[url ?? string.Empty] = log;
        }
    }

    /// <summary>
    /// サーバへ送信する(bodyがあればPOST、無ければGET)
    /// </summary>
    public void Send(object idnt, Callback callback, string url, byte[] body, string contentType)
    {
        // Holds the request headers handed to the WWW constructor below.
        System.Collections.Hashtable headers = new System.Collections.Hashtable();
        // With a null contentType no Content-Type header is sent, and WWW applies its own default
        // for a POST body.
        if (contentType != null)
        {
            // Set only when the caller passed a content type.
            headers["Content-Type"] = contentType;
        }
        // The body is decoded as UTF-8 only to build the hashed text; a GET with no body hashes an
        // empty string in that position.
        string text = body != null ? System.Text.Encoding.UTF8.GetString(body) : string.Empty;
        // URLs under URL_API_BASE are hashed by their versioned path, not the full URL. For
        // example, URL_API_BASE + "login" hashes as "/" + URL_API_VER + "login", while any other
        // URL is hashed whole.
        string path = url.StartsWith(Network.NetworkDefine.URL_API_BASE) ? "/" + Network.NetworkDefine.URL_API_VER + url.Substring(Network.NetworkDefine.URL_API_BASE.Length) : url;
        // The hashed text is path, space, body text, space, key. With no body this gives the path,
        // two spaces, then the key.
        byte[] hash = Utility.CalcSha256(System.Text.Encoding.UTF8.GetBytes(path + " " + text + " " + getKeyNetwork()));
        // The 32-byte digest is sent as text through Utility.BytesToHexString.
        headers["X-BFB-RequestHash"] = Utility.BytesToHexString(hash);
        // An empty value is sent when there is no session, so the header is always present.
        headers["X-BFB-SessionId"] = SessionId ?? string.Empty;

        // Raises the network-access count on DialogManager. SendCoroutine lowers it on every exit
        // path, success or timeout, so the two calls stay paired.
        DialogManager.Instance.AddNetworkAccess();
        // A non-null body makes the WWW send a POST, and a null body sends a GET. The request
        // starts when the WWW is constructed, and the coroutine only waits for it.
        StartCoroutine(SendCoroutine(idnt, callback, new WWW(url, body, headers)));
    }

    /// <summary>
    /// Waits for one request and reports it. The callback gets success and the response text, or
    /// false and null when the request errored or timed out.
    /// </summary>
    System.Collections.IEnumerator SendCoroutine(object idnt, Callback callback, WWW www)
    {
        // realtimeSinceStartup ignores Time.timeScale, so a paused or slowed game does not stretch
        // the timeout.
        float startTime = Time.realtimeSinceStartup;
        // Yields one frame per loop pass. For example, if TIME_OUT were 10, a request still
        // pending after 10 real seconds leaves the loop with isDone still false.
        while (!www.isDone && Time.realtimeSinceStartup - startTime < Network.NetworkDefine.TIME_OUT)
        {
            yield return null;
        }

        // A response counts as success only when it finished and WWW reported no error; a
        // timed-out request is a failure even if it would have completed later.
        bool success = www.isDone && string.IsNullOrEmpty(www.error);
        // Text is read before Dispose below, since the WWW cannot be used once disposed.
        string html = success ? www.text : null;
        // Failures are logged under the request's own URL, the same key callers use with
        // AddDebugLog and SetDebugLog.
        if (!success)
        {
            // Writes "timeout" when the loop stopped on time rather than completion, and the WWW
            // error text otherwise.
            AddDebugLog(www.url, "\n NetworkManager#Send fail error=" + (www.isDone ? www.error : "timeout"));
        }
        // Disposing also covers a request that is still running after a timeout.
        www.Dispose();
        // The count is lowered before the callback, so a callback that throws cannot leave it
        // raised.
        DialogManager.Instance.SubNetworkAccess();

        // Runs on the main thread inside the coroutine. The bool the callback returns is discarded
        // here.
        callback(idnt, success, html);
    }
}
