using UnityEngine;

public class ShowingMessage : MonoBehaviour
{
    //今から何秒間表示するのか
    public float timer;
    
    //オブジェクトの表示されてからの経過時間を入れる変数
    private float t;
    
    // Update is called once per frame
    void Update ()
    {
        //時間を記録
        t += Time.deltaTime;
 
        //timer秒経ったら消す
        if ( t >= timer )
        {
            // A timer of 0 or less removes the object on its first Update.
            Destroy(this.gameObject);
        }
    }
}
