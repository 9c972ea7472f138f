/*
 * Destroys its object at start depending on the result's level of success.
 */
using UnityEngine;

public class GameObjectSuicide_bySuccess : MonoBehaviour {
    public FinishPattern.Result successToDie;
    public bool ReverseTheFlag;

    // Use this for initialization
    void Start()
    {
        CutScene cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;

        if (ReverseTheFlag == false)
        {
            if (successToDie == cutScene.theResult.LevelOfSuccess)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            // When reversed, the test flips, so only the successToDie result survives; for
            // example, Goaled keeps the object solely in goal outcomes.
            if (successToDie != cutScene.theResult.LevelOfSuccess)
            {
                Destroy(gameObject);
            }
        }
    }
}
