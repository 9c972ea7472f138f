/*
 * Drives the club creation screen, a four-panel wizard moved by panelManager: name and hometown,
 * then uniform, then emblem, then confirmation. Each Decide handler checks the current panel's
 * choice, stores it in a private field (clubName, hometownId, uniformId or emblemId) and sets up
 * the next panel, while Back handlers step back and refresh the panel shown. Picking a town
 * generates a random club name from the town name plus a ClubNameData entry, kept as clubNameAuto.
 * Confirming sends a sign-up message built from the stored fields; on success a get-user message
 * follows, and on failure the confirm icons are shown again.
 */
using UnityEngine;
using System.Collections;
using Network;
using PlayerAvatar;

public class CreateClubScene : MonoBehaviour
{
    public UIPanelManager panelManager;
    public TextField nameInputField;
    public Choice areaChoice;
    public Choice townChoice;

    /// <summary>
    /// Selections gathered across the panels. A value of 0 means nothing is chosen yet, and
    /// emblemId becomes -1 after an emblem decide with no selection.
    /// </summary>
    int emblemId = 0;
    int hometownId = 0;
    int areaId = 0;
    int uniformId = 0;

    string clubName = string.Empty;
    /// <summary>
    /// Holds the last generated name, so Decide can ask before keeping it unchanged and a rejected
    /// sign-up can restore it.
    /// </summary>
    string clubNameAuto = string.Empty;

    /// <summary>
    /// Type of the previously generated name. A random roll of 0 is replaced by the other of HEAD
    /// and BTM relative to this value.
    /// </summary>
    ClubNameData.TYPE old_Type = ClubNameData.TYPE.HEAD;

    public AvatarController confirmViewAvatar;
    public Label confirmTeamView;
    public Label confirmAreaView;
    public Label confirmTownView;

    public CC_UniformViewList uniformviewList;

    public CoverFlowList emblemCoverFlowList;
    /// <summary>
    /// Index into the emblem cover flow, kept so the list reopens on the last picked emblem.
    /// </summary>
    int emblemSelectIndex = 0;

    /// <summary>
    /// Set after the first SetupPanelEmblem call, so the cover flow is filled only once per scene.
    /// </summary>
    bool setupEmblemFlag = false;
    public GameObject confirmEmblem;

    public GameObject pNameArrowIcon;

    public GameObject pConfirmArrowIcon;
    public GameObject pConfirmOkIcon;

    static Dialog.Callback pn;

    public void Awake()
    {
        Debug.Log("CreateClubScene#Awake");

        // 縦持ちゲームなので 通常は縦（画面幅1080）で起動
        GameStateManager.SetUseFullScreen(true);

        // Check Data
        if(UniformSetDataManager.Count == 0)
            UniformSetDataManager.Instance.Load();

        // Each table is loaded only when it is empty; the name generator, the uniform list and the
        // confirm panel read these tables later.
        if(ClubNameDataManager.Count == 0)
            ClubNameDataManager.Instance.Load();


        // Set up FixCamera
        CameraUtility.setupCamera();
    }

    public void Start()
    {
        // clubName is empty on first start, so the field begins blank.
        nameInputField.Text = clubName;


        // 地方と地域
        if((int)hometownId == 0)
            areaId = 0;
        else
            areaId = (int)HometownDataManager.Get((int)hometownId).area_id;

        areaChoice.SetupList();
        areaChoice.SetSelectedItemWithData((int)areaId);

        // UpdateTownList refills the towns for areaId and returns the current hometownId while
        // zeroing it. Assigning the result back keeps the id, so its town row can be reselected.
        hometownId = UpdateTownList();

        townChoice.SetSelectedItemWithData((int)hometownId);

        pNameArrowIcon.SetActive(false);
    }

    public void Update()
    {

    }

    #region Callback

