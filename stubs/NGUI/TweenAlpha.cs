// Stand-in for NGUI's TweenAlpha: moves the UIWidget's alpha on its object to a target
// over a duration of real time (Time.realtimeSinceStartup), so it runs while the game is paused.
using UnityEngine;

public class TweenAlpha : MonoBehaviour
{
	float from;
	float to;
	float duration;
	float startTime;
	bool playing;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>();
		if (tween == null)
			tween = go.AddComponent<TweenAlpha>();
		tween.Play(duration, alpha);
		return tween;
	}

	void Play(float duration, float alpha)
	{
		UIWidget widget = GetComponent<UIWidget>();
		from = widget != null ? widget.alpha : alpha;
		to = alpha;
		this.duration = duration;
		startTime = Time.realtimeSinceStartup;
		playing = true;
		if (duration <= 0f)
			Finish();
		else
			enabled = true;
	}

	void Update()
	{
		if (!playing)
		{
			enabled = false;
			return;
		}
		float t = (Time.realtimeSinceStartup - startTime) / duration;
		if (t >= 1f)
			Finish();
		else
			SetAlpha(from + (to - from) * t);
	}

	void Finish()
	{
		SetAlpha(to);
		playing = false;
		enabled = false;
	}

	void SetAlpha(float value)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.alpha = value;
	}
}
