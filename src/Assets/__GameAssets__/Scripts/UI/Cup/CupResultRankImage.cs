/*
 * Shows a rank as a centred row of quads, each paired with a hidden child copy that StartEffect
 * and Update animate as a growing, outward-drifting, fading flash. SetImage clears the old row and
 * adds one of three things: one win-by-default quad, one rank-out quad, or a rank number plus a
 * grade quad in a constant-controlled order. Every add step appends a quad to imageList and its
 * copy to effectList together, so both lists share indices, which StartEffect and ProcEffect rely
 * on. As in the title row, quads grow leftward from total_w and are recentred at the end.
 */
using System;

using System.Collections.Generic;

using UnityEngine;

public class CupResultRankImage : MonoBehaviour
{
	/// <summary>
	/// SetImage treats -1 as win by default and 0 as out; ranks 1 to 3 use TexTop3List and any
	/// other rank is drawn digit by digit.
	/// </summary>
	public static readonly int RANK_WIN_BY_DEFAULT = -1;
	public static readonly int RANK_OUT = 0;

	public Texture2D[] TexNumberList;
	/// <summary>
	/// Index 0 holds the rank-out texture and 1 to 3 the top-three textures, so the array needs at
	/// least four slots.
	/// </summary>
	public Texture2D[] TexTop3List;

	public Texture2D TexWinByDefault;

	public Texture2D TexRank;

	public GameObject imagePrefab;

	private List<GameObject> imageList = new List<GameObject>();
	/// <summary>
	/// Entry i is the hidden copy made as a child of imageList[i].
	/// </summary>
	private List<GameObject> effectList = new List<GameObject>();

	private float total_w = 0.0f;

	/// <summary>
	/// Index in imageList of the grade quad, or -1 when there is none.
	/// </summary>
	private int gradeIndex = -1;

	private float alpha = 1.0f;

	/// <summary>
	/// EffectScale multiplies the copy's scale every frame, EffectAlpha is both the starting alpha
	/// and the flash duration in seconds, and EffectMove scales the per-frame sideways drift.
	/// </summary>
	readonly float EffectScale = 1.05f;
	readonly float EffectAlpha = 0.3f;
	readonly float EffectMove = 0.045f;

	private bool isEffect = false;
	/// <summary>
	/// Remaining flash time, also used directly as the copies' alpha.
	/// </summary>
	private float len = 0.0f;

	void Awake()
	{
		AssetBundle bundle = ResourceLoaderCache.Instance.getCacheData( AssetBundleData.Type.LOCALE.GetLabel()).bundle;

		for (int _loop = 0; _loop < (int)10; ++_loop)
		{
			TexNumberList[_loop] = bundle.Load(string.Format("uiRepresentationGameRankingNumber{0}", _loop), typeof(Texture2D)) as Texture2D;
		}

		TexTop3List[CupResultRankImage.RANK_OUT] = bundle.Load("uiRepresentationGameRankingRankOut", typeof(Texture2D)) as Texture2D;
		TexTop3List[1] = bundle.Load("uiRepresentationGameRankingNumberTop1", typeof(Texture2D)) as Texture2D;
		TexTop3List[2] = bundle.Load("uiRepresentationGameRankingNumberTop2", typeof(Texture2D)) as Texture2D;
		TexTop3List[3] = bundle.Load("uiRepresentationGameRankingNumberTop3", typeof(Texture2D)) as Texture2D;

		TexWinByDefault = bundle.Load("uiRepresentationGameRankingWinByDefault", typeof(Texture2D)) as Texture2D;

		TexRank = bundle.Load("uiRepresentationGameGrade", typeof(Texture2D)) as Texture2D;

		ResourceLoaderCache.Instance.releaseCacheData( AssetBundleData.Type.LOCALE.GetLabel());
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		ProcEffect();
	}

