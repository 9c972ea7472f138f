/*
 * Runs a frame-driven clear sequence for one panel. StartAction stores the panel index and
 * callback, flattens that ball path and resets the mask, complete, touch-screen and crash objects,
 * then Update advances through the steps. The mask fades, the ball follows its iTween path while
 * shrinking and spinning, and the panel is hidden while a T2_PanelBreak effect plays over a
 * growing crash image. A T2_MissionClear effect follows, and the callbacks of both spawned effects
 * end the waits of STEP2 and STEP3. The touch-screen object then blinks until OnClickScreenButton
 * moves to END, which stops tweens and reports 0 through the stored callback.
 */
using UnityEngine;

/// <summary>
/// クリア演出
/// </summary>
public class T2_ClearAction : MonoBehaviour
{
    //====================================================================================================
    // 定義
    //====================================================================================================
    //コールバック
    public delegate void Callback(int _result);
    /// <summary>
    /// Set by StartAction and invoked with 0 on the first frame of END; it stays null if
    /// StartAction was never called.
    /// </summary>
    private Callback callback = null;
    //====================================================================================================
    //プロパティ
    //====================================================================================================
    //====================================================================================================
    //変数
    //====================================================================================================
    //ボール
    public GameObject     objectBall;
    public GameObject     imageBall;
    //クラッシュ
    public GameObject     objectCrash;
    public GameObject     imageCrash;
    //クリア演出
    public GameObject     objectComplete;
    public GameObject     objectMask;
    public GameObject     objctTouchScreen;
    /// <summary>
    /// The prefab is instantiated at the start of STEP3; the private field holds the live instance
    /// until CallBackMissionClear destroys it and sets the field to null.
    /// </summary>
    public T2_MissionClear   prefabMissionClear = null;
    private T2_MissionClear  objectMissionClear = null;
    /// <summary>
    /// The prefab is instantiated at the start of STEP2; the private field stays non-null until
    /// CallBackPnaelBreak clears it, and STEP2 polls that field before moving on.
    /// </summary>
    public T2_PanelBreak     prefabPanelBreak = null;
    private T2_PanelBreak    objectPanelBreak = null;
    /// <summary>
    /// Indexed by clear_no; the chosen panel is hidden on the first frame of STEP2.
    /// </summary>
    public GameObject[]      objectPanel;
    /// <summary>
    /// Indexed by clear_no in StartAction, so the index must be valid for both this array and
    /// objectPanel.
    /// </summary>
    public iTweenPath[]      path_Ball;
    //
    private int clear_no; //クリアさせるパネルの番号0～

    //----------
    // アクション制御用
    private enum STEP
    {
        /// <summary>
        /// Every value except NONE has a case in Update. The shown transitions run START, STEP1,
        /// STEP2 and STEP3, then STEP5 or STEP4, with STEP4 repeating until a click moves to END.
        /// </summary>
        NONE,       //何もしない
        START,      //開始演出
        STEP1,      //
        STEP2,      //
        STEP3,      //
        STEP4,      //
        STEP5,      //
        END,        //特に何もしないが、終了時に処理
    }
    /// <summary>
    /// actionStep is the current stage. action_cnt counts the frames spent in that stage, and a
    /// value of 0 marks the first frame, where each stage does its one-time setup. Every transition
    /// resets action_cnt to 0.
    /// </summary>
    private STEP actionStep = STEP.NONE;
    private int action_cnt = 0;
    //----------
    // 演出制御用
    private float START_WAIT        = 0.5f; //開始演出の時間
    private float STEP1_WAIT        = 0.4f; //ボールの移動時間
    private float STEP2_WAIT        = 0.3f; //パネルを割っている時間
    /// <summary>
    /// One blink period. The touch-screen object is shown for the first half and hidden for the
    /// second half, and then the period restarts.
    /// </summary>
    private float STEP4_WAIT        = 2f;   //ミッションクリアチェックがはじまってからオプションメニューとボタンが出るまでの時間
    private float STEP5_WAIT        = 2f;   //オプションメニューが出ている時間
    //
    private float wait = 0;
    //ボールの透明度指定用
    private float BALL_DEFAULT_ALPHA = 0.3f; //ボール画像のデフォルト透明度
    //クラッシュの透明度指定用
    private float CRASH_DEFAULT_ALPHA = 1.0f;  //クラッシュ画像のデフォルト透明度
    /// <summary>
    /// Across STEP2 the crash scale grows from 0.6 to 0.6 + 0.8 = 1.4.
    /// </summary>
    private float CRASH_DEFAULT_SCALE = 0.6f;  //クラッシュ画像のデフォルトの大きさ
    private float CRASH_SUB_SCALE     = 0.8f;  //クラッシュ画像の膨張していく大きさ
    //
    private float rotZ = 0;

