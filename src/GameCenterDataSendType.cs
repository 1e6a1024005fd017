/*
 * Data send modes: reliable is 0 and unreliable is 1.
 */
using UnityEngine;

public enum GameCenterDataSendType  {
	
	RELIABLE 		= 0, 
	UNRELIABLE 		= 1
	 
}
