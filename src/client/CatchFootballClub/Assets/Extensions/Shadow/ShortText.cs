/*
 * Applies maincolor to the object's renderer material once, when Start runs.
 */
using UnityEngine;

public class ShortText : MonoBehaviour
{
    public Color maincolor = Color.white;

    void Start()
    {
        gameObject.renderer.material.color = maincolor;
    }

}