    //クリアかミスか（ミス時はSTEP5の膨らみをしない）
    private bool isComplete = true;

    //====================================================================================================
    //標準処理
    //====================================================================================================
    //----------
    /// <summary>
    /// Awake処理
    /// </summary>
    public void Awake()
    {
    }

    //----------
    /// <summary>
    /// Start処理
    /// </summary>
    public void Start()
    {
    }

    //----------
    /// <summary>
    /// Update処理
    /// </summary>
    public void Update()
    {
        float dt = Time.deltaTime;
        // NONE has no case, so Update does nothing until StartAction sets START.
        switch (actionStep) {
        case STEP.START:
            // Frame 0 only resets wait, so the fade begins on the next frame.
            if (action_cnt == 0) {
                wait = 0;
            } else {
                wait += dt;
                if (wait >= START_WAIT) {
                    // Once the fade is done, the mask is hidden. The break skips action_cnt++, so
                    // STEP1 begins with action_cnt 0 and runs its setup.
                    GameStateManager.DeactivateChildren(objectMask, false);
                    objectMask.SetActiveRecursively(false);
                    actionStep = STEP.STEP1; action_cnt = 0;
                    break;
                }
                else {
                    //マスクを無色に戻していく
                    Color _color = objectMask.renderer.material.color;
                    // Alpha falls linearly from 1 to 0 over START_WAIT. For example, at wait 0.25
                    // it is (0.5 − 0.25) / 0.5 = 0.5.
                    _color.a = (START_WAIT - wait) / START_WAIT;
                    objectMask.renderer.material.color = _color;
                }
            }
            action_cnt++;
            break;
        case STEP.STEP1:
            //ボールが対象パネルまで移動して目の前にくるアニメーション
            if (action_cnt == 0) {
                //座標移動
                rotZ = 0.0f;
                // The tween runs STEP1_WAIT seconds along the path named "Path_Ball" followed by
                // clear_no, starting from the ball's current position. The step times the same
                // duration with wait.
                iTween.MoveTo
                (
                    objectBall,
                    iTween.Hash (
                        "path",  iTweenPath.GetPath("Path_Ball" + clear_no), //移動パターンはiTweenPathのオブジェクトを作って設定できるよ！
                        "time",  STEP1_WAIT,
                        "easeType", iTween.EaseType.linear,
                        "movetopath", false, //最初の座標はオブジェクトの座標からにする
                        "orienttopath", false //オブジェクトの向きを合わせる時はtrue(今回は合わせない)
                    )
                );
                wait = 0.0f;
            } else {
                wait += dt;
                if (wait >= STEP1_WAIT) {
                    actionStep = STEP.STEP2;
                    action_cnt = 0;
                    break;
                } else {
                    //ボールの半径を少し小さくしてみる
                    // →透明度でボールが無くなる感じを出す為(画像がはっきり残らないように)
                    float _scale = (STEP1_WAIT - wait * 0.8f) / STEP1_WAIT;
                    objectBall.transform.localScale = new Vector3(_scale,_scale,1.0f);
                    //回転・超適当
                    objectBall.transform.localRotation = Quaternion.Euler(0.0f,0.0f,rotZ);
                    // 1440 degrees per second is four turns a second. Subtracting 360 once keeps
                    // rotZ under 360 only while a single frame adds less than 360 degrees, which
                    // means dt below 0.25 s.
                    rotZ += 1440.0f * dt;
                    if (rotZ >= 360.0f) {
                        rotZ -= 360.0f;
                    }
                }
            }
            action_cnt++;
            break;
        case STEP.STEP2:
            //パネルが割れていくアニメーション
            if (action_cnt == 0) {
                // STEP2 setup: it hides the target panel, places the crash image 0.1 beyond the
                // ball on z at its default scale, shows it, and spawns the break effect at that
                // position.
                GameStateManager.DeactivateChildren(objectPanel[clear_no], false);
                objectPanel[clear_no].SetActiveRecursively(false);
                //
                objectCrash.transform.position = objectBall.transform.position + new Vector3(0.0f,0.0f,0.1f);
                float _scale = CRASH_DEFAULT_SCALE;
                objectCrash.transform.localScale = new Vector3(_scale,_scale,1.0f);
                GameStateManager.DeactivateChildren(objectCrash, true);
                objectCrash.SetActiveRecursively(true);
                //パネルを割るエフェクト出す！
                objectPanelBreak = Instantiate (prefabPanelBreak, objectCrash.transform.position, Quaternion.identity) as T2_PanelBreak;
                if (objectPanelBreak != null) {
                    // The effect is parented to this object and moved to its position. The crash
                    // object passed to StartAction sets where its piece paths are offset.
                    objectPanelBreak.gameObject.transform.parent = this.transform;
                    objectPanelBreak.gameObject.transform.position = this.transform.position;
                    // When the effect finishes, CallBackPnaelBreak destroys it and nulls
                    // objectPanelBreak.
                    objectPanelBreak.StartAction (objectCrash, new T2_PanelBreak.Callback (CallBackPnaelBreak));
                }
                //
                wait = 0.0f;
            } else {
                wait += dt;
                // Once STEP2_WAIT has passed, the ball and crash are hidden every frame until
                // objectPanelBreak is null, and only then does STEP3 begin. If Instantiate
                // returned null, STEP3 begins at once.
                if (wait >= STEP2_WAIT) {
                    GameStateManager.DeactivateChildren(objectBall, false);
                    GameStateManager.DeactivateChildren(objectCrash, false);
                    objectBall.SetActiveRecursively(false);
                    objectCrash.SetActiveRecursively(false);
                    //
                    if (objectPanelBreak == null) {
                        actionStep = STEP.STEP3;
                        action_cnt = 0;
                        break;
                    }
                } else {
                    //ボール画像の透明度をもとに戻していく
                    Color _color;
                    _color = imageBall.renderer.material.color;
                    // Ball alpha drops from 0.3 to 0. At wait 0.15 it is (0.3 − 0.15) / 0.3 × 0.3
                    // = 0.15.
                    _color.a = (STEP2_WAIT - wait) / STEP2_WAIT * BALL_DEFAULT_ALPHA;
                    imageBall.renderer.material.color = _color;
                    // The crash fade and growth start on the third frame of STEP2. At wait 0.15
                    // the crash alpha is 0.5 and its scale is 0.6 + 0.5 × 0.8 = 1.0.
                    if (action_cnt > 1) {
                        //クラッシュ画像の透明度を上げていく
                        _color = imageCrash.renderer.material.color;
                        _color.a = (STEP2_WAIT - wait) / STEP2_WAIT * CRASH_DEFAULT_ALPHA;
                        imageCrash.renderer.material.color = _color;
                        //クラッシュ画像の大きさを大きくしていく
                        float _scale = CRASH_DEFAULT_SCALE + (wait / STEP2_WAIT) * CRASH_SUB_SCALE;
                        objectCrash.transform.localScale = new Vector3(_scale,_scale,1.0f);
                    }
                }
            }
            action_cnt++;
            break;
        case STEP.STEP3:
            //ミッションクリアの演出
            if (action_cnt == 0) {
                // The mask that START hid is shown again with an orange tint at alpha 0.1.
                objectMask.renderer.material.color = new Color(1.0f, 0.4f, 0.0f, 0.1f);
                GameStateManager.DeactivateChildren(objectMask, true);
                objectMask.SetActiveRecursively(true);
                //ミッションクリアのオブジェクトを作り始めるよ！
                objectMissionClear = Instantiate (prefabMissionClear) as T2_MissionClear;
                if (objectMissionClear != null) {
                    objectMissionClear.gameObject.transform.parent = this.transform;
                    // The effect is placed 50 units lower on z than this object.
                    objectMissionClear.gameObject.transform.position = this.transform.position + new Vector3(0.0f,0.0f,-50.0f);
                    objectMissionClear.StartAction (new T2_MissionClear.Callback (CallBackMissionClear));
                }
                //
                wait = 0.0f;
            } else {
            }
            action_cnt++;
            break;
        case STEP.STEP4:
            //OPTIONメニューと次へのボタンを点滅表示
            if (action_cnt == 0) {
                wait = 0.0f;
                GameStateManager.DeactivateChildren(objctTouchScreen, true);
                objctTouchScreen.SetActiveRecursively(true);
            } else {
                wait += dt;
                // At the end of a period, action_cnt is reset without leaving STEP4. The next
                // frame shows the object again and restarts wait, so the blink repeats until
                // OnClickScreenButton is called.
                if (wait >= STEP4_WAIT) {
                    action_cnt = 0;
                    break;
                } else {
                    // With the default values, the object is visible while wait is below 1.0 s and
                    // hidden from 1.0 s to 2.0 s.
                    GameStateManager.DeactivateChildren(objctTouchScreen, (wait < STEP4_WAIT / 2.0f) ? true : false);
                    objctTouchScreen.SetActiveRecursively((wait < STEP4_WAIT / 2.0f) ? true : false);
                }
            }
            action_cnt++;
            break;
        case STEP.STEP5:
            //オプションメニューを出す
            if (action_cnt == 0) {
                wait = 0.0f;
                // objectComplete remains active after STEP5; only StartAction hides it again.
                GameStateManager.DeactivateChildren(objectComplete, true);
                objectComplete.SetActiveRecursively(true);
            } else {
                wait += dt;
                if (wait >= STEP5_WAIT) {
                    actionStep = STEP.STEP4;
                    action_cnt = 0;
                    break;
                } else {
                }
            }
            action_cnt++;
            break;
        case STEP.END:
            if (action_cnt == 0) {
                // iTween.Stop with no arguments stops every running tween, not only the ball's.
                iTween.Stop();
                Debug.Log("END"+(callback!=null));
                if (callback != null) {
                    // The callback runs only on the first END frame. Later frames just count, and
                    // END never changes step on its own.
                    callback.Invoke (0);
                }
            } else {
            }
            action_cnt++;
            break;
        }
    }

