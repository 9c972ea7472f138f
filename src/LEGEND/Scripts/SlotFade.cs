/*
 * Fades a material from transparent to opaque white with iTween, then notifies another object.
 */
using UnityEngine;

public class SlotFade : MonoBehaviour {

    public Material m_material;
    public float m_fadeSpeed = 1.0f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void callFadeStart(GameObject in_targetObj)
    {
        // iTween calls alphaChangeValue on this object with values from 0 to 1 over m_fadeSpeed
        // seconds, then sends CompleteHandlerMainFinish to in_targetObj.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", m_fadeSpeed, "onupdate", "alphaChangeValue", "oncomplete", "CompleteHandlerMainFinish", "oncompletetarget", in_targetObj));
    }

    void alphaChangeValue(float in_value)
    {
        m_material.color = new Color(1.0f, 1.0f, 1.0f, in_value);
    }

    public void materialReset()
    {
        m_material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }
}
