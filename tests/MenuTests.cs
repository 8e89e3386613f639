/*
 * One test per job of the menus (title, chapter select, film, level select) and across scenes
 * (T1, C1-C9, F1, L1-L4, X2, X3), each run through the scene as the host builds it.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using LitJson;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using com.selredor.salvation.common;
using com.selredor.utils;
using Xunit;
using ChapterSelect = com.selredor.salvation.scene.chapterselectscene;
using Film = com.selredor.salvation.scene.titlemoviescene;
using LevelSelect = com.selredor.salvation.scene.levelselectscene;

namespace Game.Tests
{
	/// <summary>Helpers shared by the menu and rule tests.</summary>
	public abstract class MenuTest : GameTest
	{
		/// <summary>
		/// Path of the save file, under Unity's persistent data folder; Saved and WriteSave both
		/// use it, so what the tests read and seed is the same file the game writes.
		/// </summary>
		protected static string SavePath { get { return Path.Combine(Application.persistentDataPath, "SaveData.json"); } }

		/// <summary>The save as written on disk.</summary>
		protected static JsonData Saved()
		{
			// Reads and parses the file on every call, so an assertion made through it checks what
			// was written to disk rather than a value still held in memory.
			return JsonMapper.ToObject(File.ReadAllText(SavePath));
		}

		/// <summary>
		/// Overwrites the whole save file with the given text; the rule tests call it before Start
		/// so that start-up finds that save.
		/// </summary>
		protected static void WriteSave(string json)
		{
			File.WriteAllText(SavePath, json);
		}

		/// <summary>Runs the body with LC_ALL set to the locale, then restores it.</summary>
		protected static void InLocale(string locale, Action body)
		{
			// May be null when LC_ALL was unset; passing null back in the finally clause removes
			// the variable again.
			string old = Environment.GetEnvironmentVariable("LC_ALL");
			Environment.SetEnvironmentVariable("LC_ALL", locale);
			// The finally clause restores the locale even when an assertion inside the body fails,
			// so one test's language does not carry into the next.
			try {
				body();
			} finally {
				Environment.SetEnvironmentVariable("LC_ALL", old);
			}
		}

		/// <summary>Start-up through the title scene, so that its music player is the kept one.</summary>
		protected static void Boot()
		{
			// Loads the first scene, then requires the global manager to report its start-up as
			// finished before the test goes on to other scenes.
			Load("MainScene");
			Assert.True(GlobalManager.Instance().IsInitFinished());
		}

		/// <summary>
		/// Returns whether the condition became true; tests wrap it in Assert.True, so a scene
		/// change that never happens fails the test instead of passing silently.
		/// </summary>
		protected static bool Until(Func<bool> condition)
		{
			return Program.RunUntil(condition);
		}

		/// <summary>
		/// Checks activeSelf only, not activeInHierarchy, so a child reads as on even while its
		/// parent is hidden; tests that care about both check parent and child.
		/// </summary>
		protected static bool On(string path)
		{
			return Scenes.UI.Find(path).gameObject.activeSelf;
		}

		protected static void Click(string path)
		{
			// Needs a ChapterSelect.ControlBtn on the found object; the level select tests call
			// their own button type directly instead.
			Scenes.UI.Find(path).GetComponent<ChapterSelect.ControlBtn>().OnClick();
		}

		/// <summary>Presses and releases a chapter button.</summary>
		protected static void Press(int chapter)
		{
			// Chapter buttons are named "ChapterBtn_" plus the number, e.g. 3 gives
			// "ChapterBtn_3".
			ChapterSelect.ControlBtn button = Scenes.UI.Find("ChapterBtn_" + chapter).GetComponent<ChapterSelect.ControlBtn>();
			// Press, then release, in the order a real tap arrives; the tests check the outcome
			// only after both.
			button.OnPress();
			button.OnPressUp();
		}

		protected static ChapterSelect.Chapter Chapter(int chapter)
		{
			// The chapter's display is not a child of its button: the button's UpdatePosition
			// points at a Target, whose "Chapter" child holds the lock and normal images.
			return Scenes.UI.Find("ChapterBtn_" + chapter).GetComponent<ChapterSelect.UpdatePosition>().Target.Find("Chapter").GetComponent<ChapterSelect.Chapter>();
		}

		/// <summary>An unlock entry of the save: the first levels opened and the first targets taken.</summary>
		protected static JsonData Entry(int chapter, int levels, int targets)
		{
			// Level ids are chapter and index joined by an underscore, e.g. Entry(2, 3, 0) gives
			// "2_1","2_2","2_3" in sub.
			string sub = string.Join(",", Enumerable.Range(1, levels).Select(i => "\"" + chapter + "_" + i + "\""));
			// Taken targets are plain numbers from 1, e.g. targets 2 gives "1","2"; with 0 the
			// range is empty and the array comes out as [].
			string got = string.Join(",", Enumerable.Range(1, targets).Select(i => "\"" + i + "\""));
			// The rest of the entry is fixed: the film is marked unseen and targetCount is 10, so
			// Entry(2, 10, 10) means every target of chapter 2 is taken.
			return JsonMapper.ToObject("{\"name\":\"" + chapter + "\",\"sub\":[" + sub + "],\"isShowFilm\":false,\"targetCount\":10,\"getTarget\":[" + got + "]}");
		}

		protected static string Output(Action action)
		{
			// Console output is swapped for a string writer for the length of the action and put
			// back in finally even if the action throws; the text is returned only after
			// restoring.
			TextWriter old = Console.Out;
			StringWriter writer = new StringWriter();
			Console.SetOut(writer);
			try {
				action();
			} finally {
				Console.SetOut(old);
			}
			return writer.ToString();
		}
	}

	public class MenuTests : MenuTest
	{
		[Fact]
		public void T1_StartUpShowsGoOnInDeviceLanguageThenGoesToChapterSelect()
		{
			// Start-up and the first update run under the Chinese locale, which decides the text
			// and font of the prompt checked inside the block.
			InLocale("zh_CN.UTF-8", () => {
				Boot();
				Run(1);
				Text goOn = Scenes.UI.Find("PressGoOn").GetComponent<Text>();
				Assert.True(goOn.gameObject.activeSelf);
				Assert.Equal("点击继续", goOn.text);
				Assert.Equal("zh", goOn.font.name);
			});
			// The save written at start-up carries a five-character upper-case hex id.
			Assert.Matches("^[0-9A-F]{5}$", Saved()["uuid"].ToString());
			// Start-up state follows: 10 levels in chapter 1, full energy of 5, menu music
			// playing, a first analytics event beginning "Start:" and an ad ready.
			Assert.Equal(10, LevelManager.Instance().GetChapterByChapterID("1").Level.Count);
			Assert.Equal(5, EnergySystem.Instance().Energy);
			Assert.True(MusicPlayer.Instance.UIMusic.isPlaying);
			Assert.StartsWith("Start:", Umeng.Analytics.Events[0]);
			Assert.True(ADUtil.Instance().IsAdReady());
			// Only the click on the prompt moves on; Until keeps running updates because the scene
			// change is checked over several of them.
			Scenes.UI.Find("PressGoOn").GetComponent<com.selredor.salvation.scene.titlescene.ui.PressGoOn>().OnClick();
			Assert.True(Until(() => Active == "Chapter Select"));
		}

		[Fact]
		public void C1_ChaptersShowOpenOrLockedFromSave()
		{
			Start();
			// The save from Start opens chapter 1; adding an entry for chapter 2 with one level
			// before loading opens chapter 2, while chapter 3, with no entry, stays locked.
			Save["unlock"].Add(Entry(2, 1, 0));
			Load("Chapter Select");
			Assert.False(Chapter(1).Lock.gameObject.activeSelf);
			Assert.True(Chapter(1).ButtonImageNormal.gameObject.activeSelf);
			Assert.False(Chapter(2).Lock.gameObject.activeSelf);
			Assert.True(Chapter(3).Lock.gameObject.activeSelf);
			Assert.False(Chapter(3).ButtonImageNormal.gameObject.activeSelf);
		}

		[Fact]
		public void C2_EnergyBarCountsDownAddsAPointAndCatchesUpOnFocus()
		{
			Start();
			// Three uses from full energy of 5 leave 2, so Energy_2 is on, Energy_3 off, and the
			// sleep, ad and countdown parts show.
			for (int i = 0; i < 3; i++) {
				EnergySystem.Instance().UseEnergy();
			}
			Load("Chapter Select");
			Assert.True(On("EnergyManager/Energy_2"));
			Assert.False(On("EnergyManager/Energy_3"));
			Assert.True(On("EnergyManager/SleepState") && On("EnergyManager/PlayAD") && On("EnergyManager/CountDown"));
			Assert.False(On("EnergyManager/WakeUpState"));
			Run(35);
			Text time = Scenes.UI.Find("EnergyManager/CountDown/Time").GetComponent<Text>();
			// After 35 runs the countdown display still reads 0:59:5x.
			Assert.Matches("^0:59:5[0-9]$", time.text);
			// One UpdateCountDown call plus 35 more runs moves the display from 0:59:5x to
			// 0:59:2x.
			ChapterSelect.Manager.Instance().UpdateCountDown();
			Run(35);
			Assert.Matches("^0:59:2[0-9]$", time.text);
			// With the earlier call this makes 120 calls, after which one point has been added:
			// energy 2 becomes 3.
			for (int i = 0; i < 119; i++) {
				ChapterSelect.Manager.Instance().UpdateCountDown();
			}
			Run(35);
			Assert.Equal(3, EnergySystem.Instance().Energy);
			Assert.True(On("EnergyManager/Energy_3"));
			// Setting the replenish time 4000 seconds back and sending the focus event makes the
			// bar catch up on time away: from 3 it reaches the cap of 5, the wake state shows and
			// the ad, sleep and countdown parts hide.
			Save["replenishTime"] = (int)(TimeUtil.GetTimeSpanForSecond(DateTime.Now) - 4000);
			EngineHost.SendMessageToAll("OnApplicationFocus", true);
			Run(1);
			Assert.Equal(5, EnergySystem.Instance().Energy);
			Assert.True(On("EnergyManager/Energy_5") && On("EnergyManager/WakeUpState"));
			Assert.False(On("EnergyManager/PlayAD") || On("EnergyManager/SleepState") || On("EnergyManager/CountDown"));
		}

		[Fact]
		public void C3_EnterChapterGoesToFilmOrLevelSelectOrShowsWhyNot()
		{
			Start();
			// Chapters 1 and 2 have all 10 levels open, but chapter 2 has no targets taken yet.
			Save["unlock"][0] = Entry(1, 10, 0);
			Save["unlock"].Add(Entry(2, 10, 0));
			Load("Chapter Select");
			Press(3);
			// Chapter 3 is refused with Message3, whose parameter names chapter 2 as the chapter
			// whose targets are missing.
			Assert.True(On("NoPowerDialog") && On("NoPowerDialog/Message3"));
			Assert.Equal("2", Scenes.UI.Find("NoPowerDialog/Message3").GetComponent<Localization>().param);
			Save["unlock"][1] = Entry(2, 10, 10);
			Press(3);
			// With all 10 targets of chapter 2 taken, chapter 3 is still refused, now with
			// Message4.
			Assert.True(On("NoPowerDialog/Message4"));
			EnergySystem.Instance().Energy = 0;
			Press(1);
			// With no energy even the open chapter 1 is refused, with Message1.
			Assert.True(On("NoPowerDialog/Message1"));
			EnergySystem.Instance().Energy = 5;
			Press(1);
			// With energy back and isShowFilm false from Entry, chapter 1 plays its title film;
			// once marked seen, the same press goes straight to level select.
			Assert.True(Until(() => Active == "Chapter_1_Title_Film"));
			Save["unlock"][0]["isShowFilm"] = true;
			Load("Chapter Select");
			Press(1);
			Assert.True(Until(() => Active == "Level Select"));
		}

		[Fact]
		public void C4_AdForEnergyAddsAPointOrShowsWhyNot()
		{
			Start();
			for (int i = 0; i < 3; i++) {
				EnergySystem.Instance().UseEnergy();
			}
			Load("Chapter Select");
			Together.AdFill.On = false;
			// Fixing the seed makes the choice of ad source repeat from run to run.
			UnityEngine.Random.InitState(11);	// YoMob first, then OneWay: both ads used up
			Click("EnergyManager/PlayAD");
			// Each ad that adds energy gives one point, 2 becoming 3, and the daily count on disk
			// drops from 10 to 9, then to 8 after the second ad.
			Assert.Equal(3, EnergySystem.Instance().Energy);
			Assert.Equal("9", Saved()["addEnergyCount"].ToString());
			Assert.True(On("AddEnergyEffect/Effect_3"));
			Assert.True(Scenes.UI.Find("AddEnergyEffect").GetComponent<AudioSource>().isPlaying);
			Click("PlayAD2");
			Assert.Equal(4, EnergySystem.Instance().Energy);
			Assert.Equal("8", Save["addEnergyCount"].ToString());
			// Two ads counted, leaving out entries for the ad scene itself.
			Assert.Equal(2, Together.AdFill.Shown.Count(s => !s.Contains("ShowAdScene")));
			Run(1);
			// After one update the second ad button gives way to its unavailable sign.
			Assert.True(On("ADPlayDisavailable"));
			Assert.False(On("PlayAD2"));
			// The energy bar's ad button now gives Message2; with the daily count forced to 0 the
			// second ad button gives Message5, and energy stays at 4.
			Click("EnergyManager/PlayAD");
			Assert.True(On("NoPowerDialog") && On("NoPowerDialog/Message2"));
			Save["addEnergyCount"] = 0;
			Click("PlayAD2");
			Assert.True(On("NoPowerDialog/Message5"));
			Assert.Equal(4, EnergySystem.Instance().Energy);
		}

		[Fact]
		public void C5_SettingsShowAndSaveMusicAndSound()
		{
			Boot();
			Load("Chapter Select");
			Click("Setting");
			// Both settings start on: each On child active and each Off child hidden.
			Assert.True(On("SettingDialog") && On("SettingDialog/Music/On") && On("SettingDialog/Sound/On"));
			Assert.False(On("SettingDialog/Music/Off") || On("SettingDialog/Sound/Off"));
			// Each click on Music toggles both the menu music and the saved flag; Sound toggles
			// only its saved flag and its On and Off icons.
			Click("SettingDialog/Music");
			Assert.False(MusicPlayer.Instance.UIMusic.isPlaying);
			Assert.False((bool)Saved()["music"]);
			Assert.True(On("SettingDialog/Music/Off"));
			Click("SettingDialog/Music");
			Assert.True(MusicPlayer.Instance.UIMusic.isPlaying);
			Assert.True((bool)Saved()["music"]);
			Click("SettingDialog/Sound");
			Assert.False((bool)Saved()["sound"]);
			Assert.True(On("SettingDialog/Sound/Off"));
			Assert.False(On("SettingDialog/Sound/On"));
			Click("SettingDialog/CloseSetting");
			Assert.False(On("SettingDialog"));
		}

		[Fact]
		public void C6_LinksOpenPagesAndAchievements()
		{
			Start();
			Load("Chapter Select");
			// Each social button opens its page through the host, which records the last URL; the
			// achievements button prints a line instead, captured with Output.
			Click("FaceBook");
			Assert.Equal("https://www.facebook.com/selredor", EngineHost.LastOpenedURL);
			Click("Twitter");
			Assert.Equal("https://twitter.com/SelreDor1", EngineHost.LastOpenedURL);
			Assert.Contains("achievements screen", Output(() => Click("GameCenter")));
		}

		[Fact]
		public void C7_TestButtonsAddEnergyAndUnlockChapter2()
		{
			Start();
			// One point used leaves 4; the test button brings it back to 5 with the matching
			// effect.
			EnergySystem.Instance().UseEnergy();
			Load("Chapter Select");
			Click("TestAddEnergy");
			Assert.Equal(5, EnergySystem.Instance().Energy);
			Assert.True(On("AddEnergyEffect/Effect_5"));
			Click("TestUnlock");
			// Two updates pass before the checks, by which time the save holds a second entry
			// named "2" and only chapter 2's lock has gone.
			Run(2);
			Assert.Equal("2", Saved()["unlock"][1]["name"].ToString());
			Assert.False(Chapter(2).Lock.gameObject.activeSelf);
			Assert.True(Chapter(3).Lock.gameObject.activeSelf);
		}

		[Fact]
		public void C8_EnergyTutorialStepsThenHidesAndSaves()
		{
			Start();
			Load("Chapter Select");
			ChapterSelect.EnergyTutorial tutorial = Scenes.UI.Find("EnergyTutorial").GetComponent<ChapterSelect.EnergyTutorial>();
			// Each click hides the current step and shows the next; the third hides the whole
			// tutorial and saves that it was shown.
			tutorial.OnClick();
			Assert.False(tutorial.Step_1.gameObject.activeSelf);
			Assert.True(tutorial.Step_2.gameObject.activeSelf);
			tutorial.OnClick();
			Assert.False(tutorial.Step_2.gameObject.activeSelf);
			Assert.True(tutorial.Step_3.gameObject.activeSelf);
			tutorial.OnClick();
			Assert.False(tutorial.gameObject.activeSelf);
			Assert.True((bool)Saved()["isShowTutorial"]);
		}

		[Fact]
		public void C9_TouchHidesDialogAdButtonShowsReadinessChapterButtonsOverTargets()
		{
			Start();
			Load("Chapter Select");
			Assert.True(On("PlayAD2"));
			Assert.False(On("ADPlayDisavailable"));
			// Chapter buttons sit 288 units either side of centre at height 72, chapter 1 on the
			// left and chapter 3 on the right.
			Assert.Equal(new Vector2(-288, 72), Scenes.UI.Find("ChapterBtn_1").GetComponent<RectTransform>().anchoredPosition);
			Assert.Equal(new Vector2(288, 72), Scenes.UI.Find("ChapterBtn_3").GetComponent<RectTransform>().anchoredPosition);
			Save["addEnergyCount"] = 0;
			Click("PlayAD2");
			Assert.True(On("NoPowerDialog/Message5"));
			// One update separates the click that opened the dialog from the touch, which then
			// hides both the dialog and its message.
			Run(1);
			Program.Touch();
			Assert.False(On("NoPowerDialog") || On("NoPowerDialog/Message5"));
		}

		[Fact]
		public void F1_FilmPlaysActionsInOrderThenMarksSeenAndGoesToLevelSelect()
		{
			// Boot comes first so the kept music player swaps the menu music for the chapter 1
			// film music when the film loads.
			Boot();
			GlobalManager.Instance().CurrentChapterID = "1";
			Load("Chapter_1_Title_Film");
			Assert.True(MusicPlayer.Instance.Chapter_1_TitleFilmMusic.isPlaying);
			Assert.False(MusicPlayer.Instance.UIMusic.isPlaying);
			Film.Director director = Film.Manager.Instance().Director.GetComponent<Film.Director>();
			// The second actor of the first action is followed as it fades: below half, back to
			// fully opaque, then fully transparent.
			SpriteRenderer actor = director.Actions[0].GetComponent<Film.ActorAction>().Actors[1].GetComponent<SpriteRenderer>();
			Assert.True(actor.gameObject.activeSelf);
			Assert.True(Until(() => actor.color.a < 0.5f));
			Assert.True(Until(() => actor.color.a == 1));
			Assert.True(Until(() => actor.color.a == 0));
			// Right after the last fade the film scene is still active; the move to level select
			// and the saved isShowFilm flag on chapter 1's entry come after.
			Assert.Equal("Chapter_1_Title_Film", Active);
			Assert.True(Until(() => Active == "Level Select"));
			Assert.True((bool)Saved()["unlock"][0]["isShowFilm"]);
		}

		[Fact]
		public void L1_LevelSelectShowsTitleInLanguageAndOpenOrLockedLevels()
		{
			// Everything up to the scene load runs under the Chinese locale, so the title's
			// language and font are already set when the block returns.
			InLocale("zh_CN.UTF-8", () => {
				Start();
				// Chapter 1 gets its first two levels open, so index 1 (level 1_2) shows its
				// button and index 2 (level 1_3) shows the lock, while all 10 buttons stay active.
				Save["unlock"][0] = Entry(1, 2, 0);
				GlobalManager.Instance().CurrentChapterID = "1";
				Load("Level Select");
			});
			LevelSelect.Manager manager = LevelSelect.Manager.Instance();
			Assert.Equal("第一章", manager.Title.text);
			Assert.Equal("zh", manager.Title.font.name);
			Assert.Equal(10, manager.LevelButtons.Count(b => b.gameObject.activeSelf));
			Assert.True(manager.LevelButtons[1].Find("Btn").gameObject.activeSelf);
			Assert.False(manager.LevelButtons[1].Find("Logo_Lock").gameObject.activeSelf);
			Assert.False(manager.LevelButtons[2].Find("Btn").gameObject.activeSelf);
			Assert.True(manager.LevelButtons[2].Find("Logo_Lock").gameObject.activeSelf);
		}

		[Fact]
		public void L2_ChooseLevelLoadsItOrWithoutEnergyGoesBack()
		{
			Start();
			GlobalManager.Instance().CurrentChapterID = "1";
			Load("Level Select");
			// Energy is cleared after the scene loads, so only the click meets the empty bar and
			// sends the player back to chapter select.
			EnergySystem.Instance().Energy = 0;
			LevelSelect.Manager.Instance().LevelButtons[0].GetComponent<LevelSelect.LevelBtn>().OnClick();
			Assert.True(Until(() => Active == "Chapter Select"));
			// With energy back at 5 the scene is loaded again, since the previous click left it,
			// and the first button opens Level_1_1.
			EnergySystem.Instance().Energy = 5;
			Load("Level Select");
			LevelSelect.Manager.Instance().LevelButtons[0].GetComponent<LevelSelect.LevelBtn>().OnClick();
			Assert.True(Until(() => Active == "Level_1_1"));
		}

		[Fact]
		public void L3_BackButtonAndEscapeGoToChapterSelect()
		{
			Start();
			GlobalManager.Instance().CurrentChapterID = "1";
			Load("Level Select");
			Scenes.UI.Find("Back").GetComponent<LevelSelect.Button>().OnClick();
			Assert.True(Until(() => Active == "Chapter Select"));
			GlobalManager.Instance().CurrentChapterID = "1";
			Load("Level Select");
			// Escape is held for one update and then released, so the key is not still down when
			// the next scene runs.
			EngineHost.SetInput(0, KeyCode.Escape);
			Run(1);
			EngineHost.SetInput(0);
			Assert.True(Until(() => Active == "Chapter Select"));
		}

		[Fact]
		public void L4_ShowTargetShowsCollectedFragmentsAndTouchHidesIt()
		{
			Start();
			// Three levels open and two targets taken: fragment Care_2 shows, Care_3 does not.
			Save["unlock"][0] = Entry(1, 3, 2);
			GlobalManager.Instance().CurrentChapterID = "1";
			Load("Level Select");
			Scenes.UI.Find("ShowTarget").GetComponent<LevelSelect.Button>().OnClick();
			Assert.True(On("ChapterTarget") && On("ChapterTarget/Chapter_1"));
			Assert.True(On("ChapterTarget/Chapter_1/Target/Care_2"));
			Assert.False(On("ChapterTarget/Chapter_1/Target/Care_3"));
			// While the target panel shows, the UI raycaster is off so buttons beneath take no
			// clicks; the touch that hides the panel turns it back on.
			Assert.False(Scenes.UI.GetComponent<GraphicRaycaster>().enabled);
			Run(1);
			Program.Touch();
			Assert.False(On("ChapterTarget"));
			Assert.True(Scenes.UI.GetComponent<GraphicRaycaster>().enabled);
		}

		private static Text Localized(string key, string param = null)
		{
			// Builds a bare UI object with a Text and a Localization that fills it by key with an
			// optional parameter; it belongs to no scene element, and the text is filled on a
			// later update.
			GameObject go = new GameObject(key, typeof(RectTransform));
			Text text = go.AddComponent<Text>();
			Localization localization = go.AddComponent<Localization>();
			localization.Type = Localization.ObjectType.text;
			localization.Key = key;
			localization.param = param;
			return text;
		}

		[Fact]
		public void X2_LocalizedTextsReplaceMarksAndParameterAndSetFont()
		{
			// Boot runs under the English locale, which picks the column and fonts used by the
			// texts made after it.
			InLocale("en_US.UTF-8", Boot);
			Text tutorial = Localized("Tutorial_1");
			Text message = Localized("NoPowerMessage3", "2");
			Text team = Localized("Team");
			// One update fills the texts: line marks become CRLF pairs, the parameter "2" lands in
			// the message, and the message gets its font and size.
			Run(1);
			Assert.Equal("Press A or S to run,\r\npress J to jump.", tutorial.text);
			Assert.Equal("Collect all fragments\r\nof chapter 2 first.", message.text);
			Assert.Equal("segoe print", message.font.name);
			Assert.Equal(26, message.fontSize);
			// For "Team" the text equals the key and no font is set.
			Assert.Equal("Team", team.text);
			Assert.Null(team.font);
			Assert.Equal("Logo_en_US", Scenes.UI.Find("Logo").GetComponent<Image>().sprite.name);
		}

		[Fact]
		public void X3_GameCenterSignsInShowsScreensReportsScoreAndProgress()
		{
			const string board = "com.selredor.waterdropman.journeyrankinglist";
			// Returns the value set inside the LoadScores callback, so it relies on that callback
			// running before LoadScores returns; otherwise null would come back.
			Func<string> score = () => {
				string value = null;
				Social.LoadScores(board, scores => value = scores.Single(s => s.userID == Social.localUser.id).formattedValue);
				return value;
			};
			IOSUtil gameCenter = IOSUtil.Instance();
			// The test calls neither Boot nor Start, yet expects sign-in done and user info
			// filled.
			Assert.True(gameCenter.GameCenterState);
			Assert.Contains("Username: Player", gameCenter.userInfo);
			Assert.Contains("leaderboard screen", Output(gameCenter.ShowLeaderboardUI));
			// Reports add up on the board: 120, then 30 and 20 from a fresh instance, give 170.
			gameCenter.ReportScore(120);
			Assert.Equal("120", score());
			gameCenter = new IOSUtil();
			gameCenter.ReportScore(30);
			gameCenter.ReportScore(20);
			Assert.Equal("170", score());
			Assert.Contains("HandleProgressReported: success = True", Output(() => gameCenter.ReportProgress(100, "first_level")));
		}
	}
}
