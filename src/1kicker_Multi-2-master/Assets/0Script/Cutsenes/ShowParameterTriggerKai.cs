/*
 * Shows a skill-name board when a cut-scene actor enters this trigger volume, but only if the cut
 * scene's FinishPattern says the actor in the role matching this trigger's layer used skillID.
 * Unity runs OnTriggerEnter as a coroutine. It filters the entry and, on the first entry that
 * passes, starts ShowParameter. ShowParameter waits parameterWait, picks the own-team or opponent
 * prefab, places the board near the top of the overlay view and hands it to ShowingParameterKai.
 * The CutScene found in Awake is shared state: its theResult drives the filter, and
 * ShowingParameterKai reaches its SkillBoardBitFlag through this component.
 */
using UnityEngine;
using System.Collections;

public class ShowParameterTriggerKai : Triggers {
	public Color gizmoColor;
    public Player.SkillID skillID;
    public float parameterWait;
    public CutScene cutScene;

    /// <summary>
    /// Set once the first board has started, so later entries into the same trigger show nothing
    /// more.
    /// </summary>
    bool isDone;

    public GameObject playerParameterKaiPrefab,opponentParameterKaiPrefab;
    public float duration = 1.5f;
    
    /// <summary>
    /// Choose which FinishPattern slot must hold the skill. secondSprint selects
    /// sideBackSecondSprint on layer 13. secondFreeKicker limits layers 17 and 9 to the second
    /// kicker's shot. laterFantasicShot selects the shooter slot for FantasicShot.
    /// </summary>
    public  bool secondFreeKicker;
    public  bool secondSprint;
    public bool laterFantasicShot;

	void Awake()
	{
		// Found once here; OnTriggerEnter and ShowParameter both read it, so the scene needs a
		// CutScene before any actor enters.
		cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
	}
	
	/// <summary>
	/// Returns true only when target has a Rigidbody and at least one of a BoxCollider or
	/// SphereCollider.
	/// </summary>
	bool CheckColliderAndRigidBody(GameObject target)
	{
        BoxCollider theCube = target.GetComponent<BoxCollider>();
        SphereCollider theSphere = target.GetComponent<SphereCollider>();
        Rigidbody rigitBody = target.GetComponent<Rigidbody>();

		if((theCube == null && theSphere == null) || rigitBody == null)
		{
			return false;
		}
		return true;
	}
    /// <summary>
    /// The trigger's own layer, not the entering collider's, decides which FinishPattern field is
    /// compared with skillID. Every failing test jumps to DON and ends the coroutine with nothing
    /// shown, and a layer with no case passes unfiltered.
    /// </summary>
    IEnumerator OnTriggerEnter(Collider target)
    {

        GameObject player = target.gameObject;

        
        if (!SceneSkipButton.pushed)
        {
            //  スキル発動者のみに発動する
            
            if (!SceneSkipButton.pushed)
            {
                FinishPattern theResult = cutScene.theResult;

                switch (gameObject.layer)
                {
                    case 13:// kickers
                        if (  secondSprint )
                        {
                            if (theResult.sideBackSecondSprint != skillID) goto DON;
                        }
                        else
                        {
                            if (theResult.initiaterUsedSkill != skillID) goto DON;
                        }
                        break;
                    case 14: // kickers opponent
                        if (theResult.initiaterOpponentSkill != skillID) goto DON;
                        break;
                    case 15: // lastPasser
                        if (theResult.lastPasserUsedSkill != skillID && theResult.lastPasserSecondSkill != skillID) goto DON;
                        break;
                    case 16: // lastPasser opponent
                        if (theResult.lastPasserOponentSkill != skillID) goto DON;
                        break;
                    case 17: // shooter
                        // For FantasicShot, laterFantasicShot requires the skill as
                        // shooterUsedSkill; otherwise it must be shooterSecondSkill.
                        if (skillID == Player.SkillID.FantasicShot)
                        {
                            if ( laterFantasicShot )
                            {
                                // 後でFくんDり
                                if (theResult.shooterUsedSkill != skillID) goto DON;
                            }
                            else
                            {
                                // 先でFくんDり
                                if (theResult.shooterSecondSkill != skillID) goto DON;
                            }
                        }
                        
                        // スキル発動したフリーキッカーにスキルを使用させることの対処
                        if ( theResult.secondKickersShot && player != theResult.secondFreeKicker ) goto DON;
                        // Together these tests let the second free kicker through only when
                        // secondKickersShot is set and this trigger is flagged secondFreeKicker,
                        // and they stop an unflagged trigger from firing for that kicker.
                        if (  secondFreeKicker && player != theResult.secondFreeKicker ) goto DON;
                        if (  secondFreeKicker && ! theResult.secondKickersShot ) goto DON;
                        if ( ! secondFreeKicker && player == theResult.secondFreeKicker ) goto DON;
                        
                        // After the earlier tests, the skill must also sit in one of the three
                        // shooter slots.
                        if (theResult.shooterUsedSkill != skillID && theResult.shooterSecondSkill != skillID && theResult.shooterThirdSkill != skillID) goto DON;
                        break;
                    case 18: // shooter opponent
                        if (theResult.shooterOpponentSkill != skillID) goto DON;
                        break;
                    case 20: // sideback cutinshotscene
                        if (theResult.sideBackSkillInCutInShotScene != skillID) goto DON;
                        break;
                    case 9: // keeper
                        // A keeper trigger flagged secondFreeKicker also needs secondKickersShot
                        // to be set.
                        if (theResult.keeperSkill != skillID || (secondFreeKicker && !theResult.secondKickersShot)) goto DON;
                        break;
                }
            
                if (player != null && !isDone)
                {
                    StartCoroutine(ShowParameter(player));
                    isDone = true;
                }
                yield return true;
            }
                
        }// 左クリされてないとき
    DON:
        yield break;
    }
	
