/*
 * Routes clicks and presses from chapter-select buttons to actions chosen by BtnType, reading and
 * writing the shared save held by GlobalManager and driving dialogs owned by the scene's Manager
 * singleton. Ad buttons check the daily ad count before asking ADUtil to show an ad. A chapter
 * button swaps its images on press; on release it explains why a locked chapter stays locked,
 * reports zero energy, or stores the chapter ID and starts Manager's fade-out to the next scene.
 * Setting toggles flip the saved music and sound flags, save them at once and keep the On/Off
 * children in step.
 */
using com.selredor.salvation.common;
using com.selredor.utils;
using com.selredor;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

namespace com.selredor.salvation.scene.chapterselectscene
{
	/// <summary>
	/// Each instance serves one BtnType. A SelectChapter button also needs an UpdatePosition whose
	/// Target has a child named Chapter carrying a Chapter component.
	/// </summary>
	public class ControlBtn : MonoBehaviour {
		/// <summary>
		/// 按钮类型
		/// </summary>
		public enum BTN_TYPE {
			/// <summary>
			/// 播放广告
			/// </summary>
			PlayAD = 1,
			
			/// <summary>
			/// 设置
			/// </summary>
			Setting,
			
			/// <summary>
			/// 章节选择
			/// </summary>
			SelectChapter,
			
			/// <summary>
			/// 音乐
			/// </summary>
			Music,
			
			/// <summary>
			/// 音效
			/// </summary>
			Sound,
			
			/// <summary>
			/// 关闭设置
			/// </summary>
			CloseSetting,
			
			/// <summary>
			/// 访问FaceBook
			/// </summary>
			FaceBook,
			
			/// <summary>
			/// 访问Twitter
			/// </summary>
			Twitter,

			/// <summary>
			/// Handled by OpenUrl, which opens the achievements view through IOSUtil instead of a
			/// web page.
			/// </summary>
			GameCenter,
			
			/// <summary>
			/// 播放广告2
			/// </summary>
			PlayAD2,

			/// <summary>
			/// 测试添加体力
			/// </summary>
			TestAddEnergy,

			/// <summary>
			/// 测试解锁章节
			/// </summary>
			TestUnlock
			
		}
		
		/// <summary>
		/// 按钮类型
		/// </summary>
		public BTN_TYPE BtnType;
		
		/// <summary>
		/// 开始
		/// </summary>
		private void Start () {
		}
		
		/// <summary>
		/// 更新
		/// </summary>
		private void Update () {
		
		}
		
		/// <summary>
		/// 按钮被单击
		/// </summary>
		public void OnClick() {
			// The click sound plays before dispatch, and only when the button has an AudioSource
			// and the saved sound flag is on, so ChangeSoundState takes effect on the next click.
			if (this.GetComponent<AudioSource> () != null && (bool)GlobalManager.Instance().SaveData["sound"]) {
				this.GetComponent<AudioSource>().Play();
			}
			
			// Enum values start at 1, so a BtnType left at 0 matches no case and the click only
			// plays its sound.
			switch (BtnType) {
			case BTN_TYPE.PlayAD:
				this.ShowAD();
				break;
			case BTN_TYPE.Setting:
				this.ShowSettingDialog();
				break;
			case BTN_TYPE.SelectChapter:
				this.ChapterBtn_Click();
				break;
			case BTN_TYPE.Music:
				this.ChangeMusicState();
				break;
			case BTN_TYPE.Sound:
				this.ChangeSoundState();
				break;
			case BTN_TYPE.CloseSetting:
				this.CloseSettingDialog();
				break;
			case BTN_TYPE.FaceBook:
				this.OpenUrl();
				break;
			case BTN_TYPE.Twitter:
				this.OpenUrl();
				break;
			case BTN_TYPE.GameCenter:
				this.OpenUrl();
				break;
			case BTN_TYPE.PlayAD2:
				this.ShowAD2();
				break;
			case BTN_TYPE.TestAddEnergy:
				this.TestAddEnergy();
				break;
			case BTN_TYPE.TestUnlock:
				this.TestUnlock();
				// Reloading the scene runs every Chapter.Start again, which is what makes the
				// newly saved unlock entry show on the buttons.
				SceneManager.LoadScene ("Chapter Select");
				break;
			}
		}
		
		/// <summary>
		/// 按钮被按下
		/// </summary>
		public void OnPress() {
			// Only SelectChapter buttons react to press and release; every other type ignores
			// these events.
			switch (BtnType) {
			case BTN_TYPE.SelectChapter:
				this.ChapterBtn_Press();
				break;
			}
		}
		
