/*
 * Builds a cup result title as a row of textured quads made from imagePrefab under this object,
 * then centres the row on this object. Awake loads the textures from the locale asset bundle, so
 * it must run before SetImage. SetImage clears the old row, reads the piece order from game
 * constants and calls one virtual add method per piece. Each add method places its quad left of
 * everything added so far and grows total_w. A final pass shifts every quad right by half of
 * total_w.
 */
using System;

using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Only the result and phase pieces draw anything here; the turn unit, turn value and turn order
/// hooks are empty, so a subclass must override them for those pieces to appear.
/// </summary>
public class CupResultNameImage : MonoBehaviour
{
	public Texture2D[] TexNumberList;
	public Texture2D[] TexPhaseList;

	public Texture2D TexDai;

	public Texture2D TexCount;

	public Texture2D TexResult;

	public GameObject imagePrefab;

	private List<GameObject> imageList = new List<GameObject>();

	/// <summary>
	/// Sum of the pixel widths of the quads placed since the last Clear; it is both the next left
	/// offset and, through GetWidth, the row width.
	/// </summary>
	private float total_w = 0.0f;

	private float alpha = 1.0f;

	void Awake()
	{
		// The locale bundle is taken from the cache and released again at the end of Awake, so
		// every texture is loaded once, up front.
		AssetBundle bundle = ResourceLoaderCache.Instance.getCacheData( AssetBundleData.Type.LOCALE.GetLabel()).bundle;

		for (int _loop = 0; _loop < (int)10; ++_loop)
		{
			TexNumberList[_loop] = bundle.Load(string.Format("uiRepresentationGameConvetionsNumber{0}", _loop), typeof(Texture2D)) as Texture2D;
		}
		TexPhaseList[0] = bundle.Load("uiRepresentationGameHome", typeof(Texture2D)) as Texture2D;
		TexPhaseList[1] = bundle.Load("uiRepresentationGameAllPrefectures", typeof(Texture2D)) as Texture2D;
		TexPhaseList[2] = bundle.Load("uiRepresentationGameRuralAreas", typeof(Texture2D)) as Texture2D;
		TexPhaseList[3] = bundle.Load("uiRepresentationGameCountry", typeof(Texture2D)) as Texture2D;

		TexDai = bundle.Load("uiRepresentationGameDai", typeof(Texture2D)) as Texture2D;

		TexCount = bundle.Load("uiRepresentationGameCount", typeof(Texture2D)) as Texture2D;

		TexResult = bundle.Load("uiRepresentationGameResult", typeof(Texture2D)) as Texture2D;

		ResourceLoaderCache.Instance.releaseCacheData( AssetBundleData.Type.LOCALE.GetLabel());
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	// リザルト)「総合」
	protected virtual void _AddTitleForCupResult()
	{
		Texture2D texture = null;

		float w = 0.0f;
		float h = 0.0f;

		GameObject obj = UnityEngine.Object.Instantiate(imagePrefab) as GameObject;

		texture = TexResult;
		w = texture.width;
		h = texture.height;

		obj.renderer.material.mainTexture = texture;
		obj.transform.localScale = new Vector3(w / 10.0f, 1.0f, h / 10.0f);
		obj.transform.parent = gameObject.transform;

		// The quad's centre is w/2 left of the running width, so the first piece sits rightmost
		// and later pieces extend leftward; with widths 100 then 60 the centres are -50 and -130
		// before SetImage recentres them.
		obj.transform.position = gameObject.transform.position - new Vector3(total_w + w / 2.0f, 0.0f, 0.0f);

		imageList.Add(obj);

		total_w += w;
	}

	// 戦闘階位
	protected virtual void _AddTitleForCupPhase(int _phase_id)
	{
		Texture2D texture = null;

		float w = 0.0f;
		float h = 0.0f;

		GameObject obj = UnityEngine.Object.Instantiate(imagePrefab) as GameObject;

		// Phase ids start at 1, so ids 1 to 4 pick the four textures loaded in Awake.
		int uv_index = _phase_id - 1;

		texture = TexPhaseList[uv_index];
		w = texture.width;
		h = texture.height;

		obj.renderer.material.mainTexture = texture;

		obj.transform.localScale = new Vector3(w / 10.0f, 1.0f, h / 10.0f);
		obj.transform.parent = gameObject.transform;

		obj.transform.position = gameObject.transform.position - new Vector3(total_w + w / 2.0f, 0.0f, 0.0f);

		imageList.Add(obj);

		total_w += w;
	}

	// 試合
	protected virtual void _AddTitleForCupTurnUnit()
	{
		// NOP:継承先用
	}

	// 4回戦
	protected virtual void _AddTitleForCupTurnValue(int _cup_number)
	{
		// NOP:継承先用
	}

	// 順位
	protected virtual void _AddTitleForCupTurnOrder()
	{
		// NOP:継承先用
	}
	
	public void SetImage(int _cup_number, int _phase_id, float _alpha = (float)1.0f)
	{
    	Clear();

    	total_w = 0.0f;

		// 表示順序をコンスタント定義から取得
		int[] resultOrder = new int[] {
			0,
			1,
			2,
			3,
			4,
		};
		// Slot index may be replaced by the constant MATCH_RESULT_TITLE_ORDER_index; a missing
		// constant keeps the default, so with no constants the order is 0 to 4.
		for (int index = 0; index < resultOrder.Length; index++) {
			string constantID = string.Format( "MATCH_RESULT_TITLE_ORDER_{0}", index);
			if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId(constantID)) {
				GameConstantData constant = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(constantID);
				if (constant != null) {
					resultOrder[index] = constant.intValue;
				}
			}
		}

		foreach (int resultValue in resultOrder) {
			// A value outside 0 to 4 matches no case and adds nothing; a repeated value adds its
			// piece twice.
			switch( resultValue) {
			case 0: // 総合
				_AddTitleForCupResult();
				break;

			case 1: // 戦闘階位
				_AddTitleForCupPhase(_phase_id);
				break;

			case 2: // 4試合
				_AddTitleForCupTurnUnit();
				break;

			case 3: // 第ｘ回戦
				_AddTitleForCupTurnValue(_cup_number);
				break;

			case 4: // "順位"
				_AddTitleForCupTurnOrder();
				break;
			}
		}

		// With the 100 and 60 example total_w is 160, so the centres move to +30 and -50 and the
		// row spans -80 to +80.
		for (int _loop = 0 ; _loop < imageList.Count ; ++_loop)
		{
			imageList[_loop].transform.position += new Vector3(total_w / 2.0f, 0.0f, 0.0f);
		}

		// Forced because new quads take their colour from the prefab material, so the stored alpha
		// must be reapplied even when it has not changed.
		SetAlpha(_alpha, true);
	}

