/*
 * Fills two award slots, left (index 0) and right (index 1), for a cup. startChange resolves the
 * cup's schedule, latches the cup number when any award is marked for display, and calls setData.
 * setData reads that schedule's awards and, for a user past the tutorial, hands the first LEFT and
 * the first RIGHT award to setupAward, then clears any slot left empty. setupAward shows an item
 * icon or a footballer avatar with rarity stars, or tears the slot down. startChange writes
 * japancupFlg and cup_number and later calls read them, so startChange is the entry point.
 */
using UnityEngine;
using System;
using Master;
using PlayerAvatar;
using DataBase;

public class AwardWindow : MonoBehaviour
{
	public GameObject[] image_Award;
    public GameObject[] image_Position;
    public AvatarController[] avatar_Award;
    public GuiCameraClipController[] clipCamera;
    public Label[] label_Name;
    public Label label_Aword;
    public GameObject award_window_leftItem;
    public GameObject[] posStarLeft;
    public GameObject[] posStarRight;
    public GameObject ImageBarRight;
    
    /// <summary>
    /// Stays 0 until startChange finds a displayable award. Once it is set, later startChange calls
    /// with a positive number are ignored and only 0 gets through.
    /// </summary>
    int cup_number;
	CampaignInfoDialog campaign;
    /// <summary>
    /// Set by startChange from the type-1 schedule's japan_cup_flag. setData uses it to pick
    /// schedule type 1 when it is 1 and type 4 otherwise.
    /// </summary>
    int japancupFlg;
    CupScheduleData scheduleData;
    
	void Awake()
    {
        // All optional pieces start hidden, and setupAward turns on only those that match the
        // award found for each slot.
        if ( image_Award[0] != null )
        {
            image_Award[0].SetActive( false );
        }
        if ( image_Award[1] != null )
        {
            image_Award[1].SetActive( false );
        }
        if ( award_window_leftItem != null ) 
        {
            award_window_leftItem.SetActive( false );
        }
        if ( ImageBarRight.activeSelf == true )
        {
            ImageBarRight.SetActive( false );
        }

    }
    // Use this for initialization
    void Start()
    {
		// Looked up once. If no CampaignInfoDialog exists at Start, Update moves the left avatar
		// onto the cut-scene layer every frame.
		campaign = FindObjectOfType(typeof(CampaignInfoDialog)) as CampaignInfoDialog;
    }
    
    // Update is called once per frame
    void Update()
    {
		if ( campaign == null )
        {
            if ( avatar_Award[0] != null )
			{
				ChangeTargetLayer(avatar_Award[0].transform, "(Cut Scene) Initiator");
			}
		}
    }
    public void setData(int in_cupNumber)
    {

        // A cup number of 0 does nothing, so startChange's fallback calls leave the slots as they
        // are.
        if( in_cupNumber != 0 )
        {
            CupScheduleData cupSchedule = null;
            if( japancupFlg == 1 ){
                cupSchedule = CupScheduleDataManager.GetData(in_cupNumber,1);
            }else{
                cupSchedule = CupScheduleDataManager.GetData(in_cupNumber,4);
            }

            if( cupSchedule != null )
            {
                label_Aword.text = cupSchedule.GetAwardName(false);
                CupAwardData[] awards = CupAwardDataManager.GetAwards( cupSchedule.id, 1 );
                if( awards != null )
                {
                    // Bit 0x01 marks the left slot as filled and 0x02 the right, so only the first
                    // award per side is used. Example: awards LEFT, LEFT, RIGHT give check 0x03,
                    // and the second LEFT is skipped.
                    int check = 0;
				    UserData userData = GameStateManager.UserData.Value;
                    if( userData != null )
                    {
                        if( userData.tutorial == TutorialState.COMPLETION )
                        {
                           for( int i=0; i< awards.Length; ++i )
                            {
                                if( awards[i].show_top == CupAwardData.SHOW_TOP.LEFT )
                                {
                                    if( (check & 0x01) == 0 )
                                    {
                                        // The left and right clip cameras get centre positions
                                        // that differ only in the first component, 46 against 196.
                                        clipCamera[0].UpdateSetting(new GuiCameraClipController.CenterPosition(46f,-298f,599f));
                                        clipCamera[0].setUpdateSetting(true);
                                        
                                        setupAward(0, awards[i].item_id, awards[i].footballer_id);
                                        
                                        check |= 0x01;
                                    }
                                }
                                else if( awards[i].show_top == CupAwardData.SHOW_TOP.RIGHT )
                                {
                                    if( (check & 0x02) == 0 )
                                    {
                                        clipCamera[1].UpdateSetting(new GuiCameraClipController.CenterPosition(196f,-298f,599f));
                                        clipCamera[1].setUpdateSetting(true);
                                        
                                        setupAward(1, awards[i].item_id, awards[i].footballer_id);
                                        
                                        check |= 0x02;
                                    }
                                }
                            } 
                       }
                   }

                   // Reached whether or not the user and tutorial checks passed, so a missing user
                   // or an unfinished tutorial clears both slots. A null awards array skips this
                   // and leaves the slots untouched.
                   if ( (check & 0x01) == 0 )
                   {
                       setupAward(0, 0, 0);
                   }
                   if ( (check & 0x02) == 0 )
                   {
                       setupAward(1, 0, 0);
                   }
                }
            }
        }
    }

