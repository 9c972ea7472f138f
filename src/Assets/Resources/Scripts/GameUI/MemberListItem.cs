/*
 * Shows one owned footballer as a row in a self-training list. SetParam fills the name, year and
 * position icon, adds one star object per rarity step, and stores the row index, id and scene for
 * later callbacks. Each button click calls the scene's OnClickPanel, with a flag that tells a
 * plain selection from an info request. Update runs every frame and picks which info button to
 * show from the stored bonus point, so SetInfoButton can switch the button at any time.
 */
using UnityEngine;
using System.Collections.Generic;

public class MemberListItem : MonoBehaviour
{
	private SelfTrainingScene scene;
	public UIButton button;
	public UIButton infoButtonA;
	public UIButton infoButtonB;
	private int index;
	/// <summary>
	/// Stays -1 until SetParam assigns it.
	/// </summary>
	private long id = -1;
	public Label nameLabel;
	public Label yearLabel;
	public GameObject positionIcon;
	private List<GameObject> starList = new List<GameObject>();
	private int rarityCount;
	private int bonus_point;
	public GameObject starPrefab;
	private long m_footballerID;
	
	public long FootballerID
	{
		get { return m_footballerID; }
		set { m_footballerID = value; }
	}

	/// <summary>
	/// infoButtonA shows when bonus_point is exactly 0 and infoButtonB when it is above 0; a
	/// negative value hides both.
	/// </summary>
	void Update()
	{
		GameStateManager.DeactivateChildren(infoButtonA.gameObject, bonus_point == 0);
		GameStateManager.DeactivateChildren(infoButtonB.gameObject, bonus_point > 0);
		infoButtonA.gameObject.SetActiveRecursively(bonus_point == 0);
		infoButtonB.gameObject.SetActiveRecursively(bonus_point > 0);
	}
	
	public void SetParam(int _index, long _id, OwnedFootballerData _data, SelfTrainingScene _scene)
	{
		index = _index;
		id = _id;
		scene = _scene;
		nameLabel.Text = _data.commonData.name;
		yearLabel.Text = _data.commonData.playing_year;
		m_footballerID = _data.id;
		
		// スター生成
		Vector3 v = transform.position;
		RarityData rarityData = RarityDataManager.Get(_data.commonData.rarity_id);
		// The star count is the rarity record's id, so rarity id 3 gives three stars.
		rarityCount  = rarityData.id;

		for(int i = 0; i < rarityCount; ++i)
		{
			GameObject o = Instantiate(starPrefab) as GameObject;
			o.transform.parent = transform;
			// The stars form a row 90 units left of and 23 below the item origin, 22.2 apart, so
			// the third star (i = 2) sits at x - 45.6.
			o.transform.position = new Vector3(v.x - 90f + (22.2f * i), v.y - 23, v.z - 1);
			o.layer = gameObject.layer;
			starList.Add(o);
		}
		// ポジションアイコン
		positionIcon.renderer.material.mainTexture = Resources.Load(PlayerPositionIcon.GetIconPath((int)_data.commonData.position_id , true), typeof(Texture2D)) as Texture2D;
		// Pointing every button at this component sends its clicks here.
		button.scriptWithMethodToInvoke = this;
		infoButtonA.scriptWithMethodToInvoke = this;
		infoButtonB.scriptWithMethodToInvoke = this;

		SetInfoButton(_data.bonus_point);
	}
	
	public void OnClickButton()
	{
		if(scene!=null)
		{
			// false marks a plain selection and true an info request; clicks that come before
			// SetParam do nothing because scene is still null.
			scene.OnClickPanel(index, id, false);
		}
	}
	
	public void OnClickInfoButton()
	{
		if(scene!=null)
		{
			scene.OnClickPanel(index, id, true);
		}
	}

	public void SetInfoButton(int _point)
	{
		bonus_point = _point;
	}
}
