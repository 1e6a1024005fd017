/*
 * Static score counter backed by the instance set in Start. It updates the label and shakes it on
 * each gain.
 */
using UnityEngine;

public class Scores :MonoBehaviour {
	
	public UILabel label;
	
	int actualScore = 0;
	
	static Scores This;
	float initialScale;
	
	void Start() {
		This = this;
		
		label.text = 0.ToString();
		
		initialScale = label.transform.localScale.x;
	}
	
	public static int current {
		get {
			return This.actualScore;
		}
	}
	
	/// <summary>
	/// Returns true once the score passes a highscore that already existed.
	/// </summary>
	public static bool Count(int points) {
		return This.CountImpl( points );
	}
	
	/// <summary>
	/// Resets to zero and then adds the points, so SetCount(0) leaves 0 without a shake.
	/// </summary>
	public static void SetCount(int points) {
		This.actualScore = 0;
		This.label.text = 0.ToString();
		This.CountImpl( points );
	}
	
	bool CountImpl(int points) {
		
		// Zero is ignored, so the label neither changes nor shakes.
		if (points == 0) {
			return false;
		}
		
		actualScore += points;
		
		label.text = This.actualScore.ToString();

		iTween.ShakeScale(label.gameObject, new Vector3(initialScale*0.25f, initialScale*0.25f, initialScale*0.25f), 0.2f);
		
		return GameState.hadHighscore && actualScore > GameState.highscore;
	}
}
