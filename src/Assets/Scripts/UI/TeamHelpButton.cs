using UnityEngine;

//チームヘルプのスクリプト
public class TeamHelpButton : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Passes true to the first-team tutorial routine when the button is pushed.
	/// </summary>
	public void buttonPushed()
	{
		//ゲームプロフィールのチュートリアル用
		TutorialManager.TutorialProc_FirstTeam(true);
	}
}
