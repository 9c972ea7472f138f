using UnityEngine;

public class ReadingCSV : MonoBehaviour
{
	//STEP_1 : CSVファイルをTextAssetに読み込まなければならない
	public TextAsset PlayersData;
	public GameObject myPlayer;
	
	char[] lineFeed = new char[] {'\n'}; //화행 개행

	//STEP_2 : ここから読み込みの開始
	void Awake()
	{
		PlayersData = Resources.Load("PlayersData") as TextAsset;
		
		//ここからCSVファイルを分けあう処理を記述する
		string[] pixels = PlayersData.text.Split( lineFeed[0] );
		
		foreach (string pixel in pixels)
		{
			Debug.Log(pixel);
		}
	}

	// Use this for initialization 
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
}
