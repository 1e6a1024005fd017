// Builds the game's levels in code, as the scene files would: GameState first, IngameUI last.
// The two levels differ only in their platform material and snow colour.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds each level by creating every object in a fixed order and wiring components to one
/// another. Register hands Host one builder per level, and Build runs when that level is loaded.
/// Two static fields are shared by the helpers and must be set first: prefabs is the inactive
/// holder for the template objects that Effect, Jelly, Slider and the others parent to, and ui is
/// the IngameUI that Button binds every click to. Templates are finished objects with components
/// and child objects, such as the hit trigger, snow layer and record marker, and the runtime
/// scripts receive them through their fields.
/// </summary>
public static class Levels
{
	/// <summary>
	/// Spacing between skins, also passed to Skins.offset; with SkinCount 4 the start platform is
	/// centred at x (4 - 2) * 3 * 0.5 = 3 and is (4 + 4) * 3 = 24 wide.
	/// </summary>
	public const float Offset = 3f;
	/// <summary>
	/// Number of jelly templates, named Jelly1 to Jelly4, and the count that sizes the start
	/// platform.
	/// </summary>
	const int SkinCount = 4;

	public static void Register()
	{
		// The lambda delays building until the host loads the level; Program loads level 0 at
		// launch.
		Host.AddLevel(() => Build(new Color(0.9f, 0.95f, 1f)));
		// A snow green of 0.85 is below the 0.9 threshold in BuildShowroom, so this level gets the
		// "Sand" platform material, while the level above (green 0.95) gets "Ice".
		Host.AddLevel(() => Build(new Color(1f, 0.85f, 0.7f)));
	}

	/// <summary>
	/// Shared with the helpers; it is reassigned on every Build, so each level parents its
	/// templates into its own holder.
	/// </summary>
	static GameObject prefabs;

	static void Build(Color snow)
	{
		var state = Obj("GameState", null).AddComponent<GameState>();
		state.initialSupply = 250;
		state.jellyCost = 100;
		state.headStartCost = 25;
		state.videoReward = 50;
		state.endsToShowAd = 3;
		state.endsToShowVideoAd = 2;
		BuildMusic();
		// This must come before BuildSkins and every later builder, because they parent templates
		// to prefabs.transform; otherwise they would use the holder from an earlier load, or fail
		// when prefabs is still null.
		prefabs = Obj("Prefabs", null);
		// Deactivating the holder also makes all templates under it inactive in the hierarchy, so
		// they stay out of play and out of Program.Show, which lists only activeInHierarchy
		// objects.
		prefabs.SetActive(false);
		BuildSkins();
		// The showroom transform is kept so BuildScenery can hang the shadow caster under it.
		Transform rig = BuildShowroom(snow);
		GameObject platform = BuildStartPlatform(snow);
		var death = Obj("DeathLine", null, 0, -3f).AddComponent<DeathSomething>();
		death.minDistance = 2f;
		death.maxDistance = 8f;
		death.minSpeed = 0.3f;
		death.maxSpeed = 2f;
		death.slowdownSpeed = 0.5f;
		// The generator receives the death line built above, so DeathLine has to exist first.
		BuildGenerator(death);
		BuildScenery(rig);
		BuildUI();
	}

	/// <summary>
	/// localPosition is set after parenting, so coordinates are relative to the parent, or world
	/// coordinates when parent is null.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Each drawn object gets a new Material named after it, so materials are never shared between
	/// objects.
	/// </summary>
	static Renderer Draw(GameObject go, string tag = "Untagged")
	{
		go.tag = tag;
		var r = go.AddComponent<Renderer>();
		r.material = new Material { name = go.name };
		return r;
	}

	static GameObject Effect(string name)
	{
		var go = Obj(name, prefabs.transform);
		go.AddComponent<ParticleSystem>();
		return go;
	}

