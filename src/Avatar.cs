/*
 * Drives a jelly character made of soft-body reference points that jumps on presses, and routes
 * static calls to whichever avatar is currently registered in This. In jellyBros mode the
 * registered object only acts as a parent: it spawns two child avatars through Showroom, and the
 * static Position, Height and death queries combine or pick between those children. A press goes
 * through OnPress to Jump. Jump either calls JumpItself at once when an upward-facing contact
 * exists, or records the attempt time so that the next collision inside jumpAttemptDelay performs
 * the jump. Collision callbacks count contacts, track touched Move platforms, and spawn splashes
 * and landing sounds behind cooldowns. Update kills the avatar once the DeathSomething object
 * rises above it, and Kill forwards a child's death to its parent or raises onDeath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Avatar : MonoBehaviour
{
    /// <summary>
    /// Signature of the static onDeath event, which CameraCtrl subscribes to.
    /// </summary>
    public delegate void OnDeathDlg();

    /// <summary>
    /// When set, most instance methods return early and this object only owns and coordinates the
    /// two child avatars in bro1 and bro2.
    /// </summary>
    public bool jellyBros;
    public bool isDead { get { return dead; } }

    /// <summary>
    /// The two delays are cooldowns in seconds after a splash or a landing sound. The two minimum
    /// velocities are thresholds on the magnitude of the collision's relative velocity.
    /// </summary>
    public float splashDelay = 1.0f;
    public float landingSoundDelay = 1.0f;
    public float splashMinVelocity = 2.0f;
    public float splashSoundMinVelocity = 2.0f;
    public bool showRoom;

    public JellyMesh mesh;
    public float strength;
    public float jumpRotation;
    public float stabilization;
    public float deathSpeed;
    public float minAngle;
    public float stabilizationRotationMin;
    public float stabilizationRotationMax;
    public float height;
    public float autoDeathOffset = 2.0f;
    /// <summary>
    /// Window in seconds after a press made without ground contact in which the next collision
    /// still triggers the jump.
    /// </summary>
    public float jumpAttemptDelay;
    public bool useSimpleSplashEffect;
    public bool useSimpleDeathEffect;
    public bool useSimpleCoinEffect;
    public bool useJumpEffect;
    public AudioClip[] landingSounds;
    public AudioClip[] jumpSounds;
    public AudioClip[] collectableSounds;
    public AudioClip[] deathSounds;
    /// <summary>
    /// Force direction applied every frame while dead, scaled by deathSpeed. Kill resets it to
    /// zero.
    /// </summary>
    public Vector3 deathDirection = Vector3.zero;

    DeathSomething death;

    /// <summary>
    /// Raised by Kill for an avatar without a parent, or by OnChildDeath when the first child of a
    /// parent dies.
    /// </summary>
    public static OnDeathDlg onDeath;

    /// <summary>
    /// Set on jelly bro children so that their death is reported to the parent rather than raised
    /// directly.
    /// </summary>
    [HideInInspector] public Avatar parent;

    Vector3 startPos;
    /// <summary>
    /// Non-Blob collisions entered minus non-Blob collisions exited. Zero means the avatar is
    /// airborne.
    /// </summary>
    int contactCnt;
    /// <summary>
    /// True once any non-Blob contact in the current frame has a normal with y &gt; 0.9, that is, a
    /// nearly flat surface underneath. The first Stay callback of each frame clears it, using
    /// frame.
    /// </summary>
    bool hasContacts;
    bool jumped;
    int frame;
    bool dead;
    /// <summary>
    /// -1 means no pending jump attempt.
    /// </summary>
    float jumpAttemptTime = -1;
    float jumpNotEarlierThan;
    float splashNotEarlierThan;
    float splashSoundNotEarlierThan;
    float jumpEffectTime = -1;

    /// <summary>
    /// Move platforms currently touched. One entry is added per enter and one removed per exit, so
    /// a platform hit by several reference points can appear more than once.
    /// </summary>
    List<Move> lastMoves = new List<Move>();

    /// <summary>
    /// Target of the whole static API. It is set in OnEnable for non-showroom avatars and in
    /// MarkMain.
    /// </summary>
    static Avatar This;

    Avatar bro1;
    /// <summary>
    /// Static so that the chosen indices outlive the avatars. They are passed by ref to
    /// Showroom.CreateJellyBro and reset to -1 while in the menu.
    /// </summary>
    static int broIndex1 = -1;
    Avatar bro2;
    static int broIndex2 = -1;

    Vector3 lastPosition;
    GameObject jumpEffect;

    GameObject deathEffectInst;

    RigidbodyConstraints initialConstraint;

    /// <summary>
    /// Countdown of jumps made while wedged under a platform before colliders are briefly turned
    /// off.
    /// </summary>
    int jumpFromIterations = 4;

    float nextUnstuckTime;

    /// <summary>
    /// In jellyBros mode this is the midpoint of both bros, or the surviving bro alone, or this
    /// object when neither reference is set. For example, bros at x = -1 and x = 1 give x = 0.
    /// </summary>
    public static Vector3 LocalPosition { get { if (This.jellyBros) { if (This.bro1 == null && This.bro2 != null) { return This.bro2.transform.localPosition; } else if (This.bro2 == null && This.bro1 != null) { return This.bro1.transform.localPosition; } else if (This.bro1 != null && This.bro2 != null) { return (This.bro1.transform.localPosition + This.bro2.transform.localPosition) * 0.5f; } else return This.transform.localPosition; } else return This.transform.localPosition; } }
    public static Vector3 Position { get { if (This.jellyBros) { if (This.bro1 == null && This.bro2 != null) { return This.bro2.transform.position; } else if (This.bro2 == null && This.bro1 != null) { return This.bro1.transform.position; } else if (This.bro1 != null && This.bro2 != null) { return (This.bro1.transform.position + This.bro2.transform.position) * 0.5f; } else return This.transform.position; } else return This.transform.position; } }
    /// <summary>
    /// Averages both bros' heights the same way Position averages their positions.
    /// </summary>
    public static float Height { get { if (This.jellyBros) { if (This.bro1 == null && This.bro2 != null) { return This.bro2.height; } else if (This.bro2 == null && This.bro1 != null) { return This.bro1.height; } else if (This.bro1 != null && This.bro2 != null) { return (This.bro1.height + This.bro2.height) * 0.5f; } else return This.height; } else return This.height; } }
    /// <summary>
    /// Prefers bro1, then bro2, then this object.
    /// </summary>
    public static Avatar MainAvatar { get { if (This.jellyBros) { if (This.bro1 != null) { return This.bro1; } else if (This.bro2 != null) { return This.bro2; } else { return This; } } else return This; } }
    static bool first = true;

    /// <summary>
    /// In jellyBros mode the pair only counts as dead when both bro references compare equal to
    /// null. A single avatar uses its own dead flag.
    /// </summary>
    public static bool IsDead { get
    {
	if (This.jellyBros)
	    return This.bro1 == null && This.bro2 == null;
	else
	    return This.isDead;
    } }

    /// <summary>
    /// Rotation of the central body stays frozen until OnGameStarted restores the constraints saved
    /// here. A jellyBros parent has no mesh of its own, so it skips this step.
    /// </summary>
    void OnEnable()
    {
        if (!showRoom)
        {
            This = this;
        }

        if (jellyBros)
        {
            return;
        }

        // remember initial constraint
        initialConstraint = mesh.CentralPoint.Body3D.constraints;

        // freeze rotation
        mesh.CentralPoint.Body3D.constraints |= RigidbodyConstraints.FreezeRotation;
    }

    /// <summary>
    /// For a parent, this resets and pushes away both current bros, then plays its particle system.
    /// For a single avatar, it returns the avatar to showroom state and stops the mesh simulation.
    /// </summary>
    public void ResetMain()
    {
        if (jellyBros)
        {
            if (bro1 != null)
            {
                bro1.ResetMain();
                bro1.PushAway();
            }

            if (bro2 != null)
            {
                bro2.ResetMain();
                bro2.PushAway();
            }

            GetComponent<ParticleSystem>().Play();
            return;
        }
        showRoom = true;
        mesh.enabled = false;
    }

    /// <summary>
    /// Makes this the active avatar. For a parent, it sends the old bros away and spawns two new
    /// ones, placed left and right by 0.2 × Skins.jellyOffset, then parents them to this object.
    /// </summary>
    public void MarkMain(bool jump = false)
    {
        if (jellyBros)
        {
            if (bro1 != null)
            {
                bro1.ResetMain();
                bro1.PushAway();
            }

            if (bro2 != null)
            {
                bro2.ResetMain();
                bro2.PushAway();
            }

            if (GameState.inMenu)
            {
                // In the menu the stored bro indices are cleared, so CreateJellyBro receives -1
                // for both.
                broIndex1 = -1;
                broIndex2 = -1;
            }

            bro1 = Showroom.CreateJellyBro(transform.position + Vector3.left * Skins.jellyOffset * 0.2f, 0.85f, ref broIndex1).GetComponent<Avatar>();
            bro2 = Showroom.CreateJellyBro(transform.position + Vector3.right * Skins.jellyOffset * 0.2f, 0.85f, ref broIndex2).GetComponent<Avatar>();
            bro1.parent = this;
            bro2.parent = this;
            showRoom = false;
            This = this;
            GetComponent<ParticleSystem>().Stop();
            return;
        }
        // The camera and walls snap back immediately outside the menu, and ease back inside it.
        CameraCtrl.RestoreFov(!GameState.inMenu);
        Showroom.RestoreWalls(!GameState.inMenu);
        showRoom = false;
        This = this;

        // Reference point objects are reactivated before the mesh is enabled again.
        if (mesh.ReferencePoints != null)
            foreach (JellyMesh.ReferencePoint rp in mesh.ReferencePoints)
                rp.GameObject.SetActive(true);
        mesh.enabled = true;

        // Optional small hop at 30% of full jump strength, only for an active object.
        if (gameObject.activeSelf && jump)
            JumpItself(strength * 0.3f);

    }

    void Start()
    {
        if (jellyBros)
        {
            return;
        }
        // Jelly bro parents return earlier, so they never read death. Update also skips them.
        death = DeathSomething.This;
        renderer.material = Showroom.avatar.material;
        startPos = mesh.transform.position;

        // The cooldowns start at the current time, so the first jump, splash and sound are allowed
        // immediately.
        jumpNotEarlierThan = Time.time;
        splashNotEarlierThan = Time.time;
        splashSoundNotEarlierThan = Time.time;
        jumpAttemptTime = -1;
        lastPosition = transform.position;

        if (useJumpEffect)
        {
            jumpEffect = Instantiate(Showroom.avatar.tail) as GameObject;
            jumpEffect.transform.parent = transform;
            jumpEffect.transform.localPosition = Vector3.zero;
            jumpEffect.transform.localRotation = Quaternion.identity;
        }

        // Interpolation smooths the rendered motion of every reference point body between physics
        // steps.
        foreach (JellyMesh.ReferencePoint rp in mesh.ReferencePoints)
            rp.Body3D.interpolation = RigidbodyInterpolation.Interpolate;
    }

    /// <summary>
    /// Only press-down events act. Without a touch, both bros jump. If one bro is gone, the
    /// survivor jumps. Otherwise the screen half chooses: a touch at x = 300 on a 1080-wide screen
    /// gives 0.28 &lt; 0.5, so bro1 jumps.
    /// </summary>
    public static void OnPress(bool isDown)
    {
        if (isDown)
        {
            if (This.jellyBros)
            {
                if (UICamera.currentTouch == null)
                {
                    if (This.bro1 != null)
                        This.bro1.Jump();
                    if (This.bro2 != null)
                        This.bro2.Jump();

                    return;
                }
                else if (This.bro1 == null || This.bro2 == null)
                {
                    if (This.bro1 != null)
                        This.bro1.Jump();
                    if (This.bro2 != null)
                        This.bro2.Jump();

                    return;
                }

                float position = UICamera.currentTouch.pos.x / Screen.width;

                if (position < 0.5f)
                    This.bro1.Jump();
                else
                    This.bro2.Jump();

            }
            else
            {
                This.Jump();
            }
        }
    }

    /// <summary>
    /// Unfreezes rotation by restoring the saved constraints. For the bros it also widens the field
    /// of view to 70 and shifts the walls; for a single avatar it restores both.
    /// </summary>
    public static void OnGameStarted()
    {
        if (This.jellyBros)
        {
            This.bro1.mesh.CentralPoint.Body3D.constraints = This.bro1.initialConstraint;
            This.bro2.mesh.CentralPoint.Body3D.constraints = This.bro2.initialConstraint;
            CameraCtrl.ChangeFov(70, !GameState.inMenu);
            Showroom.ShiftWalls(!GameState.inMenu);

        }
        else
        {
            This.mesh.CentralPoint.Body3D.constraints = This.initialConstraint;
            CameraCtrl.RestoreFov(!GameState.inMenu);
            Showroom.RestoreWalls(!GameState.inMenu);
        }
    }

    /// <summary>
    /// Blob-layer collisions are ignored here and in Exit and Stay, which keeps contactCnt balanced
    /// between enter and exit.
    /// </summary>
    void OnJellyCollisionEnter(JellyMesh.JellyCollision collision)
    {
        if (collision.Collision.gameObject.layer == LayerMask.NameToLayer("Blob")) return;

        contactCnt++;

        // Buffered jump. With jumpAttemptDelay = 0.2, a press at 5.0 followed by a landing at 5.15
        // jumps; a landing at 5.25 does not.
        if (jumpAttemptTime >= 0 && Time.time - jumpAttemptTime < jumpAttemptDelay)
        {
            jumpAttemptTime = -1;
            JumpItself(strength);
        }

        Move touched = Move.FindMove(collision.Collision.gameObject);
        if (touched != null)
        {
            lastMoves.Add(touched);
        }

        // Only the first contact point's normal and position are used.
        Vector3 normal = collision.Collision.contacts[0].normal;
        GameObject prefab = useSimpleSplashEffect ? Showroom.avatar.splash_middle : Showroom.avatar.splash;

        // A platform is only flagged as touched when it is hit from above.
        if (touched != null && normal.y > 0f)
        {
            touched.touched = true;
        }

        // A splash needs the cooldown to have passed, a living avatar, and a platform that allows
        // splashes.
        if (Time.time > splashNotEarlierThan && !dead && !(touched != null && !touched.allowSplash))
        {
            Vector3 point = collision.Collision.contacts[0].point;
            // Splashes only appear on nearly flat surfaces. The spawn point is moved under the
            // avatar's x and z, and the normal is flattened onto the XY plane.
            if (normal.y > 0.6f)
            {
                point.z = transform.position.z;
                point.x = transform.position.x;
                normal.z = 0f;
                normal.Normalize();
                if (collision.Collision.relativeVelocity.magnitude > splashMinVelocity)
                {
                    if (collision.Collision.relativeVelocity.y > 0.5f)
                    {
                        // The splash is lifted 0.01 along the normal and parented to the hit
                        // object, so it moves with that object.
                        GameObject effectInst = Instantiate(prefab, point + normal * 0.01f, prefab.transform.rotation) as GameObject;
                        effectInst.transform.parent = collision.Collision.transform;
                        effectInst.transform.localRotation = prefab.transform.rotation;
                        splashNotEarlierThan = Time.time + splashDelay;
                    }
                }
            }
        }

        // The landing sound has its own cooldown, independent of the splash.
        if (Time.time > splashSoundNotEarlierThan && !dead)
        {
            if (collision.Collision.relativeVelocity.magnitude > splashSoundMinVelocity)
            {
                splashSoundNotEarlierThan = Time.time + landingSoundDelay;
                Music.PlayAvatarLanding(landingSounds, 1.1f, 1.3f, false, 0.7f);
            }
        }
    }

    void OnJellyCollisionExit(JellyMesh.JellyCollision collision)
    {
        if (collision.Collision.gameObject.layer == LayerMask.NameToLayer("Blob")) return;

        Move touched = Move.FindMove(collision.Collision.gameObject);
        if (touched != null)
        {
            lastMoves.Remove(touched);
        }

        contactCnt--;
    }

    void OnJellyCollisionStay(JellyMesh.JellyCollision collision)
    {
        // The per-frame reset of hasContacts runs before the Blob filter, so it still happens when
        // the first Stay of a frame is a Blob.
        if (Time.frameCount != frame)
        {
            frame = Time.frameCount;
            hasContacts = false;
        }

        if (collision.Collision.gameObject.layer == LayerMask.NameToLayer("Blob")) return;

        foreach (ContactPoint cp in collision.Collision.contacts)
        {
            hasContacts |= cp.normal.y > 0.9f;
        }
    }

    /// <summary>
    /// Releases all constraints and launches the avatar at normalized (0, 2, 1) ≈ (0, 0.894, 0.447)
    /// times 30% of strength.
    /// </summary>
    void HopAway()
    {
        if (jellyBros)
        {
            GetComponent<ParticleSystem>().Stop();
            return;
        }
        if (dead)
            return;

        if (mesh.ReferencePoints != null)
            foreach (JellyMesh.ReferencePoint rp in mesh.ReferencePoints)
                rp.GameObject.SetActive(true);
        mesh.enabled = true;
        mesh.CentralPoint.Body3D.constraints = 0;
        mesh.CentralPoint.Body3D.velocity = ((Vector3.forward + Vector3.up * 2).normalized * strength * 0.3f);
    }

    /// <summary>
    /// Same as HopAway, but the velocity points straight forward.
    /// </summary>
    public void PushAway()
    {
        if (jellyBros)
        {
            GetComponent<ParticleSystem>().Stop();
            return;
        }
        if (dead)
            return;

        if (mesh.ReferencePoints != null)
            foreach (JellyMesh.ReferencePoint rp in mesh.ReferencePoints)
                rp.GameObject.SetActive(true);
        mesh.enabled = true;
        mesh.CentralPoint.Body3D.constraints = 0;
        mesh.CentralPoint.Body3D.velocity = (Vector3.forward * strength * 0.3f);
    }

    /// <summary>
    /// Spawns the death effects. A showroom avatar is destroyed. Otherwise the avatar is marked
    /// dead and the component is disabled, which stops Update. The death is then reported to the
    /// parent, or raised through onDeath with a death sound.
    /// </summary>
    public void Kill()
    {
        if (jellyBros)
        {
            return;
        }
        if (dead)
            return;
        deathDirection = Vector3.zero;
        Instantiate(Showroom.avatar.death01, transform.position, Quaternion.identity);
        Instantiate(useSimpleDeathEffect ? Showroom.avatar.death03_middle : Showroom.avatar.death03, transform.position + Vector3.up * height * 0.8f, Quaternion.identity);
        if (jumpEffect != null && jumpEffect.particleSystem.isPlaying)
            jumpEffect.particleSystem.Stop();

        renderer.enabled = false;
        if (showRoom)
        {
            Destroy(gameObject);
        }
        else
        {
            dead = true;
            enabled = false;

            if (parent != null)
            {
                parent.OnChildDeath(this);
            }
            else
            {
                onDeath();

                Music.PlayAvatarJump(deathSounds, 0.9f, 1.1f, false);
            }
        }
    }

    /// <summary>
    /// Only the first child death counts. Later calls return because dead is already set. Both bros
    /// are then pushed away.
    /// </summary>
    public void OnChildDeath(Avatar child)
    {
        if (dead)
        {
            return;
        }
        dead = true;
        onDeath();

        Music.PlayAvatarJump(child.deathSounds, 0.9f, 1.1f, false);
        bro1.PushAway();
        bro2.PushAway();
    }

    /// <summary>
    /// Ignored while in the showroom (unless fromShowRoom is set), while dead, or before
    /// jumpNotEarlierThan.
    /// </summary>
    void Jump(bool fromShowRoom = false)
    {
        if (!fromShowRoom && showRoom)
        {
            return;
        }
        if (this.dead)
        {
            return;
        }
        if (Time.time < this.jumpNotEarlierThan)
        {
            return;
        }
        this.jumped = true;
        // With no contacts, a hasContacts flag left over from an earlier frame must not allow a
        // mid-air jump.
        if (this.contactCnt == 0)
        {
            this.hasContacts = false;
        }
        if (this.hasContacts)
        {
            this.JumpItself(this.strength);
            return;
        }
        this.jumpAttemptTime = Time.time;
    }

    /// <summary>
    /// Turns colliders back on after JumpItself has disabled them to let the avatar pass through a
    /// platform.
    /// </summary>
    IEnumerator EnableCollision(float delay)
    {
        yield return new WaitForSeconds(delay);
        foreach (JellyMesh.ReferencePoint rp in mesh.ReferencePoints)
            if (rp.Body3D.collider != null)
                rp.Body3D.collider.enabled = true;
    }

    /// <summary>
    /// Detects being wedged under a platform. The check counts, for each reference point and each
    /// tracked platform, whether the point is below or above that platform. At least one point
    /// below and more than one point-platform pair above counts as wedged.
    /// </summary>
    void JumpItself(float power)
    {
        if (this.dead)
        {
            return;
        }
        this.hasContacts = false;

        bool pointBelowPlatform = false;
        int topCount = 0;
        foreach (JellyMesh.ReferencePoint rp in this.mesh.ReferencePoints)
        {
            foreach (Move m in lastMoves)
            {
                if (rp.Body3D.transform.position.y < m.transform.position.y)
                    pointBelowPlatform = true;
                if (rp.Body3D.transform.position.y > m.transform.position.y)
                    topCount += 1;
            }
        }

        if (pointBelowPlatform && topCount > 1)
        {
            jumpFromIterations--;

            // After enough wedged jumps, colliders are disabled for 0.1 s. The counter is then
            // reset to 4–7, because the integer Random.Range excludes its maximum.
            if (jumpFromIterations <= 0)
            {
                foreach (JellyMesh.ReferencePoint rp in this.mesh.ReferencePoints)
                    if (rp.Body3D.collider != null)
                        rp.Body3D.collider.enabled = false;
                StartCoroutine(EnableCollision(0.1f));
                jumpFromIterations = UnityEngine.Random.Range(4, 8);
            }
        }
        else
            jumpFromIterations = UnityEngine.Random.Range(4, 8);

        // All point velocities are cleared, so earlier motion does not add to the jump.
        foreach (JellyMesh.ReferencePoint rp in this.mesh.ReferencePoints)
            rp.Body3D.velocity = Vector3.zero;

        // Dividing by the vertical component keeps the upward speed equal to power whatever the
        // random tilt. For example, x = 0.9 and z = 0 normalize to (0.669, 0.743, 0), and dividing
        // by 0.743 gives (0.9, 1, 0) × power.
        Vector3 direction = Vector3.up;
        direction.x = UnityEngine.Random.Range(-0.9f, 0.9f);
        direction.z = UnityEngine.Random.Range(-0.9f, 0.9f);
        direction.Normalize();
        float upward = Vector3.Dot(Vector3.up, direction);
        mesh.CentralPoint.Body3D.velocity = ((direction * power) / upward);

        if (jumpSounds.Length > 0)
        {
            Music.PlayAvatarJump(jumpSounds, 1.1f, 1.3f, false, 1f);
        }
        // The tail effect restarts, and its start time is recorded so Update does not stop it
        // during its first 0.1 s.
        if (jumpEffect != null)
        {
            jumpEffect.particleSystem.Stop();
            jumpEffect.particleSystem.Play();
            jumpEffectTime = Time.time;
        }
    }

    void UpdateInShowRoom()
    {
    }

    void Update()
    {
        if (jellyBros)
        {
            return;
        }

        // This death check runs before the showroom branch, so showroom avatars that fall below
        // the death object are killed as well.
        if (death.transform.position.y > transform.position.y)
        {
            Kill();
        }

        if (showRoom)
        {
            UpdateInShowRoom();
            return;
        }

        if (dead)
        {
            mesh.AddForce(deathDirection * deathSpeed);
            if (deathEffectInst != null)
                deathEffectInst.transform.rotation = Quaternion.identity;
            return;
        }

        // do this iff running
        if (!IngameUI.isRunning)
        {
            return;
        }

        // Displacement since the last frame. A falling avatar (negative y) stops the tail effect.
        Vector3 velocity = transform.position - lastPosition;
        if (jumpEffect != null && jumpEffect.particleSystem.isPlaying && Time.time - jumpEffectTime > 0.1f)
        {
            if (velocity.y < 0.0f)
                jumpEffect.particleSystem.Stop();
        }

        Vector3 toCenter = startPos - transform.position;
        toCenter.y = 0f;
        toCenter.z = 0f;
        Vector3 toCenter2 = toCenter;
        toCenter2.Normalize();
        float currentAngle = Vector3.Angle(transform.up, Vector3.up);
        float stabilizationRotation = Mathf.Lerp(stabilizationRotationMin, stabilizationRotationMax, (currentAngle - minAngle) / (90.0f - minAngle));
        float sign = Mathf.Sign(Vector3.Cross(transform.up, Vector3.up).z);
        float correctAngle = Mathf.Abs(currentAngle) / Time.deltaTime;
        stabilizationRotation = Mathf.Min(stabilizationRotation, correctAngle);
        float horizontalStab = Mathf.Abs(toCenter.x) * stabilization;
        // Stored for the next frame's displacement.
        lastPosition = transform.position;
    }
}
