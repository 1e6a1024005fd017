/*
 * Raises this platform and scores it: each HeadStart zeroes global gravity and enables Update,
 * which lifts the platform for moveUpTime, then restores gravity, waits delayAfter, reports
 * accumulated points to Scores and disables itself. Start disables it first, so only HeadStart
 * runs Update.
 */
using UnityEngine;

public class StartPlatform : MonoBehaviour {
    public Transform pivot;
    public float moveUpTime;
    public float startSpeed;
    public float maxSpeed;
    public float speedOver;
    public float acceleration;
    public int points; 

    float moveTime = -1f;

    private int targetPoints;
    private float initialSpeed;
    private float speed;
    private float delayAfter;
    private static StartPlatform This;

    void OnEnable()
    {
        This = this;
    }

    public void Start () {
        renderer.material = Showroom.platform;
        restoreGravity = Physics.gravity;

        initialSpeed = startSpeed;

        enabled = false;
        count = 0;

        var rs = GetComponentsInChildren<Renderer>();
        foreach (var r in rs)
        {
            if (r.gameObject.tag == "Snow")
            {
                r.material.color = Showroom.snow;
            }
        }
	}

    /// <summary>
    /// Number of HeadStart calls since Start.
    /// </summary>
    public static int ahead { get { return This.count; } }
    public static bool hasDone { get { return !This.enabled || This.count == 0; } }

    public static Vector3 targetPos { get { return This.pivot.position; } }
    public static Collider collider { get { return This.gameObject.collider; } }

    private Vector3 restoreGravity;
    private int count;

    public static void HeadStart()
    {
        This.moveTime = This.moveUpTime;
        // Each call raises the climb speed cap by speedOver, up to maxSpeed.
        This.startSpeed += This.speedOver;
        if (This.startSpeed > This.maxSpeed)
            This.startSpeed = This.maxSpeed;

        // The payout delay grows with how far the cap has risen: initial 2, max 6 and cap 4 give
        // 0.5, so 1.5 seconds.
        This.delayAfter = Mathf.Lerp(1f, 2f, 
            Mathf.Clamp01((This.startSpeed - This.initialSpeed) /
            (This.maxSpeed - This.initialSpeed)));

        This.enabled = true;
        // Points add up over calls and are paid out together when the delay ends.
        This.targetPoints += This.points;
        This.count++;
        Physics.gravity = Vector3.zero;
    }
    
    // Update is called once per frame
    void Update () {
        // speed carries over between head starts and climbs at acceleration until it reaches the
        // current cap.
        speed += acceleration * Time.deltaTime;
        if (speed > startSpeed)
            speed = startSpeed;

        if (moveTime >= 0f)
        {
            transform.position += Vector3.up * speed * Time.deltaTime;
            moveTime -= Time.deltaTime;
        } else
        {
            Physics.gravity = restoreGravity;

            delayAfter -= Time.deltaTime;
            if (delayAfter < 0f)
            {
                Scores.Count(targetPoints);
                targetPoints = 0;
                Physics.gravity = restoreGravity;
                enabled = false;
            }
        }
    }
}
