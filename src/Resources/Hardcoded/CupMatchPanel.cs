/*
 * Shows a cup's name and next start time from two CupScheduleData entries looked up by the
 * result's cup number. The getters return what SetData stored.
 */
using UnityEngine;
using System;

public class CupMatchPanel : MonoBehaviour
{
	public		Label		labelName;
	public		Label		labelStartTime;

	CupResultInfo info;
	int cup_number;

	void Awake()
	{
	
	}

	// Use this for initialization
	void Start ()
	{
	
	}

	void  Update () 
	{
	
	}

	public void SetData( CupResultInfo _data)
	{
		info			= _data;

		if( info != null)
		{
			cup_number	= info.cup_number;
			CupScheduleData data		= CupScheduleDataManager.GetData( cup_number, 4);

			if( data != null)
			{
				labelName.Text				= string.Empty + data.GetCupName(false);
			}

			data						= CupScheduleDataManager.GetData( cup_number, 1);
			if( data != null)
			{

				// The start time is this entry's start_at plus the saved TIME_DIFFERENCE offset.
				// When japan_cup_flag is 1, this entry's cup name replaces the one set above.
				labelStartTime.Text			= string.Format( TextDataManager.Change( "C_TOP_LABEL_CUP_NEXT_TIME" ) , DateTime.Parse( data.start_at ).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE"))));
				if(data.japan_cup_flag == 1)
				{
					labelName.Text				= string.Empty + data.GetCupName(false);
				}

			}
		}
	}

	public int GetCupNumber()
	{
		return cup_number;
	}

	public CupResultInfo GetCupResultInfo()
	{
		return info;
	}

}
