/*
 * A pickup shows an idle coin effect at its spot. When an object on the Blob layer enters its
 * trigger, it plays a sound, adds amount to the collectables, spawns a collect effect and removes
 * itself.
 */
using UnityEngine;
 
public class Collectable : MonoBehaviour {
	public int amount;
	GameObject spawnedEffect;
	bool done;
	
	void Start () {
		spawnedEffect = Instantiate(Showroom.avatar.coin01) as GameObject;
		spawnedEffect.transform.position = transform.position;
	}
	
	void OnDestroy() {
		
		if (spawnedEffect != null) {
			spawnedEffect.particleSystem.Stop();
		}
	}
	
	void OnTriggerEnter(Collider collider) {
		
		// Destroy takes effect only at frame end, so done stops a second trigger counting the coin
		// twice.
		if (done) {
			return;
		}
		
		if (collider.gameObject.layer == LayerMask.NameToLayer("Blob")) {
			
			Music.PlayCommonSound(Avatar.MainAvatar.collectableSounds);
			done = true;
			
			GameState.collectables += amount;
			IngameUI.OnCollectablesUpdated();

			GameObject effect = Avatar.MainAvatar.useSimpleCoinEffect ? Showroom.avatar.coin02_middle : Showroom.avatar.coin02;
			
			Instantiate(effect, transform.position, Quaternion.identity);
			
			Destroy(spawnedEffect);
			
			Destroy(gameObject);
		}
	}
}
