/*
 * Stand-in for the part of the Unity engine that runs the frames. Unity does not run here: the
 * host program calls EngineHost to run each frame, give the next frame's input, set the save
 * folder and send application messages; Engine does the rest as Unity would: Awake when a
 * component is added to an active object (else when it is first activated), Start once before
 * the first Update, then FixedUpdate and Update each frame on active objects, coroutines,
 * delayed Destroy in game time, and scene loads at the end of the frame.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<float, Object>> _Destroys = new List<KeyValuePair<float, Object>>();
		private static readonly Dictionary<string, MethodInfo> _Methods = new Dictionary<string, MethodInfo>();

		internal static void Awake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !b._Awoken) {
				b._Awoken = true;
				Call(b, "Awake", null);
			}
		}

		/// <summary>
		/// The object and those below it that are now active in the hierarchy restart their
		/// animation clock, and their components that have not woken get Awake.
		/// </summary>
		internal static void Activated(GameObject go)
		{
			if (!go.activeInHierarchy) {
				return;
			}
			go._ActivatedTime = Time.time;
			foreach (Component c in go._Components.ToArray()) {
				Awake(c);
			}
			foreach (Transform child in go.transform._Children.ToArray()) {
				Activated(child.gameObject);
			}
		}

		internal static void Destroy(Object obj, float delay)
		{
			_Destroys.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
		}

		internal static void DestroyNow(Object obj)
		{
			Component c = obj as Component;
			if (c != null) {
				c._Destroyed = true;
				c.gameObject._Components.Remove(c);
				return;
			}
			GameObject go = (GameObject)obj;
			if (go._Destroyed) {
				return;
			}
			foreach (Transform child in go.transform._Children.ToArray()) {
				DestroyNow(child.gameObject);
			}
			go.transform.SetParent(null, false);
			go._Destroyed = true;
			foreach (Component comp in go._Components) {
				comp._Destroyed = true;
			}
			Objects.Remove(go);
		}

		/// <summary>
		/// Calls the named method, public or not, declared on the component's class or a base of
		/// it; a one-parameter method gets the value.
		/// </summary>
		internal static void Call(Component c, string methodName, object value)
		{
			Type type = c.GetType();
			string key = type.FullName + "." + methodName + (value == null ? "/0" : "/1");
			MethodInfo method;
			if (!_Methods.TryGetValue(key, out method)) {
				for (Type t = type; method == null && t != null && t != typeof(Component); t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == methodName && m.GetParameters().Length <= 1 && (method == null || m.GetParameters().Length == (value == null ? 0 : 1))) {
							method = m;
						}
					}
				}
				_Methods[key] = method;
			}
			if (method == null) {
				return;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			try {
				method.Invoke(c, args);
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		/// <summary>
		/// As in Unity, an exception in one script is printed and the frame goes on.
		/// </summary>
		private static void Run(MonoBehaviour b, string methodName)
		{
			try {
				Call(b, methodName, null);
			} catch (Exception e) {
				Console.Error.WriteLine(e);
			}
		}

		private static bool Runs(MonoBehaviour b)
		{
			return !b._Destroyed && b._Awoken && b.enabled && b.gameObject.activeInHierarchy;
		}

		internal static void RunFrame(float deltaTime)
		{
			Input.NextFrame();
			Time.frameCount++;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;

			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject go in Objects) {
				foreach (Component c in go._Components) {
					if (c is MonoBehaviour) {
						behaviours.Add((MonoBehaviour)c);
					}
				}
			}
			foreach (MonoBehaviour b in behaviours) {
				if (Runs(b) && !b._Started) {
					b._Started = true;
					Run(b, "Start");
				}
			}
			foreach (string methodName in new[] { "FixedUpdate", "Update" }) {
				foreach (MonoBehaviour b in behaviours) {
					if (Runs(b) && b._Started) {
						Run(b, methodName);
					}
				}
			}
			foreach (Coroutine coroutine in Coroutines.ToArray()) {
				MonoBehaviour owner = coroutine.Owner;
				if (owner._Destroyed) {
					Coroutines.Remove(coroutine);
				} else if (owner.gameObject.activeInHierarchy && coroutine._Frame < Time.frameCount && Time.time >= coroutine._ResumeTime) {
					try {
						if (!coroutine.Step()) {
							Coroutines.Remove(coroutine);
						}
					} catch (Exception e) {
						Coroutines.Remove(coroutine);
						Console.Error.WriteLine(e);
					}
				}
			}
			foreach (KeyValuePair<float, Object> item in _Destroys.ToArray()) {
				if (item.Key <= Time.time) {
					_Destroys.Remove(item);
					DestroyNow(item.Value);
				}
			}
			SceneManagement.SceneManager.EndOfFrame();
		}

		/// <summary>
		/// Destroys every object that DontDestroyOnLoad did not keep.
		/// </summary>
		internal static void UnloadScene()
		{
			foreach (GameObject go in Objects.ToArray()) {
				if (go.transform.parent == null && !go._KeepOnLoad) {
					DestroyNow(go);
				}
			}
		}
	}

	/// <summary>
	/// The calls that the host program makes in the engine's place; Unity has no public form of
	/// these.
	/// </summary>
	public static class EngineHost
	{
		/// <summary>
		/// Runs one frame with the given time step in seconds (scaled by Time.timeScale).
		/// </summary>
		public static void RunFrame(float deltaTime)
		{
			Engine.RunFrame(deltaTime);
		}

		/// <summary>
		/// Sets the touches and the keys held from the next frame on.
		/// </summary>
		public static void SetInput(int touchCount, params KeyCode[] keysHeld)
		{
			Input.SetNext(touchCount, keysHeld);
		}

		/// <summary>Sets the save folder, made if it is not there.</summary>
		public static void SetPersistentDataPath(string path)
		{
			System.IO.Directory.CreateDirectory(path);
			Application._PersistentDataPath = path;
		}

		/// <summary>
		/// Sends a message such as OnApplicationPause or OnApplicationFocus to every active object.
		/// </summary>
		public static void SendMessageToAll(string methodName, object value)
		{
			foreach (GameObject go in Engine.Objects.ToArray()) {
				if (go.activeInHierarchy) {
					go.SendMessage(methodName, value);
				}
			}
		}

		/// <summary>
		/// The last address that Application.OpenURL was given.
		/// </summary>
		public static string LastOpenedURL { get { return Application._LastURL; } }
	}
}