    //----------
    /// <summary>
    /// クリアアクション
    /// </summary>
    /// <returns></returns>
    public bool StartAction(int _no, Callback _callback)
    {
        // _no must be a valid index into path_Ball and objectPanel.
        clear_no = _no;
        callback = _callback;
        //指定されたパスの移動をまっすぐに移動することにする（iTweenの設定でできるみたいだけど今回はパスまで変える）
        if (path_Ball[clear_no] != null) {
            float _z = base.gameObject.transform.position.z - 10.0f;
            for (int i=0; i<path_Ball[clear_no].nodeCount; i++) {
                Vector3 _pos = path_Ball[clear_no].nodes[i];
                _pos.z = _z;
                path_Ball[clear_no].nodes[i] = _pos;
            }
        }
        //演出に合わせて色白になっていく → 元の色にする
        objectMask.renderer.material.color = Color.black;
        GameStateManager.DeactivateChildren(objectMask, true);
        // Hides the complete, touch-screen and crash objects so a new run starts with them hidden.
        GameStateManager.DeactivateChildren(objectComplete, false);
        GameStateManager.DeactivateChildren(objctTouchScreen, false);
        GameStateManager.DeactivateChildren(objectCrash, false);
        objectMask.SetActiveRecursively(true);
        objectComplete.SetActiveRecursively(false);
        objctTouchScreen.SetActiveRecursively(false);
        objectCrash.SetActiveRecursively(false);
        //
        iTween.Stop();

        // There is no check for a sequence already in progress. A second call restarts from START,
        // and the method always returns true.
        action_cnt = 0;
        actionStep = STEP.START;
        return true;
    }
    
