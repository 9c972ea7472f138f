/*
 * Shows a list of prefab instances as a horizontally sliding cover flow, where the item nearest
 * the scroll offset is full size and its neighbours shrink and recede. SetItem creates one item
 * per Hashtable and sets it up by calling methods named by the table keys. Update then reads mouse
 * input and applies drag, inertia and snapping to the shared offset. From that offset it picks the
 * selected index, then places, scales and shows or hides every item. Clear destroys the items, and
 * both the static Enable flag and a modal dialog suspend input.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;
using System;

/// <summary>
/// Coverフロー
/// テーブルリストをスライド形式で表示する
/// </summary>
public class CoverFlowList : MonoBehaviour
{
	/// <summary>
	/// リストアイテムのプレハブ
	/// </summary>
	public Transform m_ListItemPrefab;
	
	/// <summary>
	/// 小さくしていく比率
	/// </summary>
	public float m_fSmallRate = 0.9f;

	/// <summary>
	/// アイテムの横幅
	/// </summary>
	public float m_fItemWidth = 50.0f;	

	/// <summary>
	/// スライド開始までのフレーム数
	/// </summary>
	public int m_nSlideStartFrame = 20;

	/// <summary>
	/// 慣性減少率(0=対象値が出ない　1=完全な慣性)
	/// </summary>
	public float m_fSlowDownRate = 0.75f;

	/// <summary>
	/// スケール変化速度比率
	/// </summary>
	public float m_fScalingSpeedRate = 0.2f;

	/// <summary>
	/// 位置補正比率
	/// </summary>
	public float m_fPositionCorrectRate = 0.75f;

	/// <summary>
	/// コンポーネント label の OFFSET Y 値 
	/// </summary>
	public float m_offsetY = 0;

	/// <summary>
	/// 親の Z 位置を差し引くフラグ
	/// </summary>
	public bool m_bExceptUpdatePos = false;

	/// <summary>
	/// リスト配列
	/// </summary>
	private object[,] m_List = null;

	/// <summary>
	/// 選択番号
	/// </summary>
	private int m_nSelect = -1;

	/// <summary>
	/// 選択番号
	/// </summary>
	public int SelectIndex {
		get {
			if (m_List == null) {
				return -1;
			}
			return m_nSelect;
		}
		set {
			if (m_List == null) return;

			// m_nSelect keeps the raw value while only the offset uses the clamped index; with 3
			// items and value 5, m_nSelect becomes 5 and m_fOffset becomes -2 * m_fItemWidth until
			// the next Update chooses the selection again from the offset.
			int wrap_value = value;
			m_nSelect = wrap_value;
			if (wrap_value < 0) {
				wrap_value = 0;
			}
			else if (wrap_value >= m_List.GetLength(0)) {
				wrap_value = m_List.GetLength(0) - 1;
			}
			m_fOffset = -m_fItemWidth * wrap_value;
		}
	}

	/// <summary>
	/// 選択されているアイテム
	/// </summary>
	public object SelectItem {
		get {
			if (m_List == null) return null;
			if (m_List.Length > 0 && m_nSelect >= 0 && m_nSelect < m_List.GetLength(0))
				return m_List[m_nSelect, 0];
			return null;
		}
	}

	/// <summary>
	/// 選択アイテムのデータ
	/// </summary>
	public object SelectItemData {
		get {
			if (m_List == null) return null;
			if (m_List.Length > 0 && m_nSelect >= 0 && m_nSelect < m_List.GetLength(0))
				return m_List[m_nSelect, 1];
			return null;
		}
	}
	
	/// <summary>
	/// CoverFlowのリスト数を返す
	/// </summary>
	public int Length {
		get {
			if (m_List == null) {
				return 0;
			}
			else {
				return m_List.GetLength(0);
			}
		}
	}

	/// <summary>
	/// インデックスのアイテムの情報を返す
	/// </summary>
	/// <param name="nIndex">
	/// インデックス<see cref="System.Int32"/>
	/// </param>
	/// <returns>
	/// アイテムの情報<see cref="System.Object"/>
	/// </returns>
	public object GetItem(int nIndex) {
		// Returns the data column, the Hashtable passed to SetItem, not the item Transform.
		return m_List[nIndex,1];
	}
	
	/// <summary>
	/// 移動状態
	/// </summary>
	private float m_fOffset = 0;

	/// <summary>
	/// 移動慣性
	/// </summary>
	private float m_fDelta = 0;

	/// <summary>
	/// 過去の慣性量
	/// </summary>
	private float m_fLastOffset = 0;
	
	/// <summary>
	/// ループごとの加算値
	/// </summary>
	private float m_fAddDelta = 0;

	/// <summary>
	/// 過去の慣性量配列数
	/// </summary>
	private float[] m_fHistDelta = null;

	/// <summary>
	/// Length of the drag history: each entry holds the summed x movement of nAddDeltaCount frames,
	/// so 100 entries cover up to 1000 frames of dragging.
	/// </summary>
	private int nHistDeltaCount = 100;
	/// <summary>
	/// Frames summed into one history entry, and the divisor that turns an entry back into a
	/// per-frame speed on release.
	/// </summary>
	private int nAddDeltaCount = 10;
	

	/// <summary>
	/// 移動量累積回数
	/// </summary>
	private int m_nDletaCount = 0;
	
	/// <summary>
	/// タッチフラグ
	/// </summary>
	private bool m_bTouch = false;
	
	/// <summary>
	/// タッチ座標
	/// </summary>
	private Vector3 m_vTouch = Vector3.zero;
	
	/// <summary>
	/// 過去のタッチ座標
	/// </summary>
	private Vector3 m_vLastTouch = Vector3.zero;
	
	/// <summary>
	/// タッチ持続時間
	/// </summary>
	private int m_nTouchCount = 0;
	
	/// <summary>
	/// 描画対象カメラ
	/// </summary>
	public Camera m_Camera;
	
	/// <summary>
	/// カバーフローエリアの Renderer
	/// </summary>
	private Renderer m_Renderer;
	
	/// <summary>
	/// カバー対象のObj
	/// </summary>
	public GameObject m_objArea;

	/// <summary>
	/// すべての アイテムへに効力が働く状態
	/// </summary>
	private static bool m_bEnable = true;

	/// <summary>
	/// メソッド実行したいスクリプト
	/// </summary>
	public MonoBehaviour scriptWithMethodToInvoke;

	/// <summary>
	/// 実行するメソッドの名前
	/// </summary>
	public string methodToInvokeOnSelect;

	/// <summary>
	/// クリック時にならすSE ファイル名 
	/// </summary>
	public string m_strSelectedSe = "13_button";

	/// <summary>
	/// CoverFlowを有効にするフラグ
	/// </summary>
	public static bool Enable {
		// Static, so it switches input for every CoverFlowList at once.
		get {
			return m_bEnable;
		}
		set {
			m_bEnable = value;
		}
	}

	void Start()
	{
		// The bounds of this renderer decide whether a press starts a drag.
		m_Renderer = (Renderer)m_objArea.GetComponent("Renderer");

		// Clamps the inertia factor to 0..1 so the per-frame multiply in the inertia step can only
		// shrink the speed.
		if (m_fSlowDownRate > 1.0f) {
			m_fSlowDownRate = 1.0f;
		} else if (m_fSlowDownRate < 0) {
			m_fSlowDownRate = 0;
		}
		
		// Allocated here, so Update depends on Start having run before the first touch.
		m_fHistDelta = new float[nHistDeltaCount];
	}
	
	void Update()
	{
		if (!m_bEnable) {
			m_bTouch = false;
			return;
		}
		// While a modal dialog is up, Update returns before any movement or layout, so the list
		// freezes and a drag in progress is dropped.
		DialogManager dialogManager = DialogManager.Instance;
		if (dialogManager.IsModal) {
			m_bTouch = false;
			return;
		}

		if (m_List == null) return;
		
		// 有効なアイテムの数を数える
		int nCount = 0;
		// Only rows holding a Transform count; nCount bounds the scroll range, since SetItem can
		// leave trailing rows null.
		for (int i=0;i<m_List.GetLength(0);++i) {
			if (m_List[i,0] != null) {
				++nCount;
			}
		}
		
		if (m_bTouch) {
			// タッチ移動処理
			++m_nTouchCount;
			Vector3 vPos = Input.mousePosition;
			float fDelta = vPos.x - m_vLastTouch.x;
			// The offset follows the finger from where the drag began: the offset at press plus
			// total x travel since the press, so dragging 30 pixels right from -100 gives -70.
			m_fOffset = m_fLastOffset + vPos.x - m_vTouch.x;
			m_vLastTouch = vPos;

			m_fAddDelta += fDelta;
			++m_nDletaCount;
			
			// Every nAddDeltaCount frames the summed movement is pushed to the front of the
			// history and the oldest entry drops off the end.
			if (m_nDletaCount >= nAddDeltaCount) {
				// 保存している慣性量をリングバッファにして古いのを無くす
				for (int i = m_fHistDelta.GetLength(0)-2; i >= 0; --i) {
					m_fHistDelta[i+1] = m_fHistDelta[i];
				}
				m_fHistDelta[0] = m_fAddDelta;

				m_fAddDelta = 0;
				m_nDletaCount = 0;
			}
			
			// 指を離した
			if (Input.GetMouseButtonUp(0)) {

				m_bTouch = false;
				
				// The starting speed is the per-frame average of the block still being summed; it
				// is zero if that block was flushed this same frame.
				m_fDelta = 0;
				if (m_nDletaCount > 0)
					m_fDelta = m_fAddDelta / m_nDletaCount;
				
				// 過去の慣性情報から0より大きくて、最もm_fDeltaから離れている値を
				// m_fDeltaにする
				for (int i=0;i<m_fHistDelta.GetLength(0);++i ) {

					// Squares are compared, so the entry with the largest per-frame speed in
					// either direction wins; an entry of 40 over 10 frames gives 4 per frame.
					float fTemp = m_fHistDelta[i] / nAddDeltaCount;
					if (m_fDelta * m_fDelta < fTemp * fTemp) {
						m_fDelta = fTemp;
					}
				}
				
				// クリック判定を行う
				if (m_nTouchCount < m_nSlideStartFrame && m_nSelect >= 0 && m_nSelect < m_List.GetLength(0)) {
					Transform tList = (Transform)m_List[m_nSelect, 0];
					Renderer rItem = tList.GetComponentInChildren<Renderer> ();
					
					// Projects the release point at the item's depth so the bounds test happens in
					// the item's plane.
					vPos.z = tList.transform.position.z;
					Vector3 vWorldPos = m_Camera.ScreenToWorldPoint(vPos);

					// 選択アイテムとクリック位置をチェックする
					if (rItem != null) {
						if (rItem.bounds.Contains(vWorldPos)) {
							if(!string.IsNullOrEmpty(methodToInvokeOnSelect)) {
								if(scriptWithMethodToInvoke != null) {
									// MonoBehaviour.Invoke calls the method by name, so the target
									// method must take no parameters.
									scriptWithMethodToInvoke.Invoke(methodToInvokeOnSelect, 0.0f);
								} else {
									Debug.Log("Error: Script to Invoke is null!");
								}
							}
						}
					}			
				}
			}
		} else {
			
			// タッチ開始
			if (Input.GetMouseButtonDown(0)) {
				
				Vector3 vTemp = Input.mousePosition;
				vTemp.z = m_objArea.transform.position.z;
				Vector3 vPos = m_Camera.ScreenToWorldPoint(vTemp);
				
				// A press outside the area renderer's bounds is ignored.
				if (m_Renderer.bounds.Contains(vPos)) {
					m_bTouch = true;
					m_vTouch = m_vLastTouch = Input.mousePosition;	// 移動量は前回のタッチ位置でなくここから
					// Saves the offset so this drag is applied relative to it.
					m_fLastOffset = m_fOffset;
					
					m_nTouchCount = 0;
					m_nDletaCount = 0;
					m_fAddDelta = 0;
					m_nTouchCount = 0;
					// Clears the history so the release speed comes only from this drag.
					for (int i=0;i<m_fHistDelta.GetLength(0);++i) {
						m_fHistDelta[i] = 0;
					}
				}
			}
		}
		
		// 慣性移動
		if (!m_bTouch) {
			// Moves by the current speed, then decays it; with rate 0.75 a speed of 8 becomes 6,
			// then 4.5.
			float fNow = m_fOffset + m_fDelta;
			m_fDelta *= m_fSlowDownRate;
			
			// 座標補正
			if (m_fDelta * m_fDelta < 0.001f) {
				m_fDelta = 0;
				int n = (int)((m_fOffset / m_fItemWidth) - 0.5f);
				float f = n * m_fItemWidth;
				float dif = fNow-f;
				
				// Gaps smaller than 0.1 are left as they are, so the offset can rest slightly off
				// an exact multiple.
				if (dif*dif > 0.01f) {
					fNow = f + dif * m_fPositionCorrectRate;
				}
			}
			m_fOffset = fNow;
		}
		
		// 補正
		if (m_fOffset > 0) {
			m_fOffset = 0;
			m_fDelta = 0;
		} else if (m_fOffset < - m_fItemWidth * (nCount-1)) {
			m_fOffset = - m_fItemWidth * (nCount-1);
			m_fDelta = 0;
		}
		
		float fOffset = m_fOffset;
		float fWidth = m_fItemWidth;
		float fZ = m_objArea.transform.position.z;
		
		// 選択アイテムの番号補正
		if (m_nSelect < 0 && m_List.GetLength(0) > 0) {
			m_nSelect = 0;
		}
		
		// Selects the item whose position rounds to zero. The cast truncates toward zero, so the
		// test holds from -1.5 to 0.5 widths, and a later match overwrites an earlier one. At
		// offset -60 with width 50, item 0 gives -0.7 → 0 and item 1 gives 0.3 → 0, so item 1 is
		// selected.
		for (int i=0; i<m_List.GetLength(0);++i) {
			Transform t = (Transform)m_List[i,0];
			if (t != null) {
				int n = (int)((fOffset / m_fItemWidth) + 0.5f);
				if (n == 0) {
					m_nSelect = i;
				}
				fOffset += fWidth;
			}
		}
		
		// 移動処理
		// 下のオフセット値は変更しない
		fOffset = m_fOffset;
		int nSel = m_nSelect;
		if (nSel < 0) nSel = 0;
		
		// Each item is placed one width further right; its distance n from the selection sets its
		// size and depth.
		for (int i=0; i<m_List.GetLength(0);++i) {
			Transform t = (Transform)m_List[i,0];
			if (t != null) {
				int n = nSel - i;
				float fScale = 1.0f;
				
				Vector3 v = t.localPosition;
				Vector3 vScale = t.localScale;
				
				float fTempOffset = fOffset;
				float fTempZ = fZ;
				
				fOffset += fWidth;
				
				if (n < 0) {
					n = -n;
				}
				
				// Within m_nDispLevel steps, the scale is m_fSmallRate to the power n and z moves
				// 0.1 back per step; with rate 0.9 and n 2, the scale is 0.81 and z is +0.2. Items
				// farther away are deactivated.
				if (n <= m_nDispLevel) {
					for (int k = 0; k < n; ++k) {
						fScale *= m_fSmallRate;
						fTempZ += 0.1f;
					}


					v.x = fTempOffset;
					v.z = fTempZ;

					// An inactive item jumps straight to its target scale; an active one eases
					// toward it.
					if (!t.gameObject.active) {
						vScale.x = fScale;
						vScale.y = fScale;
					}
					else {
						float fDiff = fScale - vScale.x;
						if (fDiff * fDiff > 0.000005f) {
							// Multiplies the current scale by 1 plus the scaled gap: going from
							// 1.0 toward 0.9 with rate 0.2, the factor is 0.98, giving 0.98.
							float fR = 1.0f + fDiff * m_fScalingSpeedRate;
							fScale = vScale.x * fR;
						}
						
						// The floor keeps items from shrinking to nothing.
						if (fScale < 0.1f) {
							fScale = 0.1f;
						}
						
						vScale.x = fScale;
						vScale.y = fScale;
					}

					// When the flag is set, the parent's world z is subtracted from the item's
					// local depth.
					if (m_bExceptUpdatePos) {
						v.z = v.z - t.transform.parent.position.z;
					}

					t.localPosition = v;
					t.localScale = vScale;
					
					// Items in range follow this component's own active state.
					GameStateManager.DeactivateChildren(t.gameObject, gameObject.active);
					t.gameObject.SetActiveRecursively(gameObject.active);
				}
				else {
					GameStateManager.DeactivateChildren(t.gameObject, false);
					t.gameObject.SetActiveRecursively(false);
				}
			}
		}
	}
	
	/// <summary>
	/// 描画アイテム最大数
	/// </summary>
	public int m_nDispLevel = 3;
	
	/// <summary>
	/// CoverFlowにアイテムをセットする
	/// </summary>
	/// <param name="t">
	/// アイテムのスクリプトのタイプ<see cref="System.Type"/>
	/// </param>
	/// <param name="tableData">
	/// 引数をまとめたHashtableの配列<see cref="Hashtable[]"/>
	/// </param>
	/// <returns>
	/// セットしたアイテム数<see cref="System.Int32"/>
	/// </returns>
	public int SetItem(Type t, Hashtable[] tableData)
	{
		// Any previous items are destroyed first, so every call replaces the whole list.
		Clear();
		
		if (t == null) {
			Debug.LogError("CoverFlowList error:Type is not found.");
			return 0;
		}
		
		int nCount = 0;
		
		Vector3 vPos = transform.localPosition;
		// Rows are sized to the input length, but null tables are skipped and filled rows are
		// packed at the front, so trailing rows stay null and the return value can be smaller.
		m_List = new object[tableData.Length,2];
		
		for (int i=0; i<tableData.GetLength(0); ++i) {

			if (tableData[i] == null) continue;

			var vCreatePos = new Vector3(vPos.x, vPos.y + m_offsetY, vPos.z);
			Transform tItem = (Transform)Instantiate(m_ListItemPrefab, vCreatePos, Quaternion.identity);
			
			if (tItem != null) {
				tItem.parent = transform;
				// New items start hidden; Update activates those within display range.
				GameStateManager.DeactivateChildren(tItem.gameObject, false);
				tItem.gameObject.SetActiveRecursively(false);
				m_List[nCount, 0] = tItem;
				m_List[nCount, 1] = tableData[i];
				++nCount;
				
				object script = tItem.GetComponent(t);
				
				// Each key names a public method on type t, which is called with the value as its
				// only argument. Keys with no matching method are skipped silently, as are items
				// without the component. A call that throws only logs an error. With
				// CoverFlowListItem, a key "Name" calls Name(value).
				foreach (DictionaryEntry item in tableData[i]) {
					MethodInfo f = t.GetMethod((string)item.Key);
					if (script != null && f != null) {
						try {
							object[] param = {item.Value};
							f.Invoke(script, param);
						}
						catch {
							Debug.LogError("SetItem set param error");
						}
					}
				}
			}
		}
		
		return nCount;
	}

	/// <summary>
	/// CoverFlowの要素を消しクリアする
	/// </summary>
	public void Clear() {
		m_nSelect = -1;
		m_fOffset = 0;

		if (m_List != null) {
			int nListLength = m_List.GetLength(0);
			for (int i = 0; i < nListLength; ++i) {
				Transform t = (Transform)m_List[i, 0];
				if (t != null) {
					// The item game objects are destroyed; the data tables are only released.
					Destroy(t.gameObject);
				}
				m_List[i, 0] = null;
				m_List[i, 1] = null;
			}
			
			m_List = null;
		}
	}

	/// <summary>
	/// 内部状態をリセットする
	/// </summary>
	public void Reset() {

		// Clears the drag counters and inertia but leaves the offset, selection and touch state
		// alone.
		m_nTouchCount = 0;
		m_nDletaCount = 0;
		m_nTouchCount = 0;
		
		m_fDelta = 0;
		m_fAddDelta = 0;
	}

}