    public void OnButtonClickPanelNameDecide()
    {
        TutorialState state = GameStateManager.UserData.Value.tutorial;
        // Analytics events are sent only while the tutorial state is CREATECLUB.
        if (TutorialState.CREATECLUB == state) {
			// Flurry送信
            MonoSingleton<Analytics.Flurry>.Instance.LogEvent (FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.ENTER_INFORMATION_CONFIRM);
		}

        DialogManager dialog = DialogManager.Instance;

        // Checks run in a fixed order and stop at the first failure, each with its own warning:
        // length over the LENGTH_CLUB_NAME constant, empty name, NG word, then no hometown.
        int clubName_max = DataBase.ManagerBase<GameConstantDataManager,GameConstantData>.Get("LENGTH_CLUB_NAME").intValue;
        if(clubName.Length > clubName_max){
            dialog.CallAppliDialog(string.Format(TextDataManager.Change("C_CREATECLUB_MESSAGE_INPUTNAME_MAX_OVER"), clubName_max), SystemDialog.AppearanceType.Warning);
            return;
        }

        if(string.IsNullOrEmpty(clubName))
        {
            dialog.CallAppliDialog(TextDataManager.Change("C_CREATECLUB_MESSAGE_ERROR_NOTHING_CLUBNAME"), SystemDialog.AppearanceType.Warning);
            return;
        }

        // 文字チェック
        if(!NgWordDataManager.IsValid(clubName))
        {
            dialog.CallAppliDialog(TextDataManager.Change("C_CREATECLUB_MESSAGE_ERROR_WRONG_CLUBNAME"), SystemDialog.AppearanceType.Warning);
            return;
        }

        if((int)hometownId == 0)
        {
            dialog.CallAppliDialog(TextDataManager.Change("C_CREATECLUB_MESSAGE_ERROR_NOTHING_HOMETOWN"), SystemDialog.AppearanceType.Warning);
            return;
        }

        // An unchanged generated name is still allowed, but only after a Yes (result 1). Any other
        // answer stays on this panel.
        if(clubName.CompareTo(clubNameAuto) == 0)
        {
            dialog.CallAppliDialog(TextDataManager.Change("C_CREATECLUB_MESSAGE_WARNING_UNCHANGED"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dlg, int result){
                if (result == 1)	// Yes
                {
                    panelManager.MoveForward();
                    uniformviewList.SetupUniformViewList();
                }
            } );
            return;
        }

        // Move to the uniform panel and set up its avatar list.
        panelManager.MoveForward();
        uniformviewList.SetupUniformViewList();
    }

    public void OnButtonClickPanelNameBack()
    {
    }

    public void OnFieldInputPanelName()
    {
		// Line breaks are stripped and the text is trimmed before the length check, so pasted
		// newlines never reach clubName.
		nameInputField.Text = nameInputField.Text.Replace("\r", string.Empty).Replace("\n", string.Empty).Trim();

        // クラブネームの文字数制限は下記で設定
        // GameConstantData.csv
        int clubName_max = DataBase.ManagerBase<GameConstantDataManager,GameConstantData>.Get("LENGTH_CLUB_NAME").intValue;
        // Overlong input is cut to the limit and trimmed again. For example, with a limit of 10, a
        // 14-character entry keeps its first 10 characters, minus any trailing spaces among them.
        if(nameInputField.Text.Length > clubName_max)
        {
            clubName = nameInputField.Text.Substring(0, clubName_max).Trim();
            nameInputField.Text = clubName;
            nameInputField.Update();
            DialogManager dialog = DialogManager.Instance;
            dialog.CallAppliDialog(string.Format(TextDataManager.Change("C_CREATECLUB_MESSAGE_INPUTNAME_MAX_OVER"), clubName_max), SystemDialog.AppearanceType.Warning);
        }
        else
        {
        	clubName = nameInputField.Text;
        }
    }

    public void OnChoicePanelNameArea()
    {
        // The returned id is discarded here, so hometownId stays 0 until a town is picked again in
        // the new area.
        areaId = (int)areaChoice.list.SelectedItem.Data;
        UpdateTownList();
    }

