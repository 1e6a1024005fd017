/*
 * Spawns the stack of platforms the avatar climbs, one prefab at a time, each placed above the
 * last. Start sorts difficulty levels by priority. Each Update lays the levels on a timeline
 * beginning at IngameUI.startedTime and picks the current one. It then scores platforms the avatar
 * has climbed past, and once the last main Move reports hasDone, asks FetchPrefab for the next
 * prefab. That choice skips names the previous platform lists as forbidden. At most maxCnt
 * platforms exist, oldest destroyed first. Collectables spawn on a randomized timer and are
 * destroyed on death. OnGameStarted must run first to set the start point and minimum priority.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Generator : MonoBehaviour
{
	[Serializable]
	public class Set
	{
		public	string			name;
		public	GameObject[]	prefabs;
		public	bool			inSequence;		
		public	int				spawnNumberMin;
		public	int				spawnNumberMax;
		/// <summary>
		/// Number of later set choices during which this set is skipped after being picked.
		/// </summary>
		public	int				recycleIn;
		
		[HideInInspector]	public int	spawnNumber;
		[HideInInspector]	public int	recycleCounter;
		
		public	float			minDelay;
		public	float			maxDelay;
		
		public	float			moveUpProbability = 0.5f;
		public	float			minDoneDistance = 1f;
		public	float			maxDoneDistance = 1f;
	}
	
	[Serializable]
	public class DifficultyLevel
	{
		public	string				name;
		public	int					priority;
		public	int					count;
		public	float				duration;
		public	float				collectableUpTimeMin;
		public	float				collectableUpTimeMax;
		public	Set[]			sets;		
		
		[HideInInspector]	public	float			time;
		[HideInInspector]	public	Set			currentSet;
		
		public	bool				enabled = true;
		
		public	float				moveUpProbability = 0.5f;
		public	float				collectableProbablity = 0.5f;
		
		[HideInInspector]  public bool	canBeCanceled = true;
	}
		
	public 	float				fadeInTime = 0.5f;

	public	int					maxCnt = 5;
	public  float				collectableDelayMult = 1f;
		
	private List<GameObject>	generated = new List<GameObject>();
	private List<GameObject>	collectables = new List<GameObject>();	
	
	private static	Generator		This;
	
	public DeathSomething		death;
	public Material				newRecordMaterial;
	public GameObject			collectable;
	public GameObject			mutatorSlowmo;
	public AudioClip[]			newRecord;
	
	public	float				moveUpTimeMin;
	public	float				moveUpTimeMax;
	
	public	float				screenShotDelayMin;
	public	float				screenShotDelayMax;
	
	/// <summary>
	/// Running placement height, raised by every spawned platform, so each new one sits above the
	/// previous.
	/// </summary>
	private Vector3					startPoint;
	private Move					lastMovable;		
	private GameObject				lastObject;
	private bool					highScoreReached = false;
	private	int						startPriority;
	private	float					nextMoveUpTime;	
	private	float					nextCollectableTime;

	private float					nextScreenShotTime;
	private bool					dead;

	void	OnEnable ()
	{
		This = this;
	}

	/// <summary>
	/// The bubble sort orders levels by ascending priority and keeps equal priorities in their
	/// inspector order. The first collectable delay is taken from the lowest-priority level after
	/// sorting.
	/// </summary>
	void Start ()
	{		
		lastTimeSlowmo = false;
		nextMoveUpTime = Time.time + UnityEngine.Random.Range (moveUpTimeMin, moveUpTimeMax);
		nextScreenShotTime = Time.time;
		
		death = DeathSomething.This;		
		
		Avatar.onDeath += OnDeath;
		
		UnityEngine.Random.seed=DateTime.Now.Second * DateTime.Now.Millisecond;
		
		for (int i=0;i<difficulty.Length-1;i++)
		{
			for (int j=0;j<difficulty.Length-i-1;j++)
			{
				if (difficulty[j].priority > difficulty[j+1].priority)
				{
					DifficultyLevel temp = difficulty[j];
					difficulty[j] = difficulty[j+1];
					difficulty[j+1] = temp;
				}
			}
		}
		nextCollectableTime = Time.time + UnityEngine.Random.Range (difficulty[0].collectableUpTimeMin, difficulty[0].collectableUpTimeMax) * collectableDelayMult;
		
	}
	
	void OnDestroy ()
	{
		Avatar.onDeath -= OnDeath;
	}
	
	/// <summary>
	/// Stops screenshots and destroys any collectables still in the scene.
	/// </summary>
	void OnDeath ()
	{			
		dead = true;
		for (int	i=0; i<collectables.Count; i++)
		{
			if (collectables [i] != null)
				Destroy (collectables[i]);
		}
		collectables.Clear();
	}
	
	public static Vector3	startPosition
	{
		get { return This.startPoint; }
	}
	
	/// <summary>
	/// ahead maps 0 to priority 0, 1 to 3, 2 to 4 and anything else to 5. Levels below that
	/// priority get no time on the timeline. The start point uses the avatar's x and z with pos.y.
	/// </summary>
	public static void	OnGameStarted (Vector3 pos, int ahead)
	{
		Vector3	forward = Avatar.Position;
		forward.y = pos.y;
		This.startPoint = forward;
		This.nextScreenShotTime = Time.time + 1.5f;
		
		if (ahead == 0)
		{
			This.startPriority = 0;
		}
		else if (ahead == 1)
		{
			This.startPriority = 3;
		}
		else if (ahead == 2)
		{
			This.startPriority = 4;
		}
		else
		{
			This.startPriority = 5;
		}
		
	}

	public DifficultyLevel[]	difficulty;
		
	public UILabel		currentDifficulty;
	public UILabel		currentSet;
	public UILabel		currentPlatform;
	public UILabel		prevPlatform;
	
	/// <summary>
	/// Makes up to 20 passes. Each pass may choose a new set and then picks an index, retrying when
	/// the previous platform forbids that prefab name. It decrements the level's count and the
	/// set's remaining spawns before returning.
	/// </summary>
	GameObject	FetchPrefab (Move last, DifficultyLevel level)
	{
		Set currentSet = level.currentSet;
		
		int newIndex = 0;
		int hardStopper = 20;
		while (hardStopper > 0)
		{
			--hardStopper;
			if (level.currentSet == null || level.currentSet.spawnNumber <= 0)
			{
				List<Set>	availableSets = new List<Set>();
				foreach (Set set in level.sets)
				{
					// Eligible sets are other sets with prefabs whose cooldown has run out. With
					// fewer than two sets, every set qualifies. Each pass decrements every
					// counter, so a set chosen with recycleIn 2 is skipped for the next two
					// choices.
					if (((set != level.currentSet && set.prefabs.Length > 0 && set.recycleCounter <= 0) || level.sets.Length < 2))
						availableSets.Add (set);
					set.recycleCounter--;
				}
				// If every set is excluded, all sets become candidates again, so a choice is
				// always made.
				if (availableSets.Count == 0)
					availableSets.AddRange (level.sets);
				level.currentSet = availableSets[UnityEngine.Random.Range (0, availableSets.Count)];
				currentSet = level.currentSet;
				currentSet.recycleCounter = currentSet.recycleIn;
	
				level.canBeCanceled = currentSet.inSequence == false;
				
				if (currentSet.inSequence)
				{
					currentSet.spawnNumber = currentSet.prefabs.Length;
				}
				else
				{
					currentSet.spawnNumber = UnityEngine.Random.Range (currentSet.spawnNumberMin, currentSet.spawnNumberMax);
				}
				
				// A draw of zero spawns, for example when both bounds are 0, restarts the pass to
				// choose another set.
				if (currentSet.spawnNumber == 0)
					continue;
			}
			
			if (currentSet.inSequence)
			{
				// Sequence index from remaining spawns: with 3 prefabs, spawnNumber 3, 2, 1 gives
				// indices 0, 1, 2.
				newIndex = currentSet.prefabs.Length - currentSet.spawnNumber;
			}
			else
			{
				newIndex = UnityEngine.Random.Range (0, currentSet.prefabs.Length);
			}
			
			if (lastMovable != null && lastMovable.forbidden != null)
			{				
				int hardStopper2 = 50;
				
				while (hardStopper2 > 0)
				{
					//If the picked object is in the forbidden list, we should find another one.
					
					if (Array.FindIndex (lastMovable.forbidden, forbObj => forbObj == currentSet.prefabs[newIndex].name) >=0)
					{						
						if (currentSet.inSequence)
						{
							// In a sequence a forbidden entry is skipped by consuming it. If
							// nothing remains, the loop breaks with spawnNumber 0, and the outer
							// pass then picks a new set.
							currentSet.spawnNumber--;
							if (currentSet.spawnNumber == 0)
							{
								level.canBeCanceled = true;
								break;
							}
							else
							{
								newIndex = currentSet.prefabs.Length - currentSet.spawnNumber;
							}
						}
						else 
						{
							newIndex = UnityEngine.Random.Range (0, currentSet.prefabs.Length);
						}
					}
					else
					{
						//Found good object
						break;
					}	
					
					hardStopper2--;
				}
				
				// After 50 failed retries, the first allowed prefab in array order is used. If
				// none exists, the set is emptied so the next pass replaces it.
				if (hardStopper2 <= 0)
				{
					//Go through the set in sequence and find any object that is allowed
					bool	found = false;					
					for (int k=0;k<currentSet.prefabs.Length;k++)
					{
						bool	isForbidden = false;
						foreach (string name in lastMovable.forbidden)
						{
							if (name == currentSet.prefabs[k].name)
							{
								isForbidden = true;
								break;
							}
						}
						
						if (isForbidden == false)
						{
							found = true;
							newIndex = k;
							break;
						}
					}
					
					if (found == true)
					{
						break;
					}
					
					//Otherwise cancel the current platform set and pick a new one on the next pass
					level.currentSet.spawnNumber = 0;
					
				}
				else if (currentSet.spawnNumber > 0)
				{
					break;					
				}
			}
			else
			{
				//if last is null or it has no restrictions, go on with the picked object
				break;
			}
		}
		
		if (level.count > 0) level.count--;		
		currentSet.spawnNumber--;
		if (currentSet.spawnNumber == 0)
		{
			level.canBeCanceled = true;
		}
		return currentSet.prefabs [newIndex];				
	}		
	
	bool	lastTimeSlowmo;
	
	/// <summary>
	/// Does nothing until IngameUI reports the run as active.
	/// </summary>
	void Update ()
	{			
		if (IngameUI.isRunning == false)
			return;
		
		float	time = IngameUI.startedTime;
		
		// Each enabled level at or above startPriority starts where the previous one ended. With a
		// start of 10 and durations 30 and 20, the levels begin at 10 and 40. Skipped levels get
		// count 0 so they never hold the game.
		foreach (DifficultyLevel level in difficulty)
		{
			level.time = time;
			if (level.priority >= startPriority && level.enabled)
				time += level.duration;
			else
				level.count = 0;
		}
		
		DifficultyLevel currentLevel = null;
		
		// The current level is the latest started one, except that selection stops at the first
		// started level that still has count or an unfinished sequence.
		foreach (DifficultyLevel level in difficulty)
		{
			if (level.enabled == false) continue;					
			if (Time.time < level.time)
				break;			
			currentLevel = level;						
			if (level.count>0 || level.canBeCanceled == false)				
				break;			
		}
		
		if (generated.Count > 0)
		{				        
			foreach (GameObject p in generated)
			{
				foreach (Move o in p.GetComponentsInChildren<Move> ())
				{
					// A Move counts as passed once the avatar's top rises above it. The camera
					// then follows it, and a touched, unscored main Move adds its points. Only the
					// first new record lights a NewRecordObject and plays the sound.
					if (Avatar.Position.y + Avatar.Height*0.5f > o.transform.position.y)
					{
				        CameraCtrl.MoveUp(o.startPoint + Vector3.up * o.camHeight);
						if (o.scored == false && o.main && o.touched)
						{
							if (Scores.Count (o.points) && highScoreReached == false) 							
							{
								NewRecordObject newScoreObject = o.GetComponentInChildren<NewRecordObject> ();
								if (newScoreObject != null)
								{
									highScoreReached = true;
									newScoreObject.Activate (newRecordMaterial, fadeInTime);							
									Music.PlayCommonSound (newRecord, 1.0f);
								}
							}
							o.scored = true;
						}
					}
				}
			}
		}
		
		if (lastMovable != null && lastMovable.followAvatar && Avatar.IsDead == false)
			CameraCtrl.MoveTo (Avatar.Position + Vector3.up * lastMovable.avatarOffset);
		
		if (Time.time > nextScreenShotTime && dead == false)
		{
			nextScreenShotTime = Time.time + UnityEngine.Random.Range (screenShotDelayMin, screenShotDelayMax);
			Screenshot.Take ();
		}
		
		if (lastMovable == null || lastMovable.hasDone)
		{			
			GameObject fetch = FetchPrefab (lastMovable, currentLevel);
			if (fetch == null)
				return;
			// Caps live platforms at maxCnt by destroying the oldest one before spawning.
			if (generated.Count == maxCnt)
			{
				Destroy (generated[0]);
				generated.RemoveAt (0);
			}
			
			lastObject = Instantiate (fetch) as GameObject;
			
			float delay = UnityEngine.Random.Range (currentLevel.currentSet.minDelay, currentLevel.currentSet.maxDelay);
			float doneDistance = UnityEngine.Random.Range (currentLevel.currentSet.minDoneDistance, currentLevel.currentSet.maxDoneDistance);
								
			Move mainMovable = null;
			Move[] childMovables = lastObject.GetComponentsInChildren<Move> ();			
			foreach (Move movable in childMovables)
			{
				// Start delay is the larger of the previous platform's delayToNext and a random
				// delay from the current set.
				movable.delay = lastMovable == null ? 0f : lastMovable.delayToNext;
				movable.delay = Mathf.Max (movable.delay, delay);
				
				if (movable.main)
				{
					movable.normalizedDoneDistance = doneDistance;
				}
				
				if (movable.main && movable.trackThis)
				{ 
					mainMovable = movable;
					
				}
				movable.death = death;
			}
			
			Renderer[] platformRenderers = lastObject.GetComponentsInChildren<Renderer> ();
			foreach (Renderer platformRenderer in platformRenderers)
			{
				// Snow-tagged renderers keep their material and take the Showroom snow color; all
				// others get the shared platform material.
				if (platformRenderer.gameObject.tag != "Snow")
				{
					platformRenderer.material = Showroom.platform;
				}
				else
				{
					platformRenderer.material.color = Showroom.snow;
				}
			}
			
			// The roll uses the smaller of the level and set probabilities. A successful roll
			// after the cooldown starts a new random cooldown, and inside the cooldown moveUp is
			// always false.
			bool moveUp = UnityEngine.Random.value < Mathf.Min (currentLevel.moveUpProbability, currentLevel.currentSet.moveUpProbability);
			if (moveUp && Time.time > nextMoveUpTime)
			{
				nextMoveUpTime = Time.time + UnityEngine.Random.Range (this.moveUpTimeMin, this.moveUpTimeMax);
			}
			else 
				if (Time.time <= nextMoveUpTime)
					moveUp = false;
			
			LinearMove[] childLiners = lastObject.GetComponentsInChildren<LinearMove>();
			foreach (LinearMove linear in childLiners)
			{
				if (moveUp == false)
					linear.moveUpDistance = -1f;
			}
			
			// The new platform rises by its main height plus the avatar's height plus the previous
			// platform's heightToNext. A Move that is both main and trackThis is required here.
			startPoint += Vector3.up * ( mainMovable.height + Avatar.Height );
			if (lastMovable != null)
			startPoint += Vector3.up * lastMovable.heightToNext;
			lastObject.transform.position = startPoint;
			
			foreach (Move movable in childMovables)
			{			
				movable.startPoint = startPoint;			
				movable.OnPositionChanged();
			}
						
			lastMovable = mainMovable;
		
			generated.Add (lastObject);
			
			if (lastMovable.followAvatar == false)
				CameraCtrl.MoveUp (startPoint);
						
			// The death object is aimed at the new platform with that platform's speed multiplier.
			death.SetTarget (startPoint);
			death.speedMultiplier = lastMovable.deathSpeedMultiplier;
			
			
			// Spawns a collectable halfway up the new platform when the probability roll passes
			// and the timer has expired. The next delay is scaled by collectableDelayMult.
			if (UnityEngine.Random.value < currentLevel.collectableProbablity && Time.time > nextCollectableTime)
			{
				nextCollectableTime = Time.time + UnityEngine.Random.Range (currentLevel.collectableUpTimeMin, currentLevel.collectableUpTimeMax) * collectableDelayMult;
			
				GameObject col;
				bool fireMutator = UnityEngine.Random.value < 0.1f && GameState.slowmoNow == false && lastTimeSlowmo == false;
				fireMutator = false;
				if (fireMutator)
				{
					col = Instantiate (mutatorSlowmo, startPoint + Vector3.up * mainMovable.height * 0.5f, Quaternion.identity) as GameObject;
					lastTimeSlowmo = true;
				}
				else
				{
					col = Instantiate (collectable, startPoint + Vector3.up * mainMovable.height * 0.5f, Quaternion.identity) as GameObject;
					lastTimeSlowmo = false;
				}
				collectables.Add (col);
			}		    			
		}
		
		// Drops entries destroyed elsewhere, for example picked-up collectables, stepping i back
		// so the shifted element is still checked.
		for (int i=0; i<collectables.Count; i++)
		{
			if (collectables[i] == null)
			{
				collectables.RemoveAt (i);
				i--;
			}			
		}
	}
}