		/// <summary>
		/// 按钮被放开
		/// </summary>
		public void OnPressUp() {
			switch (BtnType) {
			case BTN_TYPE.SelectChapter:
				this.ChapterBtn_PressUp();
				break;
			}
		}

		/// <summary>
		/// 显示广告
		/// </summary>
		private void ShowAD() {
			//友盟统计
			Umeng.Analytics.Event ("ClickViewAdToAddEnergyBtn");

			// The saved date is compared as text with today in yyyy-MM-dd form. A different date
			// means the daily count has not been reset yet, so the ad is allowed and Manager's
			// ad-start callback resets the count.
			string date = GlobalManager.Instance().SaveData["date"].ToString();
			string today = DateTime.Now.ToString("yyyy-MM-dd");
			//如果今天的广告次数已经用完
			if(date.Equals(today) && GlobalManager.Instance().SaveData["addEnergyCount"].ToString().Equals("0")) {
				//隐藏没体力提示框消息1
				Manager.Instance().NoPowerDialog.FindChild("Message1").gameObject.SetActive(false);
				//显示没体力提示框消息5
				Manager.Instance().NoPowerDialog.FindChild("Message5").gameObject.SetActive(true);
				//显示没体力提示框
				Manager.Instance().NoPowerDialog.gameObject.SetActive(true);
				
				return;
			}

			// The count is lowered only later, in Manager's ad-start callback, so this check sees
			// the count from before the current showing.
			if(ADUtil.Instance().IsAdReady()) {
				Debug.Log("广告已准备完毕，开始播放增加体力广告");
				ADUtil.Instance().ShowAD(ADUtil.AD_STYLE.AddEnergy);
			} else {
				//隐藏没体力提示框消息1
				Manager.Instance().NoPowerDialog.FindChild("Message1").gameObject.SetActive(false);
				//显示没体力提示框消息2
				Manager.Instance().NoPowerDialog.FindChild("Message2").gameObject.SetActive(true);
				//隐藏没体力提示框消息3
				Manager.Instance().NoPowerDialog.FindChild("Message3").gameObject.SetActive(false);
				//隐藏没体力提示框消息4
				Manager.Instance().NoPowerDialog.FindChild("Message4").gameObject.SetActive(false);
				//隐藏没体力提示框消息5
				Manager.Instance().NoPowerDialog.FindChild("Message5").gameObject.SetActive(false);
				
				//显示没体力提示框
				Manager.Instance().NoPowerDialog.gameObject.SetActive(true);
			}
		}
		
		/// <summary>
		/// 显示广告2
		/// </summary>
		private void ShowAD2() {
			//友盟统计
			Umeng.Analytics.Event ("ClickViewAdToAddEnergyBtn");
			
			// Same flow as ShowAD, without the readiness log line.
			string date = GlobalManager.Instance().SaveData["date"].ToString();
			string today = DateTime.Now.ToString("yyyy-MM-dd");
			//如果今天的广告次数已经用完
			if(date.Equals(today) && GlobalManager.Instance().SaveData["addEnergyCount"].ToString().Equals("0")) {
				//隐藏没体力提示框消息1
				Manager.Instance().NoPowerDialog.FindChild("Message1").gameObject.SetActive(false);
				//显示没体力提示框消息5
				Manager.Instance().NoPowerDialog.FindChild("Message5").gameObject.SetActive(true);
				//显示没体力提示框
				Manager.Instance().NoPowerDialog.gameObject.SetActive(true);
				
				return;
			}
			
			if(ADUtil.Instance().IsAdReady()) {
				ADUtil.Instance().ShowAD(ADUtil.AD_STYLE.AddEnergy);
			} else {
				//隐藏没体力提示框消息1
				Manager.Instance().NoPowerDialog.FindChild("Message1").gameObject.SetActive(false);
				//显示没体力提示框消息2
				Manager.Instance().NoPowerDialog.FindChild("Message2").gameObject.SetActive(true);
				//隐藏没体力提示框消息3
				Manager.Instance().NoPowerDialog.FindChild("Message3").gameObject.SetActive(false);
				//隐藏没体力提示框消息4
				Manager.Instance().NoPowerDialog.FindChild("Message4").gameObject.SetActive(false);
				//隐藏没体力提示框消息5
				Manager.Instance().NoPowerDialog.FindChild("Message5").gameObject.SetActive(false);
				
				//显示没体力提示框
				Manager.Instance().NoPowerDialog.gameObject.SetActive(true);
			}
		}
		
