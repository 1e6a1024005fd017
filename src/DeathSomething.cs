/*
 * A rising hazard climbs toward a target height. Its speed grows with its distance below the
 * target and shrinks when the camera is close above it. After the avatar dies it keeps its last
 * speed while slowing to a stop.
 */
using UnityEngine;

public class DeathSomething : MonoBehaviour {

	public float cameraOffsetMin = 1.5f;
	public float cameraOffsetMax = 2.5f;

	public float minDistance;
	public float maxDistance;
	public float minSpeed;
	public float maxSpeed;

	public float slowdownSpeed;

	[HideInInspector]
	public float speedMultiplier = 1;

	bool headStart;

	public static DeathSomething This;
	
	public static void HeadStart(bool enable) {
		This.headStart = enable;
	}

	void OnEnable() {
		This = this;
	}

	float slowdown = 1;

	float actualSpeed;

	void Start() {
		Avatar.onDeath += OnDeath;
		avatarIsDead = false;
	}

	void OnDestroy() {
		Avatar.onDeath -= OnDeath;
	}

	bool avatarIsDead;

	void OnDeath() {
		avatarIsDead = true;
	}

	Vector3 activeTarget;

	public void SetTarget(Vector3 target) {
		// The target only ever moves upward.
		if (target.y > activeTarget.y) {
			activeTarget = target;
		}
	}

	void Update () {

		if (!IngameUI.isRunning && !headStart) {
			return;
		}

		float distToCamera = Camera.main.transform.position.y - transform.position.y;
		// Example: offsets 1.5 and 2.5 with the camera 2 above give 0.5; within 1.5 it gives 0 and
		// the hazard stops.
		float cameraMultiplier = Mathf.Clamp01((distToCamera - cameraOffsetMin) / (cameraOffsetMax - cameraOffsetMin));

		if (avatarIsDead) {
			slowdown -= slowdownSpeed * Time.deltaTime;
			slowdown = Mathf.Clamp01(slowdown);
			transform.position += Vector3.up * actualSpeed * slowdown * cameraMultiplier * Time.deltaTime;
		} else {

			// During a head start it chases the avatar directly at 1.8 times speed.
			float avatarY = headStart ? Avatar.Position.y : activeTarget.y;
			float multiplier = headStart ? speedMultiplier * 1.8f : speedMultiplier;

			float dist = avatarY - transform.position.y;
			actualSpeed = Mathf.Lerp(minSpeed, maxSpeed, Mathf.Clamp01((dist - minDistance) / (maxDistance - minDistance)));
			transform.position += Vector3.up * actualSpeed * multiplier * cameraMultiplier * Time.deltaTime;
		}
	}
}
