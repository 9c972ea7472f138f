/*
 * Builds a framed window with a tab on its top edge out of eleven prefab pieces. Awake copies each
 * entry of prefabList into partList and parents the copies under this object. Start then calls
 * UpdatePart, which lays out the top, middle and bottom rows from the top-left corner. It
 * stretches the tab centre, top centre, middle and bottom centre pieces with Setup so that the
 * rows fill windowWidth by windowHeight. It also places the optional tabLabel and anchorObject in
 * world space, measured from the parent's position. CreatePart must run first, because UpdatePart
 * reads the copies in partList.
 */
using System;
using UnityEngine;

[AddComponentMenu("GUI/Parts/InfomationWindow")]
public class InfomationWindow : MonoBehaviour
{
	// スマートパーツ群から順に配列へすべて登録する。
	
	//見た目のパーツ
	public enum Part
	{
		TopLeftTabLeft = 0,
		TopLeftTabCenter,
		TopLeftTabRight,
		TopCenter,
		TopRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		BottomLeft,
		BottomCenter,
		BottomRight,
		Kind,
	};
	
	//スプライト関係の入力系
	public int windowWidth;	//スプライトの冠
	public int windowHeight;
	
	public AutoSpriteBase tabLabel;	//タブの文字
	public int tabPermitL;	//スプライトが文字の大きさよりもはみ出していい量
	public int tabOffsetY;	//タブの座標位置のオフセット
	
	public GameObject anchorObject;
	//前準備．Infomationウィンドウの性格上，帰れで枠線を返るのが難した
		
	public AutoSpriteBase[] prefabList = new AutoSpriteBase[(int)Part.Kind];
	
	/// <summary>
	/// Holds the live copies made from prefabList. The slots line up with Part, so Part.Kind is the
	/// slot count.
	/// </summary>
	private AutoSpriteBase[] partList = new AutoSpriteBase[(int)Part.Kind];
	
	public Vector3 anchorMargin = new Vector3(0.0f,0.0f,-0.1f);
	
	public void Awake()
	{	//自分をコール
		CreatePart();
	}
	
	public void Start()
	{
		//最初のデータのセットアップ
		UpdatePart();
	}
	
	//各パーツの生成
	private void CreatePart()
	{
		Transform parentTrans = this.transform;	//親のポテンシャルを取得
		
		for(int i=0;i<prefabList.Length;++i)
		{	 
			// Each slot needs a prefab, because the copy is cast to AutoSpriteBase and parented
			// straight away.
			partList[i] = UnityEngine.Object.Instantiate(prefabList[i]) as AutoSpriteBase;	//プレハブコピー
			//プレハブの中にある、各オブジエクトの親子付けを完了させたい　Setup()の中だとtransform.parent == null;でだめ
			
            partList[i].transform.parent = parentTrans;
		}
		Utility.SetActiveAndLayerRecursively(this.gameObject,this.gameObject);
	}
	
