// Stand-in for the iTween tweening library: tweens that really run, one component on the target
// each, advancing every frame in game time; "onupdate" gets the eased value, "oncomplete" the end.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutCubic }

	Action<float> apply;
	float duration, elapsed;
	EaseType ease;
	string oncomplete;
	bool done;

	static iTween Launch(GameObject target, Hashtable args, Action<float> apply)
	{
		var tween = target.AddComponent<iTween>();
		tween.apply = apply;
		tween.duration = Convert.ToSingle(args["time"]);
		tween.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		tween.oncomplete = args["oncomplete"] as string;
		return tween;
	}

	static Hashtable Time(float time) { return new Hashtable { { "time", time } }; }

	/// <summary>Sends onupdate with the value eased from "from" to "to".</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		float from = Convert.ToSingle(args["from"]), to = Convert.ToSingle(args["to"]);
		string onupdate = args["onupdate"] as string;
		Launch(target, args, e => { if (onupdate != null) target.SendMessage(onupdate, from + (to - from) * e); });
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Vector3 start = target.transform.localScale;
		Launch(target, Time(time), e => target.transform.localScale = start + (scale - start) * e);
	}

	/// <summary>Fades the sprite's alpha.</summary>
	public static void FadeTo(GameObject target, Hashtable args)
	{
		var sprite = target.GetComponent<SpriteRenderer>();
		float start = sprite.color.a, alpha = Convert.ToSingle(args["alpha"]);
		Launch(target, args, e => { Color c = sprite.color; c.a = start + (alpha - start) * e; sprite.color = c; });
	}

	/// <summary>Brings the target's audio volume to volume over time.</summary>
	public static void AudioTo(GameObject target, float volume, float pitch, float time)
	{
		AudioSource source = target.audio;
		float start = source.volume;
		Launch(target, Time(time), e => source.volume = start + (volume - start) * e);
	}

	/// <summary>Stops every tween in the scene.</summary>
	public static void Stop()
	{
		foreach (var tween in PlayerLoop.Components().OfType<iTween>().ToList()) tween.Finish(false);
	}

	void Finish(bool complete)
	{
		done = true;
		Destroy(this);
		if (complete && oncomplete != null) gameObject.SendMessage(oncomplete);
	}

	void Update()
	{
		if (done) return;
		elapsed += UnityEngine.Time.deltaTime;
		float t = duration <= 0 ? 1 : Mathf.Clamp(elapsed / duration, 0, 1);
		apply(ease == EaseType.easeOutCubic ? 1 - (1 - t) * (1 - t) * (1 - t) : t);
		if (t >= 1) Finish(true);
	}
}