	public void SetImage(int _rank, float _alpha = (float)1.0f)
	{
    	Clear();

	    total_w = 0.0f;

   		// 元画像保存
   		Texture2D texture = null;

   		float w = 0.0f;
   		float h = 0.0f;

   		// The win-by-default and rank-out branches each add a single quad and copy and leave
   		// gradeIndex at -1.
   		if ( _rank == CupResultRankImage.RANK_WIN_BY_DEFAULT ) { // 不戦勝or待機
   			GameObject obj = UnityEngine.Object.Instantiate(imagePrefab) as GameObject;

   			texture = TexWinByDefault;
   			w = texture.width;
   			h = texture.height;

   			obj.renderer.material.mainTexture = texture;
   			obj.transform.localScale = new Vector3(w / 10.0f, 1.0f, h / 10.0f);
   			obj.transform.parent = gameObject.transform;

			obj.transform.position = gameObject.transform.position - new Vector3(total_w + w / 2.0f, 0.0f, 0.0f);

			imageList.Add(obj);

   			total_w += w;

			// お祝い
			GameObject end = UnityEngine.Object.Instantiate(imagePrefab) as GameObject;

   			end.renderer.material.mainTexture = texture;
   			end.transform.localScale = new Vector3(w / 10.0f, 1.0f, h / 10.0f);
   			end.transform.parent = obj.transform;

			// The copy is offset 0.1 on z and fully transparent until StartEffect shows it.
			end.transform.position = obj.transform.position - new Vector3(0.0f, 0.0f, 0.1f);
			SetAlpha( end, 0.0f);

			effectList.Add(end);
   		}
   		else if ( _rank == CupResultRankImage.RANK_OUT ) {
			GameObject obj = UnityEngine.Object.Instantiate(imagePrefab) as GameObject;

   			texture = TexTop3List[_rank];
   			w = texture.width;
   			h = texture.height;

   			obj.renderer.material.mainTexture = texture;
   			obj.transform.localScale = new Vector3(w / 10.0f, 1.0f, h / 10.0f);
   			obj.transform.parent = gameObject.transform;

			obj.transform.position = gameObject.transform.position - new Vector3(total_w + w / 2.0f, 0.0f, 0.0f);

			imageList.Add(obj);

   			total_w += w;

			// お祝い
			GameObject end = UnityEngine.Object.Instantiate(imagePrefab) as GameObject;

   			end.renderer.material.mainTexture = texture;
   			end.transform.localScale = new Vector3(w / 10.0f, 1.0f, h / 10.0f);
   			end.transform.parent = obj.transform;

			end.transform.position = obj.transform.position - new Vector3(0.0f, 0.0f, 0.1f);
			SetAlpha( end, 0.0f);

			effectList.Add(end);

   		}
   		else {
			// 表示順序の反転
			bool reverseOrder = false;
			// Only the value 1 reverses the order; a missing constant or any other value keeps the
			// grade quad first.
			if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("MATCH_RESULT_RANK_REVERSE_ORDER")) {
				GameConstantData constant = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("MATCH_RESULT_RANK_REVERSE_ORDER");
				if (constant != null && constant.intValue == 1) {
					reverseOrder = true;
				}
			}	

			// いわゆる、○対×、のこと。No,と結果の順が反転
			if ( reverseOrder ) {
				// The first piece added lands rightmost, so by default the grade quad is on the
				// right with the number to its left; reversed, the number is on the right.
				_AddRankValue(_rank);
   				_AddRankUnit();
			}
			else {

	   			_AddRankUnit();
	   			_AddRankValue(_rank);
			}
   		}

		// Copies are children of their quads, so they move with this recentring.
		for (int _loop = 0; _loop < imageList.Count; ++_loop)
		{
			imageList[_loop].transform.position += new Vector3(total_w / 2.0f, 0.0f, 0.0f);
		}