    public void OnChoicePanelNameTown()
    {
        hometownId = (int)townChoice.list.SelectedItem.Data;

        // The placeholder row carries 0, so no name is generated for it.
        if((int)hometownId == 0)
            return;

        // 選局名取得
        string name = HometownDataManager.Get((int)hometownId).name;

        // ランダムに冠詞or末尾を選択
        ClubNameData.TYPE type = (ClubNameData.TYPE)UnityEngine.Random.Range(0, 3);

        // '冠詞'を'末尾'の文字列取得場合
        if ((int)type == 0) {
            // Random.Range with ints excludes 3, so the roll is 0, 1 or 2 cast to TYPE. A 0
            // becomes BTM if the previous type was HEAD, and HEAD otherwise.
            type = (old_Type == ClubNameData.TYPE.HEAD) ? ClubNameData.TYPE.BTM : ClubNameData.TYPE.HEAD;
        }

        // 配列を取得
        ClubNameData[] list = ClubNameDataManager.GetData(type);

        // A missing or empty name list leaves clubName and the field untouched, although old_Type
        // is still updated below.
        if (list != null && list.Length > 0) {
            int randomIndex = UnityEngine.Random.Range(0, list.Length);
            if (randomIndex >= list.Length) {
                randomIndex = 0;
            }

            // 冠詞の場合
            if (type == ClubNameData.TYPE.HEAD) {
                // HEAD entries are appended after the town name; entries of any other type are
                // placed before it.
                name += list[randomIndex].name;
            }
            else {
                name = list[randomIndex].name + name;
            }
            clubName = name;
            nameInputField.Text = clubName;
            // Remember the generated name so Decide can tell whether the player changed it.
            clubNameAuto = clubName;
        }
        old_Type = type;
    }

    int UpdateTownList()
    {
        // The town Choice's list carries the town generator, and SetArea refills it for the area.
        CreateClubTownListGenerator town = townChoice.list.GetComponent<CreateClubTownListGenerator>();

        town.SetArea(areaId);
        townChoice.UpdateButton();

        int ret = hometownId;

        // Zeroing forces a fresh town pick after an area change. A caller that wants to keep the
        // old id assigns the return value back, as Start does.
        hometownId = 0;

        return ret;
    }

    public void OnButtonClickPanelUniformDecide()
    {
        TutorialState state = GameStateManager.UserData.Value.tutorial;
        if (TutorialState.CREATECLUB == state) {
			// Flurry送信
            MonoSingleton<Analytics.Flurry>.Instance.LogEvent (FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.CHOOSE_JERSEY_CONFIRM);
		}

        // The view list returns a uniform set id, or a negative value when no uniform is centred,
        // so only a positive id advances.
        uniformId = uniformviewList.GetSlectUniformIndex();
        if(0 < uniformId)
        {
            panelManager.MoveForward();
            SetupPanelEmblem();
        }
        else
        {
            DialogManager dialog = DialogManager.Instance;
            dialog.CallAppliDialog(TextDataManager.Change("C_CREATECLUB_MESSAGE_WARNING_SELECT_UNIFORM"), SystemDialog.AppearanceType.Warning);
        }
    }

    public void OnButtonClickPanelUniformBack()
    {
        TutorialState state = GameStateManager.UserData.Value.tutorial;
        if (TutorialState.CREATECLUB == state) {
			// Flurry送信
            MonoSingleton<Analytics.Flurry>.Instance.LogEvent (FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.CHOOSE_JERSEY_BACK);
		}

        panelManager.MoveBack();
        pNameArrowIcon.SetActive(false);
    }

    public void OnButtonClickPanelEmblemDecide()
    {
        TutorialState state = GameStateManager.UserData.Value.tutorial;
        if (TutorialState.CREATECLUB == state) {
			// Flurry送信
            MonoSingleton<Analytics.Flurry>.Instance.LogEvent (FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.CHOOSE_EMBLEM_CONFIRM);
		}

        // -1 marks no selection. A negative cover flow index, or an emblem id of 0 or less, keeps
        // the player on this panel with a warning.
        emblemId = -1;
        if(emblemCoverFlowList.SelectIndex >= 0)
        {
            EmblemData[] dataList = EmblemDataManager.MakeListForCreateClub();
            emblemSelectIndex = emblemCoverFlowList.SelectIndex;
            // The cover flow index is mapped through the same list that filled it, because index
            // and id differ.
            emblemId = (int)dataList[emblemSelectIndex].id;
        }
        if(0 < emblemId)
        {
            panelManager.MoveForward();
            emblemCoverFlowList.Reset();
            SetupPanelConfirm();
        }
        else
        {
            DialogManager dialog = DialogManager.Instance;
            dialog.CallAppliDialog(TextDataManager.Change("C_CREATECLUB_MESSAGE_WARNING_SELECT_EMBLEM"), SystemDialog.AppearanceType.Warning);
        }
    }

    public void OnButtonClickPanelEmblemBack()
    {
        TutorialState state = GameStateManager.UserData.Value.tutorial;
        if (TutorialState.CREATECLUB == state) {
			// Flurry送信
            MonoSingleton<Analytics.Flurry>.Instance.LogEvent (FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.CHOOSE_EMBLEM_BACK);
		}

        panelManager.MoveBack();
        // Refresh the uniform panel that becomes visible again.
        uniformviewList.SetupUniformViewList();
    }

