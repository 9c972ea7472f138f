/*
 * Plays a stamp effect while holding a modal lock. The BALL step moves the ball toward the OK
 * stamp while shrinking it to 40×40, then shows the light and the stamp and sets the OK flag. The
 * LIGHT step grows the light to 300×170 and hides it. STAMPEND releases the modal lock, hides the
 * stamp and sets end_flg, which callers read through CheckStompEnd.
 */
using UnityEngine;

public class ProgressStampMove : MonoBehaviour {

	public	GameObject	pOkStamp	;	// 成功時の画像
	public	GameObject	pBall		;	// サッカーボールのオブジェクト
	public	GameObject	plight		;	// 光のオブジェクト
	public	GameObject	pStampMove	;	// キャラのオブジェクト

	bool	f_Move		;
	enum STEP {
		BALL		,
		LIGHT		,
		STAMPEND	,
	};
	STEP	step;
	bool	end_flg;
	bool	ok_flg = false;

	private	const	float	B_SPEED			= 0.13f	;
	private	const	float	L_SPEED			= 0.3f	;
	private	const	float	SPEED2			= 300.0f;
	
	/// <summary>
	/// SetStampPosition indexes this table, so num must be 0 to 5.
	/// </summary>
	private	float[]	x_pos = new float[]{ 0.0f, -365.0f, -230.0f, -92.0f, 43.0f, 181.0f };



	// Use this for initialization
	void Start () {
		DialogManager dialog = DialogManager.Instance;
        if ( dialog != null && !dialog.IsModal )
        {
            dialog.AddModal();
		}
	}
	
	/// <summary>
	/// Changes only x and keeps the current y and z; num 2 puts the stamp at x = -230.
	/// </summary>
	public void SetStampPosition( int	num )
	{
		float	x;
		x = pStampMove.transform.position.y;
		float	y;
		y = pStampMove.transform.position.z;
		
		pStampMove.transform.position	= new Vector3( x_pos[num], x, y );
	}

	// Update is called once per frame
	void Update () {
		if( !end_flg )
		{
			switch( step ) {
			case STEP.BALL:
				// The step ends when the ball's scale reaches 40×40, whether or not it has arrived
				// at the stamp.
				MoveTo( pBall, pOkStamp.transform.position.x, pOkStamp.transform.position.y, pOkStamp.transform.position.z );
				if( ChangeScale( pBall, 40.0f, 40.0f, B_SPEED, false ) )
				{
					pBall.SetActive( false );
					plight.SetActive( true );
					
					pOkStamp.SetActive( true );
					
					ok_flg	=	true;

					step = STEP.LIGHT;
				}
				break;
			case STEP.LIGHT:
				if( ChangeScale( plight, 300.0f, 170.0f, L_SPEED, true ) )
				{
					plight.SetActive( false );
					
					step = STEP.STAMPEND;
				}
				break;
			// 判子終了
			case STEP.STAMPEND:
				Debug.Log("<color=lime>STEP.STAMPEND</color>");
				
				DialogManager dialog = DialogManager.Instance;
		        if ( dialog != null && dialog.IsModal )
		        {
					dialog.SubModal();
				}
				pOkStamp.SetActive( false );
				end_flg	=	true;
				break;
			}
		}
	}

	public	bool	CheckStompEnd()
	{
		return end_flg;
	}
	
	public	bool	CheckStompOK()
	{
		return ok_flg;
	}
	
	public	void	SetStompOK( bool	_flg ) {
		ok_flg	= _flg;
	}
	
	/// <summary>
	/// Moves 300 units per second in the XY plane along the Atan2 direction toward (rx, ry) and
	/// leaves z unchanged. It returns early only on an exact position match.
	/// </summary>
	public void MoveTo( GameObject pObj, float rx, float ry, float rz )
	{
		float	t;
		t	= Time.deltaTime;
		
		float	x;
		float	y;
		float	z;
			
		if( pObj.transform.position.x == rx && pObj.transform.position.y == ry && pObj.transform.position.z == rz ) {
			Debug.Log( "return" );
			return;
		}

		x = pObj.transform.position.x;
		y = pObj.transform.position.y;
		z = pObj.transform.position.z;
		
		float	sx;
		float	sy;
		float	d;
		sx	= rx - x;
		sy	= ry - y;

		d	= Mathf.Atan2( sy, sx );
		
		float	vx;
		float	vy;
		vx		= Mathf.Cos( d ) * SPEED2;
		vy		= Mathf.Sin( d ) * SPEED2;
		
		x += t*vx;
		y += t*vy;
		
		pObj.transform.position = new Vector3( x, y, z );
		
	}
	//---------------------------------------------------
	// Scale変更( 現在値、変更値、スピード、増やすかどうか )
	//
	//---------------------------------------------------
	public bool ChangeScale( GameObject pObj, float	rx, float ry, float	speed, bool	fio )
	{
		float	t;
		t	= Time.deltaTime;
		
		float	x;
		float	y;
		float	z	= 0.0f;
			
		if( pObj.transform.localScale.x == rx && pObj.transform.localScale.y == ry ) {
			return true;
		}
		
		x = pObj.transform.localScale.x;
		y = pObj.transform.localScale.y;
		
		// 増やす
		if( fio )
		{
			x+=t*(rx/speed);
			y+=t*(rx/speed);
			
			if( x >= rx )
			{
				x=rx;
			}
			if( y >= ry )
			{
				y=ry;
			}
		}
		else
		{
			x-=t*(rx/speed);
			y-=t*(ry/speed);
			
			if( x <= rx )
			{
				x=rx;
			}
			if( y <= ry )
			{
				y=ry;
			}
		}
		
		pObj.transform.localScale = new Vector3( x, y, z );
		
		return false;
	}
}