	/// <summary>
	/// The clip carries only a name; no audio data is loaded.
	/// </summary>
	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	/// <summary>
	/// The three sources are children of the Sound object, so they are created and loaded with it.
	/// </summary>
	static void BuildMusic()
	{
		var music = Obj("Sound", null).AddComponent<Music>();
		music.music = Obj("MusicSource", music.transform).AddComponent<AudioSource>();
		music.avatar = Obj("AvatarSource", music.transform).AddComponent<AudioSource>();
		music.commonSource = Obj("CommonSource", music.transform).AddComponent<AudioSource>();
		music.intro = Clip("intro");
		music.mainTheme = Clip("main theme");
		music.fadeInTime = 1f;
	}

	static void BuildSkins()
	{
		var skins = Obj("Skins", null).AddComponent<Skins>();
		var bro = Obj("JellyBros", prefabs.transform);
		bro.AddComponent<ParticleSystem>();
		// Marking this avatar jellyBros is what Program.Show uses to print it as "jelly bros"
		// rather than as a single jelly.
		bro.AddComponent<Avatar>().jellyBros = true;
		HitTarget(bro);
		skins.jellyBro = bro;
		skins.jellyHeight = 0f;
		skins.jelly = new GameObject[SkinCount];
		// i + 1 gives the names Jelly1 to Jelly4 for i = 0 to 3.
		for (int i = 0; i < SkinCount; i++)
			skins.jelly[i] = Jelly("Jelly" + (i + 1));
		skins.firstUpTo = 2;
		skins.secondUpTo = 3;
		skins.offset = Offset;
	}

	/// <summary>
	/// The trigger is a 1.2 cube, a little larger than the 1-unit body box of a jelly, and it sits
	/// on its own "HitCollider" layer apart from the body's "Blob" layer.
	/// </summary>
	static void HitTarget(GameObject go)
	{
		var hit = Obj("Hit", go.transform);
		hit.layer = LayerMask.NameToLayer("HitCollider");
		Box(hit, new Vector3(1.2f, 1.2f, 1.2f), true);
	}

	static GameObject Jelly(string name)
	{
		var go = Obj(name, prefabs.transform);
		go.layer = LayerMask.NameToLayer("Blob");
		var body = go.AddComponent<Rigidbody>();
		// Freezing Z keeps the jelly moving only in the X/Y plane that the cameras look along.
		body.constraints = RigidbodyConstraints.FreezePositionZ;
		Box(go, Vector3.one);
		Draw(go);
		HitTarget(go);
		var avatar = go.AddComponent<Avatar>();
		// Avatar.mesh points to the JellyMesh on the same object, which finds its central point
		// from the Rigidbody added above.
		avatar.mesh = go.AddComponent<JellyMesh>();
		avatar.strength = 8f;
		avatar.height = 1f;
		avatar.jumpAttemptDelay = 0.25f;
		avatar.deathSpeed = 1f;
		avatar.useJumpEffect = true;
		avatar.landingSounds = new[] { Clip("landing") };
		avatar.jumpSounds = new[] { Clip("jump") };
		avatar.collectableSounds = new[] { Clip("coin") };
		avatar.deathSounds = new[] { Clip("death") };
		return go;
	}

