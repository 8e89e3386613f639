/*
 * The host program. Unity, which starts this game, does not run here: this does the engine's
 * part and no more. It sets the save folder, builds each scene as it loads (Scenes), and plays
 * one route by running frames and giving the input that a player and the physics would: title
 * screen, chapter 1, its film, level 1_1, its finish, the cut scene, on to level 1_2. It prints
 * each scene reached and the save's figures, and exits non-zero if the route stalls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using com.selredor.salvation.common;
using com.selredor.salvation.scene.gamescene;
using ChapterSelect = com.selredor.salvation.scene.chapterselectscene;
using LevelSelect = com.selredor.salvation.scene.levelselectscene;

namespace Example
{
	public static class Program
	{
		public const float Step = 1f / 30;

		public static int Main(string[] args)
		{
			string save = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "game-save-" + Guid.NewGuid().ToString("N"));
			EngineHost.SetPersistentDataPath(save);
			Console.WriteLine("Save folder: " + save);
			Scenes.Register();
			SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Scene: " + scene.name);

			SceneManager.LoadScene("MainScene");
			if (!RunUntil(() => GlobalManager.Instance().IsInitFinished() && Scenes.UI.Find("PressGoOn").gameObject.activeSelf)) {
				return Stalled("title screen");
			}
			Touch();
			if (!RunUntil(() => Active("Chapter Select"))) {
				return Stalled("title screen");
			}
			Run(5);
			ChapterSelect.ControlBtn chapter = Scenes.UI.Find("ChapterBtn_1").GetComponent<ChapterSelect.ControlBtn>();
			chapter.OnPress();
			chapter.OnPressUp();
			if (!RunUntil(() => Active("Chapter_1_Title_Film")) || !RunUntil(() => Active("Level Select"))) {
				return Stalled("chapter film");
			}
			Run(5);
			LevelSelect.Manager.Instance().LevelButtons[0].GetComponent<LevelSelect.LevelBtn>().OnClick();
			if (!RunUntil(() => Active("Level_1_1"))) {
				return Stalled("level select");
			}
			Run(5);
			EngineHost.SetInput(0, KeyCode.S);
			Run(30);
			Manager level = Manager.Instance();
			level.WaterMan.SendMessage("OnTriggerEnter2D", level.TargetObj.GetComponent<Collider2D>());
			level.WaterMan.SendMessage("OnCollisionEnter2D", new Collision2D(level.Sewage.GetComponent<SewageManager>().End.Find("TheEnd").gameObject));
			EngineHost.SetInput(0);
			if (!RunUntil(() => Active("Chapter_1_CutScenes")) || !RunUntil(() => Active("Level_1_2"))) {
				return Stalled("level 1_1");
			}

			List<string> opened = new List<string>();
			foreach (JsonData chapterData in GlobalManager.Instance().SaveData["unlock"]) {
				foreach (JsonData level1 in chapterData["sub"]) {
					opened.Add(level1.ToString());
				}
			}
			Console.WriteLine("Energy: " + EnergySystem.Instance().Energy);
			Console.WriteLine("Opened levels: " + string.Join(" ", opened));
			return 0;
		}

		public static bool Active(string sceneName)
		{
			return SceneManager.GetActiveScene().name == sceneName;
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) {
				EngineHost.RunFrame(Step);
			}
		}

		/// <summary>Runs frames until the condition holds, for at most a minute of game time.</summary>
		public static bool RunUntil(Func<bool> condition)
		{
			for (int i = 0; i < 1800; i++) {
				EngineHost.RunFrame(Step);
				if (condition()) {
					return true;
				}
			}
			return false;
		}

		/// <summary>A touch that lasts one frame.</summary>
		public static void Touch()
		{
			EngineHost.SetInput(1);
			EngineHost.RunFrame(Step);
			EngineHost.SetInput(0);
		}

		private static int Stalled(string where)
		{
			Console.Error.WriteLine("The route stalled at the " + where + " (scene " + SceneManager.GetActiveScene().name + ")");
			return 1;
		}
	}
}
