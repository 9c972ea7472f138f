using UnityEngine;

/// <summary>
/// プログレスバーコンポーネント
/// </summary>
public class ProgressBar : MonoBehaviour 
{
	/// <summary>
	/// プログレスバーコンポーネント
	/// </summary>
	/// <remarks>
	/// 経験値を進捗管理するプログレスバー
	/// </remarks>

	UIProgressBar bar;


	void Awake () 
	{
		bar = gameObject.GetComponent<UIProgressBar>();
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}


	/// <summary>
	/// 経験値の変化に伴うプログレスバーの進捗管理を行う
	/// </summary>
	/// <param name="player">Player.</param>
	public void UpdatePlayerEXP(GameObject player)
	{
		if (player.tag == "Goal Keeper") 
		{
			GoalKeeper GK = player.GetComponent<GoalKeeper>();
			bar.Value = (float)GK.CurrentEXP / (float)GK.NeededEXP;
			Debug.Log(bar.Value);
		}
		else
		{
			FieldPlayer FP = player.GetComponent<FieldPlayer>();
			bar.Value = (float)FP.CurrentEXP / (float)FP.NeededEXP;
			Debug.Log(bar.Value);

		}
	}
}
