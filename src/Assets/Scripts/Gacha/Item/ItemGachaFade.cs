/*
 * Fades a material from transparent to opaque white over m_fadeSpeed seconds and, when done, sends
 * CompleteHandlerMainFinish to the given object. MaterialReset sets the alpha back to 0.
 */
using UnityEngine;

public class ItemGachaFade : MonoBehaviour
{
	public Material m_material;
	public float m_fadeSpeed = 1.0f;

    public void FadeStart(GameObject in_targetObj)
    {
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", m_fadeSpeed, "onupdate", "alphaChangeValue",
            "oncomplete", "CompleteHandlerMainFinish", "oncompletetarget", in_targetObj));
    }

    private void alphaChangeValue(float in_value)
    {
		var _color = new Color(1.0f, 1.0f, 1.0f, in_value);
        m_material.color = _color;
    }

	public void MaterialReset()
    {
		var _color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        m_material.color = _color;
	}
}
