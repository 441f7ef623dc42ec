/*
 * Holds one board cell's position, state, mine flag and neighbouring-mine count, and turns them
 * into a sprite name. GetTileSpriteName picks a base name from State, adds variants for flag mode
 * and event maps, then appends a minimap suffix or a size suffix based on the main camera.
 */
using UnityEngine;

public enum ETileState
{
	Lock,
	Open,
	Flag,
	Question,
	Mine,
	NotMine,
	GameOverMine,
}


public class Tile
{
	#region Field

	Vector2		coords;				// block position
	ETileState	state;
	bool		isMine;
	int			aroundMineCount;

	[SerializeField]
	UISprite		spriteBg;			// tile sprite

	#endregion

	#region Constructor

	public Tile()
	{
	}

	#endregion

	#region Property

	public Vector2 Coords
	{
		get { return coords; }
		set { coords = value; }
	}

	public ETileState State
	{
		get { return state; }
		set { state = value; }
	}

	public bool IsMine
	{
		get { return isMine; }
		set { isMine = value; }
	}

	public int AroundMineCount
	{
		get{ return aroundMineCount; }
		set{ aroundMineCount = value; }
	}

	#endregion

	#region Method

	/// <summary>
	/// An open tile shows "block_mine" if it is a mine and otherwise "block_N" for its neighbour
	/// count. A locked tile becomes "block_flag_mode" in flag mode, and on an event map outside the
	/// minimap it gets "_white". For example, a locked event-map tile at camera size 5 gives
	/// "block_lock_white_16".
	/// </summary>
	public string GetTileSpriteName(TileManager.ETileMode tileMode, bool useMinimap = false, bool isEventMap = false)
	{
		string		sprite_name = string.Empty;

		if( State == ETileState.Open )
		{
			if( IsMine )
			{
				sprite_name = "block_mine";
			}
			else
			{
				sprite_name = string.Format( "block_{0}", AroundMineCount );
			}
		}
		else if( State == ETileState.Flag )
		{
			sprite_name = "block_flag";
		}
		else if( State == ETileState.Question )
		{
			sprite_name = "block_question";
		}
		else if( State == ETileState.Lock )
		{
			if( tileMode == TileManager.ETileMode.Flag )
			{					
				sprite_name = "block_flag_mode";
			}
			else
			{
				sprite_name = "block_lock";
				if( isEventMap == true )
				{
					if( useMinimap == false )
					{
						sprite_name += "_white";
					}
				}
			}
		}
		else if( State == ETileState.Mine )
		{
			sprite_name = "block_mine";
		}
		else if( State == ETileState.NotMine )
		{
			sprite_name = "block_mine_wrong";
		}
		else if( State == ETileState.GameOverMine )
		{
			sprite_name = "block_mine_gameover";
		}


		if( useMinimap == true )
		{
			sprite_name += "_minimap";
		}
		else
		{
			// Reached only outside the minimap, so a main camera must exist here; sizes above 3
			// get the "_16" sprite variant.
			if( Camera.main.orthographicSize > 3.0f )
				sprite_name += "_16";
		}

		return sprite_name;
	}
	#endregion
}
