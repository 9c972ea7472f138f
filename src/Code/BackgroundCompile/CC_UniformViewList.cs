/*
 * Shows every uniform set as an avatar model in a horizontal row that the player drags with the
 * mouse, and tracks which model sits at the centre. SetupUniformViewList builds the models once,
 * spacing them uniformViewW + uniformViewSpace apart from x = 0, and sets their animations. Update
 * turns a press inside objArea's renderer bounds into a drag that shifts the row offset uniformX
 * and repositions every model from it. It then calls CheckUniformIndex, which plays the active
 * motion on the model near x = 0 and the wait motion on the one that left. The arrows are toggled
 * from uniformX after each change.
 */
using UnityEngine;

public class CC_UniformViewList : MonoBehaviour {
	
	public float uniformViewW = 200.0f;
	public float uniformViewSpace = 50.0f;
	
	public Transform uniformView;
    public Label uniformViewName;
	
	private UniformSetData[] dataList;
	
	private float uniformX;
	private int uniformNum;
	
	/// <summary>
	/// Position in dataList and uniformViewList of the centred model, or -1 when no model is inside
	/// the centre window.
	/// </summary>
	private int index = -1;
	private bool isPress;
	private Vector3 pressStartPos;
	public Camera mCamera;
	
	private Renderer mRenderer;
	
	private float modelY = -170.0f;
	private float modelZ = 600.0f;
	
	private PlayerAvatar.AnimationId WAIT_MOTION_ID = PlayerAvatar.AnimationId.C_Select;
	private PlayerAvatar.AnimationId ACTIVE_MOTION_ID = PlayerAvatar.AnimationId.F_Fullspeed;
	
	public GameObject objArea;
	
	public GameObject objectArrowL;
	public GameObject objectArrowR;
	
	/// <summary>
	/// Static, so the models built here are reachable from any instance; slot i matches
	/// dataList[i].
	/// </summary>
	public static PlayerAvatarController[] uniformViewList = null;

	public void Awake()
	{
	}
	
	// Use this for initialization
	public void Start () {
		mRenderer = (Renderer)objArea.GetComponent("Renderer");
	}
	// Update is called once per frame
	public void Update () {
		
		DialogManager dialogManager = DialogManager.Instance;
		
		float uniformSpace = uniformViewW + uniformViewSpace;
		
		// Leftmost offset the row can reach, which puts the last model at x = 0; with 200 + 50
		// spacing and 5 uniforms it is -1000.
		float sx = - ( uniformSpace * ( uniformNum - 1 ) );
		float fx = 0.0f;
		
		float currentX = uniformX;
		
		if( isPress )
		{
			// A release or an open modal dialog ends the drag, and the row stays where it was
			// left.
			if( Input.GetMouseButtonUp (0) || dialogManager.IsModal )
			{
				isPress = false;
			}
			else
			{
				// Horizontal movement since the last frame; pressStartPos is reset below, so each
				// frame adds only its own delta.
				float num = Input.mousePosition.x - pressStartPos.x;
				
				uniformX += num;
				
				// Keeps the offset between 0 (first model centred) and sx (last model centred).
				if( uniformX > fx )
				{
					uniformX = fx;
					
				}
				else if( uniformX < sx )
				{
					uniformX = sx;
				}
				
				Vector3 pos = new Vector3( uniformX, modelY, modelZ );
				for( int i=0;i<uniformNum;i++ )
				{
					uniformViewList[ i ].transform.position = pos;
					pos.x += uniformSpace;
				}
				
				pressStartPos = Input.mousePosition;
				
				CheckUniformIndex();
			}
		}
		else if( Input.GetMouseButtonDown (0) && !dialogManager.IsModal )
		{
			Vector3 mousePos = Input.mousePosition;
			// The z is set to objArea's z before ScreenToWorldPoint, so the press is tested
			// against the renderer's world bounds.
			mousePos.z = objArea.transform.position.z;
			
			Vector3 touchPos = mCamera.ScreenToWorldPoint( mousePos );
			
			if( mRenderer.bounds.Contains( touchPos ) )
			{
				isPress = true;
				pressStartPos = mousePos;
			}
		}
		
		float maxViewX = fx - sx;
			
		if( uniformX != currentX )
		{
			if( objectArrowL != null )
			{
				// The arrows switch at 47% of the scroll range: with range 1000 the left arrow
				// shows below -470 and the right one above -530, so at 0 only the right shows and
				// at -1000 only the left.
				GameStateManager.DeactivateChildren( objectArrowL, ( uniformX < fx - maxViewX * 0.47f ) );
				objectArrowL.SetActiveRecursively( uniformX < fx - maxViewX * 0.47f );
			}  
			if( objectArrowR != null )
			{
				GameStateManager.DeactivateChildren( objectArrowR, ( uniformX > sx + maxViewX * 0.47f ) );
				objectArrowR.SetActiveRecursively( uniformX > sx + maxViewX * 0.47f );
			}
			
        }
	}
	
