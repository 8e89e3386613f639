/*
 * Stand-in for the iTween Unity plug-in: a small working replacement with only the calls the game
 * makes. Each tween is an iTween component on its object, run by its Update in game time: it waits
 * "delay", eases over "time", goes back and forth forever with loopType pingPong, and otherwise at
 * its end sets the final value, sends "oncomplete" to "oncompletetarget" (default: its own object)
 * and removes itself. A new tween of the same kind on the same object replaces the running one.
 * The camera fade keeps the screen's fade amount on one object, "iTween Camera Fade".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad }

	/// <summary>Holds the screen's fade amount (0 clear, 1 black) on the fade object.</summary>
	public class CameraFade : MonoBehaviour
	{
		public float Amount;
	}

	/// <summary>For the host: the current fade amount, 0 while there is no fade object.</summary>
	public static float CameraFadeAmount {
		get { return _Fade == null ? 0 : _Fade.Amount; }
	}

	private static CameraFade _Fade;
	private static readonly List<iTween> _Running = new List<iTween>();
	private static readonly System.Random _Random = new System.Random();

	private string _Kind;
	private float _Delay;
	private float _Time;
	private float _Elapsed;
	private bool _PingPong;
	private bool _Begun;
	private bool _Stopped;
	private EaseType _EaseType;
	private string _OnComplete;
	private GameObject _OnCompleteTarget;
	private Action _Begin;
	private Action<float> _Apply;
	private Action _Finish;

	public static GameObject CameraFadeAdd()
	{
		if (_Fade == null) {
			GameObject obj = new GameObject("iTween Camera Fade");
			_Fade = obj.AddComponent<CameraFade>();
		}
		return _Fade.gameObject;
	}

	public static void CameraFadeFrom(Hashtable args)
	{
		CameraFade f = CameraFadeAdd().GetComponent<CameraFade>();
		f.Amount = Float(args, "amount", 1);
		float from = f.Amount;
		iTween tween = Add(f.gameObject, "fade", args);
		tween._Apply = e => f.Amount = from + (0 - from) * e;
	}

	public static void CameraFadeTo(Hashtable args)
	{
		CameraFade f = CameraFadeAdd().GetComponent<CameraFade>();
		float to = Float(args, "amount", 1);
		float from = 0;
		iTween tween = Add(f.gameObject, "fade", args);
		tween._Begin = () => from = f.Amount;
		tween._Apply = e => f.Amount = from + (to - from) * e;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		bool local = Get(args, "islocal") != null && Convert.ToBoolean(Get(args, "islocal"));
		Vector3 to = (Vector3)Get(args, "position");
		Vector3 from = local ? t.localPosition : t.position;
		iTween tween = Add(target, "move", args);
		tween._Begin = () => from = local ? t.localPosition : t.position;
		tween._Apply = e => {
			if (local) {
				t.localPosition = Vector3.LerpUnclamped(from, to, e);
			} else {
				t.position = Vector3.LerpUnclamped(from, to, e);
			}
		};
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Hashtable args = new Hashtable();
		args["time"] = time;
		Transform t = target.transform;
		Vector3 origin = t.position;
		iTween tween = Add(target, "shake", args);
		tween._Begin = () => origin = t.position;
		tween._Apply = e => t.position = origin + new Vector3(Jitter(amount.x), Jitter(amount.y), Jitter(amount.z));
		tween._Finish = () => t.position = origin;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		Vector3 to = (Vector3)Get(args, "scale");
		Vector3 from = t.localScale;
		iTween tween = Add(target, "scale", args);
		tween._Begin = () => from = t.localScale;
		tween._Apply = e => t.localScale = Vector3.LerpUnclamped(from, to, e);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		float from = Float(args, "from", 0);
		float to = Float(args, "to", 0);
		string onUpdate = Get(args, "onupdate") as string;
		iTween tween = Add(target, "value", args);
		tween._Apply = e => {
			if (onUpdate != null) {
				target.SendMessage(onUpdate, from + (to - from) * e);
			}
		};
	}

	/// <summary>Replaces any running tween of the same kind on the object and adds the new one.</summary>
	private static iTween Add(GameObject target, string kind, Hashtable args)
	{
		_Running.RemoveAll(r => r == null || r._Stopped);
		foreach (iTween old in _Running.ToArray()) {
			if (old._Kind == kind && old.gameObject == target) {
				old.Stop();
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween._Kind = kind;
		tween._Time = Float(args, "time", 1);
		tween._Delay = Float(args, "delay", 0);
		object ease = Get(args, "easetype");
		tween._EaseType = ease is EaseType ? (EaseType)ease : EaseType.linear;
		object loop = Get(args, "looptype");
		tween._PingPong = loop != null && string.Equals(loop.ToString(), "pingPong", StringComparison.OrdinalIgnoreCase);
		tween._OnComplete = Get(args, "oncomplete") as string;
		tween._OnCompleteTarget = Get(args, "oncompletetarget") as GameObject;
		_Running.Add(tween);
		return tween;
	}

	private void Update()
	{
		if (_Stopped) {
			return;
		}
		float dt = Time.deltaTime;
		if (!_Begun) {
			_Delay -= dt;
			if (_Delay > 0) {
				return;
			}
			dt = -_Delay;
			_Begun = true;
			if (_Begin != null) {
				_Begin();
			}
		}
		_Elapsed += dt;
		if (_PingPong) {
			float t = 1;
			if (_Time > 0) {
				float cycle = _Elapsed % (2 * _Time);
				t = cycle <= _Time ? cycle / _Time : 2 - cycle / _Time;
			}
			_Apply(Ease(t));
			return;
		}
		if (_Elapsed < _Time) {
			_Apply(Ease(_Elapsed / _Time));
			return;
		}
		_Apply(1);
		if (_Finish != null) {
			_Finish();
		}
		Stop();
		if (_OnComplete != null) {
			GameObject target = _OnCompleteTarget != null ? _OnCompleteTarget : gameObject;
			target.SendMessage(_OnComplete);
		}
	}

	private void Stop()
	{
		_Stopped = true;
		_Running.Remove(this);
		Destroy(this);
	}

	private float Ease(float t)
	{
		return _EaseType == EaseType.easeInQuad ? t * t : t;
	}

	private static float Jitter(float range)
	{
		return (float)(_Random.NextDouble() * 2 - 1) * range;
	}

	/// <summary>Keys are read case-insensitively, as the game writes "easeType".</summary>
	private static object Get(Hashtable args, string key)
	{
		foreach (DictionaryEntry entry in args) {
			if (string.Equals(entry.Key as string, key, StringComparison.OrdinalIgnoreCase)) {
				return entry.Value;
			}
		}
		return null;
	}

	private static float Float(Hashtable args, string key, float fallback)
	{
		object value = Get(args, key);
		return value == null ? fallback : Convert.ToSingle(value);
	}
}
