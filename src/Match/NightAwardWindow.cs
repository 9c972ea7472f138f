/*
 * Shows the award for a night cup as an item icon, as a footballer avatar with name and rarity
 * stars, or as nothing. startChange checks the cup's schedule for any award flagged to show on
 * top, and only then stores the cup number and passes it to setData. setData takes the first award
 * marked LEFT, and setupAward builds the display from it. setupAward destroys the objects that its
 * chosen case does not use and sets their fields to null, so after one case has run, the other
 * cases cannot use those objects again.
 */
using UnityEngine;

public class NightAwardWindow : MonoBehaviour {

	public GameObject			m_imageAward;
	public GameObject			m_imagePosition;
	
	public PlayerAvatar.AvatarController	m_avatar_Award;
	public GuiCameraClipController			m_clipCamera;

	/// <summary>
	/// Indexed 0 to 6; setupAward reads exactly seven entries, so the array must hold at least
	/// seven.
	/// </summary>
	public GameObject[] 	posStar;					// 星の色を変更するのに必要

	public Label			m_labelName;				// 選手名
	
	/// <summary>
	/// Stays 0 until a cup with a top-shown award is accepted; once it is set, startChange ignores
	/// any later positive cup number.
	/// </summary>
	private				int	m_cupNumber=0;

	private	NightCupScheduleData				nigntSchedule;

	// ----------------------------------------------------------------

	void Start () {
		// Hidden until setupAward loads an item texture into it.
		m_imageAward.SetActive(false);
	}
	
	void Update () {
	}
	
	// ----------------------------------------------------------------

	public void setData( int in_cupNumber ) {
		// Cup number 0 means no cup, so nothing is shown or destroyed.
		if (  in_cupNumber == 0 ) {
			return;
		}

		NightCupScheduleData	lvNigntSchedule	=	NightCupScheduleDataManager.GetData(in_cupNumber, 4);
		if( lvNigntSchedule != null ) {

			NightCupAwardData[]	lvAward		=	NightCupAwardDataManager.GetAwards( lvNigntSchedule.id, 1 );
			if( lvAward != null ) {

				// Bit 0 marks that a LEFT award has been set up, so only the first LEFT award in
				// array order is used.
				int		lvFlag	=	0;

				for( int ii=0; ii<lvAward.Length; ii++ ) {
					if( lvAward[ii].show_top == NightCupAwardData.SHOW_TOP.LEFT &&
						(lvFlag & 1) == 0 ) {
						// A fixed center is given to the clip camera before the avatar is built.
						m_clipCamera.UpdateSetting(new GuiCameraClipController.CenterPosition(-46f, -298f, 599f));
						m_clipCamera.setUpdateSetting(true);
						setupAward( lvAward[ii].item_id,  lvAward[ii].footballer_id);
						lvFlag	|=	0x01;
					}
				}

				// Without any LEFT award, setupAward(0, 0) clears the displays.
				if( (lvFlag & 1) == 0 ) {
					setupAward(0, 0);
				}
			}
		}
	}

