/*
 * Moves the object horizontally toward a target x taken from Generator.startPosition by setting
 * its rigidbody velocity each physics step, and can then rise vertically by moveUpDistance.
 * OnPositionChanged sets the target and initial distance, Start sets the speed and delay, and
 * FixedUpdate drives the motion. FixedUpdate sets the hasClosed and hasDone flags, which it shares
 * with Move. It also slows the kill speed through death and moves the camera up during the rise.
 */
using UnityEngine;

public class LinearMove : Move {

	public float speed = 2f;
	public float acceleration;
	public float accelerationDistance;
	public float upSpeed = 5f;
	public float deathSpeedWhenUp = 2f;
	public float minSpeed = 0.1f;
	public float doneDistane = 1f;
	public float distance;
	public float direction = 1f;
	
	public float moveUpDistance = -1f;
	public float cameraOffsetWhenMoveUp = 2f;
	
	public bool allowNormalizedDoneDistance;
	public float minNormalizedDoneDistance;

	float currentSpeed;
	Vector3 targetPoint;
	float initialDistance;
	float time;

	public float delayToNextWhenMoveUp = 0f;
	public float heightToNextWhenMoveUp = 0f;

	public override void OnPositionChanged() {
		targetPoint = transform.position;
		// The target sits opposite to the sign of direction. For example, with start x 0, distance
		// 5 and direction 1, the target x is -5.
		targetPoint.x = Generator.startPosition.x + distance * Mathf.Sign(direction) * -1f;
		initialDistance = Mathf.Abs(transform.position.x - targetPoint.x);
	}
	
	void Start(){
		
		allowSplash = true;

		currentSpeed = speed;
		
		// Raising minNormalizedDoneDistance to 1 means normalized, which never exceeds 1, cannot
		// pass the done test. Done then comes only from the closeness checks.
		if (moveUpDistance > 0) {
			delayToNext = delayToNextWhenMoveUp;
			heightToNext = heightToNextWhenMoveUp;
			minNormalizedDoneDistance = 1;
		}
		
        // Motion waits delay seconds after Start.
        time = Time.time + delay;
	}
	
	void FixedUpdate () {
		
		if (Time.time < time) {
			return;
		}
		
		// Once the object has arrived and the game is not running, it is held still.
		if (hasClosed && !IngameUI.isRunning) {
			rigidbody.velocity = Vector3.zero;
			return;
		}
		
		float distance = Mathf.Abs (transform.position.x - targetPoint.x);
		Vector3 currentVelocity = targetPoint - transform.position;
		float currentMagnitude = currentVelocity.magnitude;
		currentVelocity.Normalize();
	
		bool stateBefore = hasClosed;
	
		// This is the progress toward the target on x. For example, an initial distance of 10 with
		// 4 left gives 0.6.
		float normalized = 1 - Mathf.Clamp01(distance/initialDistance);

        // This is the speed needed to reach the target in one physics step. For example, 0.05 left
        // with a step of 0.02 gives 2.5.
        float magnitudePerDeltaTime = currentMagnitude / Time.fixedDeltaTime;

        // The && binds tighter than ||, so the progress test counts only when
        // allowNormalizedDoneDistance is set. Done is not set while a rise is still pending.
        if (currentMagnitude < doneDistane || magnitudePerDeltaTime < currentSpeed || normalized > Mathf.Max(minNormalizedDoneDistance, normalizedDoneDistance) && allowNormalizedDoneDistance) {
			if (moveUpDistance < 0) {
				hasDone = true;
				allowSplash = true;
			}
		}
	
	    if (magnitudePerDeltaTime < currentSpeed) {
			hasClosed = true;
		}

        // Capping the speed at the one-step speed lands the object on the target instead of
        // overshooting.
        rigidbody.velocity = currentVelocity * Mathf.Min(magnitudePerDeltaTime, currentSpeed);


		// This runs only on the step where arrival first happens. It retargets straight up, and
		// setting moveUpDistance to -1 lets the next arrival mark done.
		if (!stateBefore && hasClosed && moveUpDistance >= 0) {
			targetPoint = transform.position + Vector3.up * moveUpDistance;
			
			moveUpDistance = -1;
			
			currentSpeed = upSpeed;
			
			allowSplash = false;
			death.speedMultiplier = deathSpeedWhenUp;
				
		}

        // While rising, x, z and rotation are locked, and the camera follows a point above the
        // object.
        if (rigidbody.velocity.y > 0.5f)
        {
            rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			
			CameraCtrl.MoveUp(transform.position + Vector3.up * cameraOffsetWhenMoveUp);
        }

		// In FixedUpdate, Time.deltaTime equals the fixed step. Acceleration starts once progress
		// passes accelerationDistance.
		if (normalized >= accelerationDistance && !hasDone) {
			currentSpeed += acceleration*Time.deltaTime;
		}
		currentSpeed = Mathf.Max(currentSpeed, minSpeed);
	}
}
