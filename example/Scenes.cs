/*
 * The host's scene builders: Unity's scene files are not written here, so when a scene loads,
 * this builds in code just the objects, components and fields that the scene's scripts use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using com.selredor.salvation.common;
using com.selredor.salvation.input;
using com.selredor.salvation.scene.gamescene;
using com.selredor.salvation.scene.gamescene.tools;
using com.selredor.salvation.scene.gamescene.tutorial;
using ChapterSelect = com.selredor.salvation.scene.chapterselectscene;
using ControlType = com.selredor.salvation.scene.chapterselectscene.ControlBtn.BTN_TYPE;
using CutScene = com.selredor.salvation.scene.cutscene;
using Film = com.selredor.salvation.scene.titlemoviescene;
using LevelSelect = com.selredor.salvation.scene.levelselectscene;
using Title = com.selredor.salvation.scene.titlescene;

namespace Example
{
	/// <summary>
	/// Each builder makes a fresh camera and, apart from the film scene, a canvas, then wires
	/// fields by plain assignment; Program finds some objects by the names given here, such as
	/// PressGoOn and ChapterBtn_1, so those names must stay.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// Layer index for every ground; the man, his feet and his head test against the mask 1
		/// &lt;&lt; 8, which is 256, so a ground on another layer goes unseen by those checks.
		/// </summary>
		public const int GroundLayer = 8;

		/// <summary>The current scene's UI canvas, where its buttons are.</summary>
		public static Transform UI;

		/// <summary>
		/// Each call adds another handler, so calling it twice would build every scene twice;
		/// Program calls it once before loading the first scene.
		/// </summary>
		public static void Register()
		{
			SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
		}

		/// <summary>
		/// Picks a builder from the loaded scene's name: exact names first, then suffixes, then the
		/// Level_ prefix, so Chapter_1_Title_Film goes to FilmScene and Level_1_2 to Level; a name
		/// that matches none builds nothing.
		/// </summary>
		public static void Build(string name)
		{
			if (name == "MainScene") {
				MainScene();
			} else if (name == "Chapter Select") {
				ChapterSelectScene();
			} else if (name == "Level Select") {
				LevelSelectScene();
			} else if (name.EndsWith("_Title_Film")) {
				FilmScene();
			} else if (name.EndsWith("_CutScenes")) {
				CutScenes();
			} else if (name.StartsWith("Level_")) {
				Level();
			}
		}

		/// <summary>
		/// Every object gets a RectTransform; parenting keeps local values, so x and y are relative
		/// to the parent, and the tag is set only when given; activity is set last.
		/// </summary>
		private static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null, float x = 0, float y = 0)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			go.transform.SetParent(parent, false);
			go.transform.localPosition = new Vector3(x, y, 0);
			if (tag != null) {
				go.tag = tag;
			}
			go.SetActive(active);
			return go;
		}

		private static Transform Child(Transform parent, string name, bool active = true)
		{
			return Obj(name, parent, active).transform;
		}

		/// <summary>
		/// Names run from 1: prefix Effect_ and count 5 give Effect_1 to Effect_5 at list indexes 0
		/// to 4, hidden unless active is passed.
		/// </summary>
		private static List<Transform> Children(Transform parent, string prefix, int count, bool active = false)
		{
			List<Transform> list = new List<Transform>();
			for (int i = 1; i <= count; i++) {
				list.Add(Child(parent, prefix + i, active));
			}
			return list;
		}

		/// <summary>
		/// With a key, the text also gets a Localization of text type holding that key.
		/// </summary>
		private static Text Label(Transform parent, string name, string key = null, bool active = true)
		{
			GameObject go = Obj(name, parent, active);
			Text text = go.AddComponent<Text>();
			if (key != null) {
				Localize(go, key);
			}
			return text;
		}

		private static void Localize(GameObject go, string key, Localization.ObjectType type = Localization.ObjectType.text)
		{
			Localization localization = go.AddComponent<Localization>();
			localization.Type = type;
			localization.Key = key;
		}

		/// <summary>A button: its object, with the click sound that the scripts play.</summary>
		private static T Button<T>(Transform parent, string name, bool active = true) where T : Component
		{
			// This AudioSource is what click handlers such as ReliveBtn.OnClick and
			// CloseBtn.OnClick look for before playing their sound.
			GameObject go = Obj(name, parent, active);
			go.AddComponent<AudioSource>();
			return go.AddComponent<T>();
		}

		/// <summary>A chapter select button of the given type, named after it unless a name is given.</summary>
		private static Transform Control(Transform parent, ControlType type, bool active = true, string name = null)
		{
			// Without a name the enum value names it, as in PlayAD2; the chapter buttons pass
			// ChapterBtn_1 to ChapterBtn_3 instead.
			ChapterSelect.ControlBtn button = Button<ChapterSelect.ControlBtn>(parent, name ?? type.ToString(), active);
			button.BtnType = type;
			return button.transform;
		}

		private static Transform Animated(Transform parent, string name)
		{
			// Starts hidden, carrying an Animator.
			Transform t = Child(parent, name, false);
			t.gameObject.AddComponent<Animator>();
			return t;
		}

		/// <summary>
		/// Overwrites tag and layer, so the layer falls back to 0 unless given, and sizes the
		/// collider to width by height.
		/// </summary>
		private static Collider2D Solid(GameObject go, string tag, float width = 1, float height = 1, int layer = 0)
		{
			go.tag = tag;
			go.layer = layer;
			Collider2D collider = go.AddComponent<Collider2D>();
			collider.size = new Vector2(width, height);
			return collider;
		}

		private static GameObject MainCamera()
		{
			GameObject go = Obj("Main Camera", null, true, "MainCamera");
			// Sits at z -10, in front of the z 0 plane where the objects here are built.
			go.transform.position = new Vector3(0, 0, -10);
			go.AddComponent<Camera>();
			return go;
		}

		private static Canvas Canvas()
		{
			// The canvas sits at 640, 360 and becomes UI; the film scene builds none, so there UI
			// keeps the previous scene's canvas.
			GameObject go = Obj("Canvas", null, true, null, 640, 360);
			go.AddComponent<GraphicRaycaster>();
			UI = go.transform;
			return go.AddComponent<Canvas>();
		}

		private static void MainScene()
		{
			MainCamera();
			Canvas();
			GameObject logo = Obj("Logo", UI);
			logo.AddComponent<Image>();
			Localize(logo, "Logo", Localization.ObjectType.image);
			GameObject music = Obj("MusicPlayer");
			// Each music track gets its own AudioSource on a child named after its field.
			MusicPlayer player = music.AddComponent<MusicPlayer>();
			player.UIMusic = Child(music.transform, "UIMusic").gameObject.AddComponent<AudioSource>();
			player.Chapter_1_TitleFilmMusic = Child(music.transform, "Chapter_1_TitleFilmMusic").gameObject.AddComponent<AudioSource>();
			player.GameSceneMusic = Child(music.transform, "GameSceneMusic").gameObject.AddComponent<AudioSource>();
			// PressGoOn starts hidden; Program waits for it to turn active before touching, and
			// Title.Manager holds it as GoOnText.
			Text goOn = Label(UI, "PressGoOn", "PressToContinue", false);
			goOn.gameObject.AddComponent<Title.ui.PressGoOn>();
			Obj("Manager").AddComponent<Title.Manager>().GoOnText = goOn.transform;
		}

		private static void ChapterSelectScene()
		{
			MainCamera();
			Canvas canvas = Canvas();
			ChapterSelect.Manager manager = Obj("Manager").AddComponent<ChapterSelect.Manager>();
			manager.ADPlayAvailable = Control(UI, ControlType.PlayAD2);
			manager.ADPlayDisavailable = Child(UI, "ADPlayDisavailable");
			manager.GameCenterBtn = Control(UI, ControlType.GameCenter);
			manager.NoPowerDialog = Child(UI, "NoPowerDialog", false);
			// Five hidden messages, Message1 to Message5, keyed NoPowerMessage1 to
			// NoPowerMessage5, inside the hidden dialog.
			for (int i = 1; i <= 5; i++) {
				Label(manager.NoPowerDialog, "Message" + i, "NoPowerMessage" + i, false);
			}
			Transform effects = Child(UI, "AddEnergyEffect");
			effects.gameObject.AddComponent<AudioSource>();
			manager.AddEnergyEffect = Children(effects, "Effect_", 5);
			manager.SettingDialog = Child(UI, "SettingDialog", false);
			// The Music and Sound toggles each get On and Off children.
			foreach (ControlType type in new[] { ControlType.Music, ControlType.Sound }) {
				Transform toggle = Control(manager.SettingDialog, type);
				Child(toggle, "On");
				Child(toggle, "Off");
			}
			Control(manager.SettingDialog, ControlType.CloseSetting);
			foreach (ControlType type in new[] { ControlType.Setting, ControlType.FaceBook, ControlType.Twitter, ControlType.TestAddEnergy, ControlType.TestUnlock }) {
				Control(UI, type);
			}

			ChapterSelect.EnergyManager energy = Obj("EnergyManager", UI).AddComponent<ChapterSelect.EnergyManager>();
			// The five bars are built hidden and assigned in order, Energy_1 from index 0.
			List<Transform> bars = Children(energy.transform, "Energy_", 5);
			energy.Energy_1 = bars[0];
			energy.Energy_2 = bars[1];
			energy.Energy_3 = bars[2];
			energy.Energy_4 = bars[3];
			energy.Energy_5 = bars[4];
			energy.WakeUpState = Child(energy.transform, "WakeUpState");
			energy.SleepState = Child(energy.transform, "SleepState", false);
			energy.CountDown = Child(energy.transform, "CountDown", false);
			Label(energy.CountDown, "Time");
			energy.PlayADSprite = Child(energy.transform, "PlayADSprite", false);
			energy.PlayADBtn = Control(energy.transform, ControlType.PlayAD, false);

			// Three chapters: each has a world object at x = (c - 2) * 4, so -4, 0 and 4 at y 1,
			// and a UI button whose UpdatePosition pairs the canvas with that target; chapter c
			// gets c as its ID string.
			for (int c = 1; c <= 3; c++) {
				Transform target = Obj("Chapter_" + c, null, true, null, (c - 2) * 4, 1).transform;
				ChapterSelect.Chapter chapter = Obj("Chapter", target).AddComponent<ChapterSelect.Chapter>();
				chapter.ChaperID = c.ToString();
				chapter.ButtonImageNormal = Child(chapter.transform, "ButtonImageNormal", false);
				chapter.ButtonImagePress = Child(chapter.transform, "ButtonImagePress", false);
				chapter.Lock = Child(chapter.transform, "Lock");
				Transform button = Control(UI, ControlType.SelectChapter, true, "ChapterBtn_" + c);
				ChapterSelect.UpdatePosition position = button.gameObject.AddComponent<ChapterSelect.UpdatePosition>();
				position.canvas = canvas;
				position.Target = target;
			}

			ChapterSelect.EnergyTutorial tutorial = Obj("EnergyTutorial", UI).AddComponent<ChapterSelect.EnergyTutorial>();
			// Only the first tutorial step starts shown.
			tutorial.Step_1 = Child(tutorial.transform, "Step_1");
			tutorial.Step_2 = Child(tutorial.transform, "Step_2", false);
			tutorial.Step_3 = Child(tutorial.transform, "Step_3", false);
		}

		private static void FilmScene()
		{
			MainCamera();
			// No canvas here: the film runs on two hidden sprite actors, each with ShowTime 1 and
			// Delay 0.2.
			Film.Director director = Obj("Director").AddComponent<Film.Director>();
			director.Actions = new List<Transform>();
			List<Transform> actors = new List<Transform>();
			for (int i = 1; i <= 2; i++) {
				GameObject actor = Obj("Actor_" + i, null, false);
				actor.AddComponent<SpriteRenderer>();
				Film.Action action = actor.AddComponent<Film.Action>();
				action.ShowTime = 1;
				action.Delay = 0.2f;
				actors.Add(actor.transform);
			}
			// Two actions, Show then Hide, share one actor list and a change time of 0.5, and
			// enter director.Actions in that order.
			foreach (Film.ActorAction.ACTION step in new[] { Film.ActorAction.ACTION.Show, Film.ActorAction.ACTION.Hide }) {
				Film.ActorAction actorAction = Obj("Action_" + step, director.transform).AddComponent<Film.ActorAction>();
				actorAction.Action = step;
				actorAction.Actors = actors;
				actorAction.ChangeActionTime = 0.5f;
				director.Actions.Add(actorAction.transform);
			}
			Obj("Manager").AddComponent<Film.Manager>().Director = director.transform;
		}

		private static void LevelSelectScene()
		{
			MainCamera();
			Canvas();
			LevelSelect.Manager manager = Obj("Manager").AddComponent<LevelSelect.Manager>();
			manager.UICanvas = UI;
			manager.Title = Label(UI, "Title");
			manager.LevelButtons = new List<Transform>();
			// Ten hidden buttons, Level_1 to Level_10, each with a hidden Btn and a Logo_Lock;
			// LevelButtons[0] is Level_1, the one Program clicks.
			for (int i = 1; i <= 10; i++) {
				Transform button = Button<LevelSelect.LevelBtn>(UI, "Level_" + i, false).transform;
				Child(button, "Btn", false);
				Child(button, "Logo_Lock");
				manager.LevelButtons.Add(button);
			}
			manager.ChapterTarget = Child(UI, "ChapterTarget", false);
			// ChapterTarget holds two hidden chapters, each with a Target holding ten hidden Care_
			// objects.
			for (int c = 1; c <= 2; c++) {
				Children(Child(Child(manager.ChapterTarget, "Chapter_" + c, false), "Target"), "Care_", 10);
			}
			Button<LevelSelect.Button>(UI, "Back").BtnType = LevelSelect.Button.BTN_TYPE.Back;
			Button<LevelSelect.Button>(UI, "ShowTarget").BtnType = LevelSelect.Button.BTN_TYPE.ShowTarget;
		}

		private static SoundPlayer Sounds()
		{
			GameObject go = Obj("SoundPlayer");
			SoundPlayer player = go.AddComponent<SoundPlayer>();
			// Reflection gives every public AudioSource field of SoundPlayer a source on a child
			// named after the field, so new fields of that type are built with no change here.
			foreach (System.Reflection.FieldInfo field in typeof(SoundPlayer).GetFields()) {
				if (field.FieldType == typeof(AudioSource)) {
					field.SetValue(player, Child(go.transform, field.Name).gameObject.AddComponent<AudioSource>());
				}
			}
			// Must follow the loop, which is what assigns Win; only Win gets a clip, of length 1.
			player.Win.clip = new AudioClip { length = 1 };
			return player;
		}

		private static Ground AddGround(string name, float x, float y, float width, Ground.TYPE type = Ground.TYPE.Normal, Ground.MOVE_TYPE move = Ground.MOVE_TYPE.Static, Transform parent = null)
		{
			GameObject go = Obj(name, parent, true, null, x, y);
			// Tagged Ground on GroundLayer and 0.5 high, so a ground at y -0.25 has its top at y
			// 0.
			Solid(go, "Ground", width, 0.5f, GroundLayer);
			Ground ground = go.AddComponent<Ground>();
			ground.Type = type;
			ground.MoveType = move;
			ground.ShakeEffect = Animated(go.transform, "ShakeEffect");
			ground.Tool = Child(go.transform, "Tool");
			return ground;
		}

		/// <summary>One builder for every level: the same short course for each.</summary>
		private static void Level()
		{
			GameObject camera = MainCamera();
			// Here the level Manager rides on the camera object.
			Manager manager = camera.AddComponent<Manager>();
			Canvas();
			Sounds();

			// The man stands at y 0.5 with a 0.8 by 1 box, so his base is at y 0, on top of
			// Ground_Start.
			GameObject man = Obj("WaterMan", null, true, null, 0, 0.5f);
			Solid(man, "Player", 0.8f, 1);
			man.AddComponent<Rigidbody2D>();
			WaterdropMan waterMan = man.AddComponent<WaterdropMan>();
			waterMan.WhatIsGround = 1 << GroundLayer;
			waterMan.Body = Child(man.transform, "Body");
			waterMan.Body.gameObject.AddComponent<Animator>();
			waterMan.DeathPart = Animated(man.transform, "DeathPart");
			waterMan.PaoPaoPart = Child(man.transform, "PaoPaoPart");
			waterMan.LostGravityPart = Child(man.transform, "LostGravityPart", false);
			// Feet sit 0.5 below his centre at x -0.2 and 0.2, on world y 0, the ground's top, so
			// Foot's 0.2 radius overlaps the ground from the start.
			waterMan.LeftFoot = Obj("LeftFoot", man.transform, true, null, -0.2f, -0.5f).transform;
			waterMan.RightFoot = Obj("RightFoot", man.transform, true, null, 0.2f, -0.5f).transform;
			waterMan.LeftFoot.gameObject.AddComponent<Foot>().WhatIsGround = 1 << GroundLayer;
			waterMan.RightFoot.gameObject.AddComponent<Foot>().WhatIsGround = 1 << GroundLayer;
			// The head tests the same ground layer, as WhatIsConstrict.
			Obj("Head", man.transform, true, null, 0, 0.5f).AddComponent<WaterManToggle>().WhatIsConstrict = 1 << GroundLayer;
			man.AddComponent<CharacterControl>();
			man.AddComponent<KeyInput>();
			manager.WaterMan = man.transform;

			// Width is centred on x: Ground_Start spans -4 to 4, the next pieces 8 to 10, 11 to
			// 13, 14 to 16 and 17 to 19, and Ground_End 20 to 24.
			AddGround("Ground_Start", 0, -0.25f, 8);
			AddGround("Ground_Circle", 9, -0.25f, 2, Ground.TYPE.Circle);
			AddGround("Ground_Triangle", 12, -0.25f, 2, Ground.TYPE.Triangle);
			AddGround("BreakHand", 15, -0.25f, 2, Ground.TYPE.BreakHand);
			AddGround("Ground_Moving", 18, -0.25f, 2, Ground.TYPE.Normal, Ground.MOVE_TYPE.LeftRightMove);
			AddGround("Ground_End", 22, -0.25f, 4);

			// Prefabs is hidden, so the Sun under it stays inactive; Tools lists that same Sun
			// twice.
			GameObject prefabs = Obj("Prefabs", null, false);
			GameObject sunObj = Obj("Sun", prefabs.transform);
			Solid(sunObj, "Tool");
			Sun sun = sunObj.AddComponent<Sun>();
			sun.Name = "Sun";
			manager.Tools = new List<Transform> { sun.transform, sun.transform };

			// The clock at 5, 3 has Probability 100; its hour and minute hands are grounds placed
			// relative to it, and the second hand carries a hidden Death object tagged DeadObj.
			GameObject clockObj = Obj("Clock", null, true, "Clock", 5, 3);
			Clock clock = clockObj.AddComponent<Clock>();
			clock.Probability = 100;
			clock.Stop = Animated(clockObj.transform, "Stop");
			clock.Tool = Child(clockObj.transform, "Tool");
			AddGround("Clock_Hourhand", 0, 0, 1.5f, Ground.TYPE.Normal, Ground.MOVE_TYPE.Static, clockObj.transform);
			AddGround("Clock_Minhand", 0, 0.5f, 2, Ground.TYPE.Normal, Ground.MOVE_TYPE.Static, clockObj.transform);
			GameObject secondHand = Obj("Clock_Sechand", clockObj.transform);
			secondHand.AddComponent<SecondHand>();
			Solid(Obj("Death", secondHand.transform, false), "DeadObj");

			GameObject sewage = Obj("Sewage");
			SewageManager sewageManager = sewage.AddComponent<SewageManager>();
			// SewagePart's 60 by 6 box centred at y -6 spans -9 to -3, and SewageTop, 3 above that
			// centre, marks the top at y -3.
			GameObject sewagePart = Obj("SewagePart", sewage.transform, true, null, 0, -6);
			Solid(sewagePart, "Sewage", 60, 6);
			sewageManager.SweagePart = sewagePart.transform;
			sewageManager.SewageTop = Obj("SewageTop", sewagePart.transform, true, null, 0, 3).transform;
			sewageManager.SweageDropAni = Animated(sewage.transform, "SweageDropAni");
			sewageManager.FallPart = Child(sewage.transform, "FallPart");
			sewageManager.Bubbles = Child(sewage.transform, "Bubbles", false);
			sewageManager.OutTop = Obj("OutTop", sewage.transform, true, null, 0, -1).transform;
			sewageManager.Cam = camera.transform;
			// TheEnd at 23, 1 is reached by path End/TheEnd; Program sends it as the collision
			// that finishes the level.
			GameObject end = Obj("End", null, true, null, 23, 1);
			Solid(Obj("TheEnd", end.transform), "End").gameObject.AddComponent<TheEnd>();
			sewageManager.End = end.transform;
			manager.Sewage = sewage.transform;

			// TargetObj at 10, 1 is the collider Program sends in OnTriggerEnter2D.
			manager.TargetObj = Obj("TargetObj", null, true, null, 10, 1).transform;
			Solid(manager.TargetObj.gameObject, "TargetObj");
			// One relive point at 7, 0.5, tagged Relive.
			manager.RelivePoint = new List<Transform> { Obj("RelivePoint", null, true, null, 7, 0.5f).transform };
			Solid(manager.RelivePoint[0].gameObject, "Relive");
			Solid(Obj("Spike", null, true, null, 14, 0.5f), "DeadObj");
			GameObject bird = Obj("Bird", null, true, null, 16, 3);
			bird.AddComponent<Bird>().BirdPart = Child(bird.transform, "BirdPart", false);
			Solid(Obj("BirdTrigger", bird.transform), "BirdTrigger");

			// The follow points at x 0 and 22 match the centres of Ground_Start and Ground_End.
			manager.StartFollowPoint = Obj("StartFollowPoint", null, true, null, 0, 0).transform;
			manager.EndFollowPoint = Obj("EndFollowPoint", null, true, null, 22, 0).transform;
			manager.CamMoveUpPoint = Obj("CamMoveUpPoint", null, true, null, 0, 3.5f).transform;
			manager.CamMoveDownPoint = Obj("CamMoveDownPoint", null, true, null, 0, 3).transform;
			manager.MoveUpDistance = 4;
			manager.Bg = Child(null, "Bg");

			manager.LevelUI = Label(UI, "LevelUI");
			manager.PauseCanvas = Child(UI, "PauseCanvas", false);
			manager.ReliveDialog = Child(UI, "ReliveDialog", false);
			manager.ReliveMsg = Label(manager.ReliveDialog, "ReliveMsg", "ReliveMessage").transform;
			Button<ReliveBtn>(manager.ReliveDialog, "ReliveBtn").BtnType = ReliveBtn.BTN_TYPE.Relive;
			// The tutorial starts hidden, with its close button and a text keyed Tutorial_1.
			manager.Tutorial = Obj("Tutorial", UI, false).transform;
			manager.Tutorial.gameObject.AddComponent<Tutorial>();
			Button<CloseBtn>(manager.Tutorial, "CloseBtn");
			Label(manager.Tutorial, "Text", "Tutorial_1");

			EnergyUI energy = Obj("EnergyUI", UI).AddComponent<EnergyUI>();
			// Unlike the chapter select bars these start shown; EnergyUI's Start then sets them
			// from the current energy.
			List<Transform> bars = Children(energy.transform, "Energy_", 5, true);
			energy.Energy_1 = bars[0];
			energy.Energy_2 = bars[1];
			energy.Energy_3 = bars[2];
			energy.Energy_4 = bars[3];
			energy.Energy_5 = bars[4];
			// The five use effects start hidden, at indexes 0 to 4.
			energy.UseEnergyEffect = Children(energy.transform, "UseEnergyEffect_", 5);
			energy.UseEnergyTip = Child(energy.transform, "UseEnergyTip", false);
			manager.EnergyUI = energy.transform;
		}

		private static void CutScenes()
		{
			MainCamera();
			Canvas();
			Sounds();
			// The chapter 1 cut scene: ten hidden Care_ objects, a show delay of 1, a hidden
			// review dialog with its two buttons, hidden failure views, and Replay and GoNext
			// buttons.
			CutScene.chapter1.Manager manager = Obj("Manager").AddComponent<CutScene.chapter1.Manager>();
			manager.Cares = Children(UI, "Care_", 10);
			manager.ShowGetCareTimeDelay = 1;
			manager.ReviewDialog = Child(UI, "ReviewDialog", false);
			Button<CutScene.chapter1.ReviewBtn>(manager.ReviewDialog, "GoReview").Type = CutScene.chapter1.ReviewBtn.BtnType.GoReview;
			Button<CutScene.chapter1.ReviewBtn>(manager.ReviewDialog, "NoReview").Type = CutScene.chapter1.ReviewBtn.BtnType.NoReview;
			manager.GetTargetFailBg = Child(UI, "GetTargetFailBg", false);
			manager.GetTargetFailCanvas = Child(UI, "GetTargetFailCanvas", false);
			Button<CutScene.ReplayOrNextBtn>(UI, "Replay").BtnType = CutScene.ReplayOrNextBtn.BTN_TYPE.Replay;
			Button<CutScene.ReplayOrNextBtn>(UI, "GoNext").BtnType = CutScene.ReplayOrNextBtn.BTN_TYPE.GoNext;
		}
	}
}