	static Transform BuildShowroom(Color snow)
	{
		var showroom = Obj("Showroom", null).AddComponent<Showroom>();
		var settings = showroom.avatarSettings = new Showroom.AvatarSettings();
		settings.coin01 = Effect("Coin01");
		settings.coin02 = Effect("Coin02");
		settings.coin02_middle = Effect("Coin02Middle");
		settings.slowMoMutator = Effect("SlowMo");
		settings.slowMoMutatorPick = Effect("SlowMoPick");
		settings.death01 = Effect("Death01");
		settings.death03 = Effect("Death03");
		settings.death03_middle = Effect("Death03Middle");
		settings.splash = Effect("Splash");
		settings.splash_middle = Effect("SplashMiddle");
		settings.tail = Effect("Tail");
		settings.material = new Material { name = "Jelly" };
		// Only the green channel picks the name: above 0.9 gives "Ice", anything else gives
		// "Sand".
		showroom.platformMaterial = new Material { name = snow.g > 0.9f ? "Ice" : "Sand" };
		showroom.snowMaterial = snow;
		showroom.mixer = BuildMixer();
		showroom.hiddenAvatar = BuildHiddenAvatar();
		showroom.hiddenAvatarHeight = 0f;
		showroom.startPoint = Obj("StartPoint", null, 0f, 0.5f).transform;
		showroom.moveSpeedCloser = 4f;
		showroom.moveSpeedFarther = 8f;
		// Walls sit at x -2 and +2 under the showroom, and the rails further out at -4 and +4.
		showroom.wallsLeft = Wall("WallsLeft", showroom.transform, -2f);
		showroom.wallsRight = Wall("WallsRight", showroom.transform, 2f);
		showroom.railsLeft = Obj("RailsLeft", showroom.transform, -4f).transform;
		showroom.railsRight = Obj("RailsRight", showroom.transform, 4f).transform;
		// The cameras are parented to the showroom, so they move with it.
		BuildCameras(showroom.transform);
		return showroom.transform;
	}

	// Walls start above the showroom's jellies, so they never sweep through them while browsing.
	static Transform Wall(string name, Transform rig, float x)
	{
		var wall = Obj(name, rig, x);
		// A 1000-tall box centred 501.2 up reaches from local y 1.2 to 1001.2.
		var box = Box(wall, new Vector3(1f, 1000f, 4f));
		box.center = new Vector3(0f, 501.2f, 0f);
		return wall.transform;
	}

	static GameObject BuildMixer()
	{
		var mixer = Obj("Mixer", prefabs.transform);
		var crafter = mixer.AddComponent<Crafter>();
		crafter.moveDownTime = 0.5f;
		crafter.startOffset = 3f;
		crafter.fillTime = 1f;
		crafter.craftTime = 1f;
		crafter.beforeCraft = 0.2f;
		crafter.beforeJellySpawn = 0.3f;
		crafter.beforeGoUp = 0.5f;
		crafter.moveUpAcceleration = 4f;
		crafter.destroyInTime = 2f;
		crafter.startSpeed = 1f;
		// The rotary part sits 1 unit up and the shakable part 1.5 up inside the mixer.
		crafter.rotaryPart = Obj("Rotary", mixer.transform, 0f, 1f).transform;
		crafter.shakablePart = Obj("Shakable", mixer.transform, 0f, 1.5f).transform;
		crafter.fillUpEffect = Obj("FillUp", mixer.transform);
		crafter.fillUpEffect.AddComponent<ParticleSystem>();
		crafter.craftingEffect = Obj("Crafting", mixer.transform);
		crafter.craftingEffect.AddComponent<ParticleSystem>();
		crafter.jellySpawnPoint = Obj("JellySpawn", mixer.transform).transform;
		crafter.shake = new Crafter.ShakeData { amplitudeMin = 0.02f, amplitudeMax = 0.05f, sensivity = 10f, frequency = 20f, rotationAmplitude = 0.02f, fadeoutPercent = 0.3f };
		crafter.rotation = new Crafter.RotationData { maxSpeed = 360f, acceleration = 360f, fadeoutPercent = 0.3f };
		return mixer;
	}

	static GameObject BuildHiddenAvatar()
	{
		var hidden = Obj("Unknown", prefabs.transform);
		hidden.AddComponent<UnknownAvatar>();
		// FreezeAll keeps the hidden avatar from moving while it still has a body and a box like a
		// real jelly.
		hidden.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
		Box(hidden, Vector3.one);
		Draw(hidden);
		HitTarget(hidden);
		return hidden;
	}

