/*
 * A popup dialog that shows a message split into pages by CODE_NEW_PAGE, with an optional image
 * per page taken from an image tag. SetAppearanceType picks the background, title, symbol, message
 * label and button offset for one AppearanceType from arrays indexed by that type. It must run
 * before SetMessage or SetImage, because those write to the label it selects. The OK button moves
 * through the pages and finishes with Result.Ok after the last one. Yes and No finish at once. The
 * escape handler and an optional timer both act as the OK button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class SystemDialog : Dialog {
    //\NIԂ̐
    public static readonly string RESOURCE_IMAGE_PATH = string.Empty;

    //V\̕؂ւ
    public static readonly string CODE_NEW_PAGE = "#%$p#";

    //摜\̊Jn/I
    public static readonly string CODE_IMAGE_START = "#%$is#";
    public static readonly string CODE_IMAGE_END = "#%$ie#";

    //bZ[WEBg
    public LabelButtonWrapper buttonOk;
    public LabelButtonWrapper buttonOkRed;
    public LabelButtonWrapper buttonYes;
    public LabelButtonWrapper buttonNo;
    public Label messageSmall;
    public Label messageLarge;
    public Label messageLargeWithImage;
    public UnityEngine.GameObject viewImage;

    public ScrollList listInfo;

    //Ԑݒ^Cv
    public enum AppearanceType {
        /// <summary>
        /// SystemNotSet means no type yet; it must not be used as an array index.
        /// </summary>
        SystemNotSet = -1,
        Non = 0,
        Error,
        Warning,
        Confirm,
        Infomation,
        Help,
        Tips,
        Tutorial,
        LoginBonus,
        FootballerLevelUp,
        ClubLevelUp,
        FormationGet,
        LeagueUp,
        Present,
        NationalityBonus,
        ItemGacha,
        ExLevelUp,

        // ############# AUgm Ԑݒ^Cv -->
        // checkTypeForEdit ## OtgpCBhɍԕK
        Kind
    }

    //{^ݒ^Cv
    public enum ButtonType {
        SystemNotSet = -1,
        Ok,
        OkRed,
        YesNo,

        // ############# AUgm {^ݒ^Cv -->
        Kind
    }

    public enum Result {
        Ok,
        Yes,
        No,

        // ############# AUgm  -->
        Kind,

        YES = Yes,
    }

    // 押されたボタン (ID_A:いいえ ID_B:はい)
    public enum PushedButton {
        /// <summary>
        /// ID_A is the No result (2) and ID_B is the Yes result (1).
        /// </summary>
        ID_A = (int)Result.No,
        ID_B = (int)Result.Yes,
    }

    public enum PushButtonType {
        Yes = (int)Result.Yes,
    }

    //Ԑ̊i[
    //{@ifTΉA@ԍŗp
    //O@eBubN̔wiԗp
    //P@eBubŇ余
    //Q@eBubN̓[p󕶎
    //R@eBubÑZbg
    public GameObject[] listBack = new GameObject[(int)AppearanceType.Kind];
    public GameObject[] listTitle = new GameObject[(int)AppearanceType.Kind];
    public GameObject[] listSymbol = new GameObject[(int)AppearanceType.Kind];
    public Label[] listMessage = new Label[(int)AppearanceType.Kind];
    public Vector2[] offsetButton = new Vector2[(int)AppearanceType.Kind];

    public GameObject errorSymbol = null;
    public GameObject warningSymbol = null;


    AppearanceType appearanceType = AppearanceType.SystemNotSet;
    ButtonType buttonType = ButtonType.SystemNotSet;
    /// <summary>
    /// Negative means no timer. A positive value counts down in Update and then presses OK once.
    /// </summary>
    float waitTime = -1f;
    GameObject SymbolObject = null;

    public AppearanceType checkTypeForEdit = AppearanceType.SystemNotSet;


    public void Awake() {
        // Registers OK as the escape action for the dialog's lifetime; OnDestroy removes it.
        EscapeHandler.Instance.Push(OnButtonClickOk);

        // Serialized arrays keep their inspector size, so adding an AppearanceType member without
        // resizing them makes the dialog throw here.
        if (listBack.Length != (int)AppearanceType.Kind) throw new Exception("broken listBack len=" + listBack.Length + "/" + (int)AppearanceType.Kind);
        if (listTitle.Length != (int)AppearanceType.Kind) throw new Exception("broken listTitle len=" + listTitle.Length + "/" + (int)AppearanceType.Kind);
        if (listSymbol.Length != (int)AppearanceType.Kind) throw new Exception("broken listBack len=" + listSymbol.Length + "/" + (int)AppearanceType.Kind);
        if (listMessage.Length != (int)AppearanceType.Kind) throw new Exception("broken listBack len=" + listMessage.Length + "/" + (int)AppearanceType.Kind);
        if (offsetButton.Length != (int)AppearanceType.Kind) throw new Exception("broken offsetButton len=" + offsetButton.Length + "/" + (int)AppearanceType.Kind);
    }

    void Update() {
        if (waitTime > 0f) {
            waitTime -= Time.deltaTime;
            // Setting the timer to 0 stops it; the check above needs a value greater than 0, so OK
            // fires only once.
            if (waitTime <= 0f) {
                waitTime = 0f;
                OnButtonClickOk();
            }
        }
    }

    void OnDestroy() {
        EscapeHandler.Instance.RemoveIfContain(OnButtonClickOk);
    }


    public override string ToString() {
        StringBuilder sb = new StringBuilder();
        sb.Append(GetType().Name);
        sb.Append("<");
        // Reads the label in slot 0 (Non), not the label currently in use.
        sb.Append(GetMessage());
        sb.Append(">");
        return sb.ToString();
    }


    // Transition callbacks

    /// <summary>
    /// Call when the transition starts
    /// </summary>
    public override void Enter() {
        string audioClipName;
        // Error and Warning get their own sound; every other type, SystemNotSet included, gets the
        // default sound.
        switch (appearanceType) {
            default: audioClipName = "15_popup_tuujyou"; break;
            case AppearanceType.Error:
            case AppearanceType.Warning:
                audioClipName = "16_popup_error";
                break;
        }
        Sound.PlaySe(audioClipName);
    }

    protected override void Finish(int result) {
        base.Finish(result);
    }

    public void OnButtonClickOk() {
        // Only acts when the configured type is Ok or OkRed; with YesNo the escape key does
        // nothing here.
        switch (buttonType) {
            case ButtonType.Ok:
            case ButtonType.OkRed:
                // Flurry log
                try {
                    // Sends an analytics event picked from the tutorial step and the current page.
                    // Page cases with no entry send nothing.
                    switch (GameStateManager.UserData.Value.tutorial) {
                        case TutorialState.START:
                            switch (page) {
                                case 0: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.POP_1); break;
                                case 1: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.POP_2); break;
                            }
                            break;

                        case TutorialState.TOP_PUSH_ICON_GACHAPON:
                            Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.POP_3);
                            break;

                        case TutorialState.GACHAPON_PUSH_BUTTON_PREMIUM:
                            Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.GACHA_POP_1);
                            break;

                        case TutorialState.GACHAPON_PUSH_BUTTON_PLAY:
                            Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.GACHA_POP_2);
                            break;

                        case TutorialState.GACHAPON_PLAY_RESULT:
                            Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.GACHA_POP_3);
                            break;

                        case TutorialState.TOP_PUSH_ICON_TRAINING:
                            Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.GACHA_POP_4);
                            break;

                        case TutorialState.TRAINING_PUSH_BUTTON_TRAINING1:
                            Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_POP_1);
                            break;
                        case TutorialState.TRAINING_PUSH_BUTTON_TRAINING2:
                            switch (page) {
                                case 0: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_POP_2); break;
                                case 1: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_POP_3); break;
                            }
                            break;

                        case TutorialState.TRAINING_PUSH_BUTTON_MATCH:
                            switch (page) {
                                case 0: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_POP_4); break;
                                case 1: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_POP_5); break;
                            }
                            break;

                        case TutorialState.TRAINING_STARTING_MEMBER_CHANGE:
                            switch (page) {
                                case 0: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_POP_6); break;
                                case 1: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_POP_7); break;
                                case 2: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_POP_8); break;
                            }
                            break;

                        case TutorialState.TRAINING_MATCH_PUSH_BUTTON_START:
                            // For this step the event also depends on whether a match object is in
                            // the scene and which half it is in.
                            TheGame theGame = FindObjectOfType(typeof(TheGame)) as TheGame;
                            if (theGame != null) {
                                // Qƒ
                                if (theGame.is2ndHalf) {
                                    // Qڊ
                                    switch (page) {
                                        case 0: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_POP_10); break;
                                        case 1: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_POP_11); break;
                                    }
                                }
                                else {
                                    // P
                                    Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_POP_9);
                                }
                            }
                            else {
                                // n[tȂŏn
                                switch (page) {
                                    case 0: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_POP_12); break;
                                    case 1: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_POP_13); break;
                                }
                            }
                            break;

                        case TutorialState.TRAINING_FINISH:
                            switch (page) {
                                case 0: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_POP_14); break;
                                case 1: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_POP_15); break;
                                case 2: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_POP_16); break;
                                case 3: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_POP_17); break;
                                case 4: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_POP_18); break;
                            }
                            break;

                        case TutorialState.TOP_PUSH_ICON_BARCODE:
                            switch (page) {
                                case 0: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_POP_19); break;
                                case 1: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_POP_20); break;
                            }
                            break;

                        case TutorialState.BARCODE_PUSH_BUTTON_READ:
                            Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.BARCODE_POP_1);
                            break;
                        case TutorialState.CREATECLUB:
                            switch (page) {
                                case 0: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.BARCODE_POP_2); break;
                                case 1: Analytics.Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.BARCODE_POP_3); break;
                            }
                            break;
                    }
                }
                catch (Exception) {
                }

                // Example: "A#%$p#B" gives pages ["A","B"]. The first OK shows B; the second OK
                // makes page 2, which is not below 2, so the dialog finishes with Ok.
                page++;
                if (messages != null && page < messages.Length) {
                    SetMessageProcess(messages[page]);
                    UpdateButtonType();
                }
                else {
                    Finish((int)Result.Ok);
                }
                break;
        }
    }

    public void OnButtonClickYes() {
        Finish((int)Result.Yes);
    }

    public void OnButtonClickNo() {
        Finish((int)Result.No);
    }


    public string GetMessage() {
        return listMessage[0].Text;
    }

    public void SetMessage(string message) {
        if (message != null) {
            //ӂ̂܂
            messages = message.Split(new string[] { CODE_NEW_PAGE }, StringSplitOptions.None);
        }
        else {
            messages = null;
        }
        page = 0;
        // A null message gives no pages; an empty page is shown, and the first OK finishes the
        // dialog.
        SetMessageProcess(messages != null ? messages[page] : string.Empty);
        UpdateButtonType();
    }

    void SetMessageProcess(string message) {
        // The image tag is removed before the text is stored, so the markers are never shown.
        message = SetMessageProcessImage(message);

        pageMessage = message;
        UpdateMessage();
    }

    void UpdateMessage() {
        //bZ[Wݒ
        messageSmall.Text = null;
        messageLarge.Text = null;
        messageLargeWithImage.Text = null;
        // useMessage may be null when the chosen type has no label slot; the text is then kept in
        // pageMessage only.
        if (useMessage != null) {
            useMessage.Text = pageMessage;
        }
    }

    string SetMessageProcessImage(string message) {
        string imageName = GetTag(ref message, CODE_IMAGE_START, CODE_IMAGE_END);

        if (imageName != null) {
            SetImage(imageName);
        }
        else {
            ResetImage();
        }

        return message;
    }

    /// <summary>
    /// Takes the first start/end pair out of message (passed by ref) and returns the text between
    /// them, or null when neither marker is there. Example: "x#%$is#icon#%$ie#y" has start at 1 and
    /// end at 11; the value starts at 7, so the result is "icon". The removed range is 1 to 17,
    /// which leaves "xy".
    /// </summary>
    string GetTag(ref string message, string start, string end) {
        int issIndex = message.IndexOf(start);
        int ieIndex = message.IndexOf(end);
        if (issIndex < 0 && ieIndex < 0) {
            return null;
        }
        else {
            // Throws when only one marker is found or the end marker comes first; a second pair is
            // left in the text.
            if (issIndex < 0 || ieIndex < 0 || issIndex >= ieIndex) {
                throw new Exception("wrong TAG start=" + start + " end=" + end + " message=[" + message + "]");
            }
            int valueStartIndex = issIndex + start.Length;
            string value = message.Substring(valueStartIndex, ieIndex - valueStartIndex);
            ieIndex += end.Length;
            message = message.Remove(issIndex, ieIndex - issIndex);
            return value;
        }
    }

    public void ResetImage() {
        viewImage.renderer.material.mainTexture = null;
        pageImageVisible = false;

        UpdateViewImage();
    }

    public void SetImage(string name) {
        AssetBundle bundle = ResourceLoaderCache.Instance.getCacheData(LabelAttributeExtensions.GetLabel(AssetBundleData.Type.ITEM)).bundle;
    }

    public void SetImage(Texture image) {
        viewImage.renderer.material.mainTexture = image;
        pageImageVisible = true;

        UpdateViewImage();
    }

    void UpdateViewImage() {
        GameStateManager.DeactivateChildren(viewImage.gameObject, pageImageVisible);
        viewImage.SetActiveRecursively(pageImageVisible);

        // With an image the large label with room for it is used; otherwise the label of the
        // current appearance is used. appearanceMessage must already be set by SetAppearanceType.
        useMessage = pageImageVisible ? messageLargeWithImage : appearanceMessage;
        appearanceMessage.SetVisible(useMessage == appearanceMessage);
        messageLargeWithImage.SetVisible(useMessage == messageLargeWithImage);

        UpdateMessage();
    }


    public void SetAppearanceType(AppearanceType type) {
        // The old type is kept so the button offset can move by the difference between the two
        // types.
        AppearanceType oldType = appearanceType;
        appearanceType = type;

        SetAppearancePart(type, listBack);
        SetAppearancePart(type, listTitle);
        SetSymbolPart(type, listSymbol);

        // The error and warning symbols are always hidden here.
        if (errorSymbol != null) {
            GameStateManager.DeactivateChildren(errorSymbol, false);
            errorSymbol.SetActiveRecursively(false);
        }

        if (warningSymbol != null) {
            GameStateManager.DeactivateChildren(warningSymbol, false);
            warningSymbol.SetActiveRecursively(false);
        }

        // The chosen message label becomes the target for later page text.
        appearanceMessage = SetAppearancePart(type, listMessage);
        useMessage = appearanceMessage;

        UpdateAppearanceButtonOffset(oldType, type);

        //ڍXVK
        UpdateAppearanceListInfo(type);

        //XVK
        UpdateViewImage();
        UpdateNationalityImage();
        UpdateExLevelUpImage();
    }

    T SetAppearancePart<T>(AppearanceType type, T[] list)
        where T : UnityEngine.Object {

        // GameObject entries are switched directly; Component entries are switched through their
        // GameObject.
        bool checkGameObject = typeof(T) == typeof(GameObject);

        T appearance = null;

        // All other slots are hidden first and the chosen one is shown last, so an object listed
        // in two slots ends up visible. A type outside the array, such as SystemNotSet, returns
        // null and leaves every slot hidden.
        for (int i = 0; i < list.Length; i++) {
            T obj = list[i];

            if (i == (int)type) {
                appearance = obj;
            }
            else {
                if (obj != null) {
                    if (checkGameObject) {
                        GameStateManager.DeactivateChildren(obj as GameObject, false);
                        (obj as GameObject).SetActiveRecursively(false);
                    }
                    else {
                        GameStateManager.DeactivateChildren((obj as Component).gameObject, false);
                        (obj as Component).gameObject.SetActiveRecursively(false);
                    }
                }
            }
        }

        if (appearance != null) {
            if (checkGameObject) {
                GameStateManager.DeactivateChildren(appearance as GameObject, true);
                (appearance as GameObject).SetActiveRecursively(true);
            }
            else {
                GameStateManager.DeactivateChildren((appearance as Component).gameObject, true);
                (appearance as Component).gameObject.SetActiveRecursively(true);
            }
        }

        return appearance;
    }

    void SetSymbolPart<T>(AppearanceType type, T[] list)
        where T : UnityEngine.Object {

        // The symbol is a clone, so the clone from the previous type is destroyed before a new one
        // is made.
        if (SymbolObject != null) {
            UnityEngine.Object.Destroy(SymbolObject);
            SymbolObject = null;
        }

        T appearance = null;

        for (int i = 0; i < list.Length; i++) {
            T obj = list[i];

            if (i == (int)type) {
                appearance = obj;
            }
        }

        if (appearance != null) {
            // The cast to GameObject means the array must hold GameObjects for the clone to be
            // parented.
            SymbolObject = UnityEngine.Object.Instantiate(appearance) as GameObject;
            SymbolObject.transform.parent = this.gameObject.transform;
        }
    }

    void UpdateAppearanceButtonOffset(AppearanceType oldType, AppearanceType newType) {

        Debug.LogWarning("length : " + offsetButton.Length + " newType : " + (int)newType);
        // Offsets are absolute per type, so the controls move by new minus old. Example: old
        // (0,10) and new (0,-20) move them by (0,-30). Repeated calls do not add up. A
        // SystemNotSet old type counts as zero, but the new type must be a valid index.
        Vector2 oldOffset = oldType == AppearanceType.SystemNotSet ? Vector2.zero : offsetButton[(int)oldType];
        Vector2 newOffset = offsetButton[(int)newType];

        //ɾ㉺ɈړB
        Vector3 offset = new Vector3(newOffset.x - oldOffset.x, newOffset.y - oldOffset.y, 0f);

        buttonOk.transform.position += offset;
        buttonOkRed.transform.position += offset;
        buttonYes.transform.position += offset;
        buttonNo.transform.position += offset;
        messageSmall.transform.position += offset;
        messageLarge.transform.position += offset;
        messageLargeWithImage.transform.position += offset;
        listInfo.transform.position += offset;
        viewImage.transform.position += offset;
    }

    void UpdateAppearanceListInfo(AppearanceType newType) {
        bool list;
        // The info list is shown only for FootballerLevelUp and LeagueUp. It reads appearanceType,
        // which the caller has already set to the new type.
        switch (appearanceType) {
            default: list = false; break;
            case AppearanceType.FootballerLevelUp:
            case AppearanceType.LeagueUp:
                list = true;
                break;
        }

        GameStateManager.DeactivateChildren(listInfo.gameObject, list);
        listInfo.gameObject.SetActiveRecursively(list);
    }


    LabelButtonWrapper GetButton(Result idnt) {
        switch (idnt) {
            // The red OK button is chosen by the Warning appearance, not by the button type.
            case Result.Ok: return appearanceType == AppearanceType.Warning ? buttonOkRed : buttonOk;
            case Result.Yes: return buttonYes;
            case Result.No: return buttonNo;
            default: throw new Exception("wrong button idnt=" + idnt);
        }
    }

    public void SetButtonType(ButtonType type) {
        buttonType = type;
        UpdateButtonType();
    }
    public void SetWaitTime(float _wait) {
        waitTime = _wait;
    }

    void UpdateButtonType() {
        var type = buttonType;
        // Every page except the last shows only OK. Example: with three pages, pages 0 and 1 show
        // OK and page 2 shows the configured type.
        if (messages != null && page < messages.Length - 1) {
            type = ButtonType.Ok;
        }
        SetButtonTypeProcess(type);
    }

    private void SetButtonTypeProcess(ButtonType type) {
        // All four buttons are hidden first, so only the ones chosen below stay visible.
        GameStateManager.DeactivateChildren(buttonOkRed.gameObject, false);
        GameStateManager.DeactivateChildren(buttonOk.gameObject, false);
        GameStateManager.DeactivateChildren(buttonYes.gameObject, false);
        GameStateManager.DeactivateChildren(buttonNo.gameObject, false);
        buttonOkRed.gameObject.SetActiveRecursively(false);
        buttonOk.gameObject.SetActiveRecursively(false);
        buttonYes.gameObject.SetActiveRecursively(false);
        buttonNo.gameObject.SetActiveRecursively(false);
        switch (type) {
            default:
                Debug.LogError("wrong button type=" + type);
                break;

            // SystemNotSet leaves every button hidden and is not reported as an error.
            case ButtonType.SystemNotSet:
                break;

            case ButtonType.Ok:
            case ButtonType.OkRed:
                GameStateManager.DeactivateChildren(GetButton(Result.Ok).gameObject, true);
                GetButton(Result.Ok).gameObject.SetActiveRecursively(true);
                break;

            case ButtonType.YesNo:
                GameStateManager.DeactivateChildren(GetButton(Result.Yes).gameObject, true);
                GameStateManager.DeactivateChildren(GetButton(Result.No).gameObject, true);
                GetButton(Result.Yes).gameObject.SetActiveRecursively(true);
                GetButton(Result.No).gameObject.SetActiveRecursively(true);
                break;
        }
    }

    public void SetButtonLabel(Result idnt, string label) {
        LabelButtonWrapper button = GetButton(idnt);
        // Sets the wrapper text, and also the inner button's text when the wrapper has one.
        button.Text = label;
        if (button.Button != null) {
            button.Button.Text = label;
        }
    }

    // NationalityBonusɍċ
    void UpdateNationalityImage() {
        // The nationality icon follows the page image visibility and is refreshed only from
        // SetAppearanceType.
        GameStateManager.DeactivateChildren(m_nationalityIcon.gameObject, pageImageVisible);
        m_nationalityIcon.SetActiveRecursively(pageImageVisible);
    }

    void UpdateExLevelUpImage() {
        // The extra graphic is shown only for the ExLevelUp type.
        GameStateManager.DeactivateChildren(m_extraLevelUpGraphic.gameObject, (appearanceType == AppearanceType.ExLevelUp));
        m_extraLevelUpGraphic.SetActiveRecursively(appearanceType == AppearanceType.ExLevelUp);
    }

    // NationalityBonusēݒ
    public void SetNationalityImage(Texture image) {
        // Shows the icon right away; it stays visible until the next SetAppearanceType makes it
        // follow the image visibility again.
        m_nationalityIcon.renderer.material.mainTexture = image;
        GameStateManager.DeactivateChildren(m_nationalityIcon.gameObject, true);
        m_nationalityIcon.SetActiveRecursively(true);
    }

    public GameObject m_nationalityIcon;
    public GameObject m_extraLevelUpGraphic;

    public LevelUpReportListItem prefabLevelUpListItemForFootballer;
    public LevelUpReportListItem prefabLevelUpListItemForLeagueAward;

    /// <summary>
    /// appearanceMessage is the label of the current type; useMessage is the label that page text
    /// is written to.
    /// </summary>
    Label appearanceMessage;
    Label useMessage;

    string[] messages;
    /// <summary>
    /// Index of the page being shown; it goes past the last page just before the dialog finishes.
    /// </summary>
    int page;
    string pageMessage;
    bool pageImageVisible;

}
