/*
 * Displays one friend row on the present screen and sends the selected inbox item to that friend.
 * SetData fills the labels, emblem and friend count, and routes the present button through
 * presentButtonFunction to OnClickPresentButton. That method prices the gift from the rarity of
 * the footballer in InBoxFriendPanel.item, asks for confirmation, checks the user's game points
 * and calls SendPresent. The network reply updates the user's points and shows a result dialog,
 * and success reloads the InBox scene. OnDestroy detaches textures and materials from the emblem
 * and labels.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
//using Utility;

public class InBoxFriendListItem : MonoBehaviour
{
    //Labelで出力
    //フレンド名
    public Label labelName;
    //レベル
    public Label labelLevel;
    //最終プレイ
    public Label labelLastPlay;
    //時間
    public Label labelTime;
    //フレンド数
    public Label labelFriendNumber;
    //バーフラッシュ
    public GameObject prefabBarFlash;
    private GameObject objectBarFlash;
    //挨拶文を出力するLabel
    public Label labelGreeted;
    //エンブレム
    public GameObject imageEmblem;
    //「応援」のアイコン（↑と↓の矢印と丸でアイコン）
    public GameObject iconInvited;
    //「紹介」のアイコン（↑のみのアイコン）
    public GameObject iconInviting;
    //「NEW!」のアイコン
    public GameObject iconNew;
    //贈り物ボタン
    public LabelButton presentButton;
    public UIPanelManager mPanelManager;
    // ==============================
    private int index;
    private FriendData friendData;
    private UserData userData;
    private long mClubMoney;
    private DialogManager dialogManager;

    /// <summary>
    /// Maps row index to that friend's UserData; Dictionary.Add throws if SetData is called twice
    /// with the same index on one item.
    /// </summary>
    private Dictionary<int, UserData> userDataList = new Dictionary<int, UserData>();

    // ビュー変更デリゲート
    public delegate void BringingValue(int _index);
    // コールバック
    private BringingValue callback = null;

    /// <summary>
    /// Recipient id and send cost, set in OnClickPresentButton and read later by SendPresent.
    /// </summary>
    private int choiceFriendID;
    private int price;

	// ==============================
	// 初期化
    void Awake()
    {

    }
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
    void OnDestroy()
    {
        // The texture is cleared before the material reference so that both are dropped;
        // labelDelete does the same for each label.
        if (imageEmblem != null && imageEmblem.renderer != null)
        {
            if (imageEmblem.renderer.material != null)
            {
                imageEmblem.renderer.material.mainTexture = null;
            }
            imageEmblem.renderer.material = null;
        }
        labelDelete(labelName);
        labelDelete(labelLevel);
        labelDelete(labelLastPlay);
        labelDelete(labelTime);
        labelDelete(labelFriendNumber);
        labelDelete(labelGreeted);
    }
    // ラベルのマテリアルを解放する
    private void labelDelete(Label in_label)
    {
        if(in_label != null && in_label.renderer != null && in_label.renderer.material != null)
        {
            if(in_label.renderer.material.mainTexture != null)
            {
                in_label.renderer.material.mainTexture = null;
            }
            in_label.renderer.material = null;
        }
    }
    // データをセットする
    public void SetData(int _index, FriendData _data)
    {
        index = _index;
        friendData = _data;
        dialogManager = DialogManager.Instance;

        FriendData.STATE state = friendData.FriendState;

        if (friendData != null)
        {
            // The present button reaches this method through presentButtonFunction, passing the
            // row index.
            callback = OnClickPresentButton;


            userData = friendData.UserData;

            userDataList.Add(_index, friendData.UserData);

            if (userData != null)
            {
                Debug.Log("FriendUser id : " + userData.id);

                labelName.Text = userData.club_name;
                labelLevel.Text = "Lv." + userData.level;
                

                // Stays empty when the friend has no played_at value.
                labelTime.Text = string.Empty;

                Debug.Log(userData.club_name + " - " + userData.played_at);
                //最終プレイ日時の設定
                if (!string.IsNullOrEmpty(userData.played_at))
                {
                    labelLastPlay.Text = TextDataManager.Change("C_FRIEND_LABEL_TIME_LASTPLAY");
                    // The server time is shifted by the TimeSpan string saved under
                    // TIME_DIFFERENCE, and Parse throws on an empty or malformed value. Example: a
                    // play at 23:30 with a difference of 09:00:00 becomes 08:30, so the label
                    // shows the next day's date.
                    System.DateTime playedAt = System.DateTime.Parse(userData.played_at).Add(System.TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
                    // Year-month-day with a two-digit month and day; month 3 and day 7 give
                    // -03-07.
                    string datetime = string.Format("{0}-{1:D2}-{2:D2}", playedAt.Year, playedAt.Month, playedAt.Day);
                    
                    labelTime.Text = datetime;
                }

                //　所持フレンド数の計算
                int availableFriends = DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>.Get(userData.level).max_friend_cnt;
                int carryFriends = userData.friend_count + userData.friend_invited_count + userData.friend_inviting_count;

                labelFriendNumber.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIEND_NUM"), carryFriends, availableFriends);

                //　エンブレムの設定
                if (userData.emblem_id > 0)
                {
                    EmblemData data = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(userData.emblem_id);
                    imageEmblem.renderer.material.mainTexture = data.LoadIcon();
                }

                if (presentButton != null)
                {
                    // The button calls presentButtonFunction by name on this component.
                    presentButton.scriptWithMethodToInvoke = this;
                    presentButton.methodToInvoke = "presentButtonFunction";
                }
            }
        }
    }

    //贈り物ボタン押下時にコールバックを呼び出す
    public void presentButtonFunction()
    {
        if (callback != null)
        {
            callback(index);
        }
    }

    public void OnClickPresentButton(int _index)
    {
        if (userData == null)
        {
            return;
        }

        Debug.Log("index : " + _index);

        // The recipient is looked up by row index in userDataList.
        choiceFriendID = userDataList[_index].id;

        string friendName = userData.club_name;

        //　チーム情報
        PcFootballerData pcfootballerData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(InBoxFriendPanel.item.target_id);
        string getMessageText = string.Empty;
        SystemDialog.ButtonType btype = SystemDialog.ButtonType.Ok;
        SystemDialog.AppearanceType atype = SystemDialog.AppearanceType.Infomation;
        Dialog.Callback call = null;

        //　フットボーラーのレアリティごとで設定されている贈与コスト
        FootballersPresentCostData presentCostData = DataBase.ManagerBase<FootballersPresentCostDataManager, FootballersPresentCostData>.Get(pcfootballerData.rarity_id);
        price = presentCostData.send_cost;

        Debug.Log("price : " + price);

        // Takes a fresh snapshot of the user's game points into mClubMoney before the check.
        getUserMoneyData();

        string message = string.Format(TextDataManager.Change("C_PRESENT_MESSAGE_CONFIRM_CLUB_MONEY"), price);

        dialogManager.CallAppliDialog(
            message,
            SystemDialog.AppearanceType.Confirm,
            SystemDialog.ButtonType.YesNo,
            delegate (Dialog dialog, int result)
            {
                // Result 1 continues; result 2 closes with no action.
                if (result == 1)
                {
                    // Only checks here; points are deducted locally after the server reports
                    // success.
                    if (!checkClubMoney(price, false))
                    {
                        dialogManager.CallAppliDialog(TextDataManager.Change("C_PRESENT_MESSAGE_LESS_CLUB_MONEY"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok);
                    }
                    else
                    {
                        SendPresent(null, 0);
                    }
                }
                else if (result == 2)
                { }
                return;
            }
        );
    }

    public void SendPresent(Dialog dialog, int result)
    {
        MessageSendGiftFromUserBox msg = new MessageSendGiftFromUserBox(delegate(Message message)
        {
            // Replies for other commands fall through to false.
            if (message.Command == Network.Command.SendGiftFromUserBox)
            {
                if (message.IsSuccess == true)
                {
                    MessageSendGiftFromUserBox msgSendGift = (MessageSendGiftFromUserBox)message;

                    // The local snapshot is reduced first, then the global user's game_point is
                    // replaced with the value the server returned.
                    checkClubMoney(price, true);

                    updateUserData(msgSendGift.UserData);

                    PcFootballerData pcfootballerData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(InBoxFriendPanel.item.target_id);

                    string friendName = userData.club_name;

                    dialogManager.CallAppliDialog(
                        string.Format(TextDataManager.Change("C_ITEM_MESSAGE_PRESENT_DONE"), pcfootballerData.name, friendName),
                        SystemDialog.AppearanceType.Infomation,
                        SystemDialog.ButtonType.Ok,
                        new Dialog.Callback(ReloadInbox)
                    );
                    // Returns true for the outcomes that get a dialog here; any other failure
                    // returns false.
                    return true;
                }
                else
                {
                    MessageSendGiftFromUserBox sendPresentMessage = (MessageSendGiftFromUserBox)message;

                    // ブラックリスト
                    if (sendPresentMessage.StatusCode == StatusCode.PRESENT_BLACKLIST_USER_FROM ||
                        sendPresentMessage.StatusCode == StatusCode.PRESENT_BLACKLIST_USER_TO)
                    {
                        string text = string.Empty;
                        if (sendPresentMessage.StatusCode == StatusCode.PRESENT_BLACKLIST_USER_FROM)
                        {
                            text = "C_BLACK_LIST_PRESENT_USER_FROM";
                        }
                        else if (sendPresentMessage.StatusCode == StatusCode.PRESENT_BLACKLIST_USER_TO)
                        {
                            text = "C_BLACK_LIST_PRESENT_USER_TO";
                        }
                        DialogManager.Instance.CallAppliDialog(
                            TextDataManager.Change(text),
                            SystemDialog.AppearanceType.Warning,
                            SystemDialog.ButtonType.Ok
                        );
                        return true;
                    }

                    // おまけガチャ：交換クラブからの贈与はＮＧ
                    else if (sendPresentMessage.StatusCode == StatusCode.CAMPAIGN_GACHA_CANT_GIFTING)
                    {
                        string text = "NX_CAMPAIGN_GACHA_CANT_GIFTING";
                        DialogManager.Instance.CallAppliDialog(
                            TextDataManager.Change(text),
                            SystemDialog.AppearanceType.Warning,
                            SystemDialog.ButtonType.Ok
                        );
                        return true;
                    }
                }
            }
            return false;
        },
        choiceFriendID, InBoxFriendPanel.item.id);

        msg.Send();
    }

    public void ReloadInbox(Dialog dialog, int result)
    {
        GameStateManager.LoadLevelAndEffect("InBox");
    }

    /// <summary>
    /// No current user counts as zero points, so any positive price fails the check.
    /// </summary>
    private void getUserMoneyData()
    {
        UserData userData = GameStateManager.UserData.Value;
        if (userData != null)
        {
            mClubMoney = userData.game_point;
        }
        else
        {
            mClubMoney = 0;
        }
    }

    //　所持資金が足りない時の判定
    public bool checkClubMoney(int cost, bool _pay)
    {
        // Example: 500 points and a cost of 300 pass, and with _pay true 200 remain; a cost of 600
        // fails and nothing changes.
        if (mClubMoney < cost)
        {
            return false;
        }

        if (_pay == true)
        {
            mClubMoney -= cost;
        }
        return true;
    }

    //　ユーザーデータ（ゲーム内通貨）の更新
    public void updateUserData(UserData _user)
    {
        // Only game_point of the global user is updated, and nothing happens if there is no
        // current user.
        UserData userData = GameStateManager.UserData.Value;
        if (userData != null)
        {
            userData.game_point = _user.game_point;
        }
    }
}
