/*
 * Starts a one-shot iTween scale animation when the object starts. It first calls ScaleFrom with
 * the from-scale, then calls ScaleTo with the to-scale, time, delay, loop type, ease type and an
 * optional completion message. Resume continues scale tweens on this object.
 */
using UnityEngine;
using System.Collections;

public class TweenScaleAnimation : MonoBehaviour
{
    public float fromX = 1.0f;
    public float fromY = 1.0f;
    public float fromZ = 1.0f;
    public float toX = 1.0f;
    public float toY = 1.0f;
    public float toZ = 1.0f;
    public float time = 1.0f;
    public float delay = 0.0f;
    public iTween.LoopType loopType;
    public iTween.EaseType easeType;
    public string onComplete;
    
    public void Start()
    {
        Hashtable hashtable = new Hashtable();
        
        // FÌTCYÉðµÄÏä
        hashtable.Add("x", fromX);
        hashtable.Add("y", fromY);
        hashtable.Add("z", fromZ);
        iTween.ScaleFrom(this.gameObject, hashtable);
        
        // Both calls use the same table and the same keys, and Hashtable.Add throws on a duplicate
        // key, so the table must be emptied first.
        hashtable.Clear();

        // ÚIÌTCYÉðµÄÏä
        hashtable.Add("x", toX);
        hashtable.Add("y", toY);
        hashtable.Add("z", toZ);
        hashtable.Add("time", time);
        hashtable.Add("delay", delay);
        hashtable.Add("looptype", loopType);
        hashtable.Add("easetype", easeType);
        // The completion key is added only when a method name is set.
        if (onComplete != null) hashtable.Add("oncomplete", onComplete);
        iTween.ScaleTo(this.gameObject, hashtable);
    }
    
    public void Resume()
    {
        iTween.Resume(this.gameObject, "scale");
    }
}