	public void Clear(bool _unload = true)
	{
		if ( imageList != null ) {
    		for ( int _loop=0 ; _loop<imageList.Count ; ++_loop )
    		{
    			if ( imageList[_loop] != null ) {
    				UnityEngine.Object.Destroy( imageList[_loop] );
    				imageList[_loop] = null;
    			}
    		}
    		imageList.Clear();

			// ロードイメージ削除
    		if ( _unload ) {
   				Resources.UnloadUnusedAssets();
   				// システムGC呼び出し
   				MemoryUtility.SystemGC();
    		}
		}

		total_w = 0.0f;
	}

	public float GetWidth()
	{
		return total_w;
	}

	public float GetAlpha()
	{
		return alpha;
	}
	public void SetAlpha(float _alpha, bool _force = false)
	{
		if ( (alpha != _alpha) || _force )
		{
			alpha = _alpha;

	   		for (int _loop=0 ; _loop < imageList.Count ; ++_loop)
	   		{
	   			if ( imageList[_loop] != null ) {
					Color col = imageList[_loop].renderer.material.color;
	   				imageList[_loop].renderer.material.color = new Color(col.r, col.g, col.b, alpha);
	   			}
			}
		}
	}

	public void SetColor(float _r, float _g, float _b )
	{
   		for ( int _loop=0 ; _loop<imageList.Count ; ++_loop )
   		{
   			if ( imageList[_loop] != null ) {
   				// Uses the stored alpha, so a colour change keeps the current fade.
   				imageList[_loop].renderer.material.color = new Color(_r,_g,_b,alpha);
   			}
   		}
	}
}
