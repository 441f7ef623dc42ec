/*
 * Holds a serializable map description (grid size, difficulty, tile string, nation, colour data
 * and background placement) and derives mine counts and time limits from it. TileCount counts the
 * 'o' and 'm' characters in rawTileData and caches the result, so later changes to rawTileData are
 * not seen. Mines, CalcPivotTime, GetGradeTime and CalcWinGrade all build on that count.
 */
using UnityEngine;
using System;

[Serializable]
public class RawMapData
{
	#region Field

	public int rows;
	public int cols;
	public int difficulty;
	/// <summary>
	/// -1 means not yet counted; the first TileCount read replaces it.
	/// </summary>
	int tileCount = -1;

	// rawdata
	public string rawTileData;
	public string nation;
	public string rawTileColorData;
	public string bgImageName;
	public float bgPostionX;
	public float bgPostionY;

	#endregion

	#region Constructor

	public RawMapData()
	{
		rows = 0;
		cols = 0;
		difficulty = 1;
		rawTileData = string.Empty;
		bgImageName = string.Empty;
		bgPostionX = 0.0f;
		bgPostionY = 0.0f;
	}

	#endregion

	#region Property

	public int Mines
	{
		get { return GetMineCount(); }
	}

	public int TileCount
	{
		get
		{
			if( tileCount < 0 )
			{
				tileCount = 0;
				for( int i = 0; i < rawTileData.Length; i++ )
				{
					if( rawTileData[i] == 'o' || rawTileData[i] == 'm' )
						tileCount++;
				}
			}
			return tileCount;
		}
	}

	#endregion

	#region Method

	/// <summary>
	/// Difficulties 1 to 5 scale the tile count and truncate toward zero: 55 tiles at difficulty 1
	/// give 5.5, which becomes 5. Difficulty 0 counts the 'm' characters instead, and any other
	/// value gives 0.
	/// </summary>
	int GetMineCount()
	{
		float mines = 0.0f;

		if( difficulty == 1 )
		{
			mines = TileCount * 0.1f;
		}
		else if( difficulty == 2 )
		{
			mines = TileCount * 0.11f;
		}
		else if( difficulty == 3 )
		{
			mines = TileCount * 0.115f;
		}
		else if( difficulty == 4 )
		{
			mines = TileCount * 0.12f;
		}
		else if( difficulty == 5 )
		{
			mines = TileCount * 0.122f;
		}
		else if( difficulty == 0 )
		{
			for( int i = 0; i < rawTileData.Length; i++ )
			{
				if( rawTileData[i] == 'm' ) mines++;
			}
		}

		return ( int )mines;
	}


	/// <summary>
	/// Uses the same ratios as the instance method, but grade 0 gives a fixed 3 mines.
	/// </summary>
	public static int GetMineCount(int tileCount, int grade)
	{
		float mines = 0.0f;

		if( grade == 1 )
		{
			mines = tileCount * 0.1f;
		}
		else if( grade == 2 )
		{
			mines = tileCount * 0.11f;
		}
		else if( grade == 3 )
		{
			mines = tileCount * 0.115f;
		}
		else if( grade == 4 )
		{
			mines = tileCount * 0.12f;
		}
		else if( grade == 5 )
		{
			mines = tileCount * 0.122f;
		}
		else if( grade == 0 )
		{
			mines = 3;
		}

		return ( int )mines;
	}

	/// <summary>
	/// Half a second per tile, scaled by difficulty: 100 tiles at difficulty 3 give 50 × 1.3 = 65.
	/// Any other difficulty keeps the unscaled value.
	/// </summary>
	float CalcPivotTime()
	{
		float pivotTime = TileCount * 0.5f;

		if( difficulty == 1 )
		{
			pivotTime *= 1.0f;
		}
		else if( difficulty == 2 )
		{
			pivotTime *= 1.15f;
		}
		else if( difficulty == 3 )
		{
			pivotTime *= 1.3f;
		}
		else if( difficulty == 4 )
		{
			pivotTime *= 1.45f;
		}
		else if( difficulty == 5 )
		{
			pivotTime *= 1.6f;
		}

		return pivotTime;
	}

	/// <summary>
	/// Grade 1 allows half the pivot time and every other grade the full pivot: a pivot of 65 gives
	/// 32 (32.5 truncated) and 65.
	/// </summary>
	public int GetGradeTime(int grade)
	{
		float pivotTime = CalcPivotTime();

		if( grade == 1 )
		{
			return ( int )( pivotTime * 0.5f );
		}
		else if( grade == 2 )
		{
			return ( int )( pivotTime * 1.0f );
		}

		return ( int )( pivotTime * 1.0f );
	}

	/// <summary>
	/// With a pivot of 65, a time of 30 gives grade 1, a time of 60 gives grade 2, and a time of 70
	/// gives grade 3.
	/// </summary>
	public int CalcWinGrade(int time)
	{
		float pivotTime = CalcPivotTime();

		if( time <= GetGradeTime( 1 ) )
			return 1;
		else if( time <= GetGradeTime( 2 ) )
			return 2;

		return 3;
	}

	#endregion
}
