/*
 * Moves the camera smoothly after the avatar, vertically only, and never below the highest point
 * it has reached. MoveUp and MoveTo set the target height until the avatar's death sets finished,
 * which freezes the target. The field of view eases toward targetFov. Static methods act on the
 * instance registered in OnEnable. Start subscribes OnDeath to Avatar.onDeath, and OnDestroy
 * removes the subscription.
 */
using UnityEngine;

public class CameraCtrl : MonoBehaviour
{
    public float blendSpeed;
    public float offset;
    public float maxOffsetFromAvatar;
    public float maxOffsetFromAvatarWhenDead;
    public float blendSpeedWhenDead;
    public float headUpBlendSpeed;

    public float shakeAmplitudeZ = 0.2f;
    public float shakeAmplitudeY = 0.2f;
    public float shakeDuration = 0.5f;

    private Vector3 target;
    private float initialFov;
    /// <summary>
    /// Set on death. After that, MoveTo and MoveUpImpl are ignored.
    /// </summary>
    private bool finished;
    private bool headStart;
    /// <summary>
    /// Highest local y the camera has reached. The goal is never placed below it.
    /// </summary>
    private float maxHeight;
    private float targetFov;

    private static CameraCtrl This;

    private void OnEnable()
    {
        This = this;
    }

    private void Awake()
    {
        // Captured in Awake, so RestoreFov returns to the scene's own value even if ChangeFov is
        // called first.
        this.initialFov = Camera.main.fieldOfView;
        this.targetFov = this.initialFov;
    }

    private void Start()
    {
        this.target = transform.localPosition;
        this.maxHeight = transform.localPosition.y;
        Avatar.onDeath += OnDeath;
    }

    private void OnDestroy()
    {
        Avatar.onDeath -= OnDeath;
    }

    private void OnDeath()
    {
        // The target moves to 10 above the avatar before finished is set, because MoveTo ignores
        // calls afterwards.
        MoveTo(Avatar.LocalPosition + Vector3.up * 10);
        finished = true;
        blendSpeed = blendSpeedWhenDead;
        maxOffsetFromAvatar = maxOffsetFromAvatarWhenDead;
        iTween.ShakeRotation(gameObject, new Vector3(0.1f, shakeAmplitudeY, shakeAmplitudeZ), shakeDuration);
    }

    public static void MoveUp(Vector3 to)
    {
        This.MoveUpImpl(to);
    }

    /// <summary>
    /// Unlike MoveUp, this also moves the target downward.
    /// </summary>
    public static void MoveTo(Vector3 to)
    {
        if (This.finished)
        {
            return;
        }
        This.target.y = to.y;
    }

    public static void HeadStart(bool enable)
    {
        This.headStart = enable;
    }

    /// <summary>
    /// force snaps the field of view at once. Otherwise Update eases toward the new value.
    /// </summary>
    public static void ChangeFov(float fov, bool force)
    {
        This.targetFov = fov;
        if (force)
        {
            Camera.main.fieldOfView = fov;
        }
    }

    public static void RestoreFov(bool force)
    {
	This.targetFov = This.initialFov;
	if (force)
        {
            Camera.main.fieldOfView = This.initialFov;
        }
    }

    private void MoveUpImpl(Vector3 to)
    {
        if (finished)
        {
            return;
        }
        if (to.y > this.target.y)
        {
            this.target.y = to.y;
        }
    }

    /// <summary>
    /// Converts a horizontal field of view to a vertical one using yfov =
    /// 2·atan(tan(xfov/2)/aspect). For example, 90° at aspect 2 gives 2·atan(0.5) ≈ 53.13°.
    /// </summary>
    private float xfov_to_yfov(float xfov, float aspect)
    {
        float deg = xfov * Mathf.Deg2Rad;
        float y = 2f * Mathf.Atan(Mathf.Tan(deg * 0.5f) / aspect);
        return y * Mathf.Rad2Deg;
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
        }
        // During a head start the target tracks the avatar or maxHeight, whichever is higher, at
        // headUpBlendSpeed. maxHeight is not updated in this mode.
        if (headStart)
        {
            float avatarY = Avatar.LocalPosition.y;
            this.target.y = Mathf.Max(this.maxHeight, avatarY);
            transform.localPosition = Vector3.Lerp(transform.localPosition, this.target, this.headUpBlendSpeed * Time.deltaTime);
        }
        else
        {
            float avatarY = Avatar.LocalPosition.y;
            Vector3 goal = this.target;
            // Keeps the camera at most maxOffsetFromAvatar above the avatar before adding offset.
            // For example, target 30, avatar 20 and a maximum of 6 give a goal of 26.
            if (this.target.y - avatarY > this.maxOffsetFromAvatar)
            {
                goal.y = Avatar.LocalPosition.y + this.maxOffsetFromAvatar;
            }
            goal.y += this.offset;
            goal.y = Mathf.Max(this.maxHeight, goal.y);
            transform.localPosition = Vector3.Lerp(transform.localPosition, goal, this.blendSpeed * Time.deltaTime);
            this.maxHeight = Mathf.Max(this.maxHeight, transform.localPosition.y);
        }
        // Moves 5 × deltaTime of the remaining difference toward targetFov each frame.
        Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, this.targetFov, 5f * Time.deltaTime);
    }
}
