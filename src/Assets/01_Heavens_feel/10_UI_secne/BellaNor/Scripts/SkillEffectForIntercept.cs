/*
 * Plays an intercept-skill effect when a collider enters this trigger during a cut scene. Awake
 * caches the scene's CutScene and sets skillID, so OnTriggerEnter can read that CutScene's
 * FinishPattern result. The coroutine uses this object's layer to pick which role's skill fields
 * to compare, waits waitTime, then spawns effectPrefab at the target. If ballEffect is set, it
 * also spawns a second copy on the ball. The scene skip flag is checked both before and after the
 * wait.
 */
using UnityEngine;
using System.Collections;

public class SkillEffectForIntercept : SkillEffect
{
	CutScene cutScene;
	public float ballEffDuration;

	void Awake ()
	{
		cutScene = FindObjectOfType (typeof(CutScene)) as CutScene;
		skillID = Player.SkillID.Intercept;
	}

	IEnumerator OnTriggerEnter (Collider target)
	{
		if (SceneSkipButton.pushed)
			yield break;
		
		FinishPattern result = cutScene.theResult;
		
		// このトリガーに関わらない特殊スキルなら終了する
		switch (gameObject.layer) {
		case 13:
			if (result.initiaterUsedSkill != skillID)
				yield break;
			break;
		case 14:
			if (result.initiaterOpponentSkill != skillID)
				yield break;
			break;
		case 15:
			if (result.lastPasserUsedSkill != skillID && result.lastPasserSecondSkill != skillID)
				yield break;
			break;
		case 16:
			if (result.lastPasserOponentSkill != skillID)
				yield break;
			break;
		case 17:
			if (result.shooterUsedSkill != skillID && result.shooterSecondSkill != skillID)
				yield break;
			break;
		case 18:
			if (result.shooterOpponentSkill != skillID)
				yield break;
			break;
		case 9:
			if (result.keeperSkill != skillID)
				yield break;
			break;
		}
		
		if (waitTime > 0)
			yield return new WaitForSeconds (waitTime);
			
		// Checked again because the skip button may have been pressed during the wait.
		if (SceneSkipButton.pushed)
			yield break;
		
		GameObject myeffect = Instantiate (effectPrefab, target.gameObject.transform.position, Quaternion.identity) as GameObject;
		// trueならターゲットの子になる
		if (isChildOfTarget) {
			myeffect.transform.parent = target.gameObject.transform;
		}
		EffectEmitterKai myKai = myeffect.GetComponent<EffectEmitterKai> ();
		myKai.subDuration = duration;
		
		if (ballEffect) {
			// The ball copy is parented to the ball so it follows it, and its trail renderer is
			// switched on.
			GameObject ballEff = Instantiate (effectPrefab, cutScene.theBall.transform.position, Quaternion.identity) as GameObject;
			ballEff.transform.parent = cutScene.theBall.transform;
			EffectEmitterKai ballKai = ballEff.GetComponent<EffectEmitterKai> ();
			ballKai.mainDuration = ballEffDuration;
			
			TrailRenderer trail = ballEff.GetComponent<TrailRenderer> ();
			trail.enabled = true;
		}
		
		yield return true;
	}
	
	void OnDrawGizmos ()
	{
		// 当たり判定のサイズを取得
		Vector3 cubeSize = gameObject.GetComponent<BoxCollider> ().size;
		
		// 各色で当たり判定のマークを描くようにする。
		Gizmos.color = gizmoColor;
		
		// 第1引数はスキルトリガーのポジション値、第2引数はBoxColliderで設定された当たり判定のサイズ
		Gizmos.DrawCube (transform.position, cubeSize); 
	}
}