		/// <summary>
		/// 显示设置对话框
		/// </summary>
		private void ShowSettingDialog() {
			//如果音乐状态是开的
			if((bool)GlobalManager.Instance().SaveData["music"]) {
				//显示开的按钮
				Manager.Instance().SettingDialog.FindChild("Music/On").gameObject.SetActive(true);
				//隐藏关的按钮
				Manager.Instance().SettingDialog.FindChild("Music/Off").gameObject.SetActive(false);
			} else {
				//隐藏开的按钮
				Manager.Instance().SettingDialog.FindChild("Music/On").gameObject.SetActive(false);
				//显示关的按钮
				Manager.Instance().SettingDialog.FindChild("Music/Off").gameObject.SetActive(true);
			}
			
			//如果音效状态是开的
			if((bool)GlobalManager.Instance().SaveData["sound"]) {
				//显示开的按钮
				Manager.Instance().SettingDialog.FindChild("Sound/On").gameObject.SetActive(true);
				//隐藏关的按钮
				Manager.Instance().SettingDialog.FindChild("Sound/Off").gameObject.SetActive(false);
			} else {
				//隐藏开的按钮
				Manager.Instance().SettingDialog.FindChild("Sound/On").gameObject.SetActive(false);
				//显示关的按钮
				Manager.Instance().SettingDialog.FindChild("Sound/Off").gameObject.SetActive(true);
			}
			
			//显示设置对话框
			Manager.Instance().SettingDialog.gameObject.SetActive(true);
		}
		
		/// <summary>
		/// 章节按钮被单机
		/// </summary>
		private void ChapterBtn_Click() {
		}
		
		/// <summary>
		/// 章节按钮被按下
		/// </summary>
		private void ChapterBtn_Press() {
			// Plays the press sound under the same rule as OnClick.
			if (this.GetComponent<AudioSource> () != null && (bool)GlobalManager.Instance().SaveData["sound"]) {
				this.GetComponent<AudioSource>().Play();
			}
			// The button sits over a world object placed by UpdatePosition, and the Chapter
			// component lives on that object's child named Chapter; a missing child makes this
			// line throw.
			Transform chapter = this.GetComponent<UpdatePosition> ().Target.FindChild ("Chapter");
			//如果当前保存点按钮不可用
			if (chapter.GetComponent<Chapter> ().Lock.gameObject.activeSelf) {
				// A locked chapter keeps its normal look on press; its reason is given on release
				// instead.
				return;
			}
			
			// Swaps to the pressed image; ChapterBtn_PressUp swaps back for unlocked chapters.
			chapter.GetComponent<Chapter> ().ButtonImageNormal.gameObject.SetActive (false);
			chapter.GetComponent<Chapter> ().ButtonImagePress.gameObject.SetActive (true);
		}
		