    public void OnButtonClickPanelEmblemSelect()
    {
        Debug.Log("OnButtonClickPanelEmblemSelect");

        // SelectedItemIndex -> EmblemIdはダメダメ
        // No.0がなくなり、最新が先になったのでindex != idになっている
        EmblemData[] dataList = EmblemDataManager.MakeListForCreateClub();
        emblemSelectIndex = emblemCoverFlowList.SelectIndex;
        emblemId = dataList[emblemSelectIndex].id;

        // 選択されているエンブレムの確認マッピングはContinueボタンを押した時点で行うのでここでは何もしない
    }

    void SetupPanelEmblem()
    {
        if(!setupEmblemFlag)
        {
            // The cover flow is refilled with one Hashtable per emblem, holding SetTexture, Name
            // and Id, for CoverFlowListItem.
            emblemCoverFlowList.Clear();

            EmblemData[] dataList = EmblemDataManager.MakeListForCreateClub();
            int emblemListCount = dataList.Length;
            Hashtable[] itemList = new Hashtable[emblemListCount]; 

            ResourceLoaderCache resCache = ResourceLoaderCache.Instance;
            // Icons come from the ITEM bundle in the resource cache, and items are added without a
            // texture when the bundle is absent. The cache entry is released once the loop has
            // loaded all the icons.
            AssetBundle asb = resCache.getCacheData( AssetBundleData.Type.ITEM.GetLabel() ).bundle;

            for(int i = 0;i < emblemListCount;i++)
            {
                EmblemData emblemData = dataList[i];

                itemList[i] = new Hashtable();
                if(asb != null) itemList[i].Add("SetTexture",asb.Load(emblemData.icon) as Texture2D);
                itemList[i].Add("Name", emblemData.name);
                itemList[i].Add("Id", emblemData.id);
            }
            resCache.releaseCacheData( AssetBundleData.Type.ITEM.GetLabel() );

            System.Type itemType = typeof( CoverFlowListItem );
            emblemCoverFlowList.SetItem( itemType , itemList );
            // Restores the last selected emblem, which is 0 on first setup.
            emblemCoverFlowList.SelectIndex = emblemSelectIndex;

        }

        setupEmblemFlag = true;
    }

