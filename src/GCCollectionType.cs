/*
 * Collection scope where friends is 0 and global is 1, the reverse of GPCollectionType.
 */
using UnityEngine;

public enum GCCollectionType  {
	
	FRIENDS 	= 0, 
	GLOBAL 		= 1
}
