/*
 * Swaps the stadium model each time a collider enters this trigger, cycling through four Resources
 * prefabs placed at the world origin. The previous instance is destroyed before the next one is
 * created, so only the latest spawned stadium stays. OnDrawGizmos marks the trigger's BoxCollider
 * volume in the editor.
 */
using UnityEngine;
using System.Collections;

public class StadiumChangeTrigger : MonoBehaviour {
    public Color gizmoColor;

    private GameObject stadium;
    private string pathName;

    /// <summary>
    /// Level to load on the next entry; it runs 1, 2, 3, 4 and then wraps back to 1.
    /// </summary>
    private int index = 1;

    IEnumerator OnTriggerEnter(Collider target) {
        Destroy( stadium );

        switch ( index ) {
        case 1:
            stadium = Instantiate( Resources.Load( "Stadium/Stadium Level 1", typeof( GameObject ) ), Vector3.zero, Quaternion.identity ) as GameObject;
            break;
        case 2:
            stadium = Instantiate( Resources.Load( "Stadium/Stadium Level 2", typeof( GameObject ) ), Vector3.zero, Quaternion.identity ) as GameObject;
            break;
        case 3:
            stadium = Instantiate( Resources.Load( "Stadium/Stadium Level 3", typeof( GameObject ) ), Vector3.zero, Quaternion.identity ) as GameObject;
            break;
        case 4:
            stadium = Instantiate( Resources.Load( "Stadium/Stadium Level 4", typeof( GameObject ) ), Vector3.zero, Quaternion.identity ) as GameObject;
            break;
        }

        // Advancing after loading means entries load levels 1, 2, 3, 4, 1 and so on.
        if ( index < 4 )
            index++;
        else
            index = 1;
            
        yield return true;
    }

    void OnDrawGizmos() {
	    // 当たり判定のサイズを取得
	    Vector3 cubeSize;
        cubeSize = gameObject.GetComponent<BoxCollider>().size;
 
        //  各色で当たり判定のマークを描くようにする。
        Gizmos.color = gizmoColor;
 
        // 第1引数はスキルトリガーのポジション値、第2引数はBoxColliderで設定された当たり判定のサイズ
        Gizmos.DrawCube(transform.position, cubeSize); 
    }
}
