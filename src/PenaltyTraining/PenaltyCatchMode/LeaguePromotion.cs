/*
 * Plays the trophy cut scene. Start stops the music, plays a jingle, turns the stadium, loads
 * motions and assigns the team to roles. It then picks one of two trophies from
 * GameResult.isVictory and places the trophy and camera at their start points. Update drives a
 * chain of stages through the inherited progress value, and each SetLevel method prepares the next
 * stage when the previous one's zoom limit or timer is reached. The shared wait field times the
 * two timed stages, and the last stage fades out and calls EndGame unless the skip button was
 * pressed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PlayerAvatar;
using UnityEngine;


public class LeaguePromotion : CutScene {
  /// <summary>
  /// Holds whichever of trophyObject_A or trophyObject_B Start picked; it stays null until then,
  /// and Update checks that.
  /// </summary>
  private GameObject trophyObject;
  public GameObject   trophyObject_A;
  public GameObject   trophyObject_B;
  public Transform    startPosTrophy;
  public Transform    startPosCamera;
  
  public GameObject   textCongratulations;
  public GameObject   posTrophy;
  public GameObject posCamera;
  public GameObject posTarget;
    public GameObject[] particles;

    /// <summary>
    /// Start sets this to the negation of GameResult.isVictory. When it is false, the scene uses
    /// trophy A, C_TrophyA, particles[1] and a camera look point raised by 0.5.
    /// </summary>
    private bool isLeagueMatch = true;
    /// <summary>
    /// Countdown in seconds for the Level2 and Level4 stages; SetLevel2 sets it to 1.5 and
    /// SetLevel4 sets it to 4 before those stages read it.
    /// </summary>
    private float wait = 2f;
    private static readonly string SE_SYOUKAKU = "11_syoukaku";

  private IEnumerator Start() {
    Debug.Log("LeaguePromotion#Start");
    Sound.StopBgm();
		Sound.PlayJingle(SE_SYOUKAKU);

    stadium.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);

    AvatarController.LoadMotion2();

    // SelectMembers yields once, so Update runs for at least one frame here while trophyObject is
    // still null and returns early.
    yield return StartCoroutine(SelectMembers());

    isLeagueMatch = !GameResult.isVictory;

    if(!isLeagueMatch) {
      trophyObject = trophyObject_A;
      GameStateManager.DeactivateChildren(trophyObject, true);
      trophyObject.SetActiveRecursively(true);
    } else {
      trophyObject = trophyObject_B;
      GameStateManager.DeactivateChildren(trophyObject, true);
      trophyObject.SetActiveRecursively(true);
      // This moves the start Transform itself, so the 0.5 lift stays on startPosTrophy and both
      // the next placement and SetLevel1 read the raised position.
      startPosTrophy.transform.position += new Vector3(0.0f, 0.5f, 0.0f);

    }
    
    
    

    trophyObject.transform.position = startPosTrophy.position;
    SceneCamera.transform.position = startPosCamera.position;
      
    Positioning(true);
    // SetLevel1 copies the trophy position into the camera's look point, so it has to run after
    // the trophy is placed above.
    SetLevel1();
     
    CameraUtility.setupCamera();
  }

  public void OnDestroy() {
    Debug.Log("OnDestroy");
    AvatarController.DestroyMotion();
  }

  /// <summary>
  /// Advances the stages. Each branch watches a field-of-view limit or the wait timer, and on
  /// reaching it sets progress before calling the matching SetLevel, so each setup runs once.
  /// </summary>
  public void Update() {
    if (trophyObject == null) {
      return;
    }
    
    float deltaTime = Time.deltaTime;
    float speedScale = 10;

    switch (progress) {
    case Progress.Level1 :
      {
        // In Level1 the trophy turns 10 degrees per second around y while the view narrows by 10
        // degrees per second down to the 10 clamp. For example, a 40-degree start takes 3 seconds
        // to reach the clamp.
        Vector3 ere = trophyObject.transform.eulerAngles;
        ere.y += deltaTime * speedScale;
        trophyObject.transform.rotation = Quaternion.Euler(ere);

        SceneCamera.camera.fieldOfView -= deltaTime * speedScale;
        if (SceneCamera.camera.fieldOfView <= 10.0f) { 
          SceneCamera.camera.fieldOfView = 10.0f;
          progress = Progress.Level2;
          SetLevel2();
        }
      }
      break;
    case Progress.Level2 :
      // SetLevel2 set the view to 15 and wait to 1.5. The view widens at 5 degrees per second, so
      // it is near 22.5 when the 1.5 seconds run out and Level3 begins.
      if (wait > 0.0f) {
        wait -= deltaTime;
        if (wait <= 0.0f) {
          progress = Progress.Level3;
          SetLevel3();
        }
      }

      if (SceneCamera.camera.fieldOfView < 30.0f) {
        SceneCamera.camera.fieldOfView += Time.deltaTime * speedScale / 2.0f;
        if (SceneCamera.camera.fieldOfView >= 30.0f) {
          SceneCamera.camera.fieldOfView = 30.0f;
        }
      }
      break;
    case Progress.Level3 :
      // Level3 keeps widening from about 22.5 to the 30 clamp, roughly 1.5 more seconds, then
      // enters Level4, whose setup only resets the timer.
      if (SceneCamera.camera.fieldOfView < 30.0f) {
        SceneCamera.camera.fieldOfView += Time.deltaTime * speedScale / 2.0f;
        if (SceneCamera.camera.fieldOfView >= 30.0f) {
          SceneCamera.camera.fieldOfView = 30.0f;

          progress = Progress.Level4;
          SetLevel4();
        }
      }
      break;
    case Progress.Level4 :
      // Holds the widened shot for the 4 seconds set by SetLevel4, then starts the ending.
      if (wait > 0.0f) {
        wait -= deltaTime;
        if (wait <= 0.0f) {
          progress = Progress.Level5;
          SetLevel5();
        }
      }
      break;
    // Level5 has no per-frame work; PromotionEnd runs as its own coroutine.
    case Progress.Level5 :
      break;
    default :
      break;
    }
  }

  /// <summary>
  /// Fills the keeper field and ten role fields from playerTeam, using goalKeeper and fieldPlayers
  /// 0 through 9, and starts C_Select on each one that is not null. fieldPlayers needs at least ten
  /// entries. In debug mode nothing is assigned, and the later stages use the fields as they are.
  /// </summary>
  private IEnumerator SelectMembers() {
    if (!isDebug) {
      theKeeper = playerTeam.goalKeeper;

      if (theKeeper != null) {
        PlayAnimation(theKeeper, AnimationId.C_Select);
      }

      initiator = playerTeam.fieldPlayers[0];

      if (initiator != null) {
        PlayAnimation(initiator, AnimationId.C_Select);
      }

      initiatorOpponent = playerTeam.fieldPlayers[1];

      if (initiatorOpponent != null) {
        PlayAnimation(initiatorOpponent, AnimationId.C_Select);
      }

      lastPasser = playerTeam.fieldPlayers[2];

      if (lastPasser != null) {
        PlayAnimation(lastPasser, AnimationId.C_Select);
      }

      lastPasserOpponent = playerTeam.fieldPlayers[3];

      if (lastPasserOpponent != null) {
        PlayAnimation(lastPasserOpponent, AnimationId.C_Select);
      }

      shooter = playerTeam.fieldPlayers[4];

      if (shooter != null) {
        PlayAnimation(shooter, AnimationId.C_Select);
      }

      shooterOpponent = playerTeam.fieldPlayers[5];

      if (shooterOpponent != null) {
        PlayAnimation(shooterOpponent, AnimationId.C_Select);
      }

      otherAttackerA = playerTeam.fieldPlayers[6];

      if (otherAttackerA != null) {
        PlayAnimation(otherAttackerA, AnimationId.C_Select);
      }

      otherAttackerB = playerTeam.fieldPlayers[7];

      if (otherAttackerB != null) {
        PlayAnimation(otherAttackerB, AnimationId.C_Select);
      }

      otherAttackerC = playerTeam.fieldPlayers[8];

      if (otherAttackerC != null) {
        PlayAnimation(otherAttackerC, AnimationId.C_Select);
      }

      otherDefenderA = playerTeam.fieldPlayers[9];

      if (otherDefenderA != null) {
        PlayAnimation(otherDefenderA, AnimationId.C_Select);
      }
    }

    // Yields a single frame so Start resumes on the next frame.
    yield return true;
  }

  /// <summary>
  /// First stage: parks the trophy at its start, points the camera at it and sets a fixed yaw for
  /// each player. It expects the keeper and all ten role fields to be set.
  /// </summary>
  private void SetLevel1() {
    if (trophyObject != null) {
      trophyObject.transform.position = startPosTrophy.position;
    }

    if (SceneCamera != null) {
      CutSceneCamera cameraScript = SceneCamera.GetComponent(typeof(CutSceneCamera)) as CutSceneCamera;

      if (null != cameraScript) {
        // The look point is an empty object parented under the trophy's Animation child, so the
        // camera follows it as that animation moves. It is lifted 0.5 only for trophy A, matching
        // the 0.5 lift Start gives trophy B's start point.
        GameObject lookObject = new GameObject();
        lookObject.transform.position = trophyObject.transform.position;
        if(!isLeagueMatch) {
          lookObject.transform.position += new Vector3(0.0f, 0.5f, 0.0f);
        }
        lookObject.transform.parent = trophyObject.GetComponentInChildren(typeof(Animation)).transform;
        cameraScript.target = lookObject.transform;
        cameraScript.lookAtTarget = true;
      }
    }

    theKeeper.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
    initiator.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 20.0f, 0.0f));
    initiatorOpponent.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 40.0f, 0.0f));
    lastPasser.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 345.0f, 0.0f));
    lastPasserOpponent.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 20.0f, 0.0f));
    shooter.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
    shooterOpponent.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
    otherAttackerA.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 340.0f, 0.0f));
    otherAttackerB.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 10.0f, 0.0f));
    otherAttackerC.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
    otherDefenderA.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 15.0f, 0.0f));
  }

  /// <summary>
  /// Second stage: moves the trophy to posTrophy with zero rotation and starts its animation, then
  /// gives each player a celebration motion. It also fixes the camera at a set pose with look-at
  /// off and a view of 15, which Update then widens.
  /// </summary>
  private void SetLevel2() {
    if (trophyObject != null) {
      trophyObject.transform.position = posTrophy.transform.position;
      trophyObject.transform.rotation = Quaternion.Euler(Vector3.zero);
      
      Animation anim = trophyObject.GetComponentInChildren(typeof(Animation)) as Animation;
      
      if (null != anim) {
        anim.Play();
        // shooterOpponent gets its trophy motion only here, and only when the trophy has an
        // Animation; it is left out of the list below. Motion A or B follows isLeagueMatch.
        if (!isLeagueMatch) {
          PlayAnimation(shooterOpponent, AnimationId.C_TrophyA);
        } else {
          PlayAnimation(shooterOpponent, AnimationId.C_TrophyB);
        }
      }
    }

    PlayAnimation(theKeeper, AnimationId.C_TrophyOnehand);
    PlayAnimation(initiator, AnimationId.C_TrophyJumpB);
    PlayAnimation(initiatorOpponent, AnimationId.C_TrophyJumpA);
    PlayAnimation(lastPasser, AnimationId.C_TrophyHurrayB);
    PlayAnimation(lastPasserOpponent, AnimationId.C_TrophyOnehand);
    PlayAnimation(shooter, AnimationId.C_TrophyJumpB);
    PlayAnimation(otherAttackerA, AnimationId.C_TrophyJumpA);
    PlayAnimation(otherAttackerB, AnimationId.C_TrophyHurrayA);
    PlayAnimation(otherAttackerC, AnimationId.C_TrophyJumpB);
    PlayAnimation(otherDefenderA, AnimationId.C_TrophyOnehand);

    if (SceneCamera != null) {
      SceneCamera.camera.fieldOfView = 15.0f;

      CutSceneCamera cameraScript = SceneCamera.GetComponent(typeof(CutSceneCamera)) as CutSceneCamera;
      
      if (null != cameraScript) {
        SceneCamera.transform.position = new Vector3(1.5f, 1.0f, 2.0f);
        SceneCamera.transform.rotation = Quaternion.Euler(353.0f, 225.0f, 0.0f);
        cameraScript.lookAtTarget = false;
      }
    }

    // Starts the 1.5-second hold that Update counts down in Level2.
    wait = 1.5f;
  }

  /// <summary>
  /// Third stage: schedules the particles for 1.5 seconds later, moves the camera, plays the large
  /// or small goal sound depending on isBigStadium, and shows the congratulations text.
  /// </summary>
  private void SetLevel3() {

    StartCoroutine(StartParticle(1.5f));

    if (SceneCamera != null) {
      SceneCamera.transform.position = new Vector3(2.3f, 1.0f, 5.0f);
      SceneCamera.transform.rotation = Quaternion.Euler(354.0f, 199.0f, 0.0f);
    }

    if(isBigStadium) {
      Sound.PlaySe("38_goal_L");
    } else {
      Sound.PlaySe("37_goal_S");
    }

		if (null != textCongratulations) {
			GameStateManager.DeactivateChildren(textCongratulations, true);
			textCongratulations.SetActiveRecursively(true);
		}
  }

  private void SetLevel4() {
    wait = 4.0f;
  }

  private void SetLevel5() {
    StartCoroutine(PromotionEnd());
  }

  /// <summary>
  /// When a blackScreen exists, this waits for its fade time plus 0.15 seconds; otherwise it goes
  /// on at once. EndGame starts only if SceneSkipButton.pushed is false.
  /// </summary>
  private IEnumerator PromotionEnd() {
    if (null != blackScreen) {
      blackScreen.FadeOut();

      yield return new WaitForSeconds(blackScreen.fadeOutTime + 0.15f);
    }
    Debug.Log("end");
    if (!SceneSkipButton.pushed) {
      StartCoroutine(EndGame());
    }

  }

  /// <summary>
  /// Prefers an AvatarController found in the target's children. Without one, it cross-fades the
  /// target's own legacy Animation using the id's label. A null target is ignored.
  /// </summary>
  private void PlayAnimation(GameObject _target, AnimationId _animeID, float _fadeTime = 0.0f) {
    if (_target == null) {
      return;
    }

    AvatarController avatarController = _target.GetComponentInChildren<AvatarController>();

    if (avatarController == null) {
      string animName = _animeID.GetLabel();
      _target.animation.CrossFade(animName, _fadeTime);
    } else {
      avatarController.CrossFadeAnimation(_animeID, _fadeTime);
    }
  }

  /// <summary>
  /// After the delay, activates particles[1] when isLeagueMatch is false and particles[0]
  /// otherwise, so the array needs at least two entries.
  /// </summary>
  private IEnumerator StartParticle(float _wait) {
    yield return new WaitForSeconds(_wait);

    if (particles != null) {
      if(!isLeagueMatch) {
        GameStateManager.DeactivateChildren(particles[1], true);
        particles[1].SetActiveRecursively(true);
      } else {
      GameStateManager.DeactivateChildren(particles[0], true);
      particles[0].SetActiveRecursively(true);
      }
    }
  }
}
