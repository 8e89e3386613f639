// Stand-in for the iTween Unity plug-in: a small working replacement with only the calls the game
// makes. Each tween is an iTween component on its object, run by its Update in game time: it waits
// "delay", eases over "time", goes back and forth forever with loopType pingPong, and otherwise at
// its end sets the final value, sends "oncomplete" to "oncompletetarget" (default: its own object)
// and removes itself. A new tween of the same kind on the same object replaces the running one.
// The camera fade keeps the screen's fade amount on one object, "iTween Camera Fade".
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad }

	// Holds the screen's fade amount (0 clear, 1 black) on the fade object.
	public class CameraFade : MonoBehaviour
	{
		public float Amount;
	}

	// For the host: the current fade amount, 0 while there is no fade object.
	public static float CameraFadeAmount
	{
		get { return fade == null ? 0 : fade.Amount; }
	}

	static CameraFade fade;
	static readonly List<iTween> running = new List<iTween>();
	static readonly System.Random random = new System.Random();

	string kind;
	float delay, time, elapsed;
	bool pingPong, begun, stopped;
	EaseType easeType;
	string onComplete;
	GameObject onCompleteTarget;
	Action begin;
	Action<float> apply;
	Action finish;

	public static GameObject CameraFadeAdd()
	{
		if (fade == null)
		{
			GameObject obj = new GameObject("iTween Camera Fade");
			fade = obj.AddComponent<CameraFade>();
		}
		return fade.gameObject;
	}

	public static void CameraFadeFrom(Hashtable args)
	{
		CameraFade f = CameraFadeAdd().GetComponent<CameraFade>();
		f.Amount = Float(args, "amount", 1);
		float from = f.Amount;
		iTween tween = Add(f.gameObject, "fade", args);
		tween.apply = e => f.Amount = from + (0 - from) * e;
	}

	public static void CameraFadeTo(Hashtable args)
	{
		CameraFade f = CameraFadeAdd().GetComponent<CameraFade>();
		float to = Float(args, "amount", 1);
		float from = 0;
		iTween tween = Add(f.gameObject, "fade", args);
		tween.begin = () => from = f.Amount;
		tween.apply = e => f.Amount = from + (to - from) * e;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		bool local = Get(args, "islocal") != null && Convert.ToBoolean(Get(args, "islocal"));
		Vector3 to = (Vector3)Get(args, "position");
		Vector3 from = local ? t.localPosition : t.position;
		iTween tween = Add(target, "move", args);
		tween.begin = () => from = local ? t.localPosition : t.position;
		tween.apply = e =>
		{
			if (local)
				t.localPosition = Vector3.LerpUnclamped(from, to, e);
			else
				t.position = Vector3.LerpUnclamped(from, to, e);
		};
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Hashtable args = new Hashtable();
		args["time"] = time;
		Transform t = target.transform;
		Vector3 origin = t.position;
		iTween tween = Add(target, "shake", args);
		tween.begin = () => origin = t.position;
		tween.apply = e => t.position = origin + new Vector3(Jitter(amount.x), Jitter(amount.y), Jitter(amount.z));
		tween.finish = () => t.position = origin;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		Vector3 to = (Vector3)Get(args, "scale");
		Vector3 from = t.localScale;
		iTween tween = Add(target, "scale", args);
		tween.begin = () => from = t.localScale;
		tween.apply = e => t.localScale = Vector3.LerpUnclamped(from, to, e);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		float from = Float(args, "from", 0);
		float to = Float(args, "to", 0);
		string onUpdate = Get(args, "onupdate") as string;
		iTween tween = Add(target, "value", args);
		tween.apply = e =>
		{
			if (onUpdate != null)
				target.SendMessage(onUpdate, from + (to - from) * e);
		};
	}

	// Replaces any running tween of the same kind on the object and adds the new one.
	static iTween Add(GameObject target, string kind, Hashtable args)
	{
		running.RemoveAll(r => r == null || r.stopped);
		foreach (iTween old in running.ToArray())
		{
			if (old.kind == kind && old.gameObject == target)
				old.Stop();
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.time = Float(args, "time", 1);
		tween.delay = Float(args, "delay", 0);
		object ease = Get(args, "easetype");
		tween.easeType = ease is EaseType ? (EaseType)ease : EaseType.linear;
		object loop = Get(args, "looptype");
		tween.pingPong = loop != null && string.Equals(loop.ToString(), "pingPong", StringComparison.OrdinalIgnoreCase);
		tween.onComplete = Get(args, "oncomplete") as string;
		tween.onCompleteTarget = Get(args, "oncompletetarget") as GameObject;
		running.Add(tween);
		return tween;
	}

	void Update()
	{
		if (stopped)
			return;
		float dt = Time.deltaTime;
		if (!begun)
		{
			delay -= dt;
			if (delay > 0)
				return;
			dt = -delay;
			begun = true;
			if (begin != null)
				begin();
		}
		elapsed += dt;
		if (pingPong)
		{
			float t = 1;
			if (time > 0)
			{
				float cycle = elapsed % (2 * time);
				t = cycle <= time ? cycle / time : 2 - cycle / time;
			}
			apply(Ease(t));
			return;
		}
		if (elapsed < time)
		{
			apply(Ease(elapsed / time));
			return;
		}
		apply(1);
		if (finish != null)
			finish();
		Stop();
		if (onComplete != null)
		{
			GameObject target = onCompleteTarget != null ? onCompleteTarget : gameObject;
			target.SendMessage(onComplete);
		}
	}

	void Stop()
	{
		stopped = true;
		running.Remove(this);
		Destroy(this);
	}

	float Ease(float t)
	{
		return easeType == EaseType.easeInQuad ? t * t : t;
	}

	static float Jitter(float range)
	{
		return (float)(random.NextDouble() * 2 - 1) * range;
	}

	// Keys are read case-insensitively, as the game writes "easeType".
	static object Get(Hashtable args, string key)
	{
		foreach (DictionaryEntry entry in args)
		{
			if (string.Equals(entry.Key as string, key, StringComparison.OrdinalIgnoreCase))
				return entry.Value;
		}
		return null;
	}

	static float Float(Hashtable args, string key, float fallback)
	{
		object value = Get(args, key);
		return value == null ? fallback : Convert.ToSingle(value);
	}
}
