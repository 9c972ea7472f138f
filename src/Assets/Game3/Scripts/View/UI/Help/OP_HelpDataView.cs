/*
 * Builds a vertical column of help content from HelpTextData entries. Text entries become Label
 * instances, image entries become copies of imgPrefab textured from Resources, and space entries
 * only add a gap. SetData stacks the elements downward from this object while summing their
 * heights into height. It then shifts all of them up by half the total, so the column is centred
 * on the object. GetTextHeight estimates a label's height from its text width and wrap width.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// ヘルプデータ表示
/// </summary>
public class OP_HelpDataView : MonoBehaviour
{

	private HelpTextData[] dataList;

	/// <summary>
	/// Total laid-out height after SetData; it is 0 when the data is null.
	/// </summary>
	public float height;

	//イメージ文章に文章にプレハブ
	public GameObject imgPrefab;
	public Label textPrefab;
	private List<Label> textList = new List<Label>();
	private List<GameObject> imgList = new List<GameObject>();

	//テキスト行間余白
	public float spaceImageText = 10;

	public int textSize = 32;

	void Awake()
	{

	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// Destroys each stored Label component and each image object created by SetData.
	/// </summary>
	void OnDestroy()
	{
		//　テキストオブジェクト破壊
		for(int i = 0;i < textList.Count;i++)
		{
			Destroy( textList[i] );
		}
		//　イメージオブジェクト破壊
		for(int i = 0;i < imgList.Count;i++)
		{
			Destroy( imgList[i] );
		}
	}
	
	//	データのセット
	public void SetData(HelpTextData[] _data,Label.Align _align,int _textsize = 0)
	{
		dataList = _data;
		height = 0;

		if(dataList == null)
		{
			return;
		}

		// Example with spaceImageText 10: a text of height 64 followed by a 100-pixel image places
		// the text at -32 and the image at -(64+10+50) = -124, for a total of 174. The final shift
		// of +87 moves them to 55 and -37.
		for(int i = 0;i < dataList.Length;i++)
		{
			//　文章の場合
			if(dataList[i].type == HelpTextData.TYPE.TEXT)
			{
				//　前要素が画像の時に余白追加
				if(i != 0 && dataList[i - 1].type == HelpTextData.TYPE.IMAGE)
				{
					height += spaceImageText;	
				}

				//　textの生成
				Label obj = Instantiate(textPrefab) as Label;
				
				obj.drawAlign = _align;
				
				//　全部表示
				obj.Text = dataList[i].text;

// A _textsize of 0 or less keeps the prefab's text size.
if(_textsize > 0)
{
	obj.textSize = _textsize;
}
				
				//　高さを測る
				int objTextHeight = GetTextHeight(obj);
				//　高さセット
				obj.textHeight = objTextHeight;
				//　表示更新
				obj.UpdateView();
				
				obj.gameObject.transform.parent   = gameObject.transform;
				//高さ補正
				obj.gameObject.transform.position += new Vector3(0,-(height + objTextHeight / 2f),0);
				
				textList.Add(obj);
				
				height += objTextHeight;
				
			}
			//　画像の場合
			else if(dataList[i].type == HelpTextData.TYPE.IMAGE)
			{
				//　前要素が文字の時に余白追加
				if(i != 0 && dataList[i - 1].type == HelpTextData.TYPE.TEXT)
				{
					height += spaceImageText;	
				}
				
				//　プレハブ複製
				GameObject obj = Instantiate(imgPrefab) as GameObject;
				
				//　パスの生成
				string path = HelpTextData.IMAGE_PATH + dataList[i].image;

				//　ロード
				Texture tex = Resources.Load(path) as Texture;
				
				//　テクスチャがある場合
				if(tex != null)
				{
					// A missing texture adds no height, and that copy is not tracked in imgList.
					int tempheight = tex.height;
					
					obj.renderer.material.mainTexture = tex;
					
					// The image object is scaled to the texture's width and height in pixels.
					obj.transform.localScale = new Vector3(tex.width,tex.height,1);
					
					obj.transform.parent = gameObject.transform;
					
					//高さ補正
					obj.transform.position += new Vector3(0,-(height + tex.height / 2f),0);
					
					imgList.Add(obj);
					height += tempheight;					
				}
			}

			//　SPACEの場合
			else if(dataList[i].type == HelpTextData.TYPE.SPACE)
			{
				height += dataList[i].space;
			}
		
		}
		
		//　実際の文章表示に従って位置補正
		Vector3 pos = new Vector3(0,height / 2,0);

		//　テキスト
		for(int i = 0;i < textList.Count;i++)
		{
			textList[i].gameObject.transform.position += pos;
		}

		//　イメージ
		for(int i = 0;i < imgList.Count;i++)
		{
			imgList[i].gameObject.transform.position += pos;
		}

	}
	
	//　テキストの高さを取得
	public int GetTextHeight(Label _label)
	{
		int height = 0;

		// A null label gives 0.
		if(_label != null)
		{
			//　テキスト全体の横幅
			int sizeText = SystemFontUtility.GetWidth(_label.Text,_label.textSize);
			
			//　何行掛かるか算出
			height = sizeText / _label.textWidth;
			// The line count is the total width divided by textWidth, rounded up, then multiplied
			// by textSize. Width 500, wrap 200 and size 32 give 2 full lines plus a remainder, so
			// 3 lines and a height of 96.
			if(sizeText % _label.textWidth != 0)
			{
				height += 1;
			}
			height = height * _label.textSize;
		}
		return height;
	}

}
