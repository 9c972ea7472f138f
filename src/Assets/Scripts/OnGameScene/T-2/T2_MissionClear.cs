/*
 * Plays a timed mission-clear effect. StartAction hides the text, ball, line and star images,
 * places each mover at its Start marker, records its x distance to its End marker and begins
 * STEP1. Update shows the text at once, the ball and lines after 0.1 s, and the stars 0.3 s later.
 * After 1.5 s more it sets NONE and reports 0 through the callback. Separately from the steps,
 * every frame moves each object whose speed is nonzero along x and snaps it to its End marker on
 * the final step.
 */
using UnityEngine;

/// <summary>
/// ミッションクリア時演出
/// </summary>
public class T2_MissionClear : MonoBehaviour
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
    public GameObject     Img_MissionClear;         //「ミッションクリア」の文字
    public GameObject     Img_Line_High;            //上に伸びるライン
    public GameObject     Img_Line_Low;             //下に伸びるライン
    public GameObject     Img_Star;                 //星のエフェクト
    public GameObject     Img_Star2;                //星のエフェクト（奥）
    /// <summary>
    /// Only the x values of the Start and End markers set the distances. The End marker's full
    /// position is used for the final snap.
    /// </summary>
    public GameObject     Pos_Ball_Start;
    public GameObject     Pos_Ball_End;
    public GameObject     Pos_MissionClear_Start;
    public GameObject     Pos_MissionClear_End;
    public GameObject     Pos_Line_High_Start;
    public GameObject     Pos_Line_High_End;
    public GameObject     Pos_Line_Low_Start;
    public GameObject     Pos_Line_Low_End;
    //１フレームの移動距離
    private float speed_Ball;
    private float speed_MissionClear;
    private float speed_Line_High;
    private float speed_Line_Low;
    //移動距離
    private float len_Ball;
    private float len_MissionClear;
    private float len_Line_High;
    private float len_Line_Low;

    //----------
    // アクション制御用
    private enum STEP
    {
        /// <summary>
        /// The steps run in order STEP1, STEP2, STEP3, END, and then NONE, each after its wait has
        /// elapsed.
        /// </summary>
        NONE,       //何もしない
        STEP1,      //ボールが右から来る → クリアの文字が下から出てくる
        STEP2,      //ボールが右から来る → ラインが出てくる
        STEP3,      //星が出てくる
        END,        //特に何もしないが、終了時に処理
    }
    /// <summary>
    /// action_cnt is 0 on a step's first frame, which is where that step shows its objects and sets
    /// speeds.
    /// </summary>
    private STEP actionStep = STEP.NONE;
    private int action_cnt = 0;
    //----------
    // 演出制御用
    private float STEP1_WAIT        = 0.1f; //クリアの文字が下から出てくるまでの時間
    private float STEP2_WAIT        = 0.3f; //ボールが右から来る
    private float STEP3_WAIT        = 1.5f; //星が出てくる

    /// <summary>
    /// These values are divided into distances, so they act as durations in seconds: the text
    /// crosses in 0.4 s and the ball and lines in 0.3 s.
    /// </summary>
    private float MISSIONCLEAR_SPEED = 0.4f;
    private float BALL_SPEED = 0.3f;
    private float LINE_SPEED = 0.3f;

    //
    private float wait = 0;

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
        // This early return also stops all movement once the sequence is back at NONE.
        if (actionStep == STEP.NONE) {
            return;
        }
        float dt = Time.deltaTime;
        //
        wait += dt;
        switch (actionStep) {
        case STEP.STEP1:
            //「ミッションクリア」の文字が下から出てくる
            if (action_cnt == 0) {
                GameStateManager.DeactivateChildren(Img_MissionClear, true);
                Img_MissionClear.SetActiveRecursively(true);
                //スピードをセットしておく
                speed_MissionClear = len_MissionClear / MISSIONCLEAR_SPEED;
            }
            if (wait >= STEP1_WAIT) {
                // Resetting action_cnt makes the next frame run the STEP2 setup.
                actionStep = STEP.STEP2;
                action_cnt = 0;
                wait = 0.0f;
            } else {
                action_cnt++;
            }
            break;
        case STEP.STEP2:
            //ボール→ライン
            if (action_cnt == 0) {
                GameStateManager.DeactivateChildren(Img_Ball, true);
                GameStateManager.DeactivateChildren(Img_Line_High, true);
                GameStateManager.DeactivateChildren(Img_Line_Low, true);
                Img_Ball.SetActiveRecursively(true);
                Img_Line_High.SetActiveRecursively(true);
                Img_Line_Low.SetActiveRecursively(true);
                //スピードをセットしておく
                speed_Ball        = len_Ball / BALL_SPEED;
                speed_Line_High   = len_Line_High / LINE_SPEED;
                speed_Line_Low    = len_Line_Low / LINE_SPEED;
            }
            if (wait >= STEP2_WAIT) {
                actionStep = STEP.STEP3;
                action_cnt = 0;
                wait = 0.0f;
            } else {
                action_cnt++;
            }
            break;
        case STEP.STEP3:
            //星が出てくる
            if (action_cnt == 0) {
                GameStateManager.DeactivateChildren(Img_Star, true);
                GameStateManager.DeactivateChildren(Img_Star2, true);
                Img_Star.SetActiveRecursively(true);
                Img_Star2.SetActiveRecursively(true);
            }
            if (wait >= STEP3_WAIT) {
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
                // NONE is set before the callback runs, so the callback can call StartAction again
                // and pass its guard.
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
        if (speed_MissionClear != 0) {
            _speed = speed_MissionClear * dt;
            // If this frame's step would use up the remaining distance, the object snaps to its
            // End marker and speed 0 ends its movement. With a distance of 0 the speed is 0 and
            // the object never moves.
            if ((len_MissionClear - _speed) <= 0) {
                Img_MissionClear.transform.position = Pos_MissionClear_End.transform.position;
                speed_MissionClear = 0;
            } else {
                // The sign of End.x − Start.x gives the direction. Only x changes, and y and z
                // stay at the Start marker's values until the snap.
                Img_MissionClear.transform.position += new Vector3(Mathf.Sign(Pos_MissionClear_End.transform.position.x - Pos_MissionClear_Start.transform.position.x) * _speed,0,0);
                len_MissionClear -= _speed;
            }
        }
        if (speed_Ball != 0) {
            _speed = speed_Ball * dt;
            if ((len_Ball - _speed) <= 0) {
                Img_Ball.transform.position = Pos_Ball_End.transform.position;
                speed_Ball = 0;
            } else {
                Img_Ball.transform.position += new Vector3(Mathf.Sign(Pos_Ball_End.transform.position.x - Pos_Ball_Start.transform.position.x) * _speed,0,0);
                len_Ball -= _speed;
            }
        }
        if (speed_Line_High != 0) {
            _speed = speed_Line_High * dt;
            if ((len_Line_High - _speed) <= 0) {
                Img_Line_High.transform.position = Pos_Line_High_End.transform.position;
                speed_Line_High = 0;
            } else {
                Img_Line_High.transform.position -= new Vector3(_speed,0,0);
                len_Line_High -= _speed;
            }
        }
        if (speed_Line_Low != 0) {
            _speed = speed_Line_Low * dt;
            if ((len_Line_Low - _speed) <= 0) {
                Img_Line_Low.transform.position = Pos_Line_Low_End.transform.position;
                speed_Line_Low = 0;
            } else {
                Img_Line_Low.transform.position += new Vector3(Mathf.Sign(Pos_Line_Low_End.transform.position.x - Pos_Line_Low_Start.transform.position.x) * _speed,0,0);
                len_Line_Low -= _speed;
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
        // Returns false while a run is in progress and leaves every field unchanged.
        if (actionStep != STEP.NONE) {
            return false;
        }

        //それぞれのオブジェクト移動距離のセット
        //ボール
        GameStateManager.DeactivateChildren(Img_Ball, false);
        Img_Ball.SetActiveRecursively(false);
        Img_Ball.transform.position = Pos_Ball_Start.transform.position;
        speed_Ball = 0;
        // Differences in y and z between markers are ignored, and the sign is dropped.
        len_Ball = Pos_Ball_End.transform.position.x - Pos_Ball_Start.transform.position.x;
        Debug.Log("len_Ball:"+len_Ball);
        if (len_Ball < 0) {
            len_Ball *= -1;
        }
        //クリア文字
        GameStateManager.DeactivateChildren(Img_MissionClear, false);
        Img_MissionClear.SetActiveRecursively(false);
        Img_MissionClear.transform.position = Pos_MissionClear_Start.transform.position;
        speed_MissionClear = 0;
        len_MissionClear = Pos_MissionClear_End.transform.position.x - Pos_MissionClear_Start.transform.position.x;
        Debug.Log("len_MissionClear:"+len_MissionClear);
        if (len_MissionClear < 0) {
            len_MissionClear *= -1;
        }
        //ライン（上）
        GameStateManager.DeactivateChildren(Img_Line_High, false);
        Img_Line_High.SetActiveRecursively(false);
        Img_Line_High.transform.position = Pos_Line_High_Start.transform.position;
        speed_Line_High = 0;
        len_Line_High = Pos_Line_High_End.transform.position.x - Pos_Line_High_Start.transform.position.x;
        Debug.Log("len_Line_High:"+len_Line_High);
        if (len_Line_High < 0) {
            len_Line_High *= -1;
        }
        //ライン（下）
        GameStateManager.DeactivateChildren(Img_Line_Low, false);
        Img_Line_Low.SetActiveRecursively(false);
        Img_Line_Low.transform.position = Pos_Line_Low_Start.transform.position;
        speed_Line_Low = 0;
        len_Line_Low = Pos_Line_Low_End.transform.position.x - Pos_Line_Low_Start.transform.position.x;
        Debug.Log("len_Line_Low:"+len_Line_Low);
        if (len_Line_Low < 0) {
            len_Line_Low *= -1;
        }
        //星
        GameStateManager.DeactivateChildren(Img_Star, false);
        GameStateManager.DeactivateChildren(Img_Star2, false);
        Img_Star.SetActiveRecursively(false);
        Img_Star2.SetActiveRecursively(false);

        //アクションスタート
        callback = _callback;
        // The callback and step are set only after every object has been reset.
        actionStep = STEP.STEP1;
        action_cnt = 0;
        wait = 0.0f;
        return true;
    }
}
