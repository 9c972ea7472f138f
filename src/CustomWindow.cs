/*
 * Lays out a resizable window from a background sprite, four edge sprites and four corner sprites,
 * once in Awake. Sizes below zero become zero, and a zero width or height hides every sprite.
 * Edges are sized and moved to the window borders first, and corners are then placed from the
 * edges' positions, so that order matters.
 */
using UnityEngine;

public class CustomWindow : MonoBehaviour
{
	public float	size_w;
	public float	size_h;
	
	public PackedSprite		spriteBG;
	
	public PackedSprite	spriteFrameT;
	public PackedSprite	spriteFrameB;
	public PackedSprite	spriteFrameL;
	public PackedSprite	spriteFrameR;
	
	public PackedSprite spriteFrameLT;
	public PackedSprite spriteFrameLB;
	public PackedSprite spriteFrameRT;
	public PackedSprite spriteFrameRB;
	
	//ウィンドウよりスプライト1ドット長い
	public float	subLine_w;
	public float	subLine_h;
	
	//ウィンドウよりスプライト1ドット短い
	public float	subBG_w;
	public float	subBG_h;
	
	//fineryframeの位置調整用
	//重なりを防ぐため
	public Vector3 vecAlphaLT = Vector3.zero;
	public Vector3 vecAlphaLB = Vector3.zero;
	public Vector3 vecAlphaRT = Vector3.zero;
	public Vector3 vecAlphaRB = Vector3.zero;
	
	// Use this for initialization
	public void Awake ()
	{
		SetupWindow ();
	}

	public void Start()
	{
	}	
	
	void SetupWindow ()
	{
		if (0 > size_w) size_w = 0;
		if (0 > size_h) size_h = 0;
		
		//0になったら表示は不可
		bool isDisplay = (0 < size_w && 0 < size_h);
		
		if (null != spriteBG)
		{
			spriteBG.enabled = isDisplay;
			if (isDisplay)
			{
				// The background is reduced by subBG so it sits inside the frame.
				spriteBG.width  = size_w - subBG_w;
				spriteBG.height = size_h - subBG_h;
			}
		}
		
		if (null != spriteFrameT)
		{
			spriteFrameT.enabled = isDisplay;
			if (isDisplay)
			{
				// For the top and bottom edges, height carries the length along the window width
				// and width is used as the edge thickness.
				spriteFrameT.height = size_w - subLine_w;
				
				Vector3 vec = spriteFrameT.transform.localPosition;
				// Centres the edge thickness on the border: with size_h 200 and width 10, y is 95.
				vec.y = size_h / 2 - spriteFrameT.width / 2;
				
				spriteFrameT.transform.localPosition = vec;
			}
		}
		
		if (null != spriteFrameB)
		{
			spriteFrameB.enabled = isDisplay;
			if (isDisplay)
			{
				spriteFrameB.height = size_w - subLine_w;
				
				Vector3 vec = spriteFrameB.transform.localPosition;
				vec.y = - (size_h / 2 - spriteFrameB.width / 2);
				
				spriteFrameB.transform.localPosition = vec;				
			}
		}

		if (null != spriteFrameL)
		{
			spriteFrameL.enabled = isDisplay;
			if (isDisplay)
			{
				spriteFrameL.height = size_h - subLine_h;
				
				Vector3 vec = spriteFrameL.transform.localPosition;
				// The left edge sits at minus half the window width plus half its thickness:
				// size_w 300 and width 10 give -145.
				vec.x = - (size_w / 2 - spriteFrameL.width / 2);
				
				spriteFrameL.transform.localPosition = vec;
			}
		}
		
		if (null != spriteFrameR)
		{
			spriteFrameR.enabled = isDisplay;
			if (isDisplay)
			{
				spriteFrameR.height = size_h - subLine_h;
				
				Vector3 vec = spriteFrameR.transform.localPosition;
				vec.x = size_w / 2 - spriteFrameR.width / 2;
				
				spriteFrameR.transform.localPosition = vec;
			}
		}
		
		if (null != spriteFrameLT)
		{
			spriteFrameLT.enabled = isDisplay;
			if (isDisplay)
			{
				Vector3 vec = spriteFrameLT.transform.localPosition;
				// Corners read the L, T, B and R positions set above; with L at -145 and a corner
				// width of 20, x is -135 before the vecAlpha adjustment.
				vec.x = spriteFrameL.transform.localPosition.x + spriteFrameLT.width / 2 + vecAlphaLT.x;
				vec.y = spriteFrameT.transform.localPosition.y - spriteFrameLT.height / 2 + vecAlphaLT.y;
				// Depth comes from the side edge plus the vecAlpha z value, which keeps
				// overlapping sprites apart.
				vec.z = spriteFrameL.transform.localPosition.z + vecAlphaLT.z;
				
				spriteFrameLT.transform.localPosition = vec;
			}
		}

		if (null != spriteFrameLB)
		{
		 	spriteFrameLB.enabled = isDisplay;
			if (isDisplay)
			{
				Vector3 vec = spriteFrameLB.transform.localPosition;
				vec.x = spriteFrameL.transform.localPosition.x + spriteFrameLB.width / 2 + vecAlphaLB.x;
				// Bottom corners step up from B by half their height, while top corners step down
				// from T.
				vec.y = spriteFrameB.transform.localPosition.y + spriteFrameLB.height / 2 + vecAlphaLB.y;
				vec.z = spriteFrameL.transform.localPosition.z + vecAlphaLB.z;
				
				spriteFrameLB.transform.localPosition = vec;
			}
		}
				
		if (null != spriteFrameRT)
		{
			spriteFrameRT.enabled = isDisplay;
			if (isDisplay)
			{
				Vector3 vec = spriteFrameRT.transform.localPosition;
				// Right corners step inward from R by half their width, mirroring the left ones.
				vec.x = spriteFrameR.transform.localPosition.x - spriteFrameRT.width / 2 + vecAlphaRT.x;
				vec.y = spriteFrameT.transform.localPosition.y - spriteFrameRT.height / 2 + vecAlphaRT.y;
				vec.z = spriteFrameR.transform.localPosition.z + vecAlphaRT.z;
				
				spriteFrameRT.transform.localPosition = vec;
			}
		}
		
		if (null != spriteFrameRB)
		{
			spriteFrameRB.enabled = isDisplay;
			if (isDisplay)
			{
				Vector3 vec = spriteFrameRB.transform.localPosition;
				vec.x = spriteFrameR.transform.localPosition.x - spriteFrameRB.width / 2 + vecAlphaRB.x;
				vec.y = spriteFrameB.transform.localPosition.y + spriteFrameRB.height / 2 + vecAlphaRB.y;
				vec.z = spriteFrameR.transform.localPosition.z + vecAlphaRB.z;
				
				spriteFrameRB.transform.localPosition = vec;
			}
		}
	}
}
