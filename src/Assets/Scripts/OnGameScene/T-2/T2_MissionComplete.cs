/*
 * Plays a mission-complete effect step by step. StartAction hides the ball, text and stars, puts
 * the ball at its Start marker, records its x distance and clears the mask, then begins STEP1. The
 * ball slides for BALL_SPEED seconds while the mask darkens. iTween then grows the text to 1.5 and
 * shrinks it back to 1.0, and the stars stay for 0.5 s. END sets NONE and reports 0 through the
 * callback. Each object that appears is moved to this object's layer.
 */
using UnityEngine;

/// <summary>
/// ミッションコンプリート時演出
/// </summary>
public class T2_MissionComplete : MonoBehaviour
{
    //====================================================================================================
    // 定義
    //====================================================================================================
    //コールバック
    public delegate void Callback(int _result);
    /// <summary>
    /// Stored by StartAction and invoked with 0 on the END frame.
    /// </summary>
    private Callback callback = null;
    //
    //====================================================================================================
    //プロパティ
    //====================================================================================================
    //====================================================================================================
    //変数
    //====================================================================================================
    //オブジェクト
    public GameObject     Img_Ball;                 //ボール
    public GameObject     Img_MissionComplete;      //「Mission Complete!」の文字
    public GameObject     Img_Star;                 //星のエフェクト
    public GameObject     Img_Mask;                 //暗くなるエフェクト
    public GameObject     Pos_Ball_Start;
    public GameObject     Pos_Ball_End;
    //１フレームの移動距離
    private float speed_Ball;
    //移動距離
    private float len_Ball;

    //----------
    // アクション制御用
    private enum STEP
    {
        NONE,       //何もしない
        /// <summary>
        /// The shown transitions run STEP1 to STEP4 in order, then END, then NONE.
        /// </summary>
        STEP1,      //ボールが下から左に移動
        STEP2,      //中心で文章が出現
        STEP3,      //文章が小さくなる
        STEP4,      //文章に重なるように星を出す
        END,        //特に何もしないが、終了時に処理
    }
    private STEP actionStep = STEP.NONE;
    private int action_cnt = 0;
    //----------
    // 演出制御用
    private float STEP2_WAIT        = 0.3f; //文章が大きくなる演出の時間
    private float STEP3_WAIT        = 0.3f; //文章が小さくなる演出
    private float STEP4_WAIT        = 0.5f; //星エフェクトが表示解除されるまでの時間
    