	/// <summary>
	/// レイヤーを変更する.
	/// </summary>
	/// <param name="in_trans">
	/// ターゲット.
	/// </param>
	/// <param name="in_name">
	/// レイヤー名.
	/// </param>
	void ChangeTargetLayer( Transform in_trans, string in_name  )
	{
		// Sets the node, then each child before recursing, so every descendant ends on the named
		// layer.
		in_trans.gameObject.layer = LayerMask.NameToLayer( in_name );
		foreach( Transform t in in_trans ) 
		{
			t.gameObject.layer = LayerMask.NameToLayer( in_name );
			ChangeTargetLayer( t, in_name );
		}
	}
    
    /// <summary>
    /// A nonzero item id wins over a footballer id, and both ids zero clears the slot. The star
    /// loops read seven entries of posStarLeft for slot 0 and of posStarRight otherwise.
    /// </summary>
    private void setupAward(int in_index, int in_item_id, int in_footballer_id)
    {
        GameObject[] posstar = null;
        if( in_index == 0 )
        {
            posstar = posStarLeft;
        }
        else
        {
            posstar = posStarRight;
        }
        
        if( in_item_id != 0 )
        {
            // Item mode tears down the avatar, its clip camera, the name label and the position
            // image, and hides the stars. It does this only while the avatar is still there, so a
            // second item call skips the block.
            if ( avatar_Award[in_index] != null )
			{
				UnityEngine.Object.Destroy( avatar_Award[in_index].gameObject );
				avatar_Award[in_index] = null;
				
      			UnityEngine.Object.Destroy( clipCamera[in_index].gameObject );
				clipCamera[in_index] = null;
				
				UnityEngine.Object.Destroy( label_Name[in_index].gameObject );
				label_Name[in_index] = null;
				
				UnityEngine.Object.Destroy( image_Position[in_index].gameObject );
				image_Position[in_index] = null;
				
				for( sbyte i=0; i<7; ++i )
				{
					if( posstar[i].activeSelf )
					{
						posstar[i].SetActive( false );
					}
				}
			}

            ItemData item = ItemDataManager.Get(in_item_id);
            if( item != null )
            {
                if ( image_Award[in_index] != null ) 
                {
                    image_Award[in_index].SetActive( true );
                    image_Award[in_index].renderer.material.mainTexture = item.LoadIcon();
                }
                // The left item panel belongs to slot 0 only.
                if( in_index == 0 )
                {
                    award_window_leftItem.SetActive(true);
                }
            }
        }
        else if( in_footballer_id != 0 )
        {
            // Footballer mode shows the right bar for slot 1 and removes the item image, the
            // reverse of item mode.
            if( in_index == 1 )
            {
                    ImageBarRight.SetActive(true);
            }
            if ( image_Award[in_index] != null )
            {
                UnityEngine.Object.Destroy( image_Award[in_index] );
                image_Award[in_index] = null;
            }
            
			UserData userData = GameStateManager.UserData.Value;
			PcFootballerData footballerData = PcFootballerDataManager.Get(in_footballer_id);
            
            if( footballerData != null && userData != null )
            {
				// Goalkeepers wear the user's keeper uniform, and every other position wears the
				// field uniform.
				UniformAvatarInfomation uniform = footballerData.position_id != FootballerPositionType.GK ? userData.field_uniform : userData.keeper_uniform;

                // Uses the slot's avatar, label and camera directly, so the slot must not have
                // been torn down by an earlier item or empty call. Person data is applied before
                // the uniform, and Generate runs last.
                avatar_Award[in_index].Infomation.SetInfomation( footballerData.person );
				avatar_Award[in_index].Infomation.SetInfomation( uniform );
				avatar_Award[in_index].Generate();
				
				avatar_Award[in_index].PlayAnimation( PlayerAvatar.AnimationId.C_Select );
				
                label_Name[in_index].Text = footballerData.name;
                
                if ( clipCamera != null )
                {
                    clipCamera[in_index].gameObject.camera.orthographicSize = 60f;
                    clipCamera[in_index].gameObject.camera.clearFlags = CameraClearFlags.Depth;
                }

                // rarity_id of the seven stars are lit, e.g. rarity 4 lights entries 0 to 3 and
                // hides 4 to 6.
                int get_count = footballerData.rarity_id;
                for( int i=0; i<7; ++i )
                {
                    if( i < get_count )
                    {
                        posstar[i].SetActive(true);
                    }
                    else
                    {
                        posstar[i].SetActive(false);
                    }
                }
                
                if( in_index == 0 )
                {
                    award_window_leftItem.SetActive(false);
                }
            }
        }
        else
        {
			// Empty mode removes the avatar and camera and hides the stars if the avatar is still
			// present, then drops the item image. The name label and position image are kept.
			if ( avatar_Award[in_index] != null )
			{
				UnityEngine.Object.Destroy( avatar_Award[in_index].gameObject );
				avatar_Award[in_index] = null;

                UnityEngine.Object.Destroy( clipCamera[in_index].gameObject );
                clipCamera[in_index] = null;

				for( sbyte i=0; i<7; ++i )
				{
					if( posstar[i].activeSelf )
					{
						posstar[i].SetActive( false );
					}
				}
			}

            if ( image_Award[in_index] != null )
            {
                UnityEngine.Object.Destroy( image_Award[in_index] );
                image_Award[in_index] = null;
            }

        }
    }
    
