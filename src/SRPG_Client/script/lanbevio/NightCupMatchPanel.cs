/*
 * Fills one night cup row: it looks up schedule data by the result's cup_number and writes the cup
 * name and a start time shifted by a stored offset.
 */
using UnityEngine;
using System;

public class NightCupMatchPanel : MonoBehaviour
{
	public		Label		labelName;
	public		Label		labelStartTime;

	NightCupResultInfo info;

	public void SetData( NightCupResultInfo _data)
	{
		// Stored even when null or unmatched, in which case the labels keep their previous text.
		info			= _data;

		if( info != null)
		{
			NightCupScheduleData data	= NightCupScheduleDataManager.GetData( info.cup_number, 1);

			if( data != null)
			{
				labelName.Text				= string.Empty + data.GetCupName(false);
				// start_at is parsed as a DateTime and the TIME_DIFFERENCE preference as a
				// TimeSpan; either Parse throws if its string is not in a parseable form.
				labelStartTime.Text			= string.Format( TextDataManager.Change( "C_TOP_LABEL_CUP_NEXT_TIME" ) , DateTime.Parse( data.start_at ).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE"))));
			}
		}
	}

	public NightCupResultInfo GetNightCupResultInfo()
	{
		return info;
	}
}