	static void BuildCameras(Transform rig)
	{
		// At z -14 the camera looks at the play plane from in front; the screenshot camera below
		// is placed 1 unit higher (y 0.5).
		var main = Obj("MainCamera", rig, 0f, -0.5f, -14f);
		// The tag lets Camera.main find this camera, which Program.Show reads.
		main.tag = "MainCamera";
		main.AddComponent<Camera>();
		var ctrl = main.AddComponent<CameraCtrl>();
		ctrl.blendSpeed = 3f;
		ctrl.offset = 1f;
		ctrl.maxOffsetFromAvatar = 4f;
		ctrl.maxOffsetFromAvatarWhenDead = 8f;
		ctrl.blendSpeedWhenDead = 1f;
		ctrl.headUpBlendSpeed = 4f;
		// The share camera is a root object, not under the rig, and is handed to Screenshot as its
		// uiCamera.
		var shareCamera = Obj("ShareCamera", null).AddComponent<Camera>();
		var shot = Obj("ScreenshotCamera", rig, 0f, 0.5f, -14f);
		shot.AddComponent<Camera>();
		var screenshot = shot.AddComponent<Screenshot>();
		screenshot.material = new Material { name = "Screenshot" };
		screenshot.uiCamera = shareCamera;
		// Two 256 x 256 render textures with a 24-bit depth buffer.
		screenshot.rt1 = new RenderTexture(256, 256, 24);
		screenshot.rt2 = new RenderTexture(256, 256, 24);
	}

	static GameObject BuildStartPlatform(Color snow)
	{
		// With SkinCount 4 and Offset 3, the platform is centred at x 3 and sits 0.25 down, so its
		// 0.5-thick box has its top at y 0.
		var go = Obj("StartPlatform", null, (SkinCount - 2) * Offset * 0.5f, -0.25f);
		Box(go, new Vector3((SkinCount + 4) * Offset, 0.5f, 4f));
		Draw(go);
		Draw(Obj("Snow", go.transform, 0f, 0.3f), "Snow");
		var start = go.AddComponent<StartPlatform>();
		// The pivot is moved back by the same 3 units, which places it at world x 0 under the
		// platform.
		start.pivot = Obj("Pivot", go.transform, -(SkinCount - 2) * Offset * 0.5f).transform;
		start.moveUpTime = 1f;
		start.startSpeed = 3f;
		start.maxSpeed = 6f;
		start.speedOver = 1f;
		start.acceleration = 6f;
		start.points = 5;
		return go;
	}

	static void BuildGenerator(DeathSomething death)
	{
		var generator = Obj("Generator", null).AddComponent<Generator>();
		generator.death = death;
		generator.newRecordMaterial = new Material { name = "NewRecord" };
		generator.newRecord = new[] { Clip("new record") };
		generator.moveUpTimeMin = 4f;
		generator.moveUpTimeMax = 8f;
		generator.screenShotDelayMin = 2f;
		generator.screenShotDelayMax = 4f;
		generator.collectable = Coin();
		generator.mutatorSlowmo = Mutator();
		// The three templates are shared between the sets below, so "slide" and "mixed" spawn the
		// same left and right platforms.
		GameObject left = Slider("SlideLeft", -1f), right = Slider("SlideRight", 1f), rotate = Rotator();
		var slide = new Generator.Set { name = "slide", prefabs = new[] { left, right }, spawnNumberMin = 2, spawnNumberMax = 4, recycleIn = 1, minDelay = 0.5f, maxDelay = 0.8f };
		var both = new Generator.Set { name = "mixed", prefabs = new[] { left, rotate, right }, spawnNumberMin = 2, spawnNumberMax = 4, recycleIn = 1, minDelay = 0.5f, maxDelay = 0.8f };
		// The difficulty levels are listed as hard, easy, medium with priorities 5, 0 and 3; only
		// "easy" sets collectableProbablity, to 1.
		generator.difficulty = new[]
		{
			new Generator.DifficultyLevel { name = "hard", priority = 5, count = 10, duration = 60f, sets = new[] { both }, collectableUpTimeMin = 2f, collectableUpTimeMax = 4f },
			new Generator.DifficultyLevel { name = "easy", priority = 0, count = 4, duration = 15f, sets = new[] { slide }, collectableProbablity = 1f, collectableUpTimeMin = 1f, collectableUpTimeMax = 2f },
			new Generator.DifficultyLevel { name = "medium", priority = 3, count = 6, duration = 30f, sets = new[] { slide, both }, collectableUpTimeMin = 2f, collectableUpTimeMax = 4f },
		};
	}

