/*
 * Draws an auto-play settings window with immediate-mode GUI each frame and keeps its values in
 * PlayerPrefs. The user picks league (LM) or friendly (FM) mode, then a friend user id or an
 * opponent level range, three feature toggles and a match count; Remind loads these for the
 * current mode and Save writes them back. All toggles share one int, AutoMatchFlags: bit 7 marks
 * FM mode, bits 0-2 hold the LM toggles and bits 8-10 hold the FM toggles. isContinue stays true
 * only while the shown values match what was loaded, and an edit clears it, which changes the
 * action label from continue to go.
 */
using UnityEngine;

public class OP_AutomaticPlayView : MonoBehaviour {
	
	/// <summary>
	/// Bit positions inside AutoMatchFlags; SEPARATER is the shift between the LM toggle bits and
	/// the FM toggle bits.
	/// </summary>
	public enum Toggles
	{
		SCENE_PLAY = 0,
		COACH,
		BENCHWORK_AI,

		LM_OR_FM = 7,
		SEPARATER  = 8,
	}

	public UnityEngine.GameObject prefabScreenMask;
    private UnityEngine.GameObject objectScreenMask;

    private bool isContinue = true;

    public delegate void Callback(int _result);
    
	private Callback callback;

    private bool isPushButton;
    private bool isNowOpeningWindow;

    private GUIStyle style;
    public GUIStyleState styleState;

    public Label pLabel_ScenePlay;
    public Label pLabel_Coach;
    public Label pLabel_BenchWorkAI;

    public Label pLabel_FMOrderMatch;
    public Label pLabel_LMLevelRange;
    public Label pLabel_HowManyMatch;
    
    public Label pLabel_LMorFM;
    public Label pLabel_LM;
    public Label pLabel_FM;

    /// <summary>
    /// Hold the other mode's three toggles, indexed by foeFlagOffset (0 in LM, 1 in FM), so Save
    /// can write them back unchanged while only the current mode is edited.
    /// </summary>
    private bool[] b_ScenePlay = new bool[2];
    private bool[] b_Coach = new bool[2];
    private bool[] b_BenchWorkAI = new bool[2];

    private bool toggle_LMorFM;
    private bool toggle_ScenePlay;
    private bool toggle_Coach;
    private bool toggle_BenchWorkAI;

    /// <summary>
    /// All rectangles are scaled from the screen size when the component is created and are not
    /// recalculated later.
    /// </summary>
    private Rect Rect_LM = new Rect(Screen.width * 0.6f, Screen.height * 0.3f, Screen.width * 0.1f, Screen.height / 10f);
    private Rect Rect_FM = new Rect(Screen.width * 0.75f, Screen.height * 0.3f, Screen.width * 0.1f, Screen.height / 10f);
    private Rect Rect_ScenePlay = new Rect(Screen.width * 0.13333333f, Screen.height * 0.4f, Screen.width * 0.2f, Screen.height / 10f);
    private Rect Rect_Coach = new Rect(Screen.width * 0.13333333f, Screen.height * 0.5f, Screen.width * 0.2f, Screen.height / 10f);
    private Rect Rect_BenchWorkAI = new Rect(Screen.width * 0.13333333f, Screen.height * 0.6f, Screen.width * 0.2f, Screen.height / 10f);
    
    private string sOrderMatchTitle = "FM UserID (num)";
    private string sOrderMatchUserid = string.Empty;
    private Rect textFieldRect = new Rect(Screen.width * 0.7f, Screen.height * 0.4f, Screen.width * 1.0f / 6.0f, Screen.height / 15f);

    private string default_LMLevelRange = string.Empty;
    private float sliderValue_OppoLevel = 10;
    public float oppoLevel_fMax = 50;
    private Rect sliderRect_OppoLevel = new Rect(Screen.width * 0.7f, Screen.height * 0.42f, Screen.width * 1.0f / 6.0f, Screen.height / 15f);

    private string default_AutoMatchTitle = string.Empty;
    private float sliderValue_AutoMatch;
    private int Remind_sliderValue_AutoMatchMax;
    private Rect sliderRect_AutoMatch = new Rect(Screen.width * 0.475f, Screen.height * 0.625f, Screen.width * 0.31666666f, Screen.height / 15f);
    private Rect button_AutoMatchLeft = new Rect(Screen.width * 0.4f, Screen.height * 0.6f, Screen.width * 0.05f, Screen.height / 15f);
    private Rect button_AutoMatchRight = new Rect(Screen.width * 0.81666666f, Screen.height * 0.6f, Screen.width * 0.05f, Screen.height / 15f);
    
