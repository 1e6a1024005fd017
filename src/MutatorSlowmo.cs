/*
 * A pickup that shows a particle effect at its spot and, on the first contact from the Blob layer,
 * starts a slow-motion period through GameState. It then plays a sound, spawns a pick effect and
 * removes both itself and its effect.
 */
using UnityEngine;

public class MutatorSlowmo : MonoBehaviour {

	public float duration = 3;
	public float slowdown = 0.5f;
	
	public AudioClip[] sounds;

	GameObject effect;
	bool done;
	
	void Start() {
	
		effect = (GameObject)Instantiate(Showroom.avatar.slowMoMutator);
		effect.transform.position = transform.position;
	}
	
	/// <summary>
	/// Stopping the particles keeps the effect from emitting after the pickup is gone.
	/// </summary>
	void OnDestroy(){
		if(effect != null){
			effect.particleSystem.Stop();
		}
	}
	
	void OnTriggerEnter(Collider collider) {
	
		// Destroy takes effect later, so this flag stops repeated triggers within the same frame.
		if (done) {
			return;
		}
		
		if (collider.gameObject.layer == LayerMask.NameToLayer("Blob")) {
			GameState.Slowmo(duration, slowdown);
			
			Music.PlayCommonSound(sounds);
			
			done = true;
			
			GameObject pickEffect = Showroom.avatar.slowMoMutatorPick;
			Instantiate(pickEffect, transform.position, Quaternion.identity);
			Destroy( effect );
			Destroy( gameObject );
		}
	}
}