    //----------
    /// <summary>
    /// アクション終了時処理
    /// </summary>
    /// <param name="_result">result.</param>
    private void CallBackPnaelBreak(int _result)
    {
        // Destroying the effect and nulling the field is the signal that STEP2 waits for.
        if (objectPanelBreak != null) {
            Destroy(objectPanelBreak.gameObject);
            objectPanelBreak = null;
        }
    }
    
    //----------
    /// <summary>
    /// アクション終了時処理
    /// </summary>
    /// <param name="_result">result.</param>
    private void CallBackMissionClear(int _result)
    {
        // When isComplete is true, the clear effect is destroyed and STEP5 shows the complete
        // object. Otherwise the sequence goes straight to STEP4.
        if (isComplete) {
            if (objectMissionClear != null) {
                Destroy(objectMissionClear.gameObject);
                objectMissionClear = null;
            }
            actionStep = STEP.STEP5;
        } else {
            actionStep = STEP.STEP4;
        }
        // Resetting the count makes the chosen step run its setup on the next frame.
        action_cnt = 0;
    }

    //----------
    /// <summary>
    /// スクリーンボタン
    /// </summary>
    private void OnClickScreenButton()
    {
        // A click counts only during STEP4; in every other step it is ignored.
        if (actionStep == STEP.STEP4) {
            actionStep = STEP.END;
            action_cnt = 0;
        }
    }
}
