/*
 * Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component,
 * Behaviour, MonoBehaviour, Transform and RectTransform. Unity itself does not run here; this
 * keeps the scene's objects, their components and hierarchy, and with Engine.cs runs the
 * lifecycle that Unity would (Awake, Start, Update, FixedUpdate, coroutines, SendMessage).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string _Name = string.Empty;
		internal bool _Destroyed;

		public virtual string name {
			get { return _Name; }
			set { _Name = value; }
		}

		/// <summary>
		/// As in Unity, a destroyed object compares equal to null.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a._Destroyed;
			bool bNull = ReferenceEquals(b, null) || b._Destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj, float t = 0)
		{
			Engine.Destroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			// Marks the root of the target's tree, so calling this on a child keeps its whole
			// hierarchy, whereas Unity honours it only for root objects.
			go.transform.root.gameObject._KeepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.Objects) {
				if (go.activeInHierarchy) {
					foreach (Component c in go._Components) {
						if (type.IsInstanceOfType(c)) {
							return c;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Copies the object with its children and components, field by field; references to
		/// objects inside the copied tree point into the copy.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				Component from = pair.Key as Component;
				if (from != null && !(from is Transform)) {
					CopyFields(from, (Component)pair.Value, map);
				}
			}
			clone.transform.SetParent(parent, false);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.Activated(clone);
			return (T)map[original];
		}

		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, source.transform is RectTransform);
			go.tag = source.tag;
			go.layer = source.layer;
			go._ActiveSelf = source._ActiveSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform._LocalPosition = source.transform._LocalPosition;
			go.transform._LocalRotation = source.transform._LocalRotation;
			go.transform._LocalScale = source.transform._LocalScale;
			for (int i = 1; i < source._Components.Count; i++) {
				Component c = (Component)Activator.CreateInstance(source._Components[i].GetType());
				go.Attach(c);
				map[source._Components[i]] = c;
			}
			foreach (Transform child in source.transform._Children) {
				CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
			}
			return go;
		}

		private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour) {
				((Behaviour)to).enabled = ((Behaviour)from).enabled;
			}
			// Every instance field, public or private, is copied, where Unity copies only
			// serialized fields; Remap copies generic lists but leaves arrays and other class
			// instances shared with the original, while Unity gives the clone its own copies.
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null) && map.ContainsKey(o)) {
				return map[o];
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) {
					copy.Add(Remap(item, map));
				}
				return copy;
			}
			return value;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> _Components = new List<Component>();
		internal bool _ActiveSelf = true;
		internal bool _KeepOnLoad;
		internal float _ActivatedTime;
		private Transform _Transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		/// <summary>
		/// As in Unity, a UI object made with typeof(RectTransform) has a RectTransform as its
		/// transform.
		/// </summary>
		public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
		{
			foreach (Type type in components) {
				if (type != typeof(RectTransform)) {
					AddComponent(type);
				}
			}
		}

		internal GameObject(string name, bool rect)
		{
			this.name = name;
			_ActivatedTime = Time.time;
			_Transform = rect ? new RectTransform() : new Transform();
			Attach(_Transform);
			Engine.Objects.Add(this);
		}

		public Transform transform { get { return _Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _ActiveSelf; } }

		public bool activeInHierarchy {
			get { return !_Destroyed && _ActiveSelf && (_Transform.parent == null || _Transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Activating calls only Awake through Engine.Activated and deactivating calls nothing,
		/// whereas Unity also sends OnEnable and OnDisable.
		/// </summary>
		public void SetActive(bool value)
		{
			if (value == _ActiveSelf) {
				return;
			}
			bool wasActive = activeInHierarchy;
			_ActiveSelf = value;
			if (!wasActive && activeInHierarchy) {
				Engine.Activated(this);
			}
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if (activeInHierarchy) {
				Engine.Awake(c);
			}
			return c;
		}

		internal void Attach(Component c)
		{
			c._GameObject = this;
			_Components.Add(c);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in _Components) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			return default(T);
		}

		/// <summary>
		/// Calls the named method, public or not, on every component of this object that has it.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			// Sends even to an inactive object and does nothing when no component has the method,
			// whereas Unity skips inactive objects and by default logs an error when there is no
			// receiver.
			foreach (Component c in _Components.ToArray()) {
				Engine.Call(c, methodName, value);
			}
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array here, unlike Unity, which throws.
			return Engine.Objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject _GameObject;

		public GameObject gameObject { get { return _GameObject; } }
		public Transform transform { get { return _GameObject.transform; } }
		public string tag { get { return _GameObject.tag; } }

		public override string name {
			get { return _GameObject.name; }
			set { _GameObject.name = value; }
		}

		public T GetComponent<T>() { return _GameObject.GetComponent<T>(); }
		public bool CompareTag(string tag) { return _GameObject.CompareTag(tag); }
		public void SendMessage(string methodName, object value = null) { _GameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _Awoken;
		internal bool _Started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			if (coroutine.Step()) {
				Engine.Coroutines.Add(coroutine);
			}
			return coroutine;
		}
	}

	public class Transform : Component
	{
		internal Vector3 _LocalPosition;
		internal Quaternion _LocalRotation = Quaternion.identity;
		internal Vector3 _LocalScale = Vector3.one;
		internal Transform _Parent;
		internal readonly List<Transform> _Children = new List<Transform>();

		public Transform parent {
			get { return _Parent; }
			set { SetParent(value, true); }
		}

		public Transform root { get { return _Parent == null ? this : _Parent.root; } }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 position = this.position;
			Quaternion rotation = this.rotation;
			if (_Parent != null) {
				_Parent._Children.Remove(this);
			}
			_Parent = parent;
			if (parent != null) {
				parent._Children.Add(this);
			}
			// Only position and rotation are kept; Unity also adjusts the local scale to keep the
			// world scale, which this does not.
			if (worldPositionStays) {
				this.position = position;
				this.rotation = rotation;
			}
		}

		public Vector3 localPosition {
			get { return _LocalPosition; }
			set { _LocalPosition = value; }
		}

		public Vector3 position {
			get { return _Parent == null ? _LocalPosition : _Parent.TransformPoint(_LocalPosition); }
			set { _LocalPosition = _Parent == null ? value : _Parent.InverseTransformPoint(value); }
		}

		public Quaternion localRotation {
			get { return _LocalRotation; }
			set { _LocalRotation = value; }
		}

		public Quaternion rotation {
			get { return _Parent == null ? _LocalRotation : _Parent.rotation * _LocalRotation; }
			set { _LocalRotation = _Parent == null ? value : Quaternion.Inverse(_Parent.rotation) * value; }
		}

		public Vector3 localEulerAngles {
			get { return _LocalRotation.eulerAngles; }
			set { _LocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 localScale {
			get { return _LocalScale; }
			set { _LocalScale = value; }
		}

		public Vector3 lossyScale {
			get { return _Parent == null ? _LocalScale : Vector3.Scale(_Parent.lossyScale, _LocalScale); }
		}

		public Vector3 TransformPoint(Vector3 local)
		{
			return position + rotation * Vector3.Scale(lossyScale, local);
		}

		public Vector3 InverseTransformPoint(Vector3 world)
		{
			Vector3 scale = lossyScale;
			Vector3 v = Quaternion.Inverse(rotation) * (world - position);
			return new Vector3(Divide(v.x, scale.x), Divide(v.y, scale.y), Divide(v.z, scale.z));
		}

		private static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

		/// <summary>
		/// Finds a child by name, or by a path such as "Music/On"; inactive children count too.
		/// </summary>
		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/')) {
				current = current._Children.Find(c => c.name == part);
				if (current == null) {
					return null;
				}
			}
			return current;
		}

		public Transform FindChild(string path) { return Find(path); }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition {
			// Reads and writes the local position, whereas Unity measures anchoredPosition from
			// the anchors' reference point, so the two agree only when that point coincides with
			// the parent's pivot.
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	public sealed class Coroutine
	{
		private readonly MonoBehaviour _Owner;
		private readonly IEnumerator _Routine;
		internal float _ResumeTime;
		internal int _Frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			_Owner = owner;
			_Routine = routine;
		}

		internal MonoBehaviour Owner { get { return _Owner; } }

		/// <summary>
		/// Runs to the next yield; a WaitForSeconds holds it for that much game time, anything else
		/// for one frame. False once the routine has ended.
		/// </summary>
		internal bool Step()
		{
			if (!_Routine.MoveNext()) {
				return false;
			}
			// Any other yielded value, a nested Coroutine or IEnumerator included, waits one
			// frame, where Unity waits for that routine to finish.
			WaitForSeconds wait = _Routine.Current as WaitForSeconds;
			_ResumeTime = Time.time + (wait == null ? 0 : wait._Seconds);
			_Frame = Time.frameCount;
			return true;
		}
	}

	public class WaitForSeconds
	{
		internal float _Seconds;

		public WaitForSeconds(float seconds) { _Seconds = seconds; }
	}
}