	static GameObject Platform(GameObject go)
	{
		// Each shaft platform is 3 wide, 0.5 thick and 2 deep, smaller than the start platform.
		Box(go, new Vector3(3f, 0.5f, 2f));
		Draw(go);
		Draw(Obj("Snow", go.transform, 0f, 0.3f), "Snow");
		// The record marker sits 0.5 above the platform and has its own renderer and
		// NewRecordObject.
		var record = Obj("NewRecord", go.transform, 0f, 0.5f);
		Draw(record);
		record.AddComponent<NewRecordObject>();
		return go;
	}

	// A platform that slides into the shaft from one side; side -1 comes from the left.
	static GameObject Slider(string name, float side)
	{
		var holder = Obj(name, prefabs.transform);
		// The platform starts 8 units out to the side: side -1 puts it at x -8 and side 1 at x +8
		// inside its holder.
		var go = Platform(Obj("Platform", holder.transform, 8f * side));
		var body = go.AddComponent<Rigidbody>();
		// Gravity is off and rotation frozen, so the body moves only through LinearMove.
		body.useGravity = false;
		body.constraints = RigidbodyConstraints.FreezeRotation;
		var move = go.AddComponent<LinearMove>();
		move.height = 0.5f;
		move.camHeight = 1f;
		move.delayToNext = 0.5f;
		move.speed = 4f;
		move.distance = 0f;
		// direction takes the same sign as the starting side.
		move.direction = side;
		move.doneDistane = 0.05f;
		move.upSpeed = 2f;
		move.moveUpDistance = 1.5f;
		move.heightToNextWhenMoveUp = 1.5f;
		move.delayToNextWhenMoveUp = 0.5f;
		move.minSpeed = 1f;
		return holder;
	}

	// A platform that swings down into the shaft around a hinge on its right.
	static GameObject Rotator()
	{
		var holder = Obj("Rotate", prefabs.transform);
		var hinge = Obj("Hinge", holder.transform, 1.5f);
		// Turning the hinge 90 degrees about z maps the platform's local offset of -1.5 along x to
		// 1.5 straight below the hinge. At angle 0, the platform's centre would be at 1.5 - 1.5 =
		// 0 in the holder.
		hinge.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
		Platform(Obj("Platform", hinge.transform, -1.5f));
		var move = hinge.AddComponent<AngularMove>();
		move.height = 0.5f;
		move.camHeight = 1f;
		move.delayToNext = 0.5f;
		move.speed = 60f;
		move.targetAngle = 0f;
		move.doneAngle = 1f;
		move.forbidden = new[] { "Rotate" };
		return holder;
	}

	static GameObject Coin()
	{
		var coin = Obj("Coin", prefabs.transform);
		// A trigger box, so jellies pass through the coin and it counts as a touch; each coin
		// gives 5.
		Box(coin, new Vector3(1.2f, 0.6f, 1f), true);
		Draw(coin);
		coin.AddComponent<Collectable>().amount = 5;
		return coin;
	}

	static GameObject Mutator()
	{
		var mutator = Obj("MutatorSlowmo", prefabs.transform);
		// The slow-motion pickup is a 0.6 trigger cube and gets no Renderer.
		Box(mutator, new Vector3(0.6f, 0.6f, 0.6f), true);
		mutator.AddComponent<MutatorSlowmo>().sounds = new[] { Clip("slowmo") };
		return mutator;
	}

