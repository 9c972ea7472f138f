/*
 * Creates the present-scene prefab under the panel manager and starts it with a fixed friend id
 * and name. Its exit callback destroys the created object and forces a garbage collection.
 */
using UnityEngine;
using System;

public class tmp_Scene : MonoBehaviour
{
    public GameObject mPresentPrefab;
    public UIPanelManager mPanelManager;
    public Camera mUiCamera;

    public void onStartPresentScene()
    {
        // プレゼントシーン構築
        GameObject presentObj = Instantiate(mPresentPrefab) as GameObject;

        // 起動したプレゼントシーンウィンドウの設定と起動
        presentObj.transform.parent = mPanelManager.transform;
        PresentScene presentScene = presentObj.GetComponent<PresentScene>();
        presentScene.presentStart(136, "Masked Rider", mPanelManager, mUiCamera,
                                  delegate()
                                    {
                                             Destroy(presentObj);
                                             // Nulling the captured variable drops the closure's
                                             // hold on the object before the forced collection.
                                             presentObj = null;
                                             GC.Collect();
                                    }
                                    );
    }
}