		/// <summary>
		/// 章节按钮被放开
		/// </summary>
		private void ChapterBtn_PressUp() {
			// Release decides the outcome: a locked chapter only explains itself, and an unlocked
			// one either reports no energy or starts the scene change.
			Transform chapter = this.GetComponent<UpdatePosition> ().Target.FindChild ("Chapter");
			//如果当前保存点按钮不可用
			if (chapter.GetComponent<Chapter> ().Lock.gameObject.activeSelf) {
				//上一个章节名
				string previousChapterName = (int.Parse (chapter.GetComponent<Chapter> ().ChaperID) - 1).ToString ();

				//上一个章节的关卡数
				int previousChapterLevelCount = LevelManager.Instance().GetChapterByChapterID(previousChapterName).Level.Count;
				
				//是否存储有之前章节的信息
				bool hasSave = false;

				//之前章节是否通关
				bool passThat = false;

				//是否获得了目标
				bool isGetTarget = false;

				// Looks for the save entry of the previous chapter, whose ID is ChaperID minus one
				// as an integer, for example "3" gives "2". A ChaperID that is not a number makes
				// int.Parse throw.
				for (int i = 0; i < GlobalManager.Instance().SaveData["unlock"].Count; i++) {
					if(GlobalManager.Instance().SaveData["unlock"][i]["name"].Equals((JsonData)previousChapterName)) {
						//上一章节被通关，已经存储过
						hasSave = true;

						//目标总数
						int targetCount = int.Parse(GlobalManager.Instance().SaveData["unlock"][i]["targetCount"].ToString());
						
						//获得目标数
						int getTargetCount = GlobalManager.Instance().SaveData["unlock"][i]["getTarget"].Count;
						
						Debug.Log("上一章节是" + previousChapterName + ",目标数量是" + targetCount + ",当前获得" + getTargetCount);

						//如果已经获得了目标的数量就等于目标的总数
						if(targetCount == getTargetCount) {
							// passThat is set when every target of the previous chapter was
							// collected, for example targetCount 10 with 10 getTarget entries.
							passThat = true;
						}

						//已经通的关卡数量
						int passCount = GlobalManager.Instance().SaveData["unlock"][i]["sub"].Count;
					
						Debug.Log ("通了" + passCount + "关");

						// isGetTarget is set when the count of passed levels in sub equals the
						// level count LevelManager reports for that chapter, for example 8 of 8.
						if(previousChapterLevelCount == passCount) {
							isGetTarget = true;
						}

						// Stops at the first entry with that name, so a later duplicate is never
						// read.
						break;
					}
				}

				Debug.Log(hasSave + "&&" + isGetTarget + "&&" + passThat);

				// hasSave and isGetTarget true with passThat false means every level of the
				// previous chapter was passed but not all its targets were collected, and that
				// case shows Message3.
				if(hasSave && isGetTarget && !passThat) {
					//隐藏没体力提示框消息1
					Manager.Instance().NoPowerDialog.FindChild("Message1").gameObject.SetActive(false);
					//隐藏没体力提示框消息2
					Manager.Instance().NoPowerDialog.FindChild("Message2").gameObject.SetActive(false);
					//显示没体力提示框消息3
					Manager.Instance().NoPowerDialog.FindChild("Message3").gameObject.SetActive(true);
					// Hands the previous chapter ID, for example "2", to Message3's Localization
					// component.
					Manager.Instance().NoPowerDialog.FindChild("Message3").GetComponent<Localization>().param = previousChapterName;
					//隐藏没体力提示框消息4
					Manager.Instance().NoPowerDialog.FindChild("Message4").gameObject.SetActive(false);
					//隐藏没体力提示框消息5
					Manager.Instance().NoPowerDialog.FindChild("Message5").gameObject.SetActive(false);
					//显示没体力提示框
					Manager.Instance().NoPowerDialog.gameObject.SetActive(true);
				}
				
				// Only chapter "3" has a message for the case where the previous chapter is fully
				// done and this one is still locked. Message4 is shown without hiding the other
				// messages.
				if(chapter.GetComponent<Chapter>().ChaperID == "3") {
					if(hasSave && isGetTarget && passThat) {
						//显示没体力提示框消息4
						Manager.Instance().NoPowerDialog.FindChild("Message4").gameObject.SetActive(true);
						//显示没体力提示框
						Manager.Instance().NoPowerDialog.gameObject.SetActive(true);
					}
				}

				// A locked chapter never changes the current chapter or the scene.
				return;
			} else {
				chapter.GetComponent<Chapter> ().ButtonImageNormal.gameObject.SetActive (true);
				chapter.GetComponent<Chapter> ().ButtonImagePress.gameObject.SetActive (false);
				// Energy of exactly 0 blocks entry with Message1; any other value goes on.
				if (EnergySystem.Instance ().Energy == 0) {
					//显示没体力提示框消息1
					Manager.Instance().NoPowerDialog.FindChild("Message1").gameObject.SetActive(true);
					//隐藏没体力提示框消息2
					Manager.Instance().NoPowerDialog.FindChild("Message2").gameObject.SetActive(false);
					//显示没体力提示框
					Manager.Instance().NoPowerDialog.gameObject.SetActive(true);
				} else {
					// CurrentChapterID must be set before FadeOut, because Manager.GoToNextScene
					// reads it when the fade ends to choose the next scene.
					GlobalManager.Instance().CurrentChapterID = chapter.GetComponent<Chapter>().ChaperID;
					Manager.Instance().FadeOut();
				}
			}
		}
		
		/// <summary>
		/// 改变音乐状态
		/// </summary>
		private void ChangeMusicState() {
			//获取当前音乐状态
			if((bool)GlobalManager.Instance().SaveData["music"]) {
				//停止音乐
				MusicPlayer.Instance.IsStopMusic = true;
				MusicPlayer.Instance.Stop();
				
				//存储设置
				GlobalManager.Instance().SaveData["music"] = false;
				// The updated save is written through SaveFileUtil right away, before the dialog's
				// buttons change.
				SaveFileUtil.Instance().Save (GlobalManager.Instance().SaveData);
				
				//隐藏开的按钮
				Manager.Instance().SettingDialog.FindChild("Music/On").gameObject.SetActive(false);
				//显示关的按钮
				Manager.Instance().SettingDialog.FindChild("Music/Off").gameObject.SetActive(true);
				
			} else {
				//播放音乐
				MusicPlayer.Instance.IsStopMusic = false;
				// Turning music back on always resumes UIMusic, the track Manager starts with this
				// scene.
				MusicPlayer.Instance.Play (MusicPlayer.MUSIC.UIMusic);
				
				//存储设置
				GlobalManager.Instance().SaveData["music"] = true;
				SaveFileUtil.Instance().Save (GlobalManager.Instance().SaveData);
				
				//显示开的按钮
				Manager.Instance().SettingDialog.FindChild("Music/On").gameObject.SetActive(true);
				//隐藏关的按钮
				Manager.Instance().SettingDialog.FindChild("Music/Off").gameObject.SetActive(false);
			}
		}
		
