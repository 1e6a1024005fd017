/*
 * Base component for movable pieces. It holds the shared tuning values and the scoring, touch and
 * done flags that subclasses update. It also offers a lookup that finds the Move belonging to any
 * related GameObject.
 */
using UnityEngine;

public class Move : MonoBehaviour {
	
	public int points = 1;
	public float height;
	public float heightToNext;
	public float camHeight;
	public float delayToNext;
	public float avatarOffset = 2f;

	public bool main = true;
	public bool trackThis = true; // if not - may be occluded by new spawned movements	
	[HideInInspector]
	public float normalizedDoneDistance;
	public float deathSpeedMultiplier = 1f;
	
	[HideInInspector]
	public bool allowSplash = true;
	
	public bool followAvatar;
    public bool simpleContactEffect;
	
	[HideInInspector]
	public bool scored;
	[HideInInspector]
	public bool touched;
	
	[HideInInspector]
	public Vector3 startPoint;
	[HideInInspector]
	public float delay;
	
	[HideInInspector]
	public DeathSomething death;
	
	public string[] forbidden;

    [HideInInspector]
    public bool hasDone;
    [HideInInspector]
    public bool hasClosed;
	
	public virtual void OnPositionChanged() {

	}
	
	public static Move FindMove(GameObject inGO) {
		
		if (inGO == null) {
			return null;
		}
		
		// The object itself and its children are searched first.
		Move move = inGO.GetComponentInChildren<Move>();
		
		// If none is found, the code climbs the parents one level at a time and stops at the first
		// Move. It returns null when the root has none.
		if (move == null) {
			GameObject cgo = inGO;
			while(cgo.transform.parent != null) {
				cgo = cgo.transform.parent.gameObject;
				move = cgo.GetComponent<Move>();
				if (move != null) {
					break;
				}
			}
		}
		
		return move;
	}
}
