/*
 * Tests of a level (G1-G14), the cut scene (K1-K3), music and sound (X1) and ads (X4), each run
 * through the scenes as the host builds them, then the rules they rest on: the FSM and ADUtil.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using com.selredor.salvation.common;
using com.selredor.salvation.fsm;
using com.selredor.salvation.scene.gamescene;
using com.selredor.salvation.scene.gamescene.tools;
using com.selredor.salvation.scene.gamescene.tutorial;
using com.selredor.utils;
using Xunit;
using Cut = com.selredor.salvation.scene.cutscene;

namespace Game.Tests
{
	/// <summary>
	/// Each test starts from GameTest's reset, so nothing carries over between tests. The helpers
	/// below look up Manager.Instance() on every call, because loading a level scene replaces the
	/// Manager; G9 relies on that when it checks that a restart gives a new instance.
	/// </summary>
	public class LevelTests : GameTest
	{
		/// <summary>Seeds whose first Random.value picks OneWay (below 0.2) or YoMob.</summary>
		private const int OneWay = 58, YoMob = 0;

		/// <summary>The title screen's start-up, then a level entered as level select would.</summary>
		private static Manager Level(string id = "1_1", System.Action beforeStart = null)
		{
			// MainScene loads first, so the title screen's start-up has run before any level. The
			// chapter id is the part of the level id before the underscore: "1_10" gives chapter
			// "1" and level "1_10".
			Load("MainScene");
			GlobalManager.Instance().CurrentChapterID = id.Split('_')[0];
			GlobalManager.Instance().CurrentLevelID = id;
			// A load only takes effect at the end of a frame. The first Run(1) makes the level's
			// objects exist, then beforeStart runs before the next frame. Its edits to save data
			// or to scene objects are therefore in place when that frame runs, which is how G1, G6
			// and K1 prepare a level.
			SceneManager.LoadScene("Level_" + id);
			Run(1);
			if (beforeStart != null) {
				beforeStart();
			}
			Run(1);
			return Manager.Instance();
		}

		/// <summary>
		/// This is fetched again on every use, so it always refers to the man of the current
		/// Manager, even after a restart.
		/// </summary>
		private static WaterdropMan Man { get { return Manager.Instance().WaterMan.GetComponent<WaterdropMan>(); } }

		private static SewageManager Sewage { get { return Manager.Instance().Sewage.GetComponent<SewageManager>(); } }

		private static SoundPlayer Sound { get { return SoundPlayer.Instance(); } }

		/// <summary>
		/// First throws when no object with the tag matches. With no name given, the first object
		/// that has the tag is returned.
		/// </summary>
		private static GameObject Tagged(string tag, string name = null)
		{
			return GameObject.FindGameObjectsWithTag(tag).First(go => name == null || go.name == name);
		}

		/// <summary>
		/// This only moves the man's transform. Anything that follows from the move, such as
		/// landing, the camera following or a relive point, shows only after the next Run.
		/// </summary>
		private static void Place(float x, float y)
		{
			Manager.Instance().WaterMan.position = new Vector3(x, y, 0);
		}

		/// <summary>
		/// The man's trigger handler is called directly by message with the other object's
		/// Collider2D, so no physics contact or overlap is needed.
		/// </summary>
		private static void Trigger(Component other)
		{
			Manager.Instance().WaterMan.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
		}

		/// <summary>
		/// This builds a Collision2D from the other object. Passing "OnCollisionStay2D" as the
		/// message reaches the stay handler instead, as G3 does for the moving ground.
		/// </summary>
		private static void Hit(Component other, string message = "OnCollisionEnter2D")
		{
			Manager.Instance().WaterMan.SendMessage(message, new Collision2D(other.gameObject));
		}

		private static Transform End { get { return Sewage.End.Find("TheEnd"); } }

		/// <summary>
		/// The keys stay held until the next call. Calling Keys() with nothing releases every key,
		/// which G2 uses for idle and G3 uses to let J go down afresh.
		/// </summary>
		private static void Keys(params KeyCode[] keys)
		{
			EngineHost.SetInput(0, keys);
			Run(3);
		}

		/// <summary>
		/// Program.RunUntil reports whether the scene became active. The extra frame lets the new
		/// scene run once before the test reads its objects.
		/// </summary>
		private static void RunUntil(string scene)
		{
			Assert.True(Program.RunUntil(() => Active == scene), "never reached " + scene);
			Run(1);
		}

		/// <summary>
		/// The callbacks append in call order: "start" when an ad begins and "done:&lt;style&gt;"
		/// when it finishes. The list stays empty when no ad is shown.
		/// </summary>
		private static List<string> RecordAdCallbacks()
		{
			List<string> calls = new List<string>();
			ADUtil.AdStartShowCallback = () => calls.Add("start");
			ADUtil.AdShowSuccessCallback = style => calls.Add("done:" + style);
			return calls;
		}

		private static void ShowAD(int seed, ADUtil.AD_STYLE style)
		{
			// Seeding right before ShowAD fixes the random network pick for this one call.
			Random.InitState(seed);
			ADUtil.Instance().ShowAD(style);
		}

		[Fact]
		public void G1_LevelStartShowsLabelHidesTakenTargetPlaysMusic()
		{
			// beforeStart marks target "2" of chapter one as taken and sets energy to 3. The level
			// should then open with its target hidden and energy icon 3 shown but icon 4 hidden.
			Manager m = Level("1_2", () => {
				Save["unlock"][0]["getTarget"].Add("2");
				EnergySystem.Instance().Energy = 3;
			});
			Assert.Equal(LocalizationUtil.Instance().GetText("GameSceneLevel") + "1-2", m.LevelUI.text);
			EnergyUI ui = m.EnergyUI.GetComponent<EnergyUI>();
			Assert.True(ui.Energy_3.gameObject.activeSelf);
			Assert.False(ui.Energy_4.gameObject.activeSelf);
			Assert.False(m.TargetObj.gameObject.activeSelf);
			Assert.True(MusicPlayer.Instance.GameSceneMusic.isPlaying);
			Assert.Contains("StartLevel:Level_1_2", Umeng.Analytics.Events);

			// With no energy left, entering the level is expected to land in Chapter Select and
			// clear CurrentLevelID.
			EnergySystem.Instance().Energy = 0;
			Load("Level_1_2");
			Assert.Equal("Chapter Select", Active);
			Assert.Null(GlobalManager.Instance().CurrentLevelID);
		}

		[Fact]
		public void G2_KeysRunLeftRightAndJumpLatestDirectionWins()
		{
			Level();
			WaterdropMan man = Man;
			Rigidbody2D body = man.GetComponent<Rigidbody2D>();
			Animator animator = man.Body.GetComponent<Animator>();
			Keys(KeyCode.A);
			Assert.Equal(-man.RunSpeed, body.velocity.x);
			Assert.Equal(new[] { "RunLeft" }, man.CurrentState);
			Assert.Equal(1, animator.GetInteger("state"));

			// S goes down while A is still held, so the newer key sets the direction: the velocity
			// is +RunSpeed and the state is RunRight.
			Keys(KeyCode.A, KeyCode.S);
			Assert.Equal(man.RunSpeed, body.velocity.x);
			Assert.Equal(new[] { "RunRight" }, man.CurrentState);

			Keys(KeyCode.A, KeyCode.S, KeyCode.J);
			Assert.Equal(man.JumpVelocity, body.velocity.y);

			// Releasing every key should stop the run (x velocity 0), leave only the Idel state
			// and set the animator's state back to 0.
			Keys();
			Assert.Equal(0, body.velocity.x);
			Assert.Equal(new[] { "Idel" }, man.CurrentState);
			Assert.Equal(0, animator.GetInteger("state"));
		}

		[Fact]
		public void G3_GroundsShakeBounceFloatBreakAndCarry()
		{
			Level();
			WaterdropMan man = Man;
			Rigidbody2D body = man.GetComponent<Rigidbody2D>();
			Ground circle = Tagged("Ground", "Ground_Circle").GetComponent<Ground>();
			// One frame high above the circle puts the man in the air before he is lowered onto
			// it, so the landing counts as a fall.
			Place(9, 2);
			Run(1);
			Place(9, 0.5f); // lands on the circle
			Run(2);
			Assert.True(Sound.FallDown.isPlaying);
			Assert.True(circle.ShakeEffect.gameObject.activeSelf);
			// -0.25 is the circle's resting height here; a landing should shake it off that height
			// and bounce the man up at JumpVelocity.
			Assert.NotEqual(-0.25f, circle.transform.position.y);
			Assert.Equal(man.JumpVelocity, body.velocity.y);

			Place(9, 2); // a second jump in the air, not a third
			body.velocity = Vector2.zero;
			Keys(KeyCode.J);
			Assert.Equal(man.JumpVelocity, body.velocity.y);
			body.velocity = Vector2.zero;
			// Releasing J first is needed because GetKeyDown is true only in the frame a key goes
			// down. The next J is then a fresh press, and it is expected to give no third jump.
			Keys();
			Keys(KeyCode.J);
			Assert.Equal(0, body.velocity.y);

			Keys();
			Place(18, 0.5f);
			Run(1);
			Transform moving = Tagged("Ground", "Ground_Moving").transform;
			// The man touches the moving ground and then stays on it 10 frames later. He should be
			// carried by the same distance the ground moved: if it moved 0.4, he ends at 18.4,
			// checked to 3 decimal places.
			Hit(moving);
			float ground = moving.position.x;
			Run(10);
			Hit(moving, "OnCollisionStay2D");
			Assert.NotEqual(ground, moving.position.x);
			Assert.Equal(18 + moving.position.x - ground, man.transform.position.x, 3);

			GameObject hand = Tagged("Ground", "BreakHand");
			// Hitting the hand and then the triangle is expected to halve gravity to 0.5 and show
			// the lost-gravity effect.
			Hit(hand.transform);
			Hit(Tagged("Ground", "Ground_Triangle").transform);
			Assert.Equal(0.5f, body.gravityScale);
			Assert.True(man.LostGravityPart.gameObject.activeSelf);
			Assert.True(Sound.LostGravity.isPlaying);
			// The hand should still exist after 55 frames and be gone after 65, and gravity should
			// return to 1 within the next 400 frames.
			Run(55);
			Assert.True(hand != null);
			Run(10);
			Assert.True(hand == null);
			Run(400);
			Assert.Equal(1, body.gravityScale);
			Assert.False(man.LostGravityPart.gameObject.activeSelf);
		}

		[Fact]
		public void G4_CameraFollowsBetweenPointsAndMovesAFloor()
		{
			Manager m = Level();
			Transform cam = m.transform;
			Place(3, 0.5f);
			Run(30);
			// While the man stands at x = 3, the camera is expected to follow him to between 1 and
			// 2.9, and the background to move with it.
			Assert.InRange(cam.position.x, 1, 2.9f);
			Assert.Equal(cam.position.x, m.Bg.position.x);
			Place(24, 0.5f); // past the end follow point
			// Once the man is past the end follow point, the camera x should freeze for the next
			// 10 frames.
			Run(1);
			float x = cam.position.x;
			Run(10);
			Assert.Equal(x, cam.position.x);

			Place(5, 4.25f); // on the clock's minute hand, a floor up
			Run(30);
			Assert.Equal(m.MoveUpDistance, cam.position.y);
			Place(3, 0.5f);
			Run(30);
			Assert.Equal(0, cam.position.y);
		}

		[Fact]
		public void G5_SewageRisesTurnsToBubblesCarriesEndUntilPassed()
		{
			Level();
			SewageManager sewage = Sewage;
			Transform part = sewage.SweagePart;
			// After 65 frames the sewage is expected at y = -5.9, and End should ride 7 above it,
			// at -5.9 + 7 = 1.1.
			Run(65);
			Assert.Equal(-5.9, part.position.y, 3);
			Assert.Equal(part.position.y + 7, sewage.End.position.y, 3);
			Assert.True(sewage.FallPart.gameObject.activeSelf);
			Assert.False(sewage.Bubbles.gameObject.activeSelf);

			sewage.RaiseDistancePerTime = 3; // up to the outlet at the next rise
			Run(65);
			Assert.True(sewage.Bubbles.gameObject.activeSelf);
			Assert.False(sewage.FallPart.gameObject.activeSelf);
			Assert.Equal(part.position.y + 7, sewage.End.position.y, 3);

			// After the level is finished, the sewage should stop rising: its height is unchanged
			// after another 65 frames.
			Hit(End);
			float y = part.position.y;
			Run(65);
			Assert.Equal(y, part.position.y);
		}

		[Fact]
		public void G6_ClocksTurnToolsSpawnAndSunLowersSewage()
		{
			// Probability 100 makes Ground_Start spawn its sun surely; Ground_End is expected to
			// have none.
			Level("1_1", () => Tagged("Ground", "Ground_Start").GetComponent<Ground>().Probability = 100);
			Clock clock = (Clock)Object.FindObjectOfType(typeof(Clock));
			Assert.NotNull(Tagged("Ground", "Ground_Start").transform.Find("Sun(Clone)"));
			Assert.Null(Tagged("Ground", "Ground_End").transform.Find("Sun(Clone)"));
			Run(30);
			// After 30 frames the second hand should sit between 330 and 345 degrees.
			Assert.InRange(clock.transform.Find("Clock_Sechand").localEulerAngles.z, 330, 345);

			Transform sun = clock.transform.Find("Sun(Clone)");
			Assert.NotNull(sun);
			float y = Sewage.SweagePart.position.y;
			// Taking the sun should lower the sewage by exactly 1, play the pick and fall sounds,
			// and remove the sun.
			Trigger(sun);
			Run(1);
			Assert.Equal(y - 1, Sewage.SweagePart.position.y, 3);
			Assert.True(Sewage.SweageDropAni.gameObject.activeSelf);
			Assert.True(Sound.Pick.isPlaying && Sound.SewageFall.isPlaying);
			Assert.True(sun == null);
		}

		[Fact]
		public void G7_TakingTheTargetHidesItAndMarksIt()
		{
			Manager m = Level();
			Trigger(m.TargetObj);
			Assert.False(m.TargetObj.gameObject.activeSelf);
			Assert.True(GlobalManager.Instance().IsGetTargetObj);
			Assert.True(Sound.Pick.isPlaying);
		}

		[Fact]
		public void G8_RelivePointRemembersCameraOffsetAndSewage()
		{
			Manager m = Level();
			Place(3, 0.5f);
			// The man moves first, so the relive point stores values that differ from the ones it
			// would have stored at the start.
			Run(65);
			Vector3 cam = m.transform.position, sewage = Sewage.SweagePart.localPosition, offset = m.WaterManOffset;
			// The values saved at the relive point should stay as they were while the camera and
			// sewage move on afterwards.
			Trigger(m.RelivePoint[0]);
			Place(20, 0.5f);
			Run(65);
			Assert.Same(m.RelivePoint[0], m.NearRelivePoint);
			Assert.NotEqual(cam, m.transform.position);
			Assert.NotEqual(sewage, Sewage.SweagePart.localPosition);
			Assert.Equal(cam, m.CameraPosition);
			Assert.Equal(sewage, m.SewagePosition);
			Assert.Equal(offset, m.DeadPointWaterDropManOffset);
		}

		[Fact]
		public void G9_DeathShowsReliveDialogWithCountElseRestarts()
		{
			Manager m = Level();
			WaterdropMan man = Man;
			Trigger(m.RelivePoint[0]);
			Trigger(Tagged("DeadObj").transform);
			Assert.True(man.IsDead && man.DeathPart.gameObject.activeSelf);
			Assert.False(man.Body.gameObject.activeSelf);
			Assert.True(Sound.Dead.isPlaying);
			Run(40);
			Assert.False(man.gameObject.activeSelf);
			Assert.True(m.ReliveDialog.gameObject.activeSelf);
			// The relive dialog shows the remaining relive count, expected to be 10 for a new
			// save.
			Assert.Contains("10", m.ReliveMsg.GetComponent<Text>().text);
			Assert.Contains("FailLevel:Level_1_1", Umeng.Analytics.Events);

			// The ads of both networks used up, none refilled: the next death restarts the level.
			Together.AdFill.On = false;
			// Once each network has shown its one ad with refilling off, no ad is ready and the
			// relive dialog cannot be offered.
			ShowAD(YoMob, ADUtil.AD_STYLE.Relive);
			ShowAD(OneWay, ADUtil.AD_STYLE.Relive);
			Assert.False(ADUtil.Instance().IsAdReady());
			Place(0, 0.5f);
			Tagged("Ground", "Ground_End").transform.position = new Vector3(0, 1.2f, 0); // comes down on him
			Run(2);
			Assert.True(man.IsDead);
			Run(40);
			// With no ad ready, death restarts the level: the scene stays Level_1_1 but the
			// Manager is a new instance.
			Assert.NotSame(m, Manager.Instance());
			Assert.Equal("Level_1_1", Active);

			// The sewage itself is a deadly contact for the man of the restarted level.
			Hit(Sewage.SweagePart);
			Assert.True(Man.IsDead);
		}

		[Fact]
		public void G10_ReliveByAdBringsHimBackAtRelivePoint()
		{
			Manager m = Level();
			WaterdropMan man = Man;
			Trigger(m.RelivePoint[0]);
			Vector3 sewage = Sewage.SweagePart.localPosition;
			Run(65);
			Trigger(Tagged("DeadObj").transform);
			Run(40);
			// The OneWay seed makes the relive button's ad come from OneWay, which is ready in a
			// new test.
			Random.InitState(OneWay);
			m.ReliveDialog.Find("ReliveBtn").GetComponent<ReliveBtn>().OnClick();
			// A relive uses one of the saved count, 10 → 9. The man should come back alive at
			// relive point 0, with the sewage back where the point remembered it, normal gravity
			// and working controls.
			Assert.Equal("9", Save["reliveCount"].ToString());
			Assert.False(m.ReliveDialog.gameObject.activeSelf);
			Assert.True(man.gameObject.activeSelf && man.Body.gameObject.activeSelf);
			Assert.False(man.IsDead);
			Assert.Equal(m.RelivePoint[0].position, man.transform.position);
			Assert.Equal(sewage, Sewage.SweagePart.localPosition);
			Assert.Equal(1, man.GetComponent<Rigidbody2D>().gravityScale);
			Keys(KeyCode.S);
			Assert.Equal(man.RunSpeed, man.GetComponent<Rigidbody2D>().velocity.x);
		}

		[Fact]
		public void G11_FinishUsesEnergyOpensNextLevelAndGoesToCutScene()
		{
			Manager m = Level();
			EnergyUI ui = m.EnergyUI.GetComponent<EnergyUI>();
			Hit(End);
			Assert.True(Sound.Win.isPlaying);
			// During the win the game music is muted to 0, and it should return to 0.5 within 35
			// frames.
			Assert.Equal(0, MusicPlayer.Instance.GameSceneMusic.volume);
			Run(1);
			// Finishing costs one energy point, 5 → 4, both in EnergySystem and in the save's
			// "power". It should also show the use effect on icon index 4 and unlock "1_2".
			Assert.Equal(4, EnergySystem.Instance().Energy);
			Assert.Equal("4", Save["power"].ToString());
			Assert.False(ui.Energy_5.gameObject.activeSelf);
			Assert.True(ui.Energy_4.gameObject.activeSelf);
			Assert.True(ui.UseEnergyEffect[4].gameObject.activeSelf && ui.UseEnergyTip.gameObject.activeSelf);
			Assert.Contains("\"1_2\"", Save["unlock"][0]["sub"].ToJson());
			Assert.Contains("FinishLevel:Level_1_1", Umeng.Analytics.Events);
			Run(35);
			Assert.Equal(0.5f, MusicPlayer.Instance.GameSceneMusic.volume);
			RunUntil("Chapter_1_CutScenes");
		}

		[Fact]
		public void G12_PauseResumeQuitAndPauseWithTheApp()
		{
			Manager m = Level();
			Transform part = Sewage.SweagePart;
			// Resuming the app must not open the pause screen. Pausing the app should open it and
			// freeze the sewage.
			EngineHost.SendMessageToAll("OnApplicationPause", false);
			Assert.False(m.PauseCanvas.gameObject.activeSelf);
			EngineHost.SendMessageToAll("OnApplicationPause", true);
			Assert.True(m.PauseCanvas.gameObject.activeSelf);
			float y = part.position.y;
			Run(65);
			Assert.Equal(y, part.position.y);

			m.Resume();
			Assert.False(m.PauseCanvas.gameObject.activeSelf);
			Run(65);
			Assert.True(part.position.y > y);
			m.Pause();
			m.Quit();
			// Quitting from pause should go to MainScene with timeScale back at 1.
			Run(1);
			Assert.Equal("MainScene", Active);
			Assert.Equal(1, Time.timeScale);
		}

		[Fact]
		public void G13_TutorialStopsPlayUntilClosed()
		{
			Manager m = Level();
			WaterdropMan man = Man;
			m.ShowTutorial("2");
			Assert.True(m.Tutorial.gameObject.activeSelf);
			float y = Sewage.SweagePart.position.y;
			// While the tutorial is open, a held S and 65 frames should not move the man or the
			// sewage.
			Keys(KeyCode.S);
			Run(65);
			Text text = m.Tutorial.Find("Text").GetComponent<Text>();
			// The tutorial text is the localized "Tutorial_2" with each "#" turned into a line
			// break, shown fully opaque.
			Assert.Equal(LocalizationUtil.Instance().GetText("Tutorial_2").Replace("#", "\r\n"), text.text);
			Assert.Equal(1, text.color.a);
			Assert.Equal(0, man.GetComponent<Rigidbody2D>().velocity.x);
			Assert.Equal(y, Sewage.SweagePart.position.y);

			m.Tutorial.Find("CloseBtn").GetComponent<CloseBtn>().OnClick();
			Assert.False(m.Tutorial.gameObject.activeSelf);
			Run(65);
			Assert.Equal(man.RunSpeed, man.GetComponent<Rigidbody2D>().velocity.x);
			Assert.True(Sewage.SweagePart.position.y > y);

			// Once the target is taken, the same tutorial is expected not to open again.
			Trigger(m.TargetObj);
			m.ShowTutorial("2");
			Assert.False(m.Tutorial.gameObject.activeSelf);
		}

		[Fact]
		public void G14_BirdFliesOnceAndTheEndBobs()
		{
			Level();
			Bird bird = (Bird)Object.FindObjectOfType(typeof(Bird));
			float x = bird.BirdPart.position.x;
			Trigger(bird.transform.Find("BirdTrigger"));
			Assert.True(bird.BirdPart.gameObject.activeSelf);
			Assert.True(Sound.Bird.isPlaying);
			// After 95 frames the bird should have flown by FlyOffset.x. A second trigger should
			// not move it further, since it flies only once.
			Run(95);
			Assert.Equal(x + bird.FlyOffset.x, bird.BirdPart.position.x, 3);
			Trigger(bird.transform.Find("BirdTrigger"));
			Run(30);
			Assert.Equal(x + bird.FlyOffset.x, bird.BirdPart.position.x, 3);

			List<float> ys = new List<float>();
			// This samples End's local height for 20 frames. The bob should span about 0.08 to
			// 0.1, with 0.1001 allowing for float rounding at the top.
			for (int i = 0; i < 20; i++) {
				Run(1);
				ys.Add(End.localPosition.y);
			}
			Assert.InRange(ys.Max() - ys.Min(), 0.08f, 0.1001f);
		}

		[Fact]
		public void K1_CutSceneAddsTakenFragmentOpensNextChapterAndEndsAtChapterSelect()
		{
			Manager m = Level("1_10", () => {
				// Targets 1 to 9 of chapter one are already taken, so this level's target makes
				// ten.
				for (int i = 1; i < 10; i++) {
					Save["unlock"][0]["getTarget"].Add(i.ToString());
				}
			});
			Trigger(m.TargetObj);
			Hit(End);
			RunUntil("Chapter_1_CutScenes");
			Cut.chapter1.Manager cut = Cut.chapter1.Manager.Instance();
			// The cut scene should show the nine earlier fragments (Cares[0] to Cares[8]) at once
			// and add Cares[9] after 95 frames. The save should also open chapter "2" with "2_1".
			Assert.True(cut.Cares[8].gameObject.activeSelf);
			Assert.False(cut.Cares[9].gameObject.activeSelf);
			Assert.Contains("\"10\"", Save["unlock"][0]["getTarget"].ToJson());
			Assert.Contains("{\"name\":\"2\",\"sub\":[\"2_1\"]", Save["unlock"].ToJson());
			Run(95);
			Assert.True(cut.Cares[9].gameObject.activeSelf);
			Assert.True(Sound.GetTarget.isPlaying);
			RunUntil("Chapter Select");
		}

		[Fact]
		public void K2_FailedCutSceneReplaysOrGoesNext()
		{
			// Level 1_2 is finished without taking its target, so the cut scene is expected to
			// show the failure screen after 70 frames.
			Level("1_2");
			Hit(End);
			RunUntil("Chapter_1_CutScenes");
			Run(70);
			Assert.True(Scenes.UI.Find("GetTargetFailBg").gameObject.activeSelf);
			Assert.True(Scenes.UI.Find("GetTargetFailCanvas").gameObject.activeSelf);
			Assert.True(Sound.DontGetTarget.isPlaying);
			// Replay should reload the same level; GoNext on the second failure should lead to
			// Chapter Select.
			Scenes.UI.Find("Replay").GetComponent<Cut.ReplayOrNextBtn>().OnClick();
			RunUntil("Level_1_2");

			Run(1);
			EnergySystem.Instance().Energy = 1; // the finish uses the last point
			Hit(End);
			RunUntil("Chapter_1_CutScenes");
			Run(70);
			Scenes.UI.Find("GoNext").GetComponent<Cut.ReplayOrNextBtn>().OnClick();
			RunUntil("Chapter Select");
		}

		[Fact]
		public void K3_ReviewDialogAfterLevel1_5OpensReviewPage()
		{
			Manager m = Level("1_5");
			Trigger(m.TargetObj);
			Hit(End);
			RunUntil("Chapter_1_CutScenes");
			Run(100);
			Transform dialog = Cut.chapter1.Manager.Instance().ReviewDialog;
			Assert.True(dialog.gameObject.activeSelf);
			// By the time the review dialog shows, "Review" is already stored as True in the save
			// file.
			Assert.Equal("True", SaveFileUtil.Instance().LoadSaveFile()["Review"].ToString());
			dialog.Find("GoReview").GetComponent<Cut.chapter1.ReviewBtn>().OnClick();
			Assert.Equal("https://www.taptap.com/app/APP_ID/review", EngineHost.LastOpenedURL);
			// The scene is expected to stay put after the review page opens, and to move on to
			// Level_1_6 only once the app resumes.
			Run(90);
			Assert.Equal("Chapter_1_CutScenes", Active); // waits while the player is away
			EngineHost.SendMessageToAll("OnApplicationPause", false);
			RunUntil("Level_1_6");
		}

		[Fact]
		public void X1_OneMusicPlayerSwitchesTracksMutesAndSoundOffIsSilent()
		{
			Load("MainScene");
			MusicPlayer player = MusicPlayer.Instance;
			Assert.True(player.UIMusic.isPlaying);
			GlobalManager.Instance().CurrentChapterID = "1";
			GlobalManager.Instance().CurrentLevelID = "1_1";
			Load("Level_1_1");
			// A single MusicPlayer is expected to survive scene loads and switch from the UI track
			// to the game track at volume 0.5.
			Assert.Same(player, MusicPlayer.Instance);
			Assert.True(player.GameSceneMusic.isPlaying);
			Assert.False(player.UIMusic.isPlaying);
			Assert.Equal(0.5f, player.GameSceneMusic.volume);
			// With sound off, the win sound does not play and the game music is not muted, so its
			// volume stays 0.5.
			Save["sound"] = false;
			Hit(End);
			Assert.False(Sound.Win.isPlaying);
			Assert.Equal(0.5f, player.GameSceneMusic.volume);

			Load("MainScene");
			Assert.Same(player, MusicPlayer.Instance);
			Assert.True(player.UIMusic.isPlaying);
			Assert.False(player.GameSceneMusic.isPlaying);
			// IsStopMusic keeps the game track from starting on the next level load.
			player.IsStopMusic = true;
			Load("Level_1_1");
			Assert.False(player.GameSceneMusic.isPlaying);

			Save["sound"] = false;
			Trigger(Manager.Instance().TargetObj);
			Assert.False(Sound.Pick.isPlaying);
		}

		[Fact]
		public void X1_BarePlayerWithNoSourcesSwitchesTracksAndStops()
		{
			// This player is used outside any scene and has no audio sources; the test passes as
			// long as none of the calls throws.
			MusicPlayer player = MusicPlayer.Instance;
			player.Play(MusicPlayer.MUSIC.GameSceneMusic);
			player.Play(MusicPlayer.MUSIC.UIMusic);
			player.Stop();
		}

		[Fact]
		public void X4_AdsStartWithTheGameAndReportToAnalytics()
		{
			Start();
			Assert.True(GlobalManager.Instance().IsInitFinished());
			Assert.True(ADUtil.Instance().IsAdReady());
			// The first analytics event is the start-up with its app key and channel.
			Assert.Equal("Start:YOUR_UMENG_APP_KEY,KuAn", Umeng.Analytics.Events[0]);
			// The YoMob seed sends the relive ad through TGSDK with the relive scene id, and the
			// start and finish are reported to analytics.
			ShowAD(YoMob, ADUtil.AD_STYLE.Relive);
			Assert.Equal(new[] { "TGSDK.ShowAd:YOUR_YOMOB_RELIVE_SCENE_ID", "TGSDK.ShowAdScene:YOUR_YOMOB_RELIVE_SCENE_ID" }, Together.AdFill.Shown);
			Assert.Contains("Event:StartShowReliveAdFromYoMob", Umeng.Analytics.Events);
			Assert.Contains("Event:ReliveAdFromYoMobFinished", Umeng.Analytics.Events);
		}

		private class Probe : IState
		{
			public int Enters, Excutes, Exits;

			public void Enter() { Enters++; }

			public void Excute() { Excutes++; }

			public void Exit() { Exits++; }
		}

		/// <summary>
		/// The man gets a new, empty CurrentState list because the FSM lists the names of its
		/// active states there. States are named "a", "b", "c" and so on by their position in the
		/// arguments.
		/// </summary>
		private static FSM Fsm(out WaterdropMan man, params IState[] states)
		{
			man = new GameObject("Man").AddComponent<WaterdropMan>();
			man.CurrentState = new List<string>();
			FSM fsm = new FSM(man);
			for (int i = 0; i < states.Length; i++) {
				fsm.AddState(((char)('a' + i)).ToString(), states[i]);
			}
			return fsm;
		}

		[Fact]
		public void Fsm_PutEntersAndRemoveExitsOnlyOnChange()
		{
			Probe a = new Probe();
			WaterdropMan man;
			FSM fsm = Fsm(out man, a);
			// A second PutState or RemoveState on the same state should not call Enter or Exit
			// again.
			fsm.PutState("a");
			fsm.PutState("a");
			Assert.Equal(1, a.Enters);
			Assert.True(fsm.ContainsState("a"));
			fsm.RemoveState("a");
			fsm.RemoveState("a");
			Assert.Equal(1, a.Exits);
			Assert.False(fsm.ContainsState("a"));
		}

		[Fact]
		public void Fsm_ActRunsEachActiveStateAndListsIt()
		{
			Probe a = new Probe(), b = new Probe(), c = new Probe();
			WaterdropMan man;
			FSM fsm = Fsm(out man, a, b, c);
			fsm.PutState("a");
			fsm.PutState("b");
			// Act runs Excute once for each active state only, so c stays at 0. After "a" is
			// removed, only "b" runs and only "b" is listed.
			fsm.Act();
			Assert.Equal(new[] { 1, 1, 0 }, new[] { a.Excutes, b.Excutes, c.Excutes });
			Assert.Equal(new[] { "a", "b" }, man.CurrentState.OrderBy(s => s));
			fsm.RemoveState("a");
			fsm.Act();
			Assert.Equal(new[] { 1, 2, 0 }, new[] { a.Excutes, b.Excutes, c.Excutes });
			Assert.Equal(new[] { "b" }, man.CurrentState);
		}

		[Fact]
		public void Ad_OneWayWhenPickedAndReadyUsesPlacementByStyle()
		{
			Start();
			List<string> calls = RecordAdCallbacks();
			// With OneWay picked and ready, AddEnergy should show OneWay placement 1 and Relive
			// placement 2. Each show should fire "start" and then "done" with its style.
			ShowAD(OneWay, ADUtil.AD_STYLE.AddEnergy);
			ShowAD(OneWay, ADUtil.AD_STYLE.Relive);
			Assert.Equal(new[] { "OneWay:1", "OneWay:2" }, Together.AdFill.Shown);
			Assert.Equal(new[] { "start", "done:AddEnergy", "start", "done:Relive" }, calls);
		}

		[Fact]
		public void Ad_YoMobSceneWhenOneWayIsNotReady()
		{
			Start();
			Together.AdFill.On = false;
			// With refilling off, this one show uses up OneWay's ad. The next OneWay pick then
			// falls back to YoMob's scene for the style.
			ShowAD(OneWay, ADUtil.AD_STYLE.Relive); // OneWay's ad used up and not refilled
			Together.AdFill.Shown.Clear();
			List<string> calls = RecordAdCallbacks();
			ShowAD(OneWay, ADUtil.AD_STYLE.AddEnergy);
			Assert.Equal(new[] { "TGSDK.ShowAd:YOUR_YOMOB_ADD_ENERGY_SCENE_ID", "TGSDK.ShowAdScene:YOUR_YOMOB_ADD_ENERGY_SCENE_ID" }, Together.AdFill.Shown);
			Assert.Equal(new[] { "start", "done:AddEnergy" }, calls);
		}

		[Fact]
		public void Ad_NothingShownWithNoAdReady()
		{
			// Refilling is turned off before Start, so neither network ever has an ad. No show
			// happens and no callback fires, whichever network the seed picks.
			Together.AdFill.On = false;
			Start();
			List<string> calls = RecordAdCallbacks();
			Assert.False(ADUtil.Instance().IsAdReady());
			ShowAD(OneWay, ADUtil.AD_STYLE.Relive);
			ShowAD(YoMob, ADUtil.AD_STYLE.AddEnergy);
			Assert.Empty(Together.AdFill.Shown);
			Assert.Empty(calls);
		}
	}
}
