using UnityEngine;

public class Clock : MonoBehaviour
{
    public SpriteText clock;

    // Use this for initialization
    void Start()
    {

    }
    
    // Update is called once per frame
    void Update()
    {
        // Local time on a 24-hour clock, refreshed each frame, for example "14 : 05 : 09".
        clock.Text = System.DateTime.Now.ToString("HH : mm : ss");
    }
}
