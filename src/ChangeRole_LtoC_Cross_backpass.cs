/*
 * Swaps scene objects, looked up by name, so that the object named "Shooter" trades places with
 * "Other Attacker C" and "ShooterOpponent" trades places with "Other Defender C". Start picks a
 * variant from a private enum, and the switch decides which swaps run and in what order. Each swap
 * copies one position into a temporary vector before overwriting it.
 */
using System;
using UnityEngine;

public class ChangeRole_LtoC_Cross_backpass : MonoBehaviour
{
    private ChangeRole_LtoC_Cross_backpass.Type_LtoC_Cross type_LtoC_Cross;

    // Use this for initialization
    private void Start()
    {
        CutScene _type_LtoC_Cross = (UnityEngine.Object.FindObjectOfType(typeof(CutScene)) as CutScene);
        // The variant is fixed here just before the switch, so only the MFcontrol branch runs; the
        // farHead value has no case, and choosing it would move nothing.
        this.type_LtoC_Cross = ChangeRole_LtoC_Cross_backpass.Type_LtoC_Cross.LtoC_Cross_MFcontrol;
        switch (this.type_LtoC_Cross)
        {
            case ChangeRole_LtoC_Cross_backpass.Type_LtoC_Cross.LtoC_Cross_nearKick:
            {
                // GameObject.Find returns null when no active object has the name, and reading
                // transform from that null throws, so all four named objects must exist when Start
                // runs.
                Vector3 vector = GameObject.Find("Shooter").transform.position;
                GameObject.Find("Shooter").transform.position = GameObject.Find("Other Attacker C").transform.position;
                GameObject.Find("Other Attacker C").transform.position = vector;
                vector = GameObject.Find("ShooterOpponent").transform.position;
                GameObject.Find("ShooterOpponent").transform.position = GameObject.Find("Other Defender C").transform.position;
                GameObject.Find("Other Defender C").transform.position = vector;
                break;
            }
            case ChangeRole_LtoC_Cross_backpass.Type_LtoC_Cross.LtoC_Cross_MFcontrol:
            {
                // Does the same two swaps as the nearKick case in the opposite order; the pairs
                // share no object, so the final positions are the same either way.
                Vector3 vector2 = GameObject.Find("ShooterOpponent").transform.position;
                GameObject.Find("ShooterOpponent").transform.position = GameObject.Find("Other Defender C").transform.position;
                GameObject.Find("Other Defender C").transform.position = vector2;
                vector2 = GameObject.Find("Shooter").transform.position;
                GameObject.Find("Shooter").transform.position = GameObject.Find("Other Attacker C").transform.position;
                GameObject.Find("Other Attacker C").transform.position = vector2;
                break;
            }
        }
    }

    private enum Type_LtoC_Cross
    {
        LtoC_Cross_nearKick,
        LtoC_Cross_MFcontrol,
        LtoC_Cross_farHead
    }
}
