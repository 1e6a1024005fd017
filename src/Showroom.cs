/*
 * Lays out a row of avatars along x, starting at startPoint and spaced by Skins.jellyOffset, and
 * eases this transform toward the selected one. One instance, stored in This by OnEnable, serves
 * the static wrappers. Start rebuilds the row from GameState.availableSkins, adding a bro avatar
 * one slot left when saved skins exist and at most one hidden placeholder after the owned skins.
 * Drag calls turn pointer input into a target x and a selection; SpawnRandom and SpawnNew place a
 * mixer whose Crafter reveals a new avatar, and GameState receives the owned skin names. Walls and
 * rails slide toward x targets set by ShiftWalls and RestoreWalls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Showroom : MonoBehaviour {

    /// <summary>
    /// Serialized bundle of effect prefabs and a material, handed out statically through avatar.
    /// </summary>
    [Serializable]
    public class AvatarSettings
    {
        public GameObject coin01;
        public GameObject coin02;
        public GameObject coin02_middle;
        public GameObject slowMoMutator;
        public GameObject slowMoMutatorPick;
        public GameObject death01;
        public GameObject death03;
        public GameObject death03_middle;
        public GameObject splash;
        public GameObject splash_middle;
        public GameObject tail;
        public Material material;
    }

    private static Showroom This;

    public AvatarSettings avatarSettings;

    public Material platformMaterial;
    public Color snowMaterial;
    public GameObject mixer;
    public GameObject hiddenAvatar;
    public float hiddenAvatarHeight;
    public Transform startPoint;

    public float moveSpeedCloser = 1f;
    public float moveSpeedFarther = 1f;
    public float distance = 4f;
    public float moveSpeedWhenDrag = 3f;
    public float delta = 0.5f;
    /// <summary>
    /// Index into allSpawned, -1 until the first avatar exists; values from availableAvatars.Count
    /// upward point at a hidden placeholder, not an owned avatar.
    /// </summary>
    public int selected = -1;

    /// <summary>
    /// Owned avatars in slot order; index 0 is the bro when spawnedBroJelly is set, and outside the
    /// menu unselected slots hold null so indices still line up with availableSkins shifted by one.
    /// </summary>
    private List<GameObject> availableAvatars = new List<GameObject>();
    /// <summary>
    /// Placeholders to the right of the owned row; UpdateHidden creates at most one.
    /// </summary>
    private List<GameObject> spawnedHidden = new List<GameObject>();
    /// <summary>
    /// availableAvatars followed by spawnedHidden, rebuilt by UpdateHidden; selection, drag
    /// clamping and picking all index this list.
    /// </summary>
    private List<GameObject> allSpawned = new List<GameObject>();

    private Vector3 posWhenDragStarted;
    private float timeWhenDragStarted;
    private Vector3 posOnPlane;
    private Vector3 target;
    /// <summary>
    /// Time.time at which Update refreshes the placeholders; a negative value means nothing is
    /// pending.
    /// </summary>
    private float spawnUnknownIn = -1f;
    /// <summary>
    /// Set by OnDragImpl and reset when a drag starts or ends; tells EndDragImpl whether the
    /// gesture was a drag or a tap, and makes Update follow the drag target.
    /// </summary>
    private bool hasDrag = false;
    
    private Vector3 initialPos;

    /// <summary>
    /// Indices into Skins.jelly in the order owned; Start assigns the list before its first
    /// SpawnNewImpl call, which appends to it.
    /// </summary>
    private List<int> availableSkins;
    /// <summary>
    /// Crafter of the most recent mixer; it stays set after the craft finishes.
    /// </summary>
    private Crafter currentCrafter;

    public Transform wallsLeft;
    public Transform wallsRight;

    public Transform railsLeft;
    public Transform railsRight;

    float wallsLeftX;
    float wallsRightX;
    float railsLeftX;
    float railsRightX;

    float targetWallsLeftX;
    float targetWallsRightX;

    float targetRailsLeftX;
    float targetRailsRightX;

    /// <summary>
    /// Captures the scene-placed x of walls and rails as the home values RestoreWalls returns to,
    /// and starts the targets there so Update leaves them in place.
    /// </summary>
    void Awake()
    {
        wallsLeftX = wallsLeft.localPosition.x;
        wallsRightX = wallsRight.localPosition.x;
        railsLeftX = railsLeft.localPosition.x;
        railsRightX = railsRight.localPosition.x;

        targetWallsLeftX = wallsLeftX;
        targetWallsRightX = wallsRightX;
        targetRailsLeftX = railsLeftX;
        targetRailsRightX = railsRightX;
    }

    private bool spawnedBroJelly = false;

    public static AvatarSettings avatar { get { return This.avatarSettings; } }
    public static Material platform { get { return This.platformMaterial; } }
    public static Color snow { get { return This.snowMaterial; } }
    /// <summary>
    /// True once anything beyond the first avatar exists.
    /// </summary>
    public static bool craftedSmth { get { return This.availableAvatars.Count > 1; } }
    /// <summary>
    /// The bro is not a skin, so it is subtracted before comparing with the prefab count.
    /// </summary>
    public static bool hasSmthToCraft { get { return This.availableAvatars.Count - (This.spawnedBroJelly ? 1 : 0) < Skins.count; } }
    public static bool canUnlockNow { get { return GameState.collectables >= GameState.This.jellyCost; } }
    /// <summary>
    /// A placeholder cannot be played, so selected must point into availableAvatars, and no craft
    /// may be running.
    /// </summary>
    public static bool canPlay { get { return This.selected < This.availableAvatars.Count && !crafting; } }
    public static bool brosSelected { get { return This.selected == 0 && This.spawnedBroJelly; } }
    public static bool crafting { get { return This.currentCrafter != null && !This.currentCrafter.finished; } }
    public static float fillProgress { get { return This.currentCrafter.fillProgress; } }
    public static bool fillingIsGoing { get {
            // With no crafter yet, nothing is filling.
            if (This.currentCrafter == null)
                return false;
            return This.currentCrafter.fillTime > 0.0;
        } }

    public static void OnCrafterDone()
    {
        IngameUI.OnCraftingDone();
        IngameUI.OnSelectAvatar();
    }

    public static GameObject randomNew { get { return Skins.GetRandom(This.availableSkins); } }
    public static GameObject SpawnNew(GameObject obj)
    {
        return This.SpawnNewImpl(obj);
    }

    /// <summary>
    /// Places a mixer at the next free slot and gives its Crafter an inactive copy of obj to
    /// reveal; the copy is selected at once and the owned skin names go to GameState. The slot
    /// skips the bro: with the bro and two skins, Count is 3, so the mixer sits two offsets right
    /// of startPoint, just after the second skin at one offset.
    /// </summary>
    public GameObject SpawnNewImpl(GameObject obj)
    {
        Vector3 point = startPoint.position;
        point += Vector3.right * Skins.jellyOffset * (spawnedBroJelly ? availableAvatars.Count - 1 : availableAvatars.Count);

        var mx = Instantiate(mixer, point, mixer.transform.rotation) as GameObject;
        currentCrafter = mx.GetComponent<Crafter>();

        // The prefab asset itself is set to unit scale, since CreateJellyBroImpl rescales the same
        // prefab.
        obj.transform.localScale = Vector3.one;
        var jel = Instantiate(obj, currentCrafter.jellySpawnPoint.position, obj.transform.rotation) as GameObject;
        availableAvatars.Add(jel);
        jel.SetActive(false);
        currentCrafter.jelly = jel;

        // The index comes from the prefab name, as NameToIndex matches names in Skins.jelly.
        availableSkins.Add(Skins.NameToIndex(obj.name));
        // selected starts at -1, so the first spawn has no previous avatar to reset.
        if(selected >= 0)
            availableAvatars[selected].GetComponent<Avatar>().ResetMain();
        selected = availableAvatars.Count - 1;
        availableAvatars[selected].GetComponent<Avatar>().MarkMain(false);

        List<string> names = new List<string>(availableSkins.Count);
        foreach (var s in availableSkins)
        {
            names.Add(Skins.IndexToName(s));
        }
        // Saved as names rather than indices, so the save follows prefab names, not positions in
        // Skins.jelly.
        GameState.availableSkins = names.ToArray();
        
        return jel;
    }
    private void OnEnable()
    {
        This = this;
    }

    /// <summary>
    /// Targets walls at local x ±5 and rails at ±8.7; without force Update eases them there, with
    /// force they jump at once.
    /// </summary>
    public static void ShiftWalls(bool force)
    {
        This.targetWallsLeftX = -5f;
        This.targetWallsRightX = 5f;
        This.targetRailsLeftX = -8.7f;
        This.targetRailsRightX = 8.7f;
        if (force)
        {
            var cp = This.wallsLeft.transform.localPosition;
            cp.x = This.targetWallsLeftX;
            This.wallsLeft.transform.localPosition = cp;

            cp = This.wallsRight.transform.localPosition;
            cp.x = This.targetWallsRightX;
            This.wallsRight.transform.localPosition = cp;

            cp = This.railsLeft.transform.localPosition;
            cp.x = This.targetRailsLeftX;
            This.railsLeft.transform.localPosition = cp;

            cp = This.railsRight.transform.localPosition;
            cp.x = This.targetRailsRightX;
            This.railsRight.transform.localPosition = cp;
        }
    }

    /// <summary>
    /// Returns walls and rails to the x captured in Awake, eased or immediate as in ShiftWalls.
    /// </summary>
    public static void RestoreWalls(bool force)
    {
        This.targetWallsLeftX = This.wallsLeftX;
        This.targetWallsRightX = This.wallsRightX;

        This.targetRailsLeftX = This.railsLeftX;
        This.targetRailsRightX = This.railsRightX;
        if (force)
        {
            var cp = This.wallsLeft.transform.localPosition;
            cp.x = This.targetWallsLeftX;
            This.wallsLeft.transform.localPosition = cp;

            cp = This.wallsRight.transform.localPosition;
            cp.x = This.targetWallsRightX;
            This.wallsRight.transform.localPosition = cp;

            cp = This.railsLeft.transform.localPosition;
            cp.x = This.targetRailsLeftX;
            This.railsLeft.transform.localPosition = cp;

            cp = This.railsRight.transform.localPosition;
            cp.x = This.targetRailsRightX;
            This.railsRight.transform.localPosition = cp;
        }
    }

    /// <summary>
    /// Rebuilds allSpawned from availableAvatars and, unless availableOnly, replaces the
    /// placeholders: one is made at the next free slot, raised by hiddenAvatarHeight, only while a
    /// skin is still unowned.
    /// </summary>
    void UpdateHidden(bool availableOnly)
    {
        allSpawned.Clear();
        foreach (var a in availableAvatars)
            allSpawned.Add(a);
        if (availableOnly) return;
        // With 10 skins, the bro and 10 owned skins, 10 > 10 fails and no placeholder appears.
        int hiddenCount = Skins.count > availableAvatars.Count - (spawnedBroJelly ? 1 : 0) ? 1 : 0;

        Vector3 point = startPoint.position;
        point += Vector3.right * Skins.jellyOffset * (spawnedBroJelly ? availableAvatars.Count - 1 : availableAvatars.Count);
        foreach (var hidden in spawnedHidden)
            Destroy(hidden);
        spawnedHidden.Clear();
        for (int i = 0; i < hiddenCount; i++)
        {
            var unknown = Instantiate(hiddenAvatar, point + Vector3.up * hiddenAvatarHeight, hiddenAvatar.transform.rotation) as GameObject;
            spawnedHidden.Add(unknown);
            allSpawned.Add(unknown);
            point += Vector3.right * Skins.jellyOffset;
        }
    }

    /// <summary>
    /// Crafts only when enough collectables are held and an unowned skin remains; an
    /// availableAvatars count of 1 is reported as the first craft.
    /// </summary>
    public static void SpawnRandom()
    {
        if (canUnlockNow)
        {
            var random = randomNew;
            if (random != null)
            {
                if (This.availableAvatars.Count == 1)
                {
                    Analytics.OnFirstCraft();
                }
                else
                {
                    Analytics.OnCraft(This.availableAvatars.Count);
                }

                SpawnNew(random);
                // The placeholder standing in the new slot is released and destroyed after the
                // craft duration plus five seconds.
                This.spawnedHidden[0].GetComponent<UnknownAvatar>().Delete(This.currentCrafter.duration + 5f, false);
                This.spawnedHidden.RemoveAt(0);
                // Schedules the next placeholder for when the crafter's jelly appears; the
                // resulting UpdateHidden(false) also adds the new avatar to allSpawned.
                This.spawnUnknownIn = Time.time + This.currentCrafter.jellyAppearIn;
            }
        }
    }

    public static GameObject CreateJellyBro(Vector3 point, float scale, ref int index)
    {
        return This.CreateJellyBroImpl(point, scale, ref index);
    }

    /// <summary>
    /// A negative index picks a random owned skin and writes it back through ref, so a caller can
    /// reuse that skin; the shared prefab is scaled before instantiating so the copy takes that
    /// scale.
    /// </summary>
    private GameObject CreateJellyBroImpl(Vector3 point, float scale, ref int index)
    {
        if (index < 0)
        {
            index = This.availableSkins[UnityEngine.Random.Range(0, This.availableSkins.Count)];
        }
        var prefab = Skins.Get(index);
        prefab.transform.localScale = new Vector3(scale, scale, scale);
        var jelly = Instantiate(prefab, point, prefab.transform.rotation) as GameObject;
        jelly.GetComponent<Avatar>().MarkMain(false);
        jelly.SetActive(true);
        return jelly;
    }

    /// <summary>
    /// Unknown saved names are dropped; if none remain, only skin 0 is spawned through SpawnNew and
    /// no placeholder is made.
    /// </summary>
    void Start()
    {
        bool hasNoSkins = true;

        string[] savedSkins = GameState.availableSkins;
        if (savedSkins != null)
        {
            availableSkins = new List<int>(savedSkins.Length);
            foreach (var s in savedSkins)
            {
                int found = Skins.NameToIndex(s);
                if (found >= 0)
                    availableSkins.Add(found);
            }
            hasNoSkins = availableSkins.Count == 0;

            if (!hasNoSkins)
            {
                // spawn jelly bro
                Vector3 point = startPoint.position;
                point -= Vector3.right * Skins.jellyOffset;

                // The bro sits one slot left of startPoint at index 0, shifting every saved skin
                // one index up.
                var bro = Instantiate(Skins.This.jellyBro, point + Vector3.up * Skins.This.jellyHeight, hiddenAvatar.transform.rotation) as GameObject;
                availableAvatars.Insert(0, bro);
                spawnedBroJelly = true;

                point = startPoint.position;

                // current mirrors the availableAvatars index each skin gets, starting at 1 after
                // the bro.
                int current = 1;
                // A selection saved without the bro is shifted past it: saved 2 becomes 3.
                selected = GameState.selectedSkin;
                if (!GameState.jellyBrosLastTime)
                {
                    selected++;
                }
                GameState.jellyBrosLastTime = true;

                foreach (var skin in availableSkins)
                {
                    // In the menu every owned skin is shown; otherwise only the selected one is
                    // created and the rest are null so indices keep matching.
                    if (GameState.inMenu || current == selected)
                    {
                        var prefab = Skins.Get(skin);
                        prefab.transform.localScale = Vector3.one;
                        var jelly = Instantiate(prefab, point, prefab.transform.rotation) as GameObject;
                        jelly.GetComponent<Avatar>().ResetMain();
                        jelly.SetActive(true);
                        availableAvatars.Add(jelly);
                    } else
                    {
                        availableAvatars.Add(null);
                    }
                    
                    point += Vector3.right * Skins.jellyOffset;
                    current++;
                }

                // An out-of-range selection falls back to the bro at index 0.
                if (selected >= availableAvatars.Count)
                    selected = 0;

                UpdateHidden(false);
            }
        }
        if (hasNoSkins)
        {
            availableSkins = new List<int>();

            SpawnNew(Skins.Get(0));
            UpdateHidden(true);

            GameState.jellyBrosLastTime = false;
        }


        // Snaps to the selected avatar's x so the scene opens without easing; initialPos then
        // fixes the height Update holds.
        target = transform.position;
        target.x = This.availableAvatars[selected].transform.position.x;
        transform.position = target;
        availableAvatars[selected].GetComponent<Avatar>().MarkMain(false);
        initialPos = transform.position;

        // Outside the menu only the selected avatar survives and every placeholder is removed.
        if (!GameState.inMenu)
        {
            target = transform.position;
            target.x = availableAvatars[selected].transform.position.x;
            transform.position = target;

            foreach (var avatar in availableAvatars)
                if (avatar != availableAvatars[selected])
                    Destroy(avatar);

            foreach (var hidden in spawnedHidden)
                Destroy(hidden);
        } else
        {
            IngameUI.OnSelectAvatar();
        }
    }

    public static void ParentObject(GameObject obj)
    {
        obj.transform.parent = This.transform;
    }

    /// <summary>
    /// Returns the point at the distance Plane.Raycast reports along the ray.
    /// </summary>
    public Vector3 PlaneRayIntersection(Plane plane, Ray ray)
    {
        float dist;
        plane.Raycast(ray, out dist);

        return ray.GetPoint(dist);
    }

    /// <summary>
    /// Walks each hit on the HitCollider layer up to its root and returns that root's index in
    /// allSpawned, or -1. RaycastAll does not sort hits by distance, so the first matching hit in
    /// the array wins.
    /// </summary>
    public int RaycastAvailables(Ray ray)
    {
        RaycastHit[] hits = Physics.RaycastAll(ray);
        foreach (var hit in hits)
        {
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("HitCollider"))
            {
                var obj = hit.collider.gameObject;
                while (obj.transform.parent != null)
                    obj = obj.transform.parent.gameObject;

                for (int i = 0; i < allSpawned.Count; ++i)
                {
                    if (allSpawned[i] == obj)
                        return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Saves only an owned avatar, never a placeholder index.
    /// </summary>
    public static void MarkCurrentAsSelected()
    {
        if (This.selected < This.availableAvatars.Count)
            GameState.selectedSkin = This.selected;
    }

    public static void OnGameStarted()
    {
        This.OnGameStartedImpl();
    }

    /// <summary>
    /// Centres on the selected avatar, saves it as the chosen skin and clears the rest of the row
    /// around it.
    /// </summary>
    public void OnGameStartedImpl()
    {
        target = transform.position;
        target.x = This.availableAvatars[selected].transform.position.x;
        transform.position = target;
        GameState.selectedSkin = selected;

        Avatar.OnGameStarted();

        for (int i = 0; i < availableAvatars.Count; ++i)
        {
            if (i == selected)
                continue;

            // Avatars more than two slots away are destroyed outright, and nearer ones are pushed away.
            // With selected 4, slots 2, 3, 5 and 6 are pushed away.
            if (selected > i && selected - i > 2 ||
                selected < i && i - selected > 2)
                Destroy(availableAvatars[i]);
            else if (availableAvatars[i] != null)
                availableAvatars[i].GetComponent<Avatar>().PushAway();
        }

        // A placeholder more than five units above the avatar is destroyed at once; a lower one is
        // pushed and removed after three seconds.
        if (spawnedHidden.Count != 0)
        {
            if (This.spawnedHidden[0].transform.position.y > Avatar.Position.y + 5f)
            {
                Destroy(This.spawnedHidden[0]);
            } else
            {
                This.spawnedHidden[0].GetComponent<UnknownAvatar>().Delete(3f, true);
            }

            This.spawnedHidden.Clear();
        }
    }
    public static void StartDrag()
    {
        This.StartDragImpl();
    }

    /// <summary>
    /// Records the start position, time and pointer point on the z-facing plane through
    /// availableAvatars[0], which OnDragImpl measures against.
    /// </summary>
    public void StartDragImpl()
    {
        hasDrag = false;
        posWhenDragStarted = transform.position;
        timeWhenDragStarted = Time.time;

        var plane = new Plane(Vector3.back, availableAvatars[0].transform.position);
        posOnPlane = PlaneRayIntersection(plane, Camera.main.ScreenPointToRay(Input.mousePosition));
    }

    public static bool EndDrag()
    {
        return This.EndDragImpl();
    }

    /// <summary>
    /// The last allSpawned entry is the placeholder when one exists, else the last owned avatar.
    /// </summary>
    public static void SelectCraftJelly()
    {
        This.ChangeSelected(This.allSpawned.Count - 1);
    }

    /// <summary>
    /// Placeholder indices skip ResetMain and MarkMain but still notify IngameUI.
    /// </summary>
    void ChangeSelected(int newSelected)
    {
        bool changed = selected != newSelected;
        if (!changed) return;
        if (selected < availableAvatars.Count)
            availableAvatars[selected].GetComponent<Avatar>().ResetMain();
        selected = newSelected;
        if (selected < availableAvatars.Count)
            availableAvatars[selected].GetComponent<Avatar>().MarkMain(changed);

        IngameUI.OnSelectAvatar();
    }

    /// <summary>
    /// A tap, with no OnDrag since StartDrag, picks by raycast through the pointer's point on the
    /// avatar plane and returns true only if the selection changed; a drag selects the allSpawned
    /// entry nearest in x to where this transform ended up, and always returns true.
    /// </summary>
    public bool EndDragImpl()
    {
        if (!hasDrag)
        {
            var plane = new Plane(Vector3.back, availableAvatars[0].transform.position);
            var newPosOnPlane = PlaneRayIntersection(plane, Camera.main.ScreenPointToRay(Input.mousePosition));

            int suggestedSelected = RaycastAvailables(
                new Ray(Camera.main.transform.position,
                    newPosOnPlane - Camera.main.transform.position));

            if (suggestedSelected >= 0)
            {
                if (suggestedSelected == selected)
                    return false;

                ChangeSelected(suggestedSelected);

                return true;
            }

            return false;
        }
        hasDrag = false;

        Vector3 delta = transform.position - posWhenDragStarted;
        delta.z = 0;
        delta.y = 0;

        Vector3 draggedPos = transform.position;
        // A release within 0.3 s counts as a flick, adding one second of drag velocity: 1.5 units
        // in 0.15 s adds 10 units, landing several slots further.
        if (Time.time - timeWhenDragStarted < 0.3f)
        {
            draggedPos += delta / (Time.time - timeWhenDragStarted);
        }

        int suggestedPosition = -1;
        float nearestDist = Single.MaxValue;
        for (int i = 0; i < allSpawned.Count; i++)
        {
            float dist = Mathf.Abs(draggedPos.x - allSpawned[i].transform.position.x);
            if (dist < nearestDist)
            {
                nearestDist = dist;
                suggestedPosition = i;
            }
        }
        suggestedPosition = Mathf.Clamp(suggestedPosition, 0, allSpawned.Count - 1);

        ChangeSelected(suggestedPosition);
        return true;
    }

    public static void OnDrag()
    {
        This.OnDragImpl();
    }

    /// <summary>
    /// While crafting the drag is ignored, so hasDrag stays false and EndDrag treats the gesture as
    /// a tap.
    /// </summary>
    public void OnDragImpl()
    {
        if (crafting)
        {
            return;
        }
        hasDrag = true;

        var plane = new Plane(Vector3.back, availableAvatars[0].transform.position);

        // Moving back to the drag-start position before ScreenPointToRay, then restoring, makes
        // the ray match StartDragImpl's whenever Camera.main moves with this transform.
        var backup = transform.position;
        transform.position = posWhenDragStarted;

        var newPointOnPlane = PlaneRayIntersection(plane, Camera.main.ScreenPointToRay(Input.mousePosition));
        // The target moves opposite to the pointer; the clamps allow at most delta past the outer
        // allSpawned entries, e.g. with delta 0.5 and the first entry at x = -3 the target stops
        // at -3.5.
        target = posWhenDragStarted - (newPointOnPlane - posOnPlane);

        if (target.x < allSpawned[0].transform.position.x - delta)
            target.x = allSpawned[0].transform.position.x - delta;
        if (target.x > allSpawned[allSpawned.Count - 1].transform.position.x + delta)
            target.x = allSpawned[allSpawned.Count - 1].transform.position.x + delta;

        transform.position = backup;
    }

    // Update is called once per frame
    void Update()
    {
        // Before the game starts, eases toward the selected allSpawned entry, or the drag target
        // while dragging, at the height kept from Start.
        if (!IngameUI.hasStarted)
        {
            target.y = initialPos.y;

            if (!hasDrag) {
                target = transform.position;
                target.x = allSpawned[selected].transform.position.x;
            }

            float delta = Mathf.Abs(transform.position.x - target.x);
            // With distance 4 and the target 2 units away, t is 0.5 and the speed lies halfway
            // between moveSpeedCloser and moveSpeedFarther; from 4 units on it is
            // moveSpeedFarther.
            float t = Mathf.Clamp01(delta / distance);

            float spd = Mathf.Lerp(moveSpeedCloser, moveSpeedFarther, t);

            // Lerping by speed times deltaTime covers a fraction of the remaining gap each frame,
            // so motion slows near the target.
            transform.position = Vector3.Lerp(transform.position,
                target, (hasDrag ? moveSpeedWhenDrag : spd) * Time.deltaTime);

            // activate crafter when close enough
            if (currentCrafter != null)
            {
                if (Mathf.Abs(transform.position.x - target.x) < 2f
                    && !currentCrafter.enabled)
                {
                    currentCrafter.Activate();
                }
            }
        }

        // Runs the placeholder refresh scheduled by SpawnRandom once, then clears the schedule.
        if (spawnUnknownIn > 0f && Time.time > spawnUnknownIn)
        {
            spawnUnknownIn = -1f;
            UpdateHidden(false);
        }

        // Walls and rails ease toward their targets every frame, also after the game has started.
        var cp = wallsLeft.transform.localPosition;
        cp.x = targetWallsLeftX;
        wallsLeft.transform.localPosition = Vector3.Lerp(wallsLeft.transform.localPosition, cp, 5f * Time.deltaTime);

        cp = wallsRight.transform.localPosition;
        cp.x = targetWallsRightX;
        wallsRight.transform.localPosition = Vector3.Lerp(wallsRight.transform.localPosition, cp, 5f * Time.deltaTime);

        cp = railsLeft.transform.localPosition;
        cp.x = targetRailsLeftX;
        railsLeft.transform.localPosition = Vector3.Lerp(railsLeft.transform.localPosition, cp, 5f * Time.deltaTime);

        cp = railsRight.transform.localPosition;
        cp.x = targetRailsRightX;
        railsRight.transform.localPosition = Vector3.Lerp(railsRight.transform.localPosition, cp, 5f * Time.deltaTime);
    }
}