	static void BuildScenery(Transform rig)
	{
		var background = Obj("Background", null, 0f, -4f, 6f).AddComponent<BackgroundGenerator>();
		// Segment depths are twice the extent: Rocks 3, Ice 2, and the Stream below 10.
		background.prefabs = new[] { Segment("Rocks", 1.5f), Segment("Ice", 1f) };
		background.useScale = true;
		background.randomScaleMinMax = new Vector2(0.9f, 1.1f);
		var water = Obj("Water", null, 0f, -2f, 0f).AddComponent<WaterGenerator>();
		water.prefabs = new[] { Segment("Stream", 5f) };
		water.velocity = new Vector3(0f, 0f, -2f);
		water.slowdownSpeed = 0.5f;
		var uv = Obj("Waterfall", null, 0f, 0f, 8f).AddComponent<UVAnimator>();
		Draw(Obj("Surface", uv.transform));
		uv.minSpeed = new Vector2(0f, -0.5f);
		uv.maxSpeed = new Vector2(0f, -0.2f);
		var shadow = Obj("Shadow", null, 0f, 0.01f);
		Draw(shadow);
		// The caster is a child of the showroom, 0.5 up, so it follows the showroom while the
		// shadow object stays at the root.
		shadow.AddComponent<RaycastShadow>().caster = Obj("ShadowCaster", rig, 0f, 0.5f);
	}

