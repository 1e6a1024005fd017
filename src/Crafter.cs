/*
 * Animates a crafting machine as a chain of countdown phases run by Update: drop from above, fill,
 * pause, craft while shaking and spinning, pause, reveal the jelly, pause, then rise faster until
 * destroyed. Start records positions and disables the component, and Activate enables it. The
 * else-if chain runs only the first timer still at or above zero. The before fields are the
 * inspector values themselves and are used up. Activate resets only the fill and craft timers.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Crafter : MonoBehaviour {

	public float moveDownTime;
	public float startOffset;
	public float fillTime;
	public GameObject fillUpEffect;
	public float craftTime;
	public GameObject craftingEffect;
	public float beforeCraft;
	public float beforeJellySpawn;
	public float beforeGoUp;
	public float readyToPlayTime;
	public Transform rotaryPart;
	public Transform shakablePart;
	public GameObject jelly;
	public Transform jellySpawnPoint;
	public float moveUpAcceleration;
	public float destroyInTime;
	public float startSpeed;


	[Serializable]
	public class ShakeData {
		public float amplitudeMin;
		public float amplitudeMax;
		public float sensivity;
		public float frequency;
		public float rotationAmplitude;
		public float fadeoutPercent;
	}

	[Serializable]
	public class RotationData {
		public float maxSpeed;
		public float acceleration;
		public float fadeoutPercent;
	}

	public ShakeData shake;
	public RotationData rotation;

	float currentCraftTime;
	float currentFillTime;
	float currentMoveDownTime;

	float destroyAt = -1;

	float shakeTime = -1;
	Vector3 shakeOffset;
	Vector4 shakeRotation;
	Vector3 shakeTarget;
	Vector4 shakeRotationTarget;
	float shakeAmplitude;

	float rotationSpeed;
	Vector3 currentRotation;

	Vector3 startPos;
	Vector3 destinationPos;
	float moveUpSpeed;

	void OnEnable() {
		currentFillTime = fillTime;
	}

	void Start () {
		destinationPos = transform.position;
		// The machine starts startOffset above the placed position and drops back to it.
		transform.position += Vector3.up * startOffset;
		startPos = transform.position;
		currentFillTime = fillTime;
		currentMoveDownTime = moveDownTime;
		enabled = false;

		initialPos = shakablePart.localPosition;
		soundStarted = false;
	}

	public void Activate() {
		moveUpSpeed = startSpeed;
		currentCraftTime = -1;
		currentFillTime = fillTime;
		rotationSpeed = 0;
		currentRotation = rotaryPart.rotation.eulerAngles;
		enabled = true;
	}

	public bool finished { get { return beforeGoUp < 0; } }

	/// <summary>
	/// Runs from 1 down past 0; with fillTime 2, half a second into filling gives 0.75.
	/// </summary>
	public float fillProgress { get { return currentFillTime /fillTime; } }

	public float duration {
		// The before fields shrink as their phases run, so this sum is only the full length before
		// activation.
		get { return moveDownTime + fillTime + craftTime + beforeCraft + beforeJellySpawn + beforeGoUp; }
	}

	public float jellyAppearIn {
		get { return moveDownTime + fillTime + craftTime + beforeCraft + beforeJellySpawn; }
	}

	Vector3 initialPos;

	void Shake() {

		// Example: craftTime 4 and fadeoutPercent 0.25 give a 1 s window; at 3 s left fadeout is
		// 1, at 0.5 s it is 0.5, at 0 it is 0.
		float fadeout = 1 - Mathf.Clamp01((craftTime*shake.fadeoutPercent - currentCraftTime) / (craftTime*shake.fadeoutPercent));

		if (currentCraftTime >= 0) {
			if (Time.time > shakeTime) {
				// A new random target is drawn every 1/frequency seconds, and its y is zeroed so
				// the shake stays horizontal.
				shakeTime = Time.time + (1 / shake.frequency);
				shakeAmplitude = Random.Range(shake.amplitudeMin, shake.amplitudeMax);
				shakeTarget = Random.insideUnitSphere * shakeAmplitude;
				shakeTarget.y = 0;

				shakeRotationTarget = new Vector4(Random.Range(-shake.rotationAmplitude, shake.rotationAmplitude),
				                                  Random.Range(-shake.rotationAmplitude, shake.rotationAmplitude),
				                                  Random.Range(-shake.rotationAmplitude, shake.rotationAmplitude),
				                                  Random.Range(-shake.rotationAmplitude, shake.rotationAmplitude));
			}
		} else {
			shakeTarget = Vector3.zero;
			shakeRotationTarget = Vector4.zero;
		}

		// Easing toward the targets lets the part settle smoothly once the targets drop to zero
		// after crafting.
		shakeRotation = Vector4.Lerp(shakeRotation, shakeRotationTarget*fadeout, Time.deltaTime * shake.sensivity);
		shakeOffset = Vector3.Lerp(shakeOffset, shakeTarget*fadeout, Time.deltaTime * shake.sensivity);

		shakablePart.localPosition = initialPos + shakeOffset;
		shakablePart.localRotation = new Quaternion(shakeRotation.x, shakeRotation.y, shakeRotation.z, 1 + shakeRotation.w);
	}

	void Rotate() {

		if (currentCraftTime >= 0) {

			float fadeout = 1 - Mathf.Clamp01((craftTime*rotation.fadeoutPercent - currentCraftTime) / (craftTime*rotation.fadeoutPercent));

			rotationSpeed += rotation.acceleration * Time.deltaTime;
			if (rotationSpeed > rotation.maxSpeed) {
				rotationSpeed = rotation.maxSpeed;
			}

			currentRotation.y += rotationSpeed * fadeout * Time.deltaTime;
			rotaryPart.rotation = Quaternion.Euler(currentRotation);
		}
	}
	
	bool soundStarted;
	
	void Update () {

		if (currentMoveDownTime >= 0) {

			if (!soundStarted) {
				Music.PlayCrafting();
				soundStarted = true;
			}
			
			currentMoveDownTime -= Time.deltaTime;
			// The cubed ratio makes the drop fast at first and slow at the end; halfway through
			// the time, the machine is already 87.5% of the way down.
			transform.position = Vector3.Lerp(destinationPos, startPos, Mathf.Pow(Mathf.Clamp01(currentMoveDownTime / moveDownTime), 3f));

		} else if (currentFillTime >= 0) {
			
			if (!fillUpEffect.particleSystem.isPlaying) {
				fillUpEffect.particleSystem.Play();
			}

			currentFillTime -= Time.deltaTime;
			if (currentFillTime < 0) {
				fillUpEffect.particleSystem.Stop();
			}
		} else if (beforeCraft >= 0) {

			beforeCraft -= Time.deltaTime;
			if (beforeCraft < 0) {

				// Setting currentCraftTime starts the craft phase, which Rotate and Shake test.
				currentCraftTime = craftTime;
				if (craftingEffect != null) {
					craftingEffect.particleSystem.Play();
				}
			}

		} else if (currentCraftTime >= 0) {

			currentCraftTime -= Time.deltaTime;
			if (currentCraftTime < 0) {
				currentCraftTime -= Time.deltaTime;
				
				if (craftingEffect != null) {
					craftingEffect.particleSystem.Stop();
				}
			}

		} else if (beforeJellySpawn >= 0) {

			beforeJellySpawn -= Time.deltaTime;
			if (beforeJellySpawn < 0) {
				jelly.SetActive(true);
			}

		} else if (beforeGoUp >= 0) {

			beforeGoUp -= Time.deltaTime;
			if (beforeGoUp < 0) {

				// The final branch lifts the machine until this time passes.
				destroyAt = Time.time + destroyInTime;

				Showroom.OnCrafterDone();
			}

		} else {
			readyToPlayTime -= Time.deltaTime;
			moveUpSpeed += moveUpAcceleration * Time.deltaTime;
			transform.position += Vector3.up * moveUpSpeed * Time.deltaTime;

			if (Time.time >= destroyAt) {
				Destroy(gameObject);
			}
		}

		// These run in every phase, so Shake keeps easing the part back to rest after crafting
		// ends.
		Rotate();
		Shake();
	}
}
