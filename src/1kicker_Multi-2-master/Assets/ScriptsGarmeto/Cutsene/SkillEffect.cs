/*
 * Spawns a skill effect on an actor entering this trigger volume. It uses the same layer-based
 * FinishPattern filter as ShowParameterTriggerKai, so the effect appears only when the actor in
 * the matching role used skillID. After an optional waitTime, it creates effectPrefab at the
 * actor, optionally parented to it, and can add a trailing copy on the cut scene's ball. Nothing
 * guards against repeats: every entry that passes the filter spawns again.
 */
using UnityEngine;
using System.Collections;

public class SkillEffect : MonoBehaviour
{
	public Color gizmoColor;
    public Player.SkillID skillID;
    public bool  isChildOfTarget;
    public bool ballEffect;
    public float waitTime;
    public float duration;
	
	public GameObject effectPrefab;
    public bool secondFreeKicker;
    public bool secondSprint;
    public bool laterFantasicShot;
    
    CutScene cutScene;
	
	void Awake()
	{
		cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
	}
	

	IEnumerator OnTriggerEnter(Collider target)
	{
		//  スキル発動者のみに発動する
		if ( ! SceneSkipButton.pushed )
		{
            FinishPattern theResult = cutScene.theResult;

			// The trigger's own layer selects the role to check; a layer with no case goes
			// straight to spawning.
			switch(gameObject.layer)
			{
			case 13 :
                if (  secondSprint )
                {
                    if (theResult.sideBackSecondSprint != skillID) goto DON;
                }
                else
                {
                    if (theResult.initiaterUsedSkill != skillID) goto DON;
                }
                break;
			case 14:
                if (theResult.initiaterOpponentSkill != skillID) goto DON;
				break;
			case 15:
                if (theResult.lastPasserUsedSkill != skillID && theResult.lastPasserSecondSkill != skillID) goto DON;
				break;
			case 16:
                if (theResult.lastPasserOponentSkill != skillID) goto DON;
				break;
            case 17:
                // For FantasicShot, laterFantasicShot requires the skill as shooterUsedSkill;
                // otherwise it must be shooterSecondSkill.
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
                
                // スキル発動したターゲットにスキルを使用させることの対処
                if ( secondFreeKicker && !theResult.secondKickersShot ) goto DON;
                // Together these tests let the second free kicker through only when
                // secondKickersShot is set and this effect is flagged secondFreeKicker; an
                // unflagged effect never fires for that kicker.
                if (theResult.secondKickersShot && target.gameObject != theResult.secondFreeKicker) goto DON;
                if (secondFreeKicker && target.gameObject != theResult.secondFreeKicker) goto DON;
                if (!secondFreeKicker && target.gameObject == theResult.secondFreeKicker) goto DON;
                
                // Besides the rules above, the skill must sit in one of the three shooter slots.
                if (theResult.shooterUsedSkill != skillID && theResult.shooterSecondSkill != skillID && theResult.shooterThirdSkill != skillID) goto DON;
				break;
            case 18:
                if (theResult.shooterOpponentSkill != skillID) goto DON;
                break;
            case 20: // sideback cutinshotscene
                if (theResult.sideBackSkillInCutInShotScene != skillID) goto DON;
                break;
            case 9: // keeper
                // A keeper effect flagged secondFreeKicker also needs secondKickersShot to be set.
                if (theResult.keeperSkill != skillID || (secondFreeKicker && !theResult.secondKickersShot)) goto DON;
                break;
			}
			
			//  skill発動スピードと重なるように調整する
			if ( waitTime > 0 ) yield return new WaitForSeconds(waitTime);
			
			//  skillのエフェクト 
			if ( SceneSkipButton.pushed ) goto DON;
			// The skip button is checked again after the wait because it may have been pressed
			// meanwhile. The effect spawns where the actor is at that moment, not where it
			// entered.
			GameObject go = Instantiate(effectPrefab,target.gameObject.transform.position,Quaternion.identity) as GameObject;
			
            // ターゲットの子にする
            if (isChildOfTarget) go.transform.parent = target.gameObject.transform;
            
			// duration is handed to the prefab's EffectEmitter, so the prefab must carry one.
			go.GetComponent<EffectEmitter>().duration = duration;
			
			//  ボールの軌跡付ける
			if ( ballEffect )
			{
				// The same prefab is reused on the ball and parented so it follows the ball. Its
				// TrailRenderer is then enabled to draw the path, so the prefab needs a
				// TrailRenderer as well.
				GameObject ball = Instantiate(effectPrefab,cutScene.theBall.transform.position,Quaternion.identity) as GameObject;
				
				// ボールの子にする
				ball.transform.parent = cutScene.theBall.transform;
				
				ball.GetComponent<EffectEmitter>().duration = duration;
                ball.GetComponent<TrailRenderer>().enabled = true;
            }
			yield return true;
		}
		
	DON :
		yield break;
	}
	
	void OnDrawGizmos()
	{
		// Editor-only view of the trigger: a solid cube the size of the BoxCollider at the
		// object's position, which requires a BoxCollider on this object.
		Vector3 cubeSize = gameObject.GetComponent<BoxCollider>().size;
		Gizmos.color = gizmoColor;
        Gizmos.DrawCube(transform.position, cubeSize);
	}
}
