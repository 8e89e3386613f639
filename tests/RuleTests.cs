/*
 * The rules that the menu jobs rest on: energy over time, save upgrades, level lookups, the
 * language column (a trailing newline too) and the daily ad counts.
 */
using System;
using System.IO;
using com.selredor.salvation.common;
using com.selredor.utils;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RuleTests : MenuTest
	{
		/// <summary>
		/// An older save with uuid, settings, energy and one chapter entry but no daily counts,
		/// left without its closing brace so each test appends its own keys and closes it.
		/// </summary>
		private const string OldSave = "{\"uuid\":\"ab12c\",\"music\":true,\"sound\":true,\"power\":\"5\",\"replenishTime\":0,\"unlock\":"
			+ "[{\"name\":\"1\",\"sub\":[\"1_1\"],\"isShowFilm\":true,\"targetCount\":10,\"getTarget\":[]}]";

		[Fact]
		public void EnergyIsCreditedForTimeAwayClampedAtCapAndNotSpentBelowZero()
		{
			Start();
			EnergySystem energy = EnergySystem.Instance();
			double now = TimeUtil.GetTimeSpanForSecond(DateTime.Now);
			// From 1 with the due time 4000 seconds ago, points fall due at now-4000 and now-400,
			// giving 3, and the next is due at now+3200; InRange allows for seconds passing.
			energy.Init(1, now - 4000);
			Assert.Equal(3, energy.Energy);
			Assert.InRange(energy.NextReplenishTime, now + 3195, now + 3205);
			Assert.Equal(3, (int)Saved()["power"]);
			// From 4 the same time away would pass the cap, so energy stops at 5 and the replenish
			// time is cleared to 0, in memory and on disk.
			energy.Init(4, now - 4000);
			Assert.Equal(5, energy.Energy);
			Assert.Equal(0, energy.NextReplenishTime);
			Assert.Equal(0, (int)Saved()["replenishTime"]);
			// At zero UseEnergy reports false and energy stays at 0.
			energy.Energy = 0;
			Assert.False(energy.UseEnergy());
			Assert.Equal(0, energy.Energy);
		}

		[Fact]
		public void OldSaveIsUpgradedAtStartUp()
		{
			// Old tutorial keys are dropped at start-up, new fields added with daily counts of 10,
			// and the uuid kept.
			WriteSave(OldSave + ",\"isShowTutorial\":true,\"tutorialLevels\":[\"1_1\"]}");
			Start();
			LitJson.JsonData save = Saved();
			Assert.False((bool)save["Review"]);
			Assert.True(save.ContainsKey("updateTime"));
			Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), save["date"].ToString());
			Assert.Equal("10", save["reliveCount"].ToString());
			Assert.Equal("10", save["addEnergyCount"].ToString());
			Assert.False(save.ContainsKey("isShowTutorial"));
			Assert.False(save.ContainsKey("tutorialLevels"));
			Assert.Equal("ab12c", save["uuid"].ToString());
		}

		[Fact]
		public void DailyAdCountsRefillOnNewDateAtStartUp()
		{
			// An older saved date makes start-up reset both daily counts to 10 and store today's
			// date.
			WriteSave(OldSave + ",\"Review\":false,\"updateTime\":0,\"date\":\"2000-01-01\",\"reliveCount\":0,\"addEnergyCount\":0}");
			Start();
			Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), Saved()["date"].ToString());
			Assert.Equal("10", (string)Saved()["reliveCount"]);
			Assert.Equal("10", (string)Saved()["addEnergyCount"]);
		}

		[Fact]
		public void LevelManagerGivesNextLevelAndNullAtEndOrUnknownChapter()
		{
			LevelManager.Instance().LoadLevels();
			Assert.Equal("1_4", LevelManager.Instance().GetNextLevel("1_3"));
			Assert.Equal("2_10", LevelManager.Instance().GetNextLevel("2_9"));
			// 1_10 is the last level of chapter 1, so there is no next; chapter 9 is unknown.
			Assert.Null(LevelManager.Instance().GetNextLevel("1_10"));
			Assert.Null(LevelManager.Instance().GetChapterByChapterID("9"));
		}

		[Fact]
		public void LocalizationChoosesLanguageColumnAndUnknownKeyIsEmpty()
		{
			// Chinese and simplified Chinese share one column and traditional Chinese has its own;
			// an unknown key gives an empty string.
			foreach (var row in new[] { (SystemLanguage.ChineseSimplified, "点击继续"), (SystemLanguage.Chinese, "点击继续"),
				(SystemLanguage.ChineseTraditional, "點擊繼續"), (SystemLanguage.English, "Press to continue") }) {
				LocalizationUtil.Instance().Init(row.Item1);
				LocalizationUtil.Instance().LoadLocalization();
				Assert.Equal(row.Item2, LocalizationUtil.Instance().GetText("PressToContinue"));
			}
			Assert.Equal(string.Empty, LocalizationUtil.Instance().GetText("NoSuchKey"));

			// The table is rewritten with a trailing newline and must still load; finally puts the
			// original text back so later tests read it unchanged.
			string csv = Path.Combine(AppContext.BaseDirectory, "Resources", "localization.csv"), text = File.ReadAllText(csv);
			try {
				File.WriteAllText(csv, text + "\n");
				LocalizationUtil.Instance().Init(SystemLanguage.ChineseTraditional);
				LocalizationUtil.Instance().LoadLocalization();
				Assert.Equal("點擊繼續", LocalizationUtil.Instance().GetText("PressToContinue"));
			} finally {
				File.WriteAllText(csv, text);
			}
		}
	}
}