		SetAlpha( _alpha, true);
	}

	private void _AddRankUnit()
	{
		Texture2D texture = null;

		float w;
		float h;

		GameObject obj = UnityEngine.Object.Instantiate(imagePrefab) as GameObject;

		texture = TexRank;
		w = texture.width;
		h = texture.height;

		obj.renderer.material.mainTexture = texture;

		obj.transform.localScale = new Vector3(w / 10.0f, 1.0f, h / 10.0f);
		obj.transform.parent = gameObject.transform;

		// Moved down by half the height difference from the top-one texture and +0.1 on z; a 40
		// pixel tall grade quad beside an 80 pixel top-one texture moves down 20.
		obj.transform.position = gameObject.transform.position - new Vector3(total_w + w / 2.0f, (TexTop3List[1].height - h) / 2.0f, -0.1f);

		imageList.Add(obj);

		total_w += w;

		// Recorded right after the Add so that GetGradeObject returns this quad.
		gradeIndex = imageList.Count - 1;

		// お祝い
		GameObject end = UnityEngine.Object.Instantiate(imagePrefab) as GameObject;

		end.renderer.material.mainTexture = texture;
		end.transform.localScale = new Vector3(w / 10.0f, 1.0f, h / 10.0f);
		end.transform.parent = obj.transform;

		end.transform.position = obj.transform.position - new Vector3(0.0f, 0.0f, 0.1f);
		SetAlpha( end, 0.0f);

		effectList.Add(end);
	}

	// 序列
	private void _AddRankValue(int _rank)
	{
		Texture2D texture = null;

		float w, h;

		int value = _rank;
		// Ranks 1 to 3 get one dedicated texture; any other rank goes through the digit loop,
		// which expects a positive value.
		if ( value > 0 && value < 4)
		{
			GameObject obj = UnityEngine.Object.Instantiate(imagePrefab) as GameObject;

			texture = TexTop3List[value];
			w = texture.width;
			h = texture.height;

			obj.renderer.material.mainTexture = texture;
			obj.transform.localScale = new Vector3(w / 10.0f, 1.0f, h / 10.0f);
			obj.transform.parent = gameObject.transform;

			obj.transform.position = gameObject.transform.position - new Vector3(total_w + w / 2.0f, (texture.height - h) / 2.0f, 0.0f);

			imageList.Add(obj);

			total_w += w;

			// お祝い
			GameObject end = UnityEngine.Object.Instantiate(imagePrefab) as GameObject;

			end.renderer.material.mainTexture = texture;
			end.transform.localScale = new Vector3(w / 10.0f, 1.0f, h / 10.0f);
			end.transform.parent = obj.transform;

			end.transform.position = obj.transform.position - new Vector3(0.0f, 0.0f, 0.1f);
			SetAlpha( end, 0.0f);

			effectList.Add(end);
		}
		else
		{
			// The loop == 0 test guarantees at least one digit. Digits come out least significant
			// first, each landing left of the previous one, so the number reads correctly: rank 12
			// places 2, then 1 to its left.
			for ( int loop = 0; loop == 0 || value > 0; loop++, value /= 10)
			{
				GameObject obj = UnityEngine.Object.Instantiate(imagePrefab) as GameObject;

				texture = TexNumberList[value % 10];
				w = texture.width;
				h = texture.height;

				obj.renderer.material.mainTexture = texture;
				obj.transform.localScale = new Vector3(w / 10.0f, 1.0f, h / 10.0f);
				obj.transform.parent = gameObject.transform;

				obj.transform.position = gameObject.transform.position - new Vector3(total_w + w / 2.0f, (texture.height - h) / 2.0f, 0.0f);

				imageList.Add(obj);

				total_w += w;
				
				// お祝い
				GameObject end = UnityEngine.Object.Instantiate(imagePrefab) as GameObject;

				end.renderer.material.mainTexture = texture;
				end.transform.localScale = new Vector3(w / 10.0f, 1.0f, h / 10.0f);
				end.transform.parent = obj.transform;

				end.transform.position = obj.transform.position - new Vector3(0.0f, 0.0f, 0.1f);
				SetAlpha( end, 0.0f);

				effectList.Add(end);
			}
		}
	}

	public void Clear(bool _unload = true)
	{
		if ( imageList != null ) {
			// お祝いお先に開放
    		for ( int _loop=0 ; _loop<effectList.Count ; ++_loop )
    		{
    			if ( effectList[_loop] != null ) {
    				UnityEngine.Object.Destroy( effectList[_loop] );
    				effectList[_loop] = null;
    			}
    		}

    		for ( int _loop=0 ; _loop<imageList.Count ; ++_loop )
    		{
    			if ( imageList[_loop] != null ) {
    				UnityEngine.Object.Destroy( imageList[_loop] );
    				imageList[_loop] = null;
    			}
    		}

    		imageList.Clear();
    		effectList.Clear();

			// ロードイメージ削除
    		if ( _unload ) {
   				Resources.UnloadUnusedAssets();
   				// システムGC呼び出し
   				MemoryUtility.SystemGC();
    		}

			// GetGradeObject returns null from now until _AddRankUnit runs again.
			gradeIndex = -1;
		}

		total_w = 0.0f;
	}

	public System.Object GetGradeObject()
	{
		if ( gradeIndex >= 0 ) {
			return imageList[gradeIndex];
		}

		return null;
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
				// Only the main quads are faded; the copies keep the alpha set by the effect code.
				SetAlpha(imageList[_loop], alpha);
			}
		}
	}

	private void SetAlpha(GameObject _obj, float _alpha)
	{
		if (_obj != null)
		{
			Color col = _obj.renderer.material.color;
			_obj.renderer.material.color = new Color(col.r, col.g, col.b, _alpha);
		}
	}

	public void SetColor(float _r, float _g, float _b )
	{
   		for ( int _loop=0 ; _loop<imageList.Count ; ++_loop )
   		{
			SetColor( imageList[_loop], _r, _g, _b);
		}
	}
	private void SetColor(GameObject _obj, float _r, float _g, float _b)
	{
		if (_obj != null)
		{
			Color col = _obj.renderer.material.color;
			// Keeps the object's own alpha, so copies stay invisible when not flashing.
			_obj.renderer.material.color = new Color(_r, _g, _b, col.a);
		}
	}

	public bool StartEffect()
	{
		// A call while a flash runs returns false and does not restart it.
		if ( isEffect ) {
			return false;
		}

		// ケースに寄ってはFPSにより壊れやすいので注意
		len = EffectAlpha;

		for (int _loop = 0; _loop < effectList.Count; ++_loop)
		{
			if (effectList[_loop] != null)
			{
				// Scale is local to the parent quad, so 1.05 makes the copy 5% larger than its
				// quad. Resetting the position onto the quad plus 0.1 on z undoes the previous
				// run's drift.
				effectList[_loop].transform.localScale = new Vector3( 1.0f * EffectScale, 1.0f * EffectScale, 1.0f * EffectScale);
				effectList[_loop].transform.position = imageList[_loop].transform.position + new Vector3(0, 0, 0.1f);

				SetColor(effectList[_loop], 0.9f, 0.9f, 0.9f);
				SetAlpha(effectList[_loop], len);
				GameStateManager.DeactivateChildren(effectList[_loop], true);
				effectList[_loop].SetActiveRecursively(true);
			}
		}

		isEffect = true;

		return true;
	}

	private void ProcEffect()
	{
		if ( isEffect == false ) {
			return;
		}

		float deltaTime = Time.deltaTime;

		// len counts real time down, but scale and drift below are applied per frame. At 60 fps
		// the 0.3 s flash lasts about 18 frames and grows the copy about 2.4 times (1.05^18); at
		// 30 fps about 9 frames grow it only about 1.55 times.
		len -= deltaTime;

		// Clamped so that this last frame sets alpha 0 and deactivates the copies.
		if (len <= 0) {
			len = 0;
			isEffect = false;
		}

		for (int i = 0; i < effectList.Count; ++i) {
			if (effectList[i] != null) {
				effectList[i].transform.localScale = new Vector3( effectList[i].transform.localScale.x * EffectScale, effectList[i].transform.localScale.y * EffectScale, effectList[i].transform.localScale.z * EffectScale);

				// Offset of the matching quad from this object's centre, so copies drift outward:
				// a quad at x +30 moves its copy 1.35 further right each frame.
				float rate = imageList[i].transform.position.x - gameObject.transform.position.x;
				effectList[i].transform.position += new Vector3( rate * EffectMove, 0, 0);

				SetAlpha(effectList[i], len);
				GameStateManager.DeactivateChildren(effectList[i], (len != 0));
				effectList[i].SetActiveRecursively(len != 0);
			}
		}
	}
}
