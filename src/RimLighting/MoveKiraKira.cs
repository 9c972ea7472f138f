/*
 * Moves a sparkle around the edge of a 345 by 54 board centred on go, while iTween spins it 90
 * degrees every 0.2 seconds in a loop.
 */
using UnityEngine;

public class MoveKiraKira : MonoBehaviour {
	public GameObject go;
    private float counter;
		private float gaishu;
    private bool first;
		private float board_w = 345; //板の横
		private float board_h = 54; //板の縦
		private float light_w = 80; //キラの横
		private float light_h = 80; //キラの縦

	void Start () {

		iTween.RotateTo(this.gameObject,iTween.Hash("z",90,"time",0.2f,"delay",0f,"easeType","linear","loopType","loop"));

		gaishu = (board_w + board_h) * 2;
	}
	
	void Update () {
    float x = 0;
    float y = 0;
    // t runs along the 798-unit perimeter from the top-left corner: right along the top, down the
    // right side, back along the bottom, then up the left side. For example, t = 360 gives x = 345
    // and y = -15. The counter grows by 6 per frame, not per second.
    float t = counter % gaishu;
    if(t < board_w){
      x = t;
      y = 0;
    }
    else if(t < board_w + board_h){
      x = board_w;
      y = - (t - board_w);
    }
    else if(t < board_w * 2 + board_h){
      x = board_w - (t - board_w - board_h);
      y = - board_h;
    }else{
      x = 0;
      y = - (board_h - (t - board_w * 2 - board_h));
    }
		this.gameObject.transform.position = new Vector3(go.transform.position.x - board_w/2 + x,go.transform.position.y + board_h/2 + y,this.gameObject.transform.position.z);
    counter += 6;
	}
}
