/*
 * Keeps a full-screen mask up while a purchase inventory query runs, then moves to the scene set
 * beforehand with setNextScene. Start starts the query and Update polls each frame until recovery
 * is no longer reported. It then changes scene once and removes the mask.
 */
using UnityEngine;

// リストア用遷移シーン
public class PurchaseRecoveryScene : MonoBehaviour {
    // 画面全体マスク
    public GameObject prefabScreenMask;
    private GameObject objectScreenMask;

    // 遷移先のシーン
    static GameScene m_eNextScene;
    // シーン切り替え用フラグ
    static bool m_bChangeScene;

    // ----------------------------------------------

    // リストア前に遷移するシーンを設定する.
    public static void setNextScene(GameScene eScene) {
        // Static, so it can be set before this scene loads.
        m_eNextScene = eScene;
    }

    // 初期化
    void Awake() {
        // 画面全体マスクを作成する.
        objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
        objectScreenMask.transform.parent = transform;
        objectScreenMask.transform.position = transform.position;
    }

    // Use this for initialization
    void Start () {
        // リストアが必要かどうか判定する.
        BFBGoogleIABEventListener.queryInventory();

        m_bChangeScene = false;
    }
	
	// Update is called once per frame
	void Update () {
        
        // リストアが終わるまで操作やシーン遷移を制御する.
        bool bRetry = waitRecovery();
        if (!bRetry && objectScreenMask != null) {
            Destroy(objectScreenMask);
            objectScreenMask = null;
        }
    }

    // リストアが終わるまで操作やシーン遷移を制御する.
    private static bool waitRecovery() {
        // m_bChangeScene makes the scene change happen once. After that this returns true on every
        // frame, so the mask is removed only on the frame of the change.
        if (!BFBGoogleIABEventListener.isRecovery() && !m_bChangeScene) {
            GameStateManager.GotoScene(m_eNextScene, true);
            m_bChangeScene = true;
            return false;
        }
        return true;
    }
}
