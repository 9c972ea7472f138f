using UnityEngine;

/// <summary>
/// Holds a reference to the legend title history and has no logic of its own.
/// </summary>
public class LegendTitleState : MonoBehaviour
{
	// レジェンドタイトル履歴
	public CLegendTitleHistory m_legendHistory = null;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void Awake()
	{
	}
}