    private Rect Rect_Remind = new Rect(Screen.width * 0.2f, Screen.height * 0.7f, Screen.width * 0.1f, Screen.height / 10f);
    private Rect Rect_Remind_text = new Rect(Screen.width * 0.205f, Screen.height * 0.72f, Screen.width * 0.1f, Screen.height / 10f);
    private Rect Rect_go = new Rect(Screen.width * 0.6f, Screen.height * 0.7f, Screen.width * 0.25f, Screen.height / 10f);
    private Rect Rect_go_text = new Rect(Screen.width * 0.62f, Screen.height * 0.72f, Screen.width * 0.25f, Screen.height / 10f);
    private Rect Rect_Save = new Rect(Screen.width * 0.4f, Screen.height * 0.7f, Screen.width * 0.1f, Screen.height / 10f);
    private Rect Rect_Save_text = new Rect(Screen.width * 0.405f, Screen.height * 0.72f, Screen.width * 0.1f, Screen.height / 10f);

    
	void Awake()
	{
		
	}
	
	void Start()
	{
        style = new GUIStyle();
        style.fontSize = 22;
        
        styleState.textColor = Color.white;
        style.normal = styleState;

        // Label texts are kept once as prefixes, so each frame sets prefix plus value instead of
        // appending to the text again.
        default_LMLevelRange = pLabel_LMLevelRange.Text;
        default_AutoMatchTitle = pLabel_HowManyMatch.Text;
    }

	void Update()
	{

	}
    
    void OnGUI()
    {
        bool wasChecked = toggle_LMorFM;

        // The LM and FM boxes act as a two-way switch: the LM box is drawn checked when
        // toggle_LMorFM is false and its result is inverted, so a click on either box flips the
        // mode.
        toggle_LMorFM = !GUI.Toggle(Rect_LM, !toggle_LMorFM ,string.Empty);
        toggle_LMorFM = GUI.Toggle(Rect_FM, toggle_LMorFM, string.Empty);

        pLabel_FMOrderMatch.SetVisible(toggle_LMorFM);
        pLabel_LMLevelRange.SetVisible(!toggle_LMorFM);

        // Switching mode reloads the saved values for the new mode, replacing any unsaved edits.
        if (wasChecked != toggle_LMorFM) Remind();


        if (toggle_LMorFM)
        {
            string wasTypingText = sOrderMatchUserid;
            GUI.Box(textFieldRect, string.Empty);
            sOrderMatchUserid = GUI.TextField(textFieldRect, sOrderMatchUserid, style);
            // Typing in the user id marks the settings as changed.
            if (wasTypingText != sOrderMatchUserid) isContinue = false;
        }
        else
        {
            
            float wasSliderValue = sliderValue_OppoLevel;
            // The slider runs one step past oppoLevel_fMax so its top end means no limit: with a
            // maximum of 50, a value of 50.7 shows 50 and 51 shows No limit.
            sliderValue_OppoLevel = GUI.HorizontalSlider(sliderRect_OppoLevel, sliderValue_OppoLevel, 0.0f, oppoLevel_fMax + 1);
            
            if ((int)sliderValue_OppoLevel > (int)oppoLevel_fMax) {
                pLabel_LMLevelRange.Text = default_LMLevelRange + "No limit";
            } else {
                pLabel_LMLevelRange.Text = default_LMLevelRange + (int)sliderValue_OppoLevel;
            }

            if (wasSliderValue != sliderValue_OppoLevel) isContinue = false;
        }

        bool wasToggleValue = toggle_ScenePlay;
        toggle_ScenePlay = GUI.Toggle(Rect_ScenePlay, toggle_ScenePlay, string.Empty);
        if (wasToggleValue != toggle_ScenePlay) isContinue = false;

        wasToggleValue = toggle_Coach;
        toggle_Coach = GUI.Toggle(Rect_Coach, toggle_Coach, string.Empty);
        if (wasToggleValue != toggle_Coach) isContinue = false;

        wasToggleValue = toggle_BenchWorkAI;
        toggle_BenchWorkAI = GUI.Toggle(Rect_BenchWorkAI, toggle_BenchWorkAI, string.Empty);
        if (wasToggleValue != toggle_BenchWorkAI) isContinue = false;


        float wasSliderValue_AtutoMatch = sliderValue_AutoMatch;
        sliderValue_AutoMatch = GUI.HorizontalSlider(sliderRect_AutoMatch, sliderValue_AutoMatch, 0.0f, 1000.0f);
        
        if (GUI.Button(button_AutoMatchLeft, string.Empty))
        {
            // The buttons step the count by one but stop at 0 and 999; the else if allows at most
            // one step per frame.
            if ((int)sliderValue_AutoMatch >= 1) sliderValue_AutoMatch--;
        }
        else if (GUI.Button(button_AutoMatchRight, string.Empty))
        {
            if ((int)sliderValue_AutoMatch < 999) sliderValue_AutoMatch++;
        }
        // Labels are drawn over the unlabeled buttons to give them their text.
        GUI.Label(button_AutoMatchLeft, "-1", style);
        GUI.Label(button_AutoMatchRight, "+1", style);
        pLabel_HowManyMatch.Text = default_AutoMatchTitle + (int)sliderValue_AutoMatch;

        if (wasSliderValue_AtutoMatch != sliderValue_AutoMatch) isContinue = false;
		


		if (GUI.Button(Rect_Remind, string.Empty)) Remind();
        GUI.Label (Rect_Remind_text, "Remind", style);

		if (GUI.Button(Rect_Save, string.Empty)) Save();
        GUI.Label(Rect_Save_text, "Save", style);

        if (GUI.Button(Rect_go, string.Empty)) goMatch();

        // When there is no saved run to continue and the count is 0, no action label is drawn.
        if (isContinue)
        {
            GUI.Label(Rect_go_text, toggle_LMorFM ? "continue FM" : "continue LM", style);
        }
        else if (sliderValue_AutoMatch > 0)
        {
            GUI.Label(Rect_go_text, toggle_LMorFM ? "go FriendlyMatch" : "go LeagueMatch", style);
        }
    }
	