    public void startChange(int in_cupNumber)
    {
        // Award data is loaded on first use, when the manager holds no entries.
        if( CupAwardDataManager.Count == 0 )
        {
            CupAwardDataManager.Instance.Load();
        }
        
        if( in_cupNumber > 0 && cup_number == 0 )
        {
            bool result = false;
          
            // The type-1 schedule decides japancupFlg. When the flag is 0, or no type-1 schedule
            // exists, the lookup is redone with type 4 and that result is used.
            scheduleData = CupScheduleDataManager.GetData(in_cupNumber,1);
            japancupFlg = scheduleData != null ? scheduleData.japan_cup_flag : 0;
            
            if( japancupFlg == 0 )
            {
                scheduleData = CupScheduleDataManager.GetData(in_cupNumber,4);
            }
            if( scheduleData != null  ) 
            {
                Debug.Log( "schedule: " + scheduleData.id );
                CupAwardData[] awards = CupAwardDataManager.GetAwards( scheduleData.id, 1 );
                // result turns true on the first award whose show_top is anything but NONE.
                for( int i=0; i<awards.Length; ++i )
                {
                    if( awards[i].show_top != CupAwardData.SHOW_TOP.NONE )
                    {
                        result = true;
                        break;
                    }
                }
            }
            
            // Only a displayable award latches cup_number. Otherwise setData(0) runs, which
            // changes nothing.
            if( result )
            {
                cup_number = in_cupNumber;
                setData( cup_number ); 
            }
            else
            {
                setData( 0 );
            }
        }
        else if( in_cupNumber == 0 )
        {
            // Zero is passed on, but setData ignores it. Negative numbers, and positive ones once
            // cup_number is set, reach no call at all.
            setData( in_cupNumber );
        }
	}
}
