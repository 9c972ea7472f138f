/*
 * Keeps its object only when ReverseFlagBeToLive equals the result's reverseFlag; otherwise it
 * destroys the object at start.
 */
using UnityEngine;

public class GameObjectSuicide_byReverseFlag : MonoBehaviour {
    public bool ReverseFlagBeToLive;

    void Start()
    {
        CutScene cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;

        if (ReverseFlagBeToLive == cutScene.theResult.reverseFlag)
        {
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