	static GameObject Segment(string name, float extent)
	{
		var go = Obj(name, prefabs.transform);
		// The mesh has only a name and bounds: 6 wide, 1 tall and 2 x extent deep, centred on the
		// object.
		go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = name, bounds = new Bounds(Vector3.zero, new Vector3(6f, 1f, extent * 2f)) };
		Draw(go);
		Draw(Obj("Snow", go.transform), "Snow");
		return go;
	}

	/// <summary>
	/// This must be assigned before any Button call, because each button's EventDelegate takes it
	/// as the target.
	/// </summary>
	static IngameUI ui;

	static void BuildUI()
	{
		var scores = Obj("Scores", null).AddComponent<Scores>();
		var root = Obj("UI", null);
		root.AddComponent<Camera>();
		root.AddComponent<UICamera>();
		// Set here, ahead of the first Button below, so every click delegate targets this
		// IngameUI.
		ui = root.AddComponent<IngameUI>();
		ui.tapSounds = new[] { Clip("tap") };
		ui.headStartWaitTime = 2f;
		ui.finishDelay = 1.5f;
		ui.finishDelayIfVideoAds = 2.5f;
		ui.fadeOutTime = 0.3f;
		ui.fadeInTime = 0.3f;
		ui.fastFadeOutTime = 0.15f;
		ui.fastFadeInTime = 0.15f;
		ui.prestartFogDistance = 40f;
		ui.fogBlendSpeed = 1f;
		ui.fogBlendSpeedBack = 1f;

		// The assignment stores the panel in ui, then its transform becomes the parent for the
		// pre-start widgets.
		Transform pre = (ui.preStartUI = Obj("PreStart", root.transform)).transform;
		ui.playObject = Obj("Play", pre);
		Label("TapToPlay", ui.playObject.transform, "Tap to play");
		ui.unlockObject = Obj("UnlockPanel", pre);
		Button("Unlock", ui.unlockObject.transform);
		ui.unlockCost = Label("UnlockCost", ui.unlockObject.transform);
		// Shown while ads are on, while the list below is for when ads are removed.
		ui.bottomButtonsAds = new[] { Button("NoAds", pre), Button("RestoreIAPs", pre) };
		ui.bottomButtonsNoAds = new[] { Label("AdsRemoved", pre, "No ads").gameObject };
		Button("Leaderboards", pre);
		ui.muteSound = Button("Sounds", pre).GetComponent<UIButton>();
		ui.muteMusic = Button("Music", pre).GetComponent<UIButton>();
		Button("Rate", pre);
		Button("SelectLevel", pre);

		ui.selectLevel = Obj("SelectLevelPanel", root.transform);
		// Two buttons, Level1 and Level2, one per level Register adds, bound to OnLevel1 and
		// OnLevel2.
		for (int i = 1; i <= 2; i++)
			Button("Level" + i, ui.selectLevel.transform);
		Button("SelectLevelClosed", ui.selectLevel.transform);
		// The level panel starts hidden, which also hides its buttons from Program.Show.
		ui.selectLevel.SetActive(false);

		Transform running = (ui.runningUI = Obj("Running", root.transform)).transform;
		scores.label = Label("Score", running);
		Button("Pause", running);
		Button("RestartIngame", running);
		ui.headStartBtn = Button("HeadStart", running);
		ui.headStartCost = Label("HeadStartCost", ui.headStartBtn.transform);
		ui.headStartCount = Label("HeadStartCount", ui.headStartBtn.transform);

		Transform craft = (ui.craftUI = Obj("Craft", root.transform)).transform;
		ui.collectables = Label("Coins", craft);
		ui.hasSmthToCraft = new[] { Label("CanUnlock", craft, "New jelly!").gameObject };

		Transform finish = (ui.finishUI = Obj("Finish", root.transform)).transform;
		ui.bestScoreText = Label("BestScoreText", finish);
		ui.finishScores = Label("FinishScore", finish);
		ui.highScores = Label("HighScore", finish);
		Button("Restart", finish);
		Button("Home", finish);
		Transform frame = Obj("ShareFrame", finish).transform;
		ui.shareBtn = Button("Share", frame);
		// The share button now holds both a UIWidget and a UITexture.
		ui.shareBtn.AddComponent<UITexture>();
		ui.shareScores = Label("ShareScore", ui.shareBtn.transform);
		Button("Preview", finish);
		ui.videoAdsButton = Button("WatchVideo", finish);
		ui.unlockJellyHelp = Obj("UnlockJellyHint", finish);
		Label("UnlockJellyText", ui.unlockJellyHelp.transform, "Unlock a new jelly?");
		Button("UnlockJellyHelp", ui.unlockJellyHelp.transform);
		Button("UnlockJellyCancel", ui.unlockJellyHelp.transform);

		ui.pauseCountdown = Label("PauseCountdown", root.transform);
		Button("Resume", ui.pauseCountdown.transform);
		// Hiding the countdown also hides the Resume button under it.
		ui.pauseCountdown.gameObject.SetActive(false);
		ui.videoAdsReward = Obj("VideoReward", root.transform);
		Label("VideoRewardText", ui.videoAdsReward.transform);
		ui.videoAdsRewardEffect = Obj("VideoRewardEffect", root.transform).AddComponent<ParticleSystem>();
		ui.brosHelpAll = Hint("BrosHelpAll", root.transform, "Two jellies: tap each half of the screen");
		ui.brosHelpFirst = Hint("BrosHelpFirst", ui.brosHelpAll.transform, "Left half: left jelly");
		// Both hints are children of brosHelpAll, so they stay hidden while it is hidden, as well
		// as being hidden themselves.
		ui.brosTap2Play = Hint("BrosTap2Play", ui.brosHelpAll.transform, "Tap to play");
	}

	static UILabel Label(string name, Transform parent, string text = "")
	{
		var label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static GameObject Hint(string name, Transform parent, string text)
	{
		// Hints are created inactive and stay out of view until something activates them.
		var go = Label(name, parent, text).gameObject;
		go.SetActive(false);
		return go;
	}

	// A button named after its IngameUI handler without "On".
	static GameObject Button(string name, Transform parent)
	{
		var go = Obj(name, parent);
		go.AddComponent<UIWidget>();
		// Button("Restart") binds ui.OnRestart. The method is looked up only when the button is
		// clicked, so a missing handler fails then, not here.
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(ui, "On" + name));
		return go;
	}
}
