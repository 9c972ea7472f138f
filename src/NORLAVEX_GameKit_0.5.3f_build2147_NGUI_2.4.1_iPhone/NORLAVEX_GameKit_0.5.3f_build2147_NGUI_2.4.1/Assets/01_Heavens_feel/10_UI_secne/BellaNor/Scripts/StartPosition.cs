/*
 * Draws a one-unit cube gizmo in gizmoColor to mark this position in the editor.
 */
using UnityEngine;

public class StartPosition : MonoBehaviour {
    public Color gizmoColor;

    void OnDrawGizmos() {
        Gizmos.color = gizmoColor;

        Gizmos.DrawCube( transform.position, new Vector3( 1,1,1 ) );
    }
}
