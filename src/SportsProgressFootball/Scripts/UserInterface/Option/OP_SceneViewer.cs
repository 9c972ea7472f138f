/*
 * Scene-viewer option window that lets a player pick a cut scene, a skill used in it, a finish
 * result, a field side and a skill level, then loads that scene. Awake fills two lookup tables:
 * short display names map to real scene names, and real scene names map to arrays of skill IDs.
 * WindowIni fills five choice lists and preselects them from the static SCENE_* fields.
 * OnClickStart writes the choices back into those statics before loading the scene, and the
 * statics outlive the scene change, so reopening the window restores the last choices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OP_SceneViewer : MonoBehaviour
{
	private const string DEFAULT_CHOICE_SCENE = "CtoC_Counter";
	private const int DEFAULT_CHOICE_RESULT = 5;
	
	public delegate void Callback( int _result );
	[HideInInspector]public static bool SCENE_VIEWER_START = false;
	public GameObject prefabScreenMask;

	/// <summary>
	/// Real scene name to the skill IDs offered for that scene; values are cast to Player.SkillID
	/// for display.
	/// </summary>
	private Dictionary<string, int[]> UsedSkillList = new Dictionary<string, int[]>();
	/// <summary>
	/// Short display name to real scene name; every lookup from a list index goes
	/// SceneNameChange[index] to this table to UsedSkillList.
	/// </summary>
	private Dictionary<string, string> SceneRialName = new Dictionary<string, string>(); 
	private OP_SceneViewer.Callback callback;
	private bool windowClose;

	public GameObject CutSceneChoiceButton;
	private CutSceneListGenerator listGen;
	
	public GameObject SkillChoiceButton;
	private SkillListGenerator skillListGen;
	
	public GameObject ResultChoiceButton;
	private CutSceneListGenerator resultListGen;

	public GameObject SideChoiceButton;
	private CutSceneListGenerator sideListGen;

	public GameObject SkillLevelChoiceButton;
	private CutSceneListGenerator skillLevelListGen;

	/// <summary>
	/// Display names in list order. A list index indexes this array, so its 15 entries must stay in
	/// step with the keys of SceneRialName.
	/// </summary>
	private string[] SceneNameChange = new string[]{};
	
	public static bool SCENE_REVERSE_FLAG=false;//SceneCutのリバースが必要化どうか
	public static int SCENE_VIEWER_NUMS=0;//シーン再生リストの何行目か
	public static int SCENE_NAME_CHANGE=0;
	public static int SCENE_VIEWER_CHOICESE = 6;
	public static int SCENE_USE_SKILLS=10;
	public static int SCENE_SUCCESS_PATTERN=0;
	public static int SCENE_VIERER_SKILL_LV=0;
	/// <summary>
	/// Position of the chosen skill inside the current scene's skill array, while SCENE_USE_SKILLS
	/// holds the skill ID itself.
	/// </summary>
	public static int SCENE_CHOISE_SKILL_POSS = 0;
	public static string SCENE_VIEWER_SCENE_NAME = string.Empty;

	void Awake()
	{
		//テスト用
		UsedSkillList.Add(DEFAULT_CHOICE_SCENE, new int[]{10,13,4,28});
		UsedSkillList.Add("CtoC_Dribble",	new int[]{13,8,11});
		UsedSkillList.Add("CtoC_Middle",	new int[]{12,6,29,31});
		UsedSkillList.Add("CtoC_PostPlay",	new int[]{10,5,6,4,16});
		UsedSkillList.Add("CtoC_Through",	new int[]{5,13,4,10,3,16,11,28,17});
		UsedSkillList.Add("L_FreeKick",		new int[]{6,12,31});
		UsedSkillList.Add("PenaltyKick",	new int[]{14});
		UsedSkillList.Add("ShortRange_FreeKick",new int[]{6,12,31,30,31,29});
		UsedSkillList.Add("CtoL_OneTwo",	new int[]{4,5,6,10,17,25,3,11,29,16,2,26,28});
		UsedSkillList.Add("CtoR_OneTwo",	new int[]{4,5,6,10,17,25,3,11,29,16,2,26,28});
		UsedSkillList.Add("LtoC_Cross",		new int[]{25,5,16,15,29,2,17,4,11,8,7,26,9,1});
		UsedSkillList.Add("RtoC_Cross",		new int[]{25,5,16,15,29,2,17,4,11,8,7,26,9,1});
		UsedSkillList.Add("LtoC_Cross_backpass",new int[]{5,16,27,6,25,8,17,11,10,2,1,4,10,3});
		UsedSkillList.Add("RtoC_Cross_backpass",new int[]{5,16,27,6,25,8,17,11,10,2,1,4,10,3});
		UsedSkillList.Add("LtoC_CutInDribble",new int[]{27,6,8,11});
		UsedSkillList.Add("RtoC_CutInDribble",new int[]{27,6,8,11});
		UsedSkillList.Add("LtoC_EarlyCross",new int[]{6,5,7,9,15,26,4,16,17});
		UsedSkillList.Add("RtoC_EarlyCross",new int[]{6,5,7,9,15,26,4,16,17});
		UsedSkillList.Add("LtoL_ShortPass",new int[]{10,4,6,5,3,8,11,16,8,25,27,2,26});
		UsedSkillList.Add("RtoR_ShortPass",new int[]{10,4,6,5,3,8,11,16,8,25,27,2,26});
		UsedSkillList.Add("L_CornerKick",new int[]{5,6,7,9,31,16,30,17});
		UsedSkillList.Add("R_CornerKick",new int[]{5,6,7,9,31,16,30,17});
		

		//シーンによってスキルパターンを選択肢で変更するために必要な処理
		SceneNameChange = new string[]{"Counter","Dribble","Middle","PostPlay","Through","Freekick","PenaltyKick","ShorFreeKick","OneTwo","Cross","CrossBackPass","CutInDribble","EarlyCross","ShortPass","CornerKick"};
		SceneRialName.Add("Counter",DEFAULT_CHOICE_SCENE);
		SceneRialName.Add("Dribble","CtoC_Dribble");
		SceneRialName.Add("Middle","CtoC_Middle");
		SceneRialName.Add("PostPlay","CtoC_PostPlay");
		SceneRialName.Add("Through","CtoC_Through");
		SceneRialName.Add("Freekick","L_FreeKick");
		SceneRialName.Add("PenaltyKick","PenaltyKick");
		SceneRialName.Add("ShorFreeKick","ShortRange_FreeKick");
		SceneRialName.Add("OneTwo","CtoL_OneTwo");
		SceneRialName.Add("Cross","LtoC_Cross");
		SceneRialName.Add("CrossBackPass","LtoC_Cross_backpass");
		SceneRialName.Add("CutInDribble","LtoC_CutInDribble");
		SceneRialName.Add("EarlyCross","LtoC_EarlyCross");
		SceneRialName.Add("ShortPass","LtoL_ShortPass");
		SceneRialName.Add("CornerKick","L_CornerKick");
		
		// Each choice button holds a list object; the generators are cached here because WindowIni
		// and the click handlers read them on every use.
		listGen = CutSceneChoiceButton.GetComponent<Choice>().list.GetComponent<CutSceneListGenerator>();
		resultListGen = ResultChoiceButton.GetComponent<Choice>().list.GetComponent<CutSceneListGenerator>();
		sideListGen = SideChoiceButton.GetComponent<Choice>().list.GetComponent<CutSceneListGenerator>();
		skillLevelListGen = SkillLevelChoiceButton.GetComponent<Choice>().list.GetComponent<CutSceneListGenerator>();
		skillListGen = SkillChoiceButton.GetComponent<Choice>().list.GetComponent<SkillListGenerator>();
	}

	void Start () {
		// Removes a leftover "DebugResult" object if one exists when this window starts.
		GameObject LOADING = GameObject.Find("DebugResult");
		if( LOADING != null ){
			GameObject.Destroy( LOADING );
		}
	}
	
	void Update () 
	{		
	}
	
	public void OpendWindow( Callback _callback )
	{
		gameObject.SetActive(true);
		// Re-arms the cancel guard so a window closed earlier can be cancelled again.
		this.windowClose = false;
		callback = _callback;
		WindowIni();
	}
	
	public void WindowIni()
	{
		// Sized 8 and filled by each enum value's integer, so every FinishPattern.Result value
		// must lie in 0 to 7 or the assignment throws.
		string[]	FinishPatternItems = new string[8];
		string[]	CutSceneItems = new string[]{ "RightSide", "LeftSide" };
		string[]	SkillLevelItems = new string[]{ "Level1","Level2","Level3","Level4" };

		foreach( FinishPattern.Result result in Enum.GetValues( typeof( FinishPattern.Result ) ) )
		{
			FinishPatternItems[ (int)result ] = Enum.GetName( typeof( FinishPattern.Result ), result );
		}
		
		//リストナンバー等の指示
		listGen.SetCutSceneList( SceneNameChange );
		listGen.SetSelectedItem( SCENE_NAME_CHANGE );
		CutSceneChoiceButton.GetComponent<LabelButton>().TextBuf = SceneNameChange[ SCENE_NAME_CHANGE ];
		
		resultListGen.SetCutSceneList( FinishPatternItems );
		resultListGen.SetSelectedItem( SCENE_SUCCESS_PATTERN );
		ResultChoiceButton.GetComponent<LabelButton>().TextBuf = ( (FinishPattern.Result)SCENE_SUCCESS_PATTERN ).ToString();

		// The side list has RightSide at index 0 and LeftSide at index 1, so a true reverse flag
		// selects LeftSide.
		int	flagReverse = OP_SceneViewer.SCENE_REVERSE_FLAG == true ? 1 : 0;

		sideListGen.SetCutSceneList( CutSceneItems );
		sideListGen.SetSelectedItem( flagReverse );
		SideChoiceButton.GetComponent<LabelButton>().TextBuf = CutSceneItems[ flagReverse ];

		skillLevelListGen.SetCutSceneList( SkillLevelItems );
		skillLevelListGen.SetSelectedItem( OP_SceneViewer.SCENE_VIERER_SKILL_LV );
		SkillLevelChoiceButton.GetComponent<LabelButton>().TextBuf = SkillLevelItems[ OP_SceneViewer.SCENE_VIERER_SKILL_LV ];

		if( skillListGen == null )
		{
			Debug.Log( "AAAAAAA" );
		}

		// Default state: SCENE_NAME_CHANGE 0 gives "Counter", then "CtoC_Counter", then the skill
		// array {10,13,4,28}. The list selects by data value SCENE_USE_SKILLS (10), and the label
		// uses the entry at SCENE_CHOISE_SKILL_POSS (0), which is also 10.
		skillListGen.SetSkillList( UsedSkillList[ SceneRialName[ SceneNameChange[ SCENE_NAME_CHANGE ] ] ] );
		skillListGen.SetSelectedItemWithData( SCENE_USE_SKILLS );
		SkillChoiceButton.GetComponent<LabelButton>().TextBuf = ((Player.SkillID)UsedSkillList[ SceneRialName[ SceneNameChange[ SCENE_NAME_CHANGE ] ] ][ SCENE_CHOISE_SKILL_POSS ]).ToString("F");
	}

	//==================================================
	public void CloseWindow()
	{
		// Hides the window rather than destroying it, so OpendWindow can show it again.
		gameObject.SetActive(false);
		
		if( DialogManager.Instance.IsModal )
		{
			DialogManager.Instance.SubModal();
		}
		
		if( callback != null )
		{
			callback( 0 );
		}
	}
	
	public void OnButtonClickCancel()
	{
		// Blocks repeated cancel clicks until OpendWindow clears the flag.
		if( windowClose ) return;
		windowClose = true;
		
		CloseWindow();
	}
	
	public void OnClickStart()
	{
		OP_SceneViewer.SCENE_VIEWER_START = true;

		OP_SceneViewer.SCENE_NAME_CHANGE = listGen.SelectedItem.Index;
		OP_SceneViewer.SCENE_CHOISE_SKILL_POSS = skillListGen.SelectedItem.Index;
		
		string		sceneName = SceneRialName[ SceneNameChange[ OP_SceneViewer.SCENE_NAME_CHANGE ] ];
		
		// Fallback used when the scene name is not an enum member and is not one of the two names
		// handled below.
		Formation.FinishPattern	_finishPattern = Formation.FinishPattern.LtoC_Cross;
		
		try
		{
			// Enum.Parse throws ArgumentException when the name is not a member; "CtoC_Middle"
			// then maps to MiddleShot and "ShortRange_FreeKick" to ShortRangeFK.
			_finishPattern = (Formation.FinishPattern)(int)Enum.Parse( typeof( Formation.FinishPattern ), sceneName );
		}
		catch( ArgumentException )
		{
			if( sceneName == "CtoC_Middle" )
			{
				_finishPattern = Formation.FinishPattern.MiddleShot;
			}
			if( sceneName == "ShortRange_FreeKick" )
			{
				_finishPattern = Formation.FinishPattern.ShortRangeFK;
			}
		}

		OP_SceneViewer.SCENE_VIEWER_CHOICESE = (int)_finishPattern;
		// With no selection the skill falls back to 0 and the result to DEFAULT_CHOICE_RESULT (5).
		OP_SceneViewer.SCENE_USE_SKILLS = skillListGen.SelectedItem == null ? 0 : (int)skillListGen.SelectedItem.Data;
		OP_SceneViewer.SCENE_SUCCESS_PATTERN = resultListGen.SelectedItem == null ? DEFAULT_CHOICE_RESULT : resultListGen.SelectedItem.Index;
		OP_SceneViewer.SCENE_VIERER_SKILL_LV = skillLevelListGen.SelectedItem == null ? 0 : skillLevelListGen.SelectedItem.Index;
		// Keyed by the selected item's text, so that text must be one of the short names in
		// SceneNameChange or the lookup throws KeyNotFoundException.
		OP_SceneViewer.SCENE_VIEWER_SCENE_NAME = SceneRialName[ listGen.SelectedItem.Text ];
		OP_SceneViewer.SCENE_REVERSE_FLAG = sideListGen.SelectedItem.Index == 1 ? true : false;

		// Scenes whose real name contains "CtoC" never reverse. For example, picking "Counter"
		// with LeftSide gives "CtoC_Counter", so the flag set just above is cleared again.
		if( SceneRialName[ SceneNameChange[ listGen.SelectedItem.Index ] ].IndexOf( "CtoC" ) >= 0 )
		{
			OP_SceneViewer.SCENE_REVERSE_FLAG = false;
		}
	
		if( DialogManager.Instance.IsModal )
		{
			DialogManager.Instance.SubModal();
		}
		
		// Unity defers Destroy until the end of the frame, so the scene load below still runs.
		Destroy( gameObject );
		
		GameStateManager.LoadLevelAndEffect( SceneRialName[ SceneNameChange[ listGen.SelectedItem.Index ] ] );
	}
	
	public void OnClickCutSceneButton()
	{
		// Swaps the skill list to the newly chosen scene's skills and labels the button with that
		// scene's first skill.
		skillListGen.SetSkillList( UsedSkillList[ SceneRialName[ SceneNameChange[ listGen.SelectedItem.Index ] ] ] );
		SkillChoiceButton.GetComponent<LabelButton>().TextBuf = ((Player.SkillID)UsedSkillList[ SceneRialName[ SceneNameChange[ listGen.SelectedItem.Index ] ] ][ 0 ]).ToString();
	}

	public void OnClickSkillListButton()
	{
	}
	public void OnClickResultButton()
	{
	}
	public void OnClickSideChoiceButton()
	{
	}
	public void OnClickSkillLevelButton()
	{
	}
	//==================================================
	private void DestroyAllModal()
	{
	}
}
