/*
 * Sets level-progress gauges from the maximum grade stored per level in
 * CommunityInfo.LevelInfoData. SetLevelGrade fills a sprite between the min and max offsets. The
 * static CalculateScale instead returns a width in units.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using DrareVo.Common;

[ExecuteInEditMode]
public class LevelGauge : MonoBehaviour
{
	[SerializeField]
	private UISprite gauge;

	// 시작점으로부터 더 앞에서 시작하기 위한 오프셋
	[SerializeField]
	private float min = 0.13f;
	// 끝점으로부터 미리 제한하기 위한 오프셋
	[SerializeField]
	private float max = 0.87f;

	// Use this for initialization
	void Start ()
	{
	}

	public void SetLevelGrade( int level, int levelGrade )
	{
		// A level of zero or below is looked up as level 1, and a level missing from the table
		// leaves the gauge unchanged.
		if( level <= 0 )
			level = 1;

		int maxLevelGrade = 1;

		Dictionary< int, int > levelInfo = CommunityInfo.Instance.LevelInfoData;
		if( levelInfo != null &&
			levelInfo.TryGetValue( level, out maxLevelGrade ) )
		{
			if( gauge != null )
			{
				gauge.fillAmount = CalculateAmount( levelGrade, maxLevelGrade );
			}
		}
	}
	
	// ep. 0.13 ~ 0.87의 진행도 리턴
	private float CalculateAmount( int levelGrade, int maxLevelGrade )
	{
		float retVal = 0.0f;

		// The clamped values are written back into the fields.
		min = Math.Max( 0, min );
		max = Math.Min( 1, max );

		if( maxLevelGrade <= 1 )
			retVal = 0;
		else
			retVal = (float)levelGrade / (float)maxLevelGrade;

		// Example: grade 5 of 10 with offsets 0.13 and 0.87 gives 0.5 * 0.74 + 0.13 = 0.5.
		retVal = retVal * ( max - min ) + min;

		return retVal;
	}

	public static Vector3 CalculateScale( Vector3 scale, int level, int levelGrade, long maxGaugeWidth )
	{
		if( level <= 0 )
			level = 1;

		int maxLevelGrade = 1;

		Dictionary< int, int > levelInfo = CommunityInfo.Instance.LevelInfoData;
		if( levelInfo != null &&
			levelInfo.TryGetValue( level, out maxLevelGrade ) )
		{
			if( maxLevelGrade <= 1 )
				return new Vector3( 0, scale.y, scale.z );	

			if( levelGrade > maxLevelGrade )
				levelGrade = maxLevelGrade;
			
			// Long integer math truncates: grade 3 of 7 at width 200 gives 600 / 7 = 85.
			return new Vector3( (levelGrade * maxGaugeWidth / maxLevelGrade), scale.y, scale.z );
		}

		return scale;
	}


}
