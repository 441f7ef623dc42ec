/*
 * Holds one shared flag, isOnFirst, which starts true, reached through the Singleton base.
 */
using UnityEngine;

public class FlagManager : Singleton<FlagManager>
{
	public bool isOnFirst = true;
}