    public void OnButtonClickPanelConfirmDecide()
    {
        DialogManager dialog = DialogManager.Instance;
        // Sign-up starts only from the Yes answer to this dialog, which CallBackConfirmDialog
        // handles.
        dialog.CallAppliDialog(TextDataManager.Change("C_CREATECLUB_MESSAGE_WARNING_CONFIRM_CLUB"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, this.CallBackConfirmDialog);
    }

    void CallBackConfirmDialog( Dialog _dialog, int _result )
    {
        Debug.Log(_result);

        if(_result == 1)		// Yes
        {
            // The request user is built fresh from the stored selections: uniform items are copied
            // from the chosen set, and the invitation and social ids are null.
            UserData user = new UserData();    
            user.club_name = clubName;
            user.emblem_id = emblemId;
            user.hometown_id = hometownId;

            UniformSetData uniformSet = DataBase.ManagerBase<UniformSetDataManager,UniformSetData>.Get(uniformId);
            user.field_uniform_items = uniformSet.field_uniform_items;
            user.keeper_uniform_items = uniformSet.keeper_uniform_items;

            user.invitation_id = null;
            user.facebook_id = null;
            user.twitter_id = null;

            // The confirm icons stay hidden while the request runs, and the callbacks show them
            // again on failure.
            pConfirmArrowIcon.SetActive(false);
            pConfirmOkIcon.SetActive(false);

            new MessageSignUp(this.CallbackMessage, user).Send();
        }
    }

    public void OnButtonClickPanelConfirmAgain()
    {
        // Returns straight to the first panel, keeping every stored selection.
        panelManager.BringIn(panelManager.initialPanel);
        pNameArrowIcon.SetActive(false);
    }

    void SetupPanelConfirm()
    {
        Debug.Log("SetupPanelConfirm");

        UniformSetData uniformSetData = DataBase.ManagerBase<UniformSetDataManager,UniformSetData>.Get(uniformId);

        // The avatar wears the chosen set's field uniform and plays the select animation.
        confirmViewAvatar.Infomation.SetInfomation( uniformSetData.field_uniform );
        confirmViewAvatar.Generate();
        confirmViewAvatar.PlayAnimation(AnimationId.C_Select);

        confirmTeamView.Text = string.Format(TextDataManager.Change("C_CREATECLUB_LABEL_CLUB_NAME"), this.clubName);
        // Area and town labels use the texts of the Choices' current rows instead of looking up
        // the stored ids.
        confirmAreaView.Text = string.Format(TextDataManager.Change("C_CREATECLUB_LABEL_AREA"), this.areaChoice.list.SelectedItem.Text);
        confirmTownView.Text = string.Format(TextDataManager.Change("C_CREATECLUB_LABEL_HOMETOWN"), this.townChoice.list.SelectedItem.Text);

        EmblemData emblemData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(this.emblemId);
        confirmEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
    }

    // callback [Methods]
    private bool CallbackMessage(Message message)
    {
        // Only SignUp is handled; any other command returns false.
        switch(message.Command)
        {
        case Network.Command.SignUp:
            {
                MessageSignUp msg = (MessageSignUp)message;
                if(message.IsSuccess)
                {
                    // 新規アカウント作成
                    Debug.Log(msg.MyData);
                    
                    // Local user data is updated only when the response carried it.
                    if(msg.MyData != null)
                    {
                        GameStateManager.UserData.UpdateData(msg.MyData);
                    }

                    // サインアップと同時にゲットユーザーを叩く
                    //																				エラーハンドリングも自動でやってくれる
                    new MessageGetUser(this.CallbackGetUser).Send();
                }
                else
                {
                    string message_string = null;
                    Dialog.Callback callback = null;
                    // A rejected name restores the generated name in the field and in clubName,
                    // then returns to the name panel when the dialog closes.
                    if(msg.IsNotSupportedCharacter)			// ナイーブチェック時NGワードチェックに引っかかった場合はまずあり得ない
                    {
                        message_string = TextDataManager.Change("C_NAME_ERROR_SIGNUP");
                        nameInputField.Text = clubName = clubNameAuto;
                        callback = delegate(Dialog dialog, int result) {
                            panelManager.BringIn(panelManager.initialPanel);
                        };
                    }

					// device_token couldn't be unique.
					if(msg.IsUsedOutDeviceToken){
						// Checked after the name error, so a device-token failure replaces that
						// message and callback and sends the player to login instead.
						message_string = TextDataManager.Change("C_DEVICE_TOKEN_ERROR_SIGNUP");
						callback = delegate(Dialog dialog, int result) {
							GameStateManager.GotoLogin();
						};
					}

                    // The icons reappear after every sign-up failure, whether or not a dialog
                    // follows.
                    pConfirmArrowIcon.SetActive(true);
                    pConfirmOkIcon.SetActive(true);

                    if(message_string != null)
                    {
                        DialogManager dialog = DialogManager.Instance;
                        dialog.CallAppliDialog(message_string, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, callback);
                    }
                    // Returns true only when one of the two known errors produced a dialog; any
                    // other failure returns false.
                    return message_string != null;
                }
                return true;
            }
        }
        return false;
    }

    private bool CallbackGetUser(Message message)
    {
        MessageGetUser msg = (MessageGetUser)message;
        if(message.IsSuccess)
        {
            // ゲームステートへの変更はGetUserChainCutinでシーン遷移をまたいだタイミングで反映

            // ログインボーナスチェック用日数を反映
            GameStateManager.TotalLoginData.UpdateData(msg.TotalLoginCount);

            // サインアップ時のチュートリアル遷移修正
            TutorialManager.CreateEndTutorialStateEasy(TutorialState.TUTORIAL_FINISH);

			// クライアント終了とともにセーブが無くなるので念のためアイテムスタックを更新
			GameStateManager.ItemStack.GetServer(null, true);
            return true;
        }

        // On failure the confirm icons come back and false is returned, with no retry here.
        pConfirmArrowIcon.SetActive(true);
        pConfirmOkIcon.SetActive(true);

        // 全く経験しないルートだとは思うが、サインアップにさえ成功すれば通常のセーブ処理でTUTORIAL_FINISHへの帰着は可能であるため
        // ここで成功するまで引き続けなくとも大丈夫だと思う。
        return false;
    }

    #endregion
}
