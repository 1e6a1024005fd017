// Stand-in for the iTween library: ScaleTo/MoveTo/RotateTo tween a transform to a target over
// scaled time with an ease, ShakeScale/ShakeRotation shake it around its start value and fade out.
// Each tween is an iTween component on the object that removes itself when done.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutCubic,
		easeInBack,
		easeOutBack
	}

	enum Kind
	{
		Scale,
		Move,
		Rotate,
		ShakeScale,
		ShakeRotation
	}

	const float BackOvershoot = 1.70158f;

	Kind kind;
	EaseType ease;
	float time;
	float elapsed;
	bool launched;
	bool stopped;
	Vector3 from;
	Vector3 to;
	Vector3 amount;
	Quaternion startRotation;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		// An unpaired last argument is dropped here; iTween logs an error for an odd count and
		// returns null.
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		// Only scale, time and easetype are read here; iTween's other keys, such as delay or
		// oncomplete, are ignored.
		ScaleTo(target, (Vector3)args["scale"], TimeOf(args), EaseOf(args));
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		ScaleTo(target, scale, time, EaseType.linear);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		MoveTo(target, (Vector3)args["position"], TimeOf(args), EaseOf(args));
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, position, time, EaseType.linear);
	}

	public static void RotateTo(GameObject target, Vector3 eulerAngles, float time)
	{
		iTween tween = Launch(target, Kind.Rotate, time, EaseType.linear);
		tween.startRotation = target.transform.rotation;
		tween.from = tween.startRotation.eulerAngles;
		tween.to = tween.from + ShortestTurn(tween.from, eulerAngles);
	}

	public static void ShakeScale(GameObject target, Vector3 amount, float time)
	{
		iTween running = Running(target, Kind.ShakeScale);
		iTween tween = Launch(target, Kind.ShakeScale, time, EaseType.linear);
		tween.from = running != null ? running.from : target.transform.localScale;
		tween.amount = amount;
	}

	public static void ShakeRotation(GameObject target, Vector3 amount, float time)
	{
		iTween running = Running(target, Kind.ShakeRotation);
		iTween tween = Launch(target, Kind.ShakeRotation, time, EaseType.linear);
		tween.startRotation = running != null ? running.startRotation : target.transform.rotation;
		tween.from = tween.startRotation.eulerAngles;
		tween.amount = amount;
	}

	static void ScaleTo(GameObject target, Vector3 scale, float time, EaseType ease)
	{
		iTween tween = Launch(target, Kind.Scale, time, ease);
		tween.from = target.transform.localScale;
		tween.to = scale;
	}

	static void MoveTo(GameObject target, Vector3 position, float time, EaseType ease)
	{
		iTween tween = Launch(target, Kind.Move, time, ease);
		tween.from = target.transform.position;
		tween.to = position;
	}

	static float TimeOf(Hashtable args)
	{
		return args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
	}

	static EaseType EaseOf(Hashtable args)
	{
		object ease = args["easetype"];
		if (ease is string)
			return (EaseType)Enum.Parse(typeof(EaseType), (string)ease, true);
		// A missing ease gives linear here, and the overloads without a table use linear too;
		// iTween's default ease is easeOutExpo.
		return ease != null ? (EaseType)ease : EaseType.linear;
	}

	static iTween Launch(GameObject target, Kind kind, float time, EaseType ease)
	{
		iTween running = Running(target, kind);
		if (running != null)
			running.Stop();
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.time = time;
		tween.ease = ease;
		tween.launched = true;
		return tween;
	}

	static iTween Running(GameObject target, Kind kind)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			if (tween != null && !tween.stopped && tween.kind == kind)
				return tween;
		}
		return null;
	}

	static Vector3 ShortestTurn(Vector3 from, Vector3 to)
	{
		return new Vector3(Turn(from.x, to.x), Turn(from.y, to.y), Turn(from.z, to.z));
	}

	static float Turn(float from, float to)
	{
		float delta = (to - from) % 360f;
		if (delta > 180f)
			delta -= 360f;
		else if (delta < -180f)
			delta += 360f;
		return delta;
	}

	void Stop()
	{
		stopped = true;
		Destroy(this);
	}

	void Update()
	{
		if (stopped)
			return;
		if (!launched)
		{
			Stop();
			return;
		}
		elapsed += Time.deltaTime;
		if (time <= 0f || elapsed >= time)
			Finish();
		else
			Apply(elapsed / time);
	}

	void Apply(float t)
	{
		if (kind == Kind.ShakeScale || kind == Kind.ShakeRotation)
			Apply(from + Shake(1f - t));
		else
			Apply(Unclamped(from, to, Ease(ease, t)));
	}

	void Apply(Vector3 value)
	{
		if (kind == Kind.Scale || kind == Kind.ShakeScale)
			transform.localScale = value;
		else if (kind == Kind.Move)
			transform.position = value;
		else
			transform.rotation = Quaternion.Euler(value);
	}

	void Finish()
	{
		if (kind == Kind.ShakeRotation)
			transform.rotation = startRotation;
		else if (kind == Kind.ShakeScale)
			transform.localScale = from;
		else
			Apply(to);
		Stop();
	}

	Vector3 Shake(float strength)
	{
		return new Vector3(
			UnityEngine.Random.Range(-amount.x, amount.x),
			UnityEngine.Random.Range(-amount.y, amount.y),
			UnityEngine.Random.Range(-amount.z, amount.z)) * strength;
	}

	static Vector3 Unclamped(Vector3 a, Vector3 b, float t)
	{
		return a + (b - a) * t;
	}

	static float Ease(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.easeOutCubic:
				return 1f - (1f - t) * (1f - t) * (1f - t);
			case EaseType.easeInBack:
				return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
			case EaseType.easeOutBack:
				float u = t - 1f;
				return u * u * ((BackOvershoot + 1f) * u + BackOvershoot) + 1f;
			default:
				return t;
		}
	}
}
