/*
 * Plays a four-piece panel break. Awake hides the pieces. StartAction shifts every node of the
 * path_Parts paths by a given object's position and begins STEP1. On STEP1's first frame the
 * pieces appear and iTween sends each along its named path for 0.3 s; on later frames they grow
 * and fade according to wait. Once 0.3 s has passed they are hidden, and control jumps into END in
 * the same frame, which sets NONE and reports 0 through the callback.
 */
using UnityEngine;

/// <summary>
/// パネル割り演出
/// </summary>
public class T2_PanelBreak : MonoBehaviour
{
    //====================================================================================================
    // 定義
    //====================================================================================================
    //コールバック
    public delegate void Callback(int _result);
    /// <summary>
    /// Stored by StartAction and invoked with 0 when END is reached.
    /// </summary>
    private Callback callback = null;
    //
    //====================================================================================================
    //プロパティ
    //====================================================================================================
	//====================================================================================================
	//変数
	//====================================================================================================
	//パネル
	public GameObject     objectPartsLU;
	public GameObject     objectPartsLB;
	public GameObject     objectPartsRU;
	public GameObject     objectPartsRB;
	/// <summary>
	/// Only StartAction uses this array, to offset the nodes; the moves look up their paths by name
	/// through iTweenPath.GetPath.
	/// </summary>
	public iTweenPath[]   path_Parts;
	//
    //----------
    // アクション制御用
    private enum STEP
    {
        /// <summary>
        /// The shown transitions go from STEP1 to END to NONE.
        /// </summary>
        NONE,       //何もしない
        STEP1,      //パーツが飛ばされている
        STEP2,      //
        STEP3,      //
        END,        //特に何もしないが、終了時に処理
    }
    /// <summary>
    /// A step's first frame is marked by action_cnt 0. The second STEP1 frame (1) sets the layers.
    /// </summary>
    private STEP actionStep = STEP.NONE;
    private int action_cnt = 0;
    //----------
    // 演出制御用
    //演出時間
    private float STEP1_WAIT        = 0.3f;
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
        // Keeps the pieces hidden from creation until STEP1 shows them.
        GameStateManager.DeactivateChildren(objectPartsLU.gameObject, false);
        GameStateManager.DeactivateChildren(objectPartsLB.gameObject, false);
        GameStateManager.DeactivateChildren(objectPartsRU.gameObject, false);
        GameStateManager.DeactivateChildren(objectPartsRB.gameObject, false);
        objectPartsLU.gameObject.SetActiveRecursively(false);
        objectPartsLB.gameObject.SetActiveRecursively(false);
        objectPartsRU.gameObject.SetActiveRecursively(false);
        objectPartsRB.gameObject.SetActiveRecursively(false);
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
        if (actionStep == STEP.NONE) {
            return;
        }
        float dt = Time.deltaTime;
        //
        wait += dt;
        switch (actionStep) {
        case STEP.STEP1:
            //パーツ演出
            if (action_cnt == 0) {
                // Shows all four pieces before their moves begin.
                GameStateManager.DeactivateChildren(objectPartsLU.gameObject, true);
                GameStateManager.DeactivateChildren(objectPartsLB.gameObject, true);
                GameStateManager.DeactivateChildren(objectPartsRU.gameObject, true);
                GameStateManager.DeactivateChildren(objectPartsRB.gameObject, true);
                objectPartsLU.gameObject.SetActiveRecursively(true);
                objectPartsLB.gameObject.SetActiveRecursively(true);
                objectPartsRU.gameObject.SetActiveRecursively(true);
                objectPartsRB.gameObject.SetActiveRecursively(true);
                //すこーし回転しながらパーツを外に飛ばしていく
                iTween.MoveTo
                (
                    objectPartsLU,
                    iTween.Hash (
                        "path",  iTweenPath.GetPath("Path_PartsLU"), //移動パターンはiTweenPathのオブジェクトを作って設定できるよ！
                        "time",  STEP1_WAIT,
                        "easeType", iTween.EaseType.linear,
                        "movetopath", false, //最初の座標はオブジェクトの座標からにする
                        "orienttopath", false //オブジェクトの向きを合わせる時はtrue(２Dだからかわからないけど、trueにすると妙に回転する)
                    )
                );
                // All four moves share STEP1_WAIT and linear easing, so the pieces finish together
                // as the step ends.
                iTween.MoveTo
                (
                    objectPartsLB,
                    iTween.Hash (
                        "path",  iTweenPath.GetPath("Path_PartsLB"), //移動パターンはiTweenPathのオブジェクトを作って設定できるよ！
                        "time",  STEP1_WAIT,
                        "easeType", iTween.EaseType.linear,
                        "movetopath", false, //最初の座標はオブジェクトの座標からにする
                        "orienttopath", false //オブジェクトの向きを合わせる時はtrue(２Dだからかわからないけど、trueにすると妙に回転する)
                    )
                );
                iTween.MoveTo
                (
                    objectPartsRU,
                    iTween.Hash (
                        "path",  iTweenPath.GetPath("Path_PartsRU"), //移動パターンはiTweenPathのオブジェクトを作って設定できるよ！
                        "time",  STEP1_WAIT,
                        "easeType", iTween.EaseType.linear,
                        "movetopath", false, //最初の座標はオブジェクトの座標からにする
                        "orienttopath", false //オブジェクトの向きを合わせる時はtrue(２Dだからかわからないけど、trueにすると妙に回転する)
                    )
                );
                iTween.MoveTo
                (
                    objectPartsRB,
                    iTween.Hash (
                        "path",  iTweenPath.GetPath("Path_PartsRB"), //移動パターンはiTweenPathのオブジェクトを作って設定できるよ！
                        "time",  STEP1_WAIT,
                        "easeType", iTween.EaseType.linear,
                        "movetopath", false, //最初の座標はオブジェクトの座標からにする
                        "orienttopath", false //オブジェクトの向きを合わせる時はtrue(２Dだからかわからないけど、trueにすると妙に回転する)
                    )
                );
                //
                wait = 0.0f;
            } else {
                // Only each piece's own layer is set here, not the layers of its children.
                if (action_cnt == 1) {
                    //自身と同じレイヤーにする
                    objectPartsLU.gameObject.layer = this.gameObject.layer;
                    objectPartsLB.gameObject.layer = this.gameObject.layer;
                    objectPartsRU.gameObject.layer = this.gameObject.layer;
                    objectPartsRB.gameObject.layer = this.gameObject.layer;
                }
                // At the end the pieces are hidden and control jumps straight into END. The goto
                // skips action_cnt++, so END sees 0 and calls back in the same frame.
                if (wait >= STEP1_WAIT) {
                    //表示無効化
                    GameStateManager.DeactivateChildren(objectPartsLU.gameObject, false);
                    GameStateManager.DeactivateChildren(objectPartsLB.gameObject, false);
                    GameStateManager.DeactivateChildren(objectPartsRU.gameObject, false);
                    GameStateManager.DeactivateChildren(objectPartsRB.gameObject, false);
                    objectPartsLU.gameObject.SetActiveRecursively(false);
                    objectPartsLB.gameObject.SetActiveRecursively(false);
                    objectPartsRU.gameObject.SetActiveRecursively(false);
                    objectPartsRB.gameObject.SetActiveRecursively(false);
                    actionStep = STEP.END;
                    action_cnt = 0;
                    goto case STEP.END;
                } else {
                    //移動しつつ、徐々に大きくしていって、薄くしていく
                    float _scale = (wait / STEP1_WAIT) * 1.5f + 1.0f;
                    float _alpha = (STEP1_WAIT - (wait * 0.7f)) / STEP1_WAIT;
                    objectPartsLU.transform.localScale = new Vector3(_scale,_scale,1.0f);
                    objectPartsLB.transform.localScale = new Vector3(_scale,_scale,1.0f);
                    objectPartsRU.transform.localScale = new Vector3(_scale,_scale,1.0f);
                    objectPartsRB.transform.localScale = new Vector3(_scale,_scale,1.0f);
                    // Each piece keeps its own RGB; only alpha changes.
                    Color _color;
                    _color = objectPartsLU.gameObject.renderer.material.color;
                    _color.a = _alpha;
                    objectPartsLU.gameObject.renderer.material.color = _color;
                    _color = objectPartsLB.gameObject.renderer.material.color;
                    _color.a = _alpha;
                    objectPartsLB.gameObject.renderer.material.color = _color;
                    _color = objectPartsRU.gameObject.renderer.material.color;
                    _color.a = _alpha;
                    objectPartsRU.gameObject.renderer.material.color = _color;
                    _color = objectPartsRB.gameObject.renderer.material.color;
                    _color.a = _alpha;
                    objectPartsRB.gameObject.renderer.material.color = _color;
                }
            }
            action_cnt++;
            break;
        // STEP2 and STEP3 have no per-frame work.
        case STEP.STEP2:
            break;
        case STEP.STEP3:
            break;
        case STEP.END:
            if (action_cnt == 0) {
                // NONE is set before the callback. In T2_ClearAction that callback destroys this
                // object.
                actionStep = STEP.NONE;
                if (callback != null) {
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
    /// ブロックを破壊して、クリアアクション
    /// </summary>
    /// <returns></returns>
    public bool StartAction(GameObject _obj, Callback _callback)
    {
        // Returns false while a run is in progress, and the paths stay untouched.
        if (actionStep != STEP.NONE) {
            return false;
        }

        //渡されたパスにオブジェクトの座標を足す
        if (_obj != null && path_Parts != null) {
            Vector3 _vec = _obj.transform.position;
            for (int i=0; i<path_Parts.Length; i++) {
                if (path_Parts[i] != null) {
                    for (int j=0; j<path_Parts[i].nodeCount; j++) {
                        // Adds _obj's world position to every node of every path.
                        path_Parts[i].nodes[j] += _vec;
                    }
                }
            }
        }
        // The step, counters and callback are set only after the paths have been shifted.
        actionStep = STEP.STEP1;
        action_cnt = 0;
        wait = 0.0f;
        callback = _callback;
        return true;
    }
}
