/*
 * What every test starts from: a new save folder, the game's singletons and the stand-ins'
 * state reset, no objects left from an earlier test, and the host's scene builders. Tests do
 * not run in parallel: the game keeps its state in statics, as in Unity.
 */
using System;
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using com.selredor.salvation.common;
using com.selredor.utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public abstract class GameTest
	{
		private static bool _Registered;

		protected GameTest()
		{
			if (!_Registered) {
				Scenes.Register();
				_Registered = true;
			}
			for (Object player = Object.FindObjectOfType(typeof(MusicPlayer)); player != null; player = Object.FindObjectOfType(typeof(MusicPlayer))) {
				Object.Destroy(((MusicPlayer)player).gameObject);
				EngineHost.RunFrame(Program.Step);
			}
			SceneManager.LoadScene("Empty");
			EngineHost.SetInput(0);
			EngineHost.RunFrame(Program.Step);
			foreach (Type type in new[] { typeof(GlobalManager), typeof(EnergySystem), typeof(LevelManager), typeof(LocalizationUtil),
				typeof(SaveFileUtil), typeof(ADUtil), typeof(IOSUtil), typeof(MusicPlayer) }) {
				SetStatic(type, type == typeof(MusicPlayer) ? "_Instance" : "_instance", null);
			}
			((System.Collections.IDictionary)typeof(LevelManager).GetField("_CHAPTER", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
			foreach (string name in new[] { "onOneWaySDKReadyEvent", "onOneWaySDKDidStartEvent", "onOneWaySDKDidFinishEvent", "onOneWaySDKDidErrorEvent" }) {
				SetStatic(typeof(Together.OneWaySDK), name, null);
			}
			SetStatic(typeof(Together.TGSDK), "_Loaded", false);
			SetStatic(typeof(Together.OneWaySDK), "_Loaded", false);
			Together.AdFill.On = true;
			Together.AdFill.Shown.Clear();
			Umeng.Analytics.Events.Clear();
			ADUtil.AdStartShowCallback = null;
			ADUtil.AdShowSuccessCallback = null;
			Time.timeScale = 1;
			Debug.logger.logEnabled = true;
			EngineHost.SetPersistentDataPath(Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
		}

		private static void SetStatic(Type type, string name, object value)
		{
			FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
			if (field.FieldType.IsValueType && value == null) {
				value = Activator.CreateInstance(field.FieldType);
			}
			field.SetValue(null, value);
		}

		/// <summary>The game's start-up, as the title screen runs it.</summary>
		protected static void Start()
		{
			GlobalManager.Instance().GameInit();
		}

		/// <summary>Loads a scene and runs it until its scripts have started.</summary>
		protected static void Load(string scene)
		{
			SceneManager.LoadScene(scene);
			Run(2);
		}

		protected static void Run(int frames)
		{
			Program.Run(frames);
		}

		protected static string Active { get { return SceneManager.GetActiveScene().name; } }

		protected static LitJson.JsonData Save { get { return GlobalManager.Instance().SaveData; } }
	}
}