	/// <summary>
	/// A nonzero item id wins, even when a footballer id is also given; otherwise a nonzero
	/// footballer id shows the avatar; with both ids 0 the award displays are removed.
	/// </summary>
	void setupAward(  int in_itemId, int in_footballerId  ) {
		if ( in_itemId != 0 ) {
			// Item case: the avatar, clip camera, name label and position image are destroyed and
			// their fields nulled, so this block runs only once; the stars are switched off.
			if( m_avatar_Award != null ) {
				Destroy(m_avatar_Award.gameObject);
				m_avatar_Award			=	null;
				Destroy(m_clipCamera.gameObject);
				m_clipCamera			=	null;
				Destroy(m_labelName.gameObject);
				m_labelName				=	null;
				Destroy(m_imagePosition.gameObject);
				m_imagePosition			=	null;

				for( sbyte ii=0; ii<7; ii++ ) {
					if( posStar[ii].activeSelf ) {
						posStar[ii].SetActive( false );
					}
				}
			}

			// If the item id is unknown, the icon keeps its earlier texture and visibility.
			ItemData	lvItem	=	ItemDataManager.Get( in_itemId );
			if( lvItem != null ) {
				m_imageAward.renderer.material.mainTexture	=	lvItem.LoadIcon();

				m_imageAward.SetActive(true);
			}
		} else if(  in_footballerId  != 0  ) {
			// Footballer case: the item icon is destroyed for good.
			if( m_imageAward != null ) {
				Destroy(m_imageAward);
				m_imageAward			=	null;
			}

			UserData			lvUserInfo		=	GameStateManager.UserData.Value;
			PcFootballerData	lvPcFootball	=	PcFootballerDataManager.Get(in_footballerId);

			if( lvPcFootball != null && lvUserInfo != null ) {
				// Goalkeepers wear the user's keeper uniform, and every other position wears the
				// field uniform.
				UniformAvatarInfomation	lvUniform	=	lvPcFootball.position_id == FootballerPositionType.GK ? lvUserInfo.keeper_uniform : lvUserInfo.field_uniform;

				// Person and uniform must be set before Generate builds the avatar.
				m_avatar_Award.Infomation.SetInfomation(	lvPcFootball.person	);
				m_avatar_Award.Infomation.SetInfomation(	lvUniform	);
				m_avatar_Award.Generate();
				m_avatar_Award.PlayAnimation(PlayerAvatar.AnimationId.C_Select, PlayMode.StopSameLayer);

				m_labelName.Text		=	lvPcFootball.name;
				
				if (m_clipCamera != null) {
					m_clipCamera.camera.orthographicSize = 45.0f;
					m_clipCamera.camera.clearFlags = CameraClearFlags.Depth;
				}

				// Stars below the rarity light up. For example, rarity 3 turns on stars 0 to 2 and
				// turns off 3 to 6; rarity 0 shows none.
				int lvRarityId		=	lvPcFootball.rarity_id;
				for( sbyte ii=0; ii<7; ii++ ) {
					if( ii < lvRarityId ) {
						posStar[ii].SetActive(true);
					} else {
						posStar[ii].SetActive(false);
					}
				}
			}
		} else {
			// Neither id: the avatar and clip camera go, but the name label and position image are
			// kept.
			if( m_avatar_Award != null ) {
				Destroy(m_avatar_Award.gameObject);
				m_avatar_Award				=	null;
				Destroy(m_clipCamera.gameObject);
				m_clipCamera				=	null;

				for( sbyte ii=0; ii<7; ii++ ) {
					if( posStar[ii].activeSelf ) {
						posStar[ii].SetActive( false );
					}
				}
			}

			if( m_imageAward != null ) {
				Destroy(m_imageAward);
				m_imageAward			=	null;
			}
		}
	}

	public void startChange(	int in_cupNumber	) {

		// Award data is loaded before any lookup, including the one inside setData.
		NightCupAwardDataManager.Instance.Load();

		if( in_cupNumber > 0 &&
			m_cupNumber == 0 ) {

			bool		lvShowTop	=	false;

			nigntSchedule = NightCupScheduleDataManager.GetData(in_cupNumber, 0);

			if( nigntSchedule != null ) {
				NightCupAwardData[]	lvAward		=	NightCupAwardDataManager.GetAwards(  nigntSchedule.id, 1  );

				for( short ii=0; ii<lvAward.Length; ii++ ) {
					// Any award whose show_top is not NONE makes the cup count as shown.
					if( lvAward[ii].show_top != NightCupAwardData.SHOW_TOP.NONE ) {
						lvShowTop	=	true;
						break;
					}
				}
			}
			
			if( lvShowTop ) {
				m_cupNumber	=	in_cupNumber;

				setData( m_cupNumber );
			} else {
				// setData(0) returns at once, so the window is left as it is and m_cupNumber stays
				// 0, ready to accept a later cup.
				setData( 0 );
			}
		} else if( in_cupNumber == 0 )
		{
			setData( in_cupNumber );
		}
	}
}