	public void OpendWindow(Callback _callback)
	{
		//Generate screen mask.
		objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
		objectScreenMask.transform.parent = transform;

		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively(true);

		//Setup member list.
		SetupWindow();
		callback = _callback;

        isPushButton = false;
        isNowOpeningWindow = true;
	} 
	
	public void CloseWindow()
	{
        Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);
		// The click sound plays on every call, but only the first call after opening closes the
		// window and runs the callback; OpendWindow resets the guard.
		if ( isPushButton ) return;
		isPushButton = true;
		
		GameStateManager.DeactivateChildren(gameObject, false);
		gameObject.SetActiveRecursively(false);
		
		if ( callback != null ) callback(0);
	}

    private void goMatch()
    {
    }

    private void SetupWindow()
    {
        // The saved mode is read first because Remind chooses which PlayerPrefs keys to load from
        // toggle_LMorFM; with no saved flags, GetInt returns 0 and LM mode is shown.
        int flags = PlayerPrefs.GetInt("AutoMatchFlags");
        toggle_LMorFM = flags == (flags | (1 << (int)Toggles.LM_OR_FM));

        Remind();
    }

    private void Remind()
    {
        sOrderMatchUserid = PlayerPrefs.GetInt("AutoFriendMatchUserId").ToString();
        sliderValue_AutoMatch = PlayerPrefs.GetInt(toggle_LMorFM ? "AutoFriendMatchNums" : "AutoLeagueMatchNums");
        Remind_sliderValue_AutoMatchMax = PlayerPrefs.GetInt(toggle_LMorFM ? "AutoFriendMatchNumsMax" : "AutoLeagueMatchNumsMax");
        sliderValue_OppoLevel = PlayerPrefs.GetInt("AutoLeagueMatchLevelRange");

        int flags = PlayerPrefs.GetInt("AutoMatchFlags");

        bool flag_LM_OR_FM = flags == (flags | (1 << (int)Toggles.LM_OR_FM));
        // Continuing is offered only when the shown mode is the saved mode and the saved count for
        // it is nonzero.
        isContinue = toggle_LMorFM == flag_LM_OR_FM;
        if (sliderValue_AutoMatch == 0) isContinue = false;

        // In LM mode the edited toggles are bits 0-2 and the FM bits 8-10 go to slot 0 of the b_
        // arrays; in FM mode the edited toggles are bits 8-10 and the LM bits 0-2 go to slot 1.
        int foeFlagOffset = (toggle_LMorFM ? 0 + 1 : 0);
        int currentFlagOffset = (toggle_LMorFM ? (int)Toggles.SEPARATER : 0);
        int dirFlagOffset = (int)Toggles.SEPARATER - currentFlagOffset;
        
        // flags == (flags | bit) is true exactly when that bit is already set in flags.
        toggle_ScenePlay =      flags == ( flags | (1 << ((int)Toggles.SCENE_PLAY + currentFlagOffset)) );
        toggle_Coach =          flags == ( flags | (1 << ((int)Toggles.COACH + currentFlagOffset)) );
        toggle_BenchWorkAI =    flags == ( flags | (1 << ((int)Toggles.BENCHWORK_AI + currentFlagOffset)) );
        b_ScenePlay[foeFlagOffset] = flags == (flags | (1 << ((int)Toggles.SCENE_PLAY + dirFlagOffset)));
        b_Coach[foeFlagOffset] = flags == (flags | (1 << ((int)Toggles.COACH + dirFlagOffset)));
        b_BenchWorkAI[foeFlagOffset] = flags == (flags | (1 << ((int)Toggles.BENCHWORK_AI + dirFlagOffset)));

        sOrderMatchUserid = PlayerPrefs.GetInt("AutoFriendMatchUserId").ToString();

        // With no stored range the slider starts one above the maximum, which displays as No
        // limit.
        if ( !PlayerPrefs.HasKey("AutoLeagueMatchLevelRange") )
        {
            sliderValue_OppoLevel = oppoLevel_fMax + 1;
        }
        else
        {
            sliderValue_OppoLevel = PlayerPrefs.GetInt("AutoLeagueMatchLevelRange");
        }
    }

    private bool Save()
    {
        if (toggle_LMorFM)
        {
            // In FM mode a user id that fails to parse clears the field and aborts before anything
            // is written.
            int _userid;
            bool flag = int.TryParse(sOrderMatchUserid, out _userid);
            if (!flag)
            {
                sOrderMatchUserid = string.Empty;
                return false;
            }
            PlayerPrefs.SetInt("AutoFriendMatchUserId", _userid);
        }
        
        // Worked example: FM mode with Coach on and the stored LM Scene Play kept gives 128 for
        // bit 7, 512 for bit 9 and 1 for bit 0, so 641; addition acts as OR because each bit is
        // added at most once.
        int comp = 0;
        if (toggle_LMorFM) comp += (1 << (int)Toggles.LM_OR_FM);

        int foeFlagOffset = (toggle_LMorFM ? 0 + 1 : 0);
        int currentFlagOffset = (toggle_LMorFM ? (int)Toggles.SEPARATER : 0);
        int dirFlagOffset = (int)Toggles.SEPARATER - currentFlagOffset;
        
        // + binds tighter than <<, so this shifts by toggle index plus offset, matching the bits
        // Remind reads.
        if (toggle_ScenePlay) comp += (1 << (int)Toggles.SCENE_PLAY + currentFlagOffset);
        if (toggle_Coach) comp += (1 << (int)Toggles.COACH + currentFlagOffset);
        if (toggle_BenchWorkAI) comp += (1 << (int)Toggles.BENCHWORK_AI + currentFlagOffset);
        if (b_ScenePlay[foeFlagOffset]) comp += (1 << (int)Toggles.SCENE_PLAY + dirFlagOffset);
        if (b_Coach[foeFlagOffset]) comp += (1 << (int)Toggles.COACH + dirFlagOffset);
        if (b_BenchWorkAI[foeFlagOffset]) comp += (1 << (int)Toggles.BENCHWORK_AI + dirFlagOffset);

        PlayerPrefs.SetInt("AutoMatchFlags", comp);

        if (toggle_LMorFM)
        {
            PlayerPrefs.SetInt("AutoFriendMatchNums", (int)sliderValue_AutoMatch);
            // The maximum is overwritten only when the settings changed; a continued run keeps its
            // stored maximum.
            if (!isContinue) PlayerPrefs.SetInt("AutoFriendMatchNumsMax", (int)sliderValue_AutoMatch);
        }
        else
        {
            PlayerPrefs.SetInt("AutoLeagueMatchNums", (int)sliderValue_AutoMatch);
            if (!isContinue) PlayerPrefs.SetInt("AutoLeagueMatchNumsMax", (int)sliderValue_AutoMatch);
           
            // A slider value past oppoLevel_fMax is stored as 400 to mean no limit; Remind later
            // loads that number back as the slider value.
            if ((int)sliderValue_OppoLevel > oppoLevel_fMax)
            {
                PlayerPrefs.SetInt("AutoLeagueMatchLevelRange", 400);
            }
            else
            {
                PlayerPrefs.SetInt("AutoLeagueMatchLevelRange", (int)sliderValue_OppoLevel);
            }
        }

        return true;

    }

	public void OnButtonClickCancel()
	{
		CloseWindow();
	}
}
