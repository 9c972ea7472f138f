/*
 * Turns the attached camera into an orthographic camera that shows only an area-sized region
 * around a centre point, in a matching viewport. UpdateSetting finds the centre from centerObject
 * or an explicit CenterPosition, then adds centerOffset. It turns area into orthographicSize and a
 * normalised camera rect, using the UI screen size from Utility.CalcUiCameraScreenSize. Start
 * calls it unless setUpdateSetting(true) came first. SetCamRect replaces the rect directly.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("GUI/Misc/GuiCameraClipController")]
[RequireComponent (typeof (Camera))]
public class GuiCameraClipController : MonoBehaviour {

	public class CenterPosition
	{
		public float x;
		public float y;
		public float z;
		
		public CenterPosition()
		{
			x = 0.0f;
			y = 0.0f;
			z = 0.0f;
		}
		
		public CenterPosition(float _x, float _y, float _z)
		{
			x = _x;
			y = _y;
			z = _z;
		}

	}
	
	//-------- 公開 要素--------
	//ドットバイドット基基準の座標
	public GameObject centerObject;
	
	//表示領域のオフセット
	public Vector3 centerOffset = new Vector3(0.0f, 0.0f, -300.0f);

	//表示範囲
	public Vector2 area = Vector2.zero;
	
	// カメラのレイヤー範囲
	public LayerMask cullingMask = 0;

	public float depth = 0.0f;

	//-------- 非公開 要素--------
	//GUIレイヤー反映の更新フラグ
	private bool m_bUpdateSetting = false;

	// 更新フラグのset,get
	public void setUpdateSetting( bool bUpdateSetting)
	{
		m_bUpdateSetting = bUpdateSetting;
	}
	public bool getUpdateSetting()
	{
		return m_bUpdateSetting;
	}

	// Use this for initialization
	public virtual void Start () 
		{
			if(!m_bUpdateSetting)
			{
			 	UpdateSetting();
			}
			Debug.Log (" area =  " + area);
			Debug.Log("*****************GuiCameraClipController Start() End****************");
		}
	// Update is called once per frame
	public virtual void Update () 
	{
	}
	
	/// <summary>
	/// A given CenterPosition replaces all three coordinates from centerObject. With neither, the
	/// centre is the origin before the offset is added.
	/// </summary>
	public virtual void UpdateSetting( CenterPosition pCenterPosition = null )
    {
        Camera camera = GetComponent<Camera>();
        if (camera == null)
        {
            Debug.LogWarning("GuiCameraClipController not found camera.");
            return;
        }

        float fUiCameraScreenSizeX;
        float fUiCameraScreenSizeY;
        Camera uiCameraObject = Utility.CalcUiCameraScreenSize(out fUiCameraScreenSizeX, out fUiCameraScreenSizeY);
        // With no UI camera, nothing is changed on this camera.
        if (uiCameraObject == null)
        {
            return;
        }

        // どこを中心に見るかどうか計算する。
        Vector3 objectPosition = Vector3.zero;
        if (centerObject != null)
        {
            objectPosition = centerObject.transform.position;
        }

        if (pCenterPosition != null)
        {
            objectPosition.x = pCenterPosition.x;
            objectPosition.y = pCenterPosition.y;
            objectPosition.z = pCenterPosition.z;
        }

        // The default offset (0,0,-300) moves the camera back along z. Any x/y offset also moves
        // the viewport, because the rect centre uses this sum.
        objectPosition += centerOffset;

        // カメラのパラメータ
        float cameraOrthographicSize = area.y / 2;
        // カメラのレクトの中心位置
        float areaCenterX = objectPosition.x;
        float areaCenterY = objectPosition.y;

        // エリアのパラメータ
        float areaW = area.x;
        float areaH = area.y;

        Debug.Log(" area =  " + area);

        //スクリーンのアスペクト比を求めておく
        float startScreenAspectRatio = Settings.Instance.ScreenAspectRatio;

        // アスペクト比が、４：３・３：２とそれ以下の場合のみ大きさを計算する
        if (startScreenAspectRatio < 1.0f)
        {
            areaW = area.x * startScreenAspectRatio;
            areaH = area.y * startScreenAspectRatio;

            areaCenterX = objectPosition.x * startScreenAspectRatio;
            areaCenterY = objectPosition.y * startScreenAspectRatio;
        }


        // カメラに位置とパラメータを設定
        transform.position = objectPosition;
        camera.clearFlags = CameraClearFlags.Nothing;
        camera.cullingMask = (int)cullingMask;
        camera.orthographic = true;
        camera.orthographicSize = cameraOrthographicSize;
        camera.depth = depth;
        // Rect は画面上の座標
        float rectW = areaW / fUiCameraScreenSizeX;
        float rectH = areaH / fUiCameraScreenSizeY;
        // The rect is measured from the screen centre and normalised. For example, on a 960-wide
        // screen a 300-wide area centred at 0 gives left (480 + 0 - 150) / 960 = 0.34375 and width
        // 0.3125.
        float rectL = (fUiCameraScreenSizeX / 2 + areaCenterX - areaW / 2) / fUiCameraScreenSizeX;
        float rectT = (fUiCameraScreenSizeY / 2 + areaCenterY - areaH / 2) / fUiCameraScreenSizeY;

        camera.rect = new Rect(rectL, rectT, rectW, rectH);
        Debug.Log("GuiCameraClipController list pos=" + objectPosition + " rect=" + camera.rect);
    }

    //コンポーネントの確認用
    public void DebugLogCamInfo()
    {
        Camera camera = GetComponent<Camera>();
        
        Debug.Log("camera position = " + camera.transform.position.ToString());
        Debug.Log("camera rect =" + camera.rect.ToString());
    }

    // カメラのRectを変更します
    public void SetCamRect(float nx, float ny, float nw, float nh)
    {
        Camera camera = GetComponent<Camera>();

        camera.rect = new Rect(nx, ny, nw, nh);
    }
}