    /// <summary>
    /// This is a duration in seconds: the speed is len_Ball / 0.8, and STEP1 also lasts 0.8 s.
    /// </summary>
    private float BALL_SPEED = 0.8f; //何秒かけて移動するか
    /// <summary>
    /// The mask alpha ramps up to this value while the ball moves.
    /// </summary>
    private float MASK_ALPHA = 0.4f; //マスク画像がどの程度暗くなるか
    private float COMPLETE_BASE_SCALE   = 1.0f;
    private float COMPLETE_BIG_SCALE    = 1.5f;
    //
    private Color maskColor = new Color(1.0f,1.0f,1.0f,0.0f);
    //
    private float wait = 0;
    //表示中のアルファを計算する為に
    private float alpha = 0;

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
        // Nothing runs, including the mask ramp, while the step is NONE.
        if (actionStep == STEP.NONE) {
            return;
        }
        float dt = Time.deltaTime;
        //
        wait += dt;
        switch (actionStep) {
        case STEP.STEP1:
            //ボールが左に移動してくる
            if (action_cnt == 0) {
                GameStateManager.DeactivateChildren(Img_Ball, true);
                Img_Ball.SetActiveRecursively(true);
                // The ball, text and stars are put on this object's layer when they appear.
                Utility.SetLayerRecursively(Img_Ball, this.gameObject.layer);
                speed_Ball        = len_Ball / BALL_SPEED;
            }
            if (wait >= BALL_SPEED) {
                actionStep = STEP.STEP2;
                action_cnt = 0;
                wait = 0.0f;
            } else {
                action_cnt++;
            }
            break;
        case STEP.STEP2:
            //文章が大きくなる
            if (action_cnt == 0) {
                GameStateManager.DeactivateChildren(Img_MissionComplete, true);
                Img_MissionComplete.SetActiveRecursively(true);
                Utility.SetLayerRecursively(Img_MissionComplete, this.gameObject.layer);
                //iTweenを使用して徐々に大きくする
                iTween.ScaleTo (Img_MissionComplete, iTween.Hash(
                    "name", "Scaling",
                    "scale", new Vector3(COMPLETE_BIG_SCALE, COMPLETE_BIG_SCALE, COMPLETE_BIG_SCALE),
                    "includechildren", true,
                    "time", STEP2_WAIT,
                    "easetype", iTween.EaseType.linear,
                    "looptype", iTween.LoopType.none));
            }
            // The sequence leaves STEP2 only when both STEP2_WAIT has passed and the tween has
            // brought x scale to 1.5. Until then action_cnt keeps rising, so the setup does not
            // repeat.
            if (wait >= STEP2_WAIT) {
                //STEP3に行く前に大きさのチェックをする
                if (Img_MissionComplete.transform.localScale.x >= COMPLETE_BIG_SCALE) {
                    actionStep = STEP.STEP3;
                    action_cnt = 0;
                    wait = 0.0f;
                    break;
                }
            }
            action_cnt++;
            break;
        case STEP.STEP3:
            //文章が小さくなる
            if (action_cnt == 0) {
                // iTween.Stop with no arguments stops every tween before the shrink tween starts.
                iTween.Stop();
                iTween.ScaleTo (Img_MissionComplete, iTween.Hash(
                    "name", "Scaling",
                    "scale", new Vector3(COMPLETE_BASE_SCALE, COMPLETE_BASE_SCALE, COMPLETE_BASE_SCALE),
                    "includechildren", true,
                    "time", STEP3_WAIT,
                    "easetype", iTween.EaseType.linear,
                    "looptype", iTween.LoopType.none));
            }
            if (wait >= STEP3_WAIT) {
                //STEP4に行く前に大きさのチェックをする
                if (Img_MissionComplete.transform.localScale.x <= COMPLETE_BASE_SCALE) {
                    actionStep = STEP.STEP4;
                    action_cnt = 0;
                    wait = 0.0f;
                    break;
                }
            }
            action_cnt++;
            break;
        case STEP.STEP4:
            //星を出す
            if (action_cnt == 0) {
                // Stops tweens again before the stars are shown.
                iTween.Stop();
                GameStateManager.DeactivateChildren(Img_Star, true);
                Img_Star.SetActiveRecursively(true);
                Utility.SetLayerRecursively(Img_Star, this.gameObject.layer);
            }
            if (wait >= STEP4_WAIT) {
                actionStep = STEP.END;
                action_cnt = 0;
                wait = 0.0f;
            } else {
                action_cnt++;
            }
            break;
        case STEP.END:
            if (action_cnt == 0) {
                Debug.Log("End");
                // NONE is set before the callback, so the callback can start a new run.
                actionStep = STEP.NONE;
                if (callback != null) {
                    callback.Invoke (0);
                }
            }
            action_cnt++;
            break;
        }
        //現住表示されている各オブジェクトを左に動かす
        float _speed = 0;
        if (speed_Ball != 0) {
            _speed = speed_Ball * dt;
            // alpha accumulates dt only while the ball moves and drives the mask alpha (alpha /
            // 0.8) × 0.4. At alpha 0.4 that gives 0.2.
            alpha += dt;
            if ((len_Ball - _speed) <= 0) {
                // On arrival the ball snaps to the End marker, its movement stops, and the mask is
                // held at the full 0.4.
                Img_Ball.transform.position = Pos_Ball_End.transform.position;
                speed_Ball = 0;
                Img_Mask.renderer.material.color = new Color(1.0f,1.0f,1.0f,MASK_ALPHA); //マスクの色を暗くする
            } else {
                Img_Ball.transform.position += new Vector3(Mathf.Sign(Pos_Ball_End.transform.position.x - Pos_Ball_Start.transform.position.x) * _speed,0,0);
                len_Ball -= _speed;
                Img_Mask.renderer.material.color = new Color(1.0f,1.0f,1.0f,(alpha / BALL_SPEED) * MASK_ALPHA); //マスクの色を暗くする
            }
        }
    }

    //----------
    /// <summary>
    /// アクションスタート
    /// </summary>
    /// <returns></returns>
    public bool StartAction(Callback _callback)
    {
        // Returns false while a run is in progress.
        if (actionStep != STEP.NONE) {
            return false;
        }
        
        //それぞれのオブジェクト移動距離のセット
        //ボール
        GameStateManager.DeactivateChildren(Img_Ball, false);
        Img_Ball.SetActiveRecursively(false);
        Img_Ball.transform.position = Pos_Ball_Start.transform.position;
        speed_Ball = 0;
        len_Ball = Pos_Ball_End.transform.position.x - Pos_Ball_Start.transform.position.x;
        Debug.Log("len_Ball:"+len_Ball);
        if (len_Ball < 0) {
            len_Ball *= -1;
        }
        //クリア文字
        GameStateManager.DeactivateChildren(Img_MissionComplete, false);
        GameStateManager.DeactivateChildren(Img_Star, false);
        Img_MissionComplete.SetActiveRecursively(false);
        Img_Star.SetActiveRecursively(false);

        //画面を元の色に戻す
        Img_Mask.renderer.material.color = maskColor;
        Utility.SetLayerRecursively(Img_Mask, this.gameObject.layer);
        
        //アクションスタート
        callback = _callback;
        actionStep = STEP.STEP1;
        action_cnt = 0;
        wait = 0.0f;
        return true;
    }
}
