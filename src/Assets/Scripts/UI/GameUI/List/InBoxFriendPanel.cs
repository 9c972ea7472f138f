/*
 * Gates and fills the friend list used to send an inbox item as a present. SetUpFriendPanel shows
 * a limit message when the user's login count or club level is below the configured minimum.
 * Otherwise it keeps the item in the static field and requests friendships. CallbackFriendList
 * keeps only confirmed friends and passes them to InBoxFriendListGenerator, and each row prices
 * and sends the item held in the static field.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Network;
//using Utility;

public class InBoxFriendPanel : MonoBehaviour
{
    //　ScrollListがセットされているGameObject（Prefabs/Home/{ListScrollVertical, ListScrollHorizontal}）
    // リストの配置オブジェクト
    public GameObject mInBoxScrollList;

    // フレンドが表示されない時のタイトル表示
    public GameObject noFriendTitle;
    // フレンドを表示されない理由タイトル表示
    public Label friendListError;

    // 　Network/MessageGetUserBoxItems/InBoxItemData
    public static MessageGetUserBoxItems.InBoxItemData item;

    // ==============================
    //　初期化
    public void initialize(InBoxScene inBoxScene)
    {
        PlayerInformationText.SetTextData();
        // Clears any item left from an earlier visit.
        item = null;
    }

    // プレゼント用フレンドパネルを表示する
    public void SetUpFriendPanel(MessageGetUserBoxItems.InBoxItemData itemData)
    {
        FD_FriendDataManager instance = FD_FriendDataManager.GetInstance();

        //ユーザーデータ
        UserData UserData = GameStateManager.UserData.Value;

        //最終ログイン日数
        int loginCount = GameStateManager.TotalLoginData.Value[0];

        // Both minimums come from the game constant table by key.
        int limitLogin = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("PRESENT_LIMIT_LOGIN_DAY").intValue;
        int limitLevel = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("PRESENT_LIMIT_CLUB_LEVEL").intValue;

        //クラブレベルの取得
        int clubLevel = UserData.level;

        //初期化
        friendListError.Text = String.Empty;

        // Either shortfall blocks the list; limitLogin 7 with loginCount 5 shows the message
        // whatever the level.
        if (loginCount < limitLogin || clubLevel < limitLevel)
        {
            //フレンドの表示許可がない場合はエラーメッセージを表示する
            string errorMessage = string.Format(TextDataManager.Change("C_TRADE_LABEL_REQUEST_LIMIT_MESSAGE"), limitLogin, limitLevel);
            friendListError.Text = errorMessage;
            noFriendTitle.SetActive(false);
        }
        else if (instance != null && itemData != null)
        {
            // Stored before the request so rows built from the reply can read it.
            item = itemData;
            instance.GetFriendships(new FD_FriendDataManager.Callback(CallbackFriendList));
        }
    }

    // フレンドリストのコールバック
    private void CallbackFriendList(FD_FriendDataManager.RESULT _result)
    {
        bool displayFlag = true;

        if (_result == FD_FriendDataManager.RESULT.SUCCESS)
        {
            //　ここで動的にフレンド一覧を作る
            FD_FriendDataManager instance = FD_FriendDataManager.GetInstance();

            if (instance != null)
            {
                //　InBoxFriendPanelのScrollのInspectorから取得〜ListにFriendDataを入れる
                InBoxFriendListGenerator inbox = mInBoxScrollList.GetComponent<InBoxFriendListGenerator>();
                FriendData[] dataArray = instance.GetFriendDataArray();

                List<FriendData> list = new List<FriendData>();

                // True means no friendship data; in that case the list and the no-friend title are
                // left as they are.
                displayFlag = (dataArray.Length > 0) ? false : true;

                if (!displayFlag)
                {
                    list.AddRange(dataArray);

                    // Friends in any other state are dropped, so the list can end up empty.
                    list.RemoveAll(friend => friend.FriendState != FriendData.STATE.STATUS_FRIEND);

                    inbox.SetFriendList(list, CallBackClickShortCutButton);

                    noFriendTitle.SetActive(displayFlag);
                }
            }
            return;
        }
    }

    // アイテム選択ビュー変更
    private void CallBackClickShortCutButton(int _index, FriendData _data, ActivityData _adata, FD_FriendView.SHORTCUT_TYPE _stype)
    { }
}
