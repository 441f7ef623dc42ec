/*
 * Stores a recorded input event (frame, timestamp, clicked cell and action) and converts it to and
 * from the text form "frame:timestamp:x:y:action". ToString writes that form, and the string
 * constructor reads it back.
 */
using System;
using UnityEngine;


public class NationReplayData
{
	public string _nation;
	public string _rawReplayData;
	public string _userName;
}

public class ReplayData
{
	public ulong _frameNo;
	public double _timestamp;
	public Vector2 _clickedCoords;
	public int _action;	


	public ReplayData()
	{
		_frameNo = 0;
		_timestamp = 0;
		_clickedCoords = Vector2.zero;
		_action = 0;
	}


	public ReplayData(string rawData)
	{
		// Needs at least five colon-separated fields; a missing field or a non-numeric one makes
		// the Parse calls throw.
		string[] data = rawData.Split( new char[] { ':' } );

		_frameNo					= UInt64.Parse( data[0] );
		_timestamp					= Double.Parse( data[1] );
		_clickedCoords.x			= Int32.Parse( data[2] );
		_clickedCoords.y			= Int32.Parse( data[3] );
		_action						= Int32.Parse( data[4] );
	}

	public ReplayData(UInt64 frameNo, double timestamp, Vector2 coords, ReplayDataActionType action)
	{
		_frameNo					= frameNo;
		_timestamp					= timestamp;
		_clickedCoords				= coords;
		_action						= ( int )action;
	}

	override public string ToString()
	{
		// The timestamp is written with three decimals, for example "12:1.500:3:4:1".
		return string.Format( "{0}:{1:F3}:{2}:{3}:{4}", _frameNo, _timestamp, _clickedCoords.x, _clickedCoords.y, _action );
	}
}