		/// <summary>
		/// 改变音效状态
		/// </summary>
		private void ChangeSoundState() {
			// Only the saved flag changes. OnClick, ChapterBtn_Press and Manager.RestoreEnergy
			// each read it when they play a sound, so nothing has to be stopped here.
			if((bool)GlobalManager.Instance().SaveData["sound"]) {
				//存储设置
				GlobalManager.Instance().SaveData["sound"] = false;
				SaveFileUtil.Instance().Save (GlobalManager.Instance().SaveData);
				//隐藏开的按钮
				Manager.Instance().SettingDialog.FindChild("Sound/On").gameObject.SetActive(false);
				//显示关的按钮
				Manager.Instance().SettingDialog.FindChild("Sound/Off").gameObject.SetActive(true);
				
			} else {
				//存储设置
				GlobalManager.Instance().SaveData["sound"] = true;
				SaveFileUtil.Instance().Save (GlobalManager.Instance().SaveData);
				//显示开的按钮
				Manager.Instance().SettingDialog.FindChild("Sound/On").gameObject.SetActive(true);
				//隐藏关的按钮
				Manager.Instance().SettingDialog.FindChild("Sound/Off").gameObject.SetActive(false);
			}
		}
		
		/// <summary>
		/// 关闭设置对话框
		/// </summary>
		private void CloseSettingDialog() {
			//隐藏设置对话框
			Manager.Instance().SettingDialog.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// 测试增加体力
		/// </summary>
		private void TestAddEnergy() {
			//可以补充体力
			Manager.Instance().IsBeginRestoreEnergy = true;

			//调用补充体力
			Manager.Instance().RestoreEnergy();
		}

		/// <summary>
		/// 测试解锁章节
		/// </summary>
		private void TestUnlock() {
			// Unlocks chapter "2" by adding a save entry for it, unless an entry with that name
			// already exists.
			bool hasSave = false;
			
			for (int i = 0; i < GlobalManager.Instance().SaveData["unlock"].Count; i++) {
				if(GlobalManager.Instance().SaveData["unlock"][i]["name"].Equals((JsonData)"2")) {
					//该章节信息已存储
					hasSave = true;
					break;
				}
			}
			
			//如果未存储当前章节的信息，开始存储信息
			if(!hasSave) {
				// The new entry has the shape the scene reads: name, sub (passed levels, here
				// "2_1"), isShowFilm, targetCount and getTarget.
				JsonData saveData = new JsonData();
				saveData["name"] = "2";
				
				JsonData subSaveData = new JsonData();
				// Both lists are typed as JSON arrays up front, so getTarget, left empty, is still
				// an array with Count 0 when ChapterBtn_PressUp reads it.
				subSaveData.SetJsonType(JsonType.Array);
				subSaveData.Add("2_1");
				
				saveData["sub"] = subSaveData;
				// With isShowFilm false, Manager.GoToNextScene sends this chapter to its title
				// film scene rather than to Level Select.
				saveData["isShowFilm"] = false;
				saveData["targetCount"] = 10;
				
				JsonData getTargetSaveData = new JsonData();
				getTargetSaveData.SetJsonType(JsonType.Array);
				
				saveData["getTarget"] = getTargetSaveData;
				GlobalManager.Instance().SaveData["unlock"].Add(saveData);
				
				// The save is written only when an entry was added.
				SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
			}
		}
		
		/// <summary>
		/// 打开URL
		/// </summary>
		private void OpenUrl() {
			// FaceBook and Twitter each open a fixed web page with Application.OpenURL; any type
			// other than these three does nothing here.
			switch(BtnType) {
			case BTN_TYPE.FaceBook :
				Application.OpenURL("https://www.facebook.com/selredor");
				break;
			case BTN_TYPE.Twitter :
				Application.OpenURL("https://twitter.com/SelreDor1");
				break;
			case BTN_TYPE.GameCenter :
				IOSUtil.Instance().ShowAchievementsUI();
				break;
			}
		}
	}
}
