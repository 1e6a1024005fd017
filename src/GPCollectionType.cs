/*
 * Collection scope where global is 0 and friends is 1, the reverse of GCCollectionType.
 */
using UnityEngine;

public enum GPCollectionType  {
	
	GLOBAL 	 = 0, 
	FRIENDS  = 1
}
