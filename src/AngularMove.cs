/*
 * Rotates this object about its Z axis toward targetAngle once delay has passed, then sets the
 * inherited hasDone and hasClosed flags for the Move base class to read. Speed starts at speed,
 * grows by acceleration once the covered fraction of the swing reaches accelerationDistance, and
 * never drops below minSpeed. After hasClosed is set, Update only keeps running while
 * IngameUI.isRunning is true.
 */
using UnityEngine;

public class AngularMove : Move
{
    public float speed = 2f;
    public float minSpeed = 0.1f;
    public float acceleration;
    public float accelerationDistance;
    public float doneAngle = 10f;
    public float targetAngle = 10f;
    public bool allowNormalizedDoneDistance;
    public float minNormalizedDoneDistance;
    private Vector3 angles;
    private float time;
    private Vector3 initialPos;
    private float currentSpeed;
    private float initialDistance;

    private void Start()
    {
        this.allowSplash = true;
        // Unity reports eulerAngles.z in the 0–360 range, so targetAngle is compared against that
        // range.
        this.angles = base.transform.rotation.eulerAngles;
        this.initialPos = base.transform.localPosition;
        // Full swing size, used to turn the remaining gap into a 0–1 progress value for the
        // acceleration and normalized done checks.
        this.initialDistance = Mathf.Abs(this.angles.z - this.targetAngle);
        this.currentSpeed = this.speed;
        this.time = Time.time + this.delay;
    }

    private void Update()
    {
        if (Time.time < this.time)
            return;
        if (this.hasClosed && !IngameUI.isRunning)
            return;
        float diff = this.targetAngle - this.angles.z;
        // Rate needed to close the gap in one frame, e.g. a 3° gap at dt 0.02 gives 150°/s; when
        // this is below currentSpeed the last step lands on the target exactly.
        float step = Mathf.Abs(diff) / Time.deltaTime;
        float normalizedDistance = 1f - Mathf.Clamp01(Mathf.Abs(diff) / this.initialDistance);

        if (Mathf.Abs(diff) < this.doneAngle || (normalizedDistance > Mathf.Max(minNormalizedDoneDistance, this.normalizedDoneDistance) && allowNormalizedDoneDistance) || step < this.currentSpeed)
            this.hasDone = true;

        if (step < this.currentSpeed)
            this.hasClosed = true;

        this.angles.z += Mathf.Sign(diff) * Mathf.Min(step, this.currentSpeed) * Time.deltaTime;
        if (normalizedDistance >= this.accelerationDistance)
            this.currentSpeed += this.acceleration * Time.deltaTime;

        this.currentSpeed = Mathf.Max(this.currentSpeed, this.minSpeed);

        base.transform.rotation = Quaternion.Euler(this.angles);
        // Keeps the local position fixed while the rotation changes.
        base.transform.localPosition = this.initialPos;
    }
}
