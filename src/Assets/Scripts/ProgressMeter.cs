/*
 * Draws a horizontal progress meter from a frame sprite, a fill sprite and an optional text label,
 * all created as children of this object. Awake builds the children; Start and every write to
 * Progress resize and reposition them through UpdatePart.
 */
using System;
using UnityEngine;

[AddComponentMenu ("GUI/Parts/ProgressMeter")]
public class ProgressMeter : MonoBehaviour {
	public AutoSpriteBase prefabFrame;		// frame用ガイドスプライト
	public AutoSpriteBase prefabMeter;		// meter用ガイドスプライト
	public Label prefabLabel;				// label用ガイド（NGUI対応）
	public Label labelValue;				// label用（NGUI対応）
	public int frameWidth;					// width
	public int frameHeight;					// height
	public int marginX;						// 内側マージン-x
	public int marginY;						// 内側マージン-y
	public float progress;					// 0.0 ～ 1.0

	// 内部利用
	protected AutoSpriteBase	frame;
	protected AutoSpriteBase	meter;

	/// <summary>
	/// Writing through this property redraws the meter at once; assigning the public progress field
	/// directly does not, so UpdatePart must be called afterwards.
	/// </summary>
	public float Progress {
		get { return progress; }
		set {
			progress = value;
			UpdatePart();
		}
	}

	// 初回実行
	public void Awake () {
		CreatePart();
	}

	// アクティベイト時実行
	public void Start () {
		UpdatePart();
	}

	// パートを作成
	private void CreatePart()
	{
		var trans = this.transform;
		frame = Instantiate( prefabFrame ) as AutoSpriteBase;
		frame.transform.parent = trans;
		meter = Instantiate( prefabMeter ) as AutoSpriteBase;
		meter.transform.parent = trans;
		
		// A label set in the inspector is kept; one is created from the prefab only when none is
		// set, centered and placed slightly in front of the bar.
		if( labelValue == null && prefabLabel != null ) {
			labelValue = Instantiate( prefabLabel ) as Label;
			labelValue.transform.parent = trans;
			labelValue.transform.localPosition = new Vector3( 0.0f, 0.0f, -0.2f );
			labelValue.drawAlign = Label.Align.Center;
		}

		// レイヤー設定
		Utility.SetActiveAndLayerRecursively( gameObject, gameObject );
	}

	// パートを更新
	public void UpdatePart() {
		// Returns early if Start or the Progress setter runs before Awake has created the parts.
		if( frame == null )	{
			return;
		}

		frame.Setup( frameWidth, frameHeight );
		frame.transform.localPosition = Vector3.zero;

			int ph2		= frameHeight - marginY * 2;
			int pw2		= frameWidth  - marginX * 2;
			// The fill grows from the left edge. With frameWidth 200, marginX 10 and progress 0.5,
			// pw2 is 180 and val is 90, so the fill's center moves to -(180-90)/2 = -45. The label
			// then reads "50%".
			float val	= pw2 * progress;
			meter.Setup( val, ph2 );
			meter.transform.localPosition = new Vector3( -(pw2-val)/2, 0.0f, -0.1f );

				if( labelValue != null ) {
					if( prefabLabel != null ) {	// NGUI Label
						int	nSize		= ph2;
						labelValue.textSize		= nSize;
						labelValue.textHeight	= labelValue.textSize;
						labelValue.textWidth	= Math.Min(frameWidth, labelValue.textSize * 5 );
						labelValue.UpdateView();
					}
					labelValue.Text	= Math.Floor( progress * 100.0f ).ToString() + "%";
				}
	}
	
	public void SetVisible( bool visible ) {
		frame.renderer.enabled	= visible;
		meter.renderer.enabled	= visible;

		if( labelValue != null ) {
			labelValue.SetVisible( visible );
		}
	}
}
