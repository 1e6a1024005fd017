/*
 * Five dialog outcomes, zero to four, with no CLOSED value, unlike AndroidDialogResult.
 */
using UnityEngine;

public enum IOSDialogResult {
	YES 	= 0,
	NO  	= 1,
	RATED 	= 2,
	REMIND 	= 3,
	DECLINED = 4
}
