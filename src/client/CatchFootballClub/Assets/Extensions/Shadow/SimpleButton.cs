/*
 * Turns a renderer into a clickable button by testing mouse presses against its bounds in world
 * space and calling a named method on a target script through reflection. Update runs a two-state
 * loop: while untouched it waits for a press inside the bounds, and while touched it holds the
 * pushed offset and scale until release. With PushTrigger set the method fires on press; otherwise
 * it fires on a release inside the bounds. Toggle buttons flip On and show the on or off material,
 * while the static Enable flag or a modal dialog cancels any press.
 */
using UnityEngine;
using System;
using System.Reflection;

public class SimpleButton : MonoBehaviour
{
	public Camera m_Camera = null;
	public string m_strSearchCameraTag = "MainCamera";
	public Material m_MaterialOn;
	public Material m_MaterialOff;

	public bool m_bToggle = false;			// ここをONにすればトグルボタン

	public float m_fPushOfs;				// 押されたときの移動量
	public float m_fPushScl = 1f;           // 押されたときの拡縮
    public Label m_ChildText;					// テクストラベル 必要ければ

	Vector3 m_vDefButtonScl;									// 拡縮初期値
	Vector3 m_vPushButtonScl;									// 押された時の拡縮
	Vector3 m_vDefButtonPos = new Vector3(0, 0, 0);				// 座標初期値
	Vector3 m_vPushButtonOfs = new Vector3(0, 0, 0);			// 座標移動量
	Renderer m_Renderer = null;									// レンダラー
	public GameObject m_objButton = null;								// 本体
	Bounds m_bouButton;											// バウンズ

	bool m_bTouch = false;										// 押されているかどうか
	bool m_bOn = false;											// ONかOFF

	static bool m_bEnable = true;								// 有効フラグ

	public string m_strPushButton = "13_button";

	public MonoBehaviour scriptWithMethodToInvoke;				// 呼び出し先のスクリプト
	public string methodToInvokeOnSelect;						// 呼び出すメソッド名
	public object methodParam;									// メソッドの引数

	// ***************************************************************************
	// プロパティ
	// ***************************************************************************
	
	// 押しているかどうか
	public bool IsTouch
	{
		get {
			return m_bTouch;
		}
	}
	
	// 状態
	public bool On
	{
		get {
			return m_bOn;
		}
		set {
			m_bOn = value;
		}
	}

	// 全ボタン共通の有効・無効フラグ
	public static bool Enable
	{
		get {
			return m_bEnable;
		}
		set {
			m_bEnable = value;
		}
	}
	
	
	
	// ボタン押下だけのトリガとして使用しているボタンだ
	// 押すだけで、タッチアップを使わないときにTRUEに設定する
	public bool m_bPushTrigger = false;
	
	public bool PushTrigger
	{
		get {
			return m_bPushTrigger;
		}
		set {
			m_bPushTrigger = value;
		}
	}

	// *** プロパティ --------------------------------------------

	public float PushOfs
	{
		get {
			return m_fPushOfs;
		}
		set {
			m_fPushOfs = value;
			// The offset moves right and down by the same amount; 0.05 gives (0.05, -0.05, 0),
			// which is added to the rest position while the button is held.
			m_vPushButtonOfs = new Vector3(m_fPushOfs, -m_fPushOfs, 0);
		}
	}
	
	public float PushScl
	{
		get {
			return m_fPushScl;
		}
		set {
			m_fPushScl = value;
			// Depends on the rest scale captured in Start, but Start recomputes this from
			// m_fPushScl, so a value set before Start still takes effect.
			m_vPushButtonScl = new Vector3(m_vDefButtonScl.x * m_fPushScl, m_vDefButtonScl.y * m_fPushScl, m_vDefButtonScl.z * m_fPushScl);
		}
	}


	// ***************************************************************************
	// MonoBehaviour
	// ***************************************************************************

	// 初期化
	void Start()
	{
		// レンダラーを取得
		m_Renderer = (Renderer)m_objButton.GetComponent("Renderer");
		
		// マテリアルを差し替える
		m_Renderer.material = m_MaterialOff;
		
		// The rest scale and position are captured here, and the pushed state is derived from
		// them; scale (2, 2, 1) with m_fPushScl 0.9 gives (1.8, 1.8, 0.9).
		m_vDefButtonScl = m_objButton.transform.localScale;	// 現在のスケール値保持
		m_vDefButtonPos = m_objButton.transform.localPosition;	// 現在の座標値保持
		m_vPushButtonOfs = new Vector3(m_fPushOfs, -m_fPushOfs, 0);	// 押した時の移動量
		m_vPushButtonScl = new Vector3(m_vDefButtonScl.x * m_fPushScl, m_vDefButtonScl.y * m_fPushScl, m_vDefButtonScl.z * m_fPushScl);
		
		// カメラが指定されていなかったら探す
		if (m_Camera == null) {
			// If no object has the tag, m_Camera stays null and Update falls back to
			// Camera.current.
			GameObject obj = GameObject.FindGameObjectWithTag(m_strSearchCameraTag);
			if (obj != null) {
				m_Camera = obj.GetComponent<Camera>();
			}
		}
		
	}
	

