/*
 * Stand-in for Unity's scene manager (UnityEngine.SceneManagement). There are no scene files
 * here: a load takes effect at the end of the frame, destroys every object that
 * DontDestroyOnLoad did not keep, makes the new name active and raises sceneLoaded, in which the
 * host builds the scene's objects.
 */
using System;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		private readonly string _Name;

		internal Scene(string name) { _Name = name; }

		public string name { get { return _Name; } }
	}

	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public static class SceneManager
	{
		private static string _Active = string.Empty;
		private static string _Pending;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static void LoadScene(string sceneName) { _Pending = sceneName; }

		public static void LoadSceneAsync(string sceneName) { _Pending = sceneName; }

		public static Scene GetActiveScene() { return new Scene(_Active); }

		internal static void EndOfFrame()
		{
			if (_Pending == null) {
				return;
			}
			string sceneName = _Pending;
			_Pending = null;
			Engine.UnloadScene();
			_Active = sceneName;
			if (sceneLoaded != null) {
				sceneLoaded(new Scene(sceneName), LoadSceneMode.Single);
			}
		}
	}
}