	public void SetupUniformViewList()
	{
		// Models are built only on the first call; later calls just reset animations and arrows.
		// With no uniform data the count stays 0 and the build runs again next time.
		if ( uniformNum == 0 )
		{
			dataList = UniformSetDataManager.AllDataToArray;
			uniformNum = dataList.Length;
			
			if ( uniformNum > 0 )
			{
				uniformViewList = new PlayerAvatarController[ uniformNum ];
				
				
				float num = uniformViewW + uniformViewSpace;
				
				float currentX = 0.0f;
				
				uniformX = currentX;
				
				
				for( int i=0;i<uniformNum;i++ )
				{
					Transform uniformViewObj = (Transform)Instantiate (uniformView,
							new Vector3( currentX, modelY, modelZ ), 
							new Quaternion(0.0f, 180.0f, 0.0f, 1.0f));
					
					if ( uniformViewObj != null )
					{
						uniformViewObj.parent = this.transform;
						GameStateManager.DeactivateChildren(uniformViewObj.gameObject, true);
						uniformViewObj.gameObject.SetActiveRecursively(true);
						
						uniformViewList[i] = (PlayerAvatarController)((Transform)uniformViewObj).GetComponent(typeof(PlayerAvatarController));
						
						//コピー用のダミーデータを渡す
                        UniformSetData setData = UniformSetDataManager.Get(dataList[i].id);

                        uniformViewList[i].Infomation.SetInfomation(setData.field_uniform);
						uniformViewList[i].Generate();
					}
					
					// Advances by one spacing even when Instantiate gave nothing, so positions
					// stay aligned with dataList indexes.
					currentX += num;
				}
			}
			Debug.Log("********************SetupUniformViewList********************");
			Debug.Log("uniformNum = " + uniformNum);
		}
		
		Debug.Log("uniformNum = " + uniformNum);
		
		// On the first call index is still -1, so all models wait and CheckUniformIndex below then
		// activates the one at x = 0.
		for( int i=0;i<uniformNum;i++ )
		{
			if( index == i )
			{
                uniformViewList[ i ].PlayAnimation( ACTIVE_MOTION_ID, PlayMode.StopAll );
			}
			else
			{
                uniformViewList[ i ].PlayAnimation( WAIT_MOTION_ID, PlayMode.StopAll );
			}
		}
		
		CheckUniformIndex();
        
        //相対位置globalCoordinate
		float uniformSpace = uniformViewW + uniformViewSpace;
		
		float sx = - ( uniformSpace * ( uniformNum - 1 ) );
		float fx = 0.0f;

		float viewOffX = fx - sx;
		
		if( objectArrowL != null )
		{
			GameStateManager.DeactivateChildren( objectArrowL, ( uniformX < fx - viewOffX * 0.47f ) );
			objectArrowL.SetActiveRecursively( uniformX < fx - viewOffX * 0.47f );
		}  
		if( objectArrowR != null )
		{
			GameStateManager.DeactivateChildren( objectArrowR, ( uniformX > sx + viewOffX * 0.47f ) );
			objectArrowR.SetActiveRecursively( uniformX > sx + viewOffX * 0.47f );
		}
	}
	
	
	public int GetSlectUniformIndex()
	{
        Debug.Log(index);
		// Returns the id of the centred uniform set, not its position, or -1 when none is centred.
		if ( index >= 0 )
		{
			return dataList[index].id;
		}
		return index;
	}
	
	private void CheckUniformIndex()
	{
		int outIndex = index;
		index = -1;
		
		for( int i=0;i<uniformNum;i++ )
		{
			float posX = uniformViewList[i].transform.position.x;

            // The centre window is open at both ends, ±uniformViewW/2. With 250 spacing and offset
            // -260, model 1 sits at -10 and is picked; at offset -120 models sit at -120 and 130,
            // so none is.
            if (posX < this.uniformViewW / 2f && posX > -this.uniformViewW / 2f)
			{
				index = i;
				break;
			}
		}
		
		// Cross-fades only when the centred model changed, so a drag within one model's window
		// doesn't restart its motion.
		if( index != outIndex )
		{
			if( index >= 0 )
			{
				uniformViewList[index].CrossFadeAnimation( this.ACTIVE_MOTION_ID, 0.3f, PlayMode.StopSameLayer );
			}
			if( outIndex >= 0 )
			{
				uniformViewList[outIndex].CrossFadeAnimation( this.WAIT_MOTION_ID, 0.3f, PlayMode.StopSameLayer );
			}
		}
	}

	void OnPressWindow()
	{
	}
}
