/*
 * Skill board that stacks below boards already on screen, slides sideways with its trigger's
 * on-screen movement, and frees its row when it expires. SetTarget must run first: it records the
 * trigger that Update and DestroyAll read, and it claims a bit in the shared
 * CutScene.SkillBoardBitFlag.
 */
using UnityEngine;

public class ShowingParameterKai : MonoBehaviour
{
	public float timer;
	public float speed;
    bool isGoRight;
    bool isDone;
    float dx;
	public Color lineColor;
	public Label paramType;
	public Label param;

	GameObject player;
	float t;
    float board_h = 54f;
    int SkillBoardBitFlagShifter;
    GameObject trigger;

    public void SetTarget(GameObject go)
    {
        trigger = go;
        int shift = 0;

        // Claims the lowest clear bit: OR-ing a bit that is already set leaves the mask unchanged,
        // so shift moves on. Example: mask 0b011 gives shift 2 and mask 0b111, and the board moves
        // down 2 × 54 = 108 units.
        while (true)
        {
            // 立てられたフラグを取得
            int skillBoardBitFlag = trigger.GetComponent<ShowParameterTriggerKai>().cutScene.SkillBoardBitFlag;
            // 立ってない信頼ビットを立てる
            skillBoardBitFlag |= 0x1 << (shift % 32);
            if (skillBoardBitFlag != trigger.GetComponent<ShowParameterTriggerKai>().cutScene.SkillBoardBitFlag)
            {
                // 立てられるなら立てる
                trigger.GetComponent<ShowParameterTriggerKai>().cutScene.SkillBoardBitFlag = skillBoardBitFlag;
                SkillBoardBitFlagShifter = shift;
                break;
            }
            else
            {
                // 立てられないなら次の立ってない信頼ビットを探す
                ++shift;
            }
        }



        transform.position = new Vector3(
            transform.position.x,
            transform.position.y + (float)SkillBoardBitFlagShifter * -1 * board_h,
            transform.position.z);
    }
	
	public void DrawBoard(GameObject target,float duration)
	{
		player = target;
		timer = duration;
	}

	void Update()
	{        
        // もしまだ終了していないなら
        if (!isDone)
        {
            // Measuring takes two calls. The first stores the trigger's overlay x in dx; the
            // second turns dx into the change in x and ends measuring.
            this.isDone = isDoneGetTriggerPosition(trigger);
        }
        else
        {
            if (this.dx>0)
            {
                transform.Translate(Vector3.right * Time.deltaTime * speed);
            }
            else
            {
                transform.Translate(Vector3.left * Time.deltaTime * speed);
            }
            dx += dx;
        }
        
        // The lifetime counter runs from spawn, so it includes the time before DrawBoard sets
        // timer.
        t += Time.deltaTime;
        if(t >= timer)
        {
            DestroyAll();
        }
	}

    private bool isDoneGetTriggerPosition(GameObject target)
    {
        GameObject overlayCamera = GameObject.Find("GUICamera");
        GameObject cutSceneCamera = GameObject.Find("CutSceneCamera");

        // triggerの位置を取得
        var pos = target.gameObject.transform.position;
        // cutscenカメラからスクリーン座標系に変換
        pos = cutSceneCamera.camera.WorldToScreenPoint(pos);
        // スクリーン座標系から画面座標系に変換
        pos = overlayCamera.camera.ScreenToWorldPoint(pos);

        // 得たx座標をdxに収める
        if (dx == 0)
        {
            // triggerの位置を示した文字の起点とするためにdxに収める
            dx = pos.x;
            return false;
        }
        // 得たx座標とdxの差を取る
        dx = (dx - pos.x) * -1;

        // 差が取れたなら、終了してる
        return true;
    }
	
	public void DestroyAll()
	{
        // XOR clears exactly the bit claimed in SetTarget, so a later board can reuse that row.
        trigger.GetComponent<ShowParameterTriggerKai>().cutScene.SkillBoardBitFlag ^= 0x1 << (SkillBoardBitFlagShifter % 32);
		Destroy(gameObject);
	}
}