	//各パーツの変更
	public void UpdatePart()
	{	//ウィンドウ自体の座標計算
		// The division is done on ints before the value becomes a float, and it truncates toward
		// zero. A width of 101 gives startX = -50, and a height of 101 gives startY = 50.
		float startX = -windowWidth/2;
		float startY =  windowHeight/2;
		
		Vector3 nextPos = new Vector3(startX, startY, 0.0f);
		
		//最初は上方針　
		Vector3 topPos = nextPos;
		
		// The left and right column widths come from the middle side pieces. The names topWidth
		// and bottomWidth stand for those left and right widths. The top and bottom rows take
		// their right-hand width from these columns.
		float topWidth = partList[(int)Part.MiddleLeft].width;
		float bottomWidth = partList[(int)Part.MiddleRight].width;
		
		float topHeight = partList[(int)Part.TopLeftTabLeft].height;
		float bottomHeight = partList[(int)Part.BottomRight].height;;
		// Whatever the top and bottom rows leave is the middle height. For example, windowHeight
		// 200, top 40 and bottom 30 give 130.
		float middleHeight = windowHeight - topHeight-bottomHeight;
		
		
		// A negative value only logs a warning, and the layout still goes ahead with it.
		if (middleHeight < 0) {
			Debug.LogWarning("InfomationWindow#UpdatePart wrong restH=" + middleHeight);
			if (transform.parent != null) {
				Debug.LogWarning("InfomationWindow#UpdatePart parent=" + transform.parent.name);
			}
		}
		
		
		//(0,0)をanchoobj.trnasform positionを使って中央から計算。
		Vector3 baseOffsetWin = base.transform.parent.transform.position;
		
	
		{//Topラインを先に片付ける
		
			int index = 0;	//sprite Part configを取る用
			
			
			{//TopLeft
				index = (int)Part.TopLeftTabLeft;
				// Each piece is centred, so it goes half its size right and down from the running
				// top-left corner. For example, topPos (-100,100) with a 20x40 piece gives
				// (-90,80). The corner then moves right by the piece's width.
				partList[index].transform.localPosition = topPos + new Vector3(partList[index].width,-partList[index].height,0.0f)/2;
				
				topPos.x += partList[index].width;
				
				
				index = (int)Part.TopLeftTabCenter;
				if(tabLabel!=null)
				{
					// The tab centre shrinks by tabPermitL so that the label may overhang the tab,
					// and it is clamped at 0. For example, label width 80 and tabPermitL 10 give
					// 70.
					float width  = Mathf.Max( tabLabel.width - tabPermitL, 0.0f);
					partList[index].Setup(width,partList[index].height);
					
					// The label is placed by its centre from the tab-centre corner. It is shifted
					// left by tabPermitL, raised by tabOffsetY and set 0.1 lower in z.
					tabLabel.transform.position = baseOffsetWin+topPos + new Vector3(tabLabel.width,-tabLabel.height,0.0f)/2+new Vector3(-tabPermitL , tabOffsetY, -0.1f);
					
				}			
				
				partList[index].transform.localPosition = topPos + new Vector3(partList[index].width,-partList[index].height,0.0f)/2;	//揃える基準は中央(変更をかける)
				topPos.x += partList[index].width;
				
				
				index = (int)Part.TopLeftTabRight;
				partList[index].transform.localPosition = topPos + new Vector3(partList[index].width,-partList[index].height,0.0f)/2;	//揃える基準は中央(変更をかける)
				topPos.x += partList[index].width;
				
			}
			
			
			
			{//TopCenter
				index = (int)Part.TopCenter;
				// The top centre takes the width that is left: windowWidth minus the tab pieces
				// already placed, minus the right column width. For example, 300 - (120 + 20) =
				// 160. TopRight therefore needs to be as wide as MiddleRight.
				float width = windowWidth - ((topPos.x - nextPos.x)+bottomWidth);
				partList[index].Setup(width,partList[index].height);
				
				partList[index].transform.localPosition = topPos + new Vector3(partList[index].width,-partList[index].height,0.0f)/2;	//揃える基準は中央(変更をかける)
				topPos.x += partList[index].width;
			}
			
			
			
			{//TopRight
				index = (int)Part.TopRight;
				
				partList[index].transform.localPosition = topPos + new Vector3(partList[index].width,-partList[index].height,0.0f)/2;	//揃える基準は中央(変更をかける)
				}
		}
		
		
		{//Middleラインを片付ける
			// This is the width stretched into both the middle centre and the bottom centre. A
			// negative value is only logged.
			float restWidth = windowWidth -(topWidth+bottomWidth);
			if (restWidth< 0) {
				Debug.LogWarning("InfomationWindow#UpdatePart wrong restW=" + restWidth);
				if (transform.parent != null) {
					Debug.LogWarning("InfomationWindow#UpdatePart parent=" + transform.parent.name);
				}
			}
			nextPos.x = startX;
			nextPos.y -= topHeight;
			
			int index = 0;
			
			
			{//しょくムレフト
				index = (int)Part.MiddleLeft;
				// The side columns keep their own width, and only their height is stretched to
				// middleHeight.
				partList[index].Setup(partList[index].width,middleHeight);
				partList[index].transform.localPosition = nextPos + new Vector3(partList[index].width,-partList[index].height,0.0f)/ 2.0f;	//揃える基準は中央(変更をかける)
				
				nextPos.x += partList[index].width;
			}
			
			{//しょくムセンター
				index = (int)Part.MiddleCenter;
				partList[index].Setup(restWidth,middleHeight);
				partList[index].transform.localPosition = nextPos + new Vector3(partList[index].width,-partList[index].height,0.0f)/ 2.0f;	//揃える基準は中央(変更をかける)
				nextPos.x += partList[index].width;
			}
		
			{//しょくムライト
				index = (int)Part.MiddleRight;
				partList[index].Setup(partList[index].width,middleHeight);
				partList[index].transform.localPosition = nextPos + new Vector3(partList[index].width,-partList[index].height,0.0f)/ 2.0f;	//揃える基準は中央(変更をかける)
				nextPos.x += partList[index].width;
			}
		
			
			// The cursor goes back to the left edge and steps down to the top of the bottom row.
			nextPos.x = startX;
			nextPos.y -= middleHeight;
			{//しょくボトムレフト
				index = (int)Part.BottomLeft;
				partList[index].transform.localPosition = nextPos + new Vector3(partList[index].width,-partList[index].height,0.0f)/ 2.0f;	//揃える基準は中央(変更をかける)
				nextPos.x += partList[index].width;
			}
		
			{//しょくボトムセンター
				index = (int)Part.BottomCenter;
				// Only the bottom centre is resized. The bottom corners keep their prefab sizes.
				partList[index].Setup(restWidth,bottomHeight);
				partList[index].transform.localPosition = nextPos + new Vector3(partList[index].width,-partList[index].height,0.0f)/ 2.0f;	//揃える基準は中央(変更をかける)
				nextPos.x += partList[index].width;
			}
		
			{//しょくボトムライト
				index = (int)Part.BottomRight;
				partList[index].transform.localPosition = nextPos + new Vector3(partList[index].width,-partList[index].height,0.0f)/ 2.0f;	//揃える基準は中央(変更をかける)
			}
		}
		
		if(anchorObject!=null)
		{//アンカーの設定をスクリプトでやる事になる技術系はいじらない/
			// When this runs, nextPos sits at the top of the bottom row, at the left edge of
			// BottomRight. The anchor goes a further topHeight below that point, plus
			// anchorMargin, in world space.
			anchorObject.transform.position = baseOffsetWin + nextPos + new Vector3(0.0f,-topHeight,0.0f)+anchorMargin;
		}		
	}	
}
