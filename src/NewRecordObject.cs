/*
 * Hidden until Activate is called, then fades the tint alpha of the given material in over
 * fadeTime.
 */
using UnityEngine;

public class NewRecordObject : MonoBehaviour {
	
	float time;
	float allTime;
	
	void Start(){
		renderer.enabled = false;
		enabled = false;
	}
	
	public void Activate(Material material, float fadeTime) {
		renderer.material = material;
		renderer.enabled = true;
		time = fadeTime;
		allTime = fadeTime;
		enabled = true;
	}
	
	void Update() {
		time -= Time.deltaTime;
		Color newColor = renderer.material.GetColor("_TintColor");
		// For example, with fadeTime 2, after 0.5 seconds the alpha is 0.25, and it stays at 1
		// once the time has passed.
		newColor.a = Mathf.Clamp01(1 - time/allTime );
		renderer.material.SetColor( "_TintColor", newColor );
	}
}