	void OnDrawGizmos()
	{
		Vector3 cubeSize = gameObject.GetComponent<BoxCollider>().size;
		Gizmos.color = gizmoColor;
        Gizmos.DrawCube(transform.position, cubeSize);
	}

    IEnumerator ShowParameter(GameObject player)
    {
        // Delay between entering the trigger and the board appearing.
        yield return new WaitForSeconds(parameterWait);

        FieldPlayer p = player.GetComponent<FieldPlayer>();
        GoalKeeper k = player.GetComponent<GoalKeeper>();
        bool isPlayer = false;
        // Team is read from FieldPlayer first, then GoalKeeper. An actor with neither keeps
        // isPlayer false and gets the opponent prefab.
        if (p)
        {
            if (p.hisTeam == cutScene.theResult.playerTeam)
            {
                // 自チームのプレーヤー
                isPlayer = true;
            }
            else
            {
                // 敵チームのプレーヤー
                isPlayer = false;
            }
        }
        else if (k)
        {
            if (k.hisTeam == cutScene.theResult.playerTeam)
            {
                // 自チームのプレーヤー
                isPlayer = true;
            }
            else
            {
                // 敵チームのプレーヤー
                isPlayer = false;
            }
        }
        
		GameObject overlayCamera = GameObject.Find("GUICamera");
		GameObject cutSceneCamera = GameObject.Find("CutSceneCamera");
		
		Vector3 pos = player.transform.position + Vector3.up * 2;
		pos = cutSceneCamera.camera.WorldToScreenPoint(pos);
        Debug.Log(pos);
        // The board goes to a fixed screen point, centred horizontally and 78% up, at depth 510
        // through the overlay camera; z is forced back to 510 afterwards. On a 1280x720 screen
        // that point is pixel (640, 561.6).
        pos = new Vector3(Screen.width * 0.5f, Screen.height * 0.78f, 510);
		pos = overlayCamera.camera.ScreenToWorldPoint(pos);
        pos.z = 510;
        GameObject go;
        if (isPlayer)
        {
            go = Instantiate(playerParameterKaiPrefab, pos, Quaternion.identity) as GameObject;
        }
        else
        {
            go = Instantiate(opponentParameterKaiPrefab, pos, Quaternion.identity) as GameObject;
        }

        ShowingParameterKai showing = go.GetComponent<ShowingParameterKai>();
        
        // Passing this trigger lets the board claim a free row in the cut scene's
        // SkillBoardBitFlag and follow this trigger's on-screen position.
        showing.SetTarget(gameObject);
		Label skillType = showing.paramType;
		Label param = showing.param;

		// Labels are blanked before the 0.05 s wait, so nothing readable shows until the real text
		// is set.
		skillType.Text = " ";
		param.Text = " ";
		string skillTypeStr = string.Empty;
		string paramStr = string.Empty;
		
		yield return new WaitForSeconds(0.05f);
		
        // DrawBoard only sets the board's actor and lifetime; the board's clock has been running
        // since it was instantiated.
        showing.DrawBoard(player,duration);
        
		// paramStr is still empty here, so the value label shows nothing.
		param.text = paramStr;
        
        if (p)
        {
            skillType.text = p.GetSkillNameByLogicID(skillID);
        }
        else if (k)
        {
            skillType.text = k.GetSkillNameByLogicID(skillID);
        }
        
        // その場で数字を知りたい時用 -  skillIDが表示される
        if (OP_SceneViewer.SCENE_VIEWER_START)
        {
            // string.Empty + skillID formats the enum as its member name, or as its number when
            // the value has no named member.
            if (p)
            {
                skillType.text = string.Empty + skillID;
            }
            else if (k)
            {
                skillType.text = string.Empty + skillID;
            }
        }
        
        
		yield return true;
    }
}
