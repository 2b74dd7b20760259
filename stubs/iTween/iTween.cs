// Stand-in for iTween: MoveTo and ScaleTo tween a GameObject's position or scale over `time`
// seconds of the game clock (or at `speed` units a second), easing by `easetype`, then send
// `oncomplete` to `oncompletetarget` (the tweened object by default); Stop ends an object's
// tweens without completing them. Each tween is an iTween component on the tweened object that
// advances in Update with Time.deltaTime, so it pauses while the object is inactive. Only the
// arguments the game passes are read: "x", "y", "z", "scale", "time", "speed", "islocal",
// "easetype", "oncomplete", "oncompletetarget" (keys in any letter case). Axes that are not
// given keep their value. A new tween of the same kind on an object replaces the running one.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		spring,
		easeInSine,
		easeInExpo,
	}

	enum Kind { Move, Scale }

	// Used when a tween gives neither "time" nor "speed".
	const float DefaultTime = 1f;

	Kind kind;
	bool isLocal;
	EaseType easeType = EaseType.linear;
	float time = DefaultTime;
	float speed;
	bool useSpeed;
	float? toX, toY, toZ;
	string onComplete;
	GameObject onCompleteTarget;

	bool started;
	bool finished;
	float runningTime;
	Vector3 from;
	Vector3 to;

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Move, args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Scale, args);
	}

	// Ends every tween on the object where it stands; their oncomplete is not sent.
	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (iTween tween in target.GetComponents<iTween>()) tween.End();
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		if (target == null) return;

		foreach (iTween running in target.GetComponents<iTween>())
			if (running.kind == kind) running.End();

		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.onCompleteTarget = target;
		tween.ReadArgs(args);
	}

	void ReadArgs(Hashtable args)
	{
		foreach (DictionaryEntry entry in args)
		{
			object value = entry.Value;
			switch (((string)entry.Key).ToLowerInvariant())
			{
				case "x": toX = Convert.ToSingle(value); break;
				case "y": toY = Convert.ToSingle(value); break;
				case "z": toZ = Convert.ToSingle(value); break;
				case "scale":
					Vector3 s = (Vector3)value;
					toX = s.x; toY = s.y; toZ = s.z;
					break;
				case "time": time = Convert.ToSingle(value); break;
				case "speed": speed = Convert.ToSingle(value); useSpeed = true; break;
				case "islocal": isLocal = (bool)value; break;
				case "easetype": easeType = (EaseType)value; break;
				case "oncomplete": onComplete = (string)value; break;
				case "oncompletetarget": onCompleteTarget = (GameObject)value; break;
				default:
					Debug.LogWarning("iTween stand-in: argument \"" + entry.Key + "\" is not supported and is ignored.");
					break;
			}
		}
	}

	void Update()
	{
		if (finished) return;

		if (!started)
		{
			started = true;
			from = Current();
			to = new Vector3(toX ?? from.x, toY ?? from.y, toZ ?? from.z);
			if (useSpeed) time = speed > 0f ? Vector3.Distance(from, to) / speed : 0f;
		}

		runningTime += Time.deltaTime;
		float percent = time > 0f ? Mathf.Clamp01(runningTime / time) : 1f;
		Apply(from + (to - from) * Ease(percent));

		if (percent >= 1f)
		{
			Apply(to);
			End();
			if (!string.IsNullOrEmpty(onComplete) && onCompleteTarget != null)
				onCompleteTarget.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
		}
	}

	void End()
	{
		if (finished) return;
		finished = true;
		Destroy(this);
	}

	Vector3 Current()
	{
		if (kind == Kind.Scale) return transform.localScale;
		return isLocal ? transform.localPosition : transform.position;
	}

	void Apply(Vector3 value)
	{
		if (kind == Kind.Scale) transform.localScale = value;
		else if (isLocal) transform.localPosition = value;
		else transform.position = value;
	}

	float Ease(float t)
	{
		switch (easeType)
		{
			case EaseType.easeInSine:
				return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
			case EaseType.easeInExpo:
				return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case EaseType.spring:
				// Overshoots the target, swings back and settles on it at t = 1.
				return 1f - (1f - t) * (1f - t) * Mathf.Cos(3f * Mathf.PI * t);
			default:
				return t;
		}
	}
}