	// 毎フレーム更新
	void Update()
	{
		// トグルボタンの時はマテリアルが変化する
		if (m_bToggle) {
			// Runs before the enable check, so an On value set from outside is shown even while
			// buttons are disabled.
			if (m_bOn) {
				if (m_Renderer.material != m_MaterialOn) {
					m_Renderer.material = m_MaterialOn;
				}
			} else {
				if (m_Renderer.material != m_MaterialOff) {
					m_Renderer.material = m_MaterialOff;
				}
			}
		}
		
		// 外からキャンセル
		if (false == m_bEnable) {
			// Dropping m_bTouch abandons a press in progress without invoking the method.
			m_bTouch = false;
			return;
		}
		
		if (m_Camera == null)
		{
			m_Camera = Camera.current;
		}
		
		DialogManager DlgMgr = DialogManager.Instance;
		if(DlgMgr.IsModal){
			// 非アクティブなダイアログに対してモーダル表示のダイアログが出ているとき
			m_bTouch = false;
			return;
		}

		// マウス押し下げ
		if (false == m_bTouch)
		{
			// ボタンの座標を戻しておく
			m_objButton.transform.localPosition = m_vDefButtonPos;

			// 押されたかどうかチェック
			if (Input.GetMouseButtonDown(0))
			{
				Vector3 vTapPoint = Input.mousePosition;
				vTapPoint.z = m_objButton.transform.position.z;
				Vector3 vTapPos = m_Camera.ScreenToWorldPoint(vTapPoint);
				
				// バウンズ
				Bounds boundsButton = m_Renderer.bounds;
				Vector3 vBoundsCenter = boundsButton.center;
				// The bounds center takes the tap's z, so Contains in effect tests only x and y.
				vBoundsCenter.z = vTapPos.z;
				boundsButton.center = vBoundsCenter;

				if (boundsButton.Contains(vTapPos))
				{	// 押された
					m_bTouch = true;

					// 押された時のスケールにする
					m_objButton.transform.localScale = m_vPushButtonScl;
					
					// タッチされたときにトリガを引くときは
					if (m_bPushTrigger) {
						// メソッド呼び出し
						Type type = scriptWithMethodToInvoke.GetType();
						
						MethodInfo mi = type.GetMethod(methodToInvokeOnSelect);
						// On a press trigger the toggle flips before the method runs, so the
						// callee sees the new On value.
						if (m_bToggle) {
							m_bOn = !m_bOn;
						}
						
						if (mi != null) 
						{
							if (methodParam == null) 
							{
								mi.Invoke(scriptWithMethodToInvoke, null);
							} else {
								// A non-null methodParam is passed as the only argument, so the
								// target method must take exactly one parameter of a compatible
								// type.
								object[] param = new object[1] { methodParam }; // pararmeter
								mi.Invoke(scriptWithMethodToInvoke, param);
							}
						}

						Sound.PlaySe(m_strPushButton);
					}
					
					// トグルボタンでなければONのマテリアルにする
					if (false == m_bToggle) {
						m_Renderer.material = m_MaterialOn;
					}
				}
			}
		} else {
			// 押された座標にしておく
			m_objButton.transform.localPosition = m_vDefButtonPos + m_vPushButtonOfs;

			// 離されるのを待つ
			Vector3 vTapPoint = Input.mousePosition;
			vTapPoint.z = m_objButton.transform.position.z;
			Vector3 vTapPos = m_Camera.ScreenToWorldPoint(vTapPoint);
			
			// バウンズ
			Bounds boundsButton = m_Renderer.bounds;
			Vector3 vBoundsCenter = boundsButton.center;
			vBoundsCenter.z = vTapPos.z;
			boundsButton.center = vBoundsCenter;

			if (Input.GetMouseButtonUp(0))
			{
				// Because of the m_bPushTrigger check, a push-trigger button invokes nothing and
				// plays no sound on release; it only resets below.
				if (boundsButton.Contains(vTapPos) && m_bPushTrigger == false)
				{	// 押された

					// トリガを引くときはリリース時だな
					if (m_bPushTrigger == false) {
						// メソッド呼び出し
						Type type = scriptWithMethodToInvoke.GetType();

						MethodInfo mi = type.GetMethod(methodToInvokeOnSelect);
						if (m_bToggle) {
							m_bOn = !m_bOn;
						}

						if (mi != null) 
						{
							if (methodParam == null) 
							{
								mi.Invoke(scriptWithMethodToInvoke, null);
							} else {
								object[] param = new object[1] { methodParam }; // pararmeter
								mi.Invoke(scriptWithMethodToInvoke, param);
							}
						}
					}

					Sound.PlaySe(m_strPushButton);
				}
				
				// A release anywhere ends the touch and restores the scale, so releasing outside
				// the bounds cancels the action.
				m_objButton.transform.localScale = m_vDefButtonScl;
				
				m_bTouch = false;
				if (false == m_bToggle) {
					// 元に戻す
					m_Renderer.material = m_MaterialOff;
				}
			} else if (false == m_bToggle) {
				// 入っていたらON、出ていたらOFF
				if (boundsButton.Contains(vTapPos))
				{
					m_Renderer.material = m_MaterialOn;
				} else {
					m_Renderer.material = m_MaterialOff;
				}
			}
		}
	}
}
