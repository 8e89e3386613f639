/*
 * Runs the chapter select scene and exposes itself through a static Instance() set in Awake, so
 * scripts such as ControlBtn can reach its dialogs and methods. Start registers ADUtil callbacks:
 * one mutes music and counts down the daily ad allowance when an ad starts, the other restores
 * volume and grants energy when an energy ad completes. Each frame, Update mirrors ad readiness
 * onto two buttons and closes the no-energy dialog on a fresh touch. FadeOut ends in
 * GoToNextScene, which picks the next scene from the save entry for CurrentChapterID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.selredor.salvation.common;
using com.selredor.utils;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using com.selredor;

namespace com.selredor.salvation.scene.chapterselectscene
{
	public class Manager : MonoBehaviour {

		/// <summary>
		/// 实例
		/// </summary>
		private static Manager _Instance;

		[Header("广告可播放按钮:")]
		public Transform ADPlayAvailable;

		[Header("广告不可播放按钮:")]
		public Transform ADPlayDisavailable;

		[Header("关于对话框:")]
		public Transform SettingDialog;

		[Header("GameCenter按钮:")]
		public Transform GameCenterBtn;

		/// <summary>
		/// Its children Message1 to Message5 are looked up by name here and in ControlBtn, so
		/// renaming them breaks those lookups.
		/// </summary>
		[Header("没体力提示框:")]
		public Transform NoPowerDialog;

		/// <summary>
		/// RestoreEnergy indexes this list by energy value minus one, so element 0 belongs to the
		/// first energy slot.
		/// </summary>
		[Header("增加体力动画效果：")]
		public List<Transform> AddEnergyEffect;

		/// <summary>
		/// 是否开始补充体力
		/// </summary>
		[NonSerialized]
		public bool IsBeginRestoreEnergy;

		/// <summary>
		/// 没体力对话框是否显示
		/// </summary>
		[NonSerialized]
		public bool NoPowerDialogIsShow;
		
		/// <summary>
		/// 获取实例
		/// </summary>
		/// <returns></returns>
		public static Manager Instance() {
			return _Instance;
		}

		/// <summary>
		/// 唤醒
		/// </summary>
		private void Awake() {
			// Each scene load replaces the instance, so Instance() returns the loaded scene's
			// Manager, and null before any Awake has run.
			_Instance = this;
		}

		/// <summary>
		/// 开始
		/// </summary>
		private void Start () {
			//播放UI背景音乐
			MusicPlayer.Instance.Play (MusicPlayer.MUSIC.UIMusic);

			//界面渐入
			this.FadeIn ();

			//向ADUtil注册广告开始播放的回调函数
			ADUtil.AdStartShowCallback = delegate() {
				Debug.Log("广告开始播放");
				//更改声音
				MusicPlayer.Instance.ChangeVolume(0);

				//广告播放次数加1
				Debug.Log("更新广告播放次数");
				string date = GlobalManager.Instance().SaveData["date"].ToString();
				string today = DateTime.Now.ToString("yyyy-MM-dd");
				if(date.Equals(today)) {
					// On the same day, the saved count is parsed from its text form and lowered by
					// one, for example 3 becomes 2.
					GlobalManager.Instance().SaveData["addEnergyCount"] = int.Parse(GlobalManager.Instance().SaveData["addEnergyCount"].ToString()) - 1;
					SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
				} else {
					GlobalManager.Instance().SaveData["date"] = today;
					GlobalManager.Instance().SaveData["reliveCount"] = GlobalManager.VIEW_AD_MAX_COUNT;
					// On a new day, date, reliveCount and addEnergyCount are reset, with this
					// showing already taken off; for example, a maximum of 5 leaves 4.
					GlobalManager.Instance().SaveData["addEnergyCount"] = int.Parse(GlobalManager.VIEW_AD_MAX_COUNT) - 1;
					SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
				}
			};

			//向ADUtil注册广告播放成功的回调函数
			ADUtil.AdShowSuccessCallback = delegate(ADUtil.AD_STYLE style) {
				// Only AddEnergy ads restore volume and grant energy here; any other style is
				// ignored by this callback.
				if(style == ADUtil.AD_STYLE.AddEnergy) {
					Debug.Log("广告关闭");

					//设置音量
					Debug.Log ("设置音量");
					MusicPlayer.Instance.ChangeVolume(0.5f);

					//如果广告播放完成后，开始补充体力
					Debug.Log ("补充体力");
					// The flag must be set before calling RestoreEnergy, which grants energy only
					// while the flag is true and then clears it.
					this.IsBeginRestoreEnergy = true;
					this.RestoreEnergy();
				}
			};

			//测试期间，隐藏GameCenterBtn
			GameCenterBtn.gameObject.SetActive (false);
		}
		
		/// <summary>
		/// 更新
		/// </summary>
		private void Update () {
			//如果SDK层的广告播放按钮可用
			if(ADUtil.Instance ().IsAdReady ()) {
				//广告可播放按钮显示
				this.ADPlayAvailable.gameObject.SetActive(true);
				//广告不可播放按钮隐藏
				this.ADPlayDisavailable.gameObject.SetActive(false);
			} else {
				//广告可播放按钮隐藏
				this.ADPlayAvailable.gameObject.SetActive(false);
				//广告不可播放按钮显示
				this.ADPlayDisavailable.gameObject.SetActive(true);
			}

			//如果触控消失
			if(Input.touchCount == 0 && !this.NoPowerDialog.FindChild ("Message1").gameObject.activeSelf) {
				//没体力提示框显示
				this.NoPowerDialogIsShow = true;
			}

			//如果触控开始，并且没体力提示框显示
			if(Input.touchCount > 0 && this.NoPowerDialogIsShow) {
				//没体力提示框隐藏
				Debug.Log("隐藏提示框");
				// Arming NoPowerDialogIsShow needs a frame with no touches while Message1 is
				// hidden, and closing needs a later frame with a touch, so the dialog closes on
				// the next touch after the fingers lift.
				this.NoPowerDialog.gameObject.SetActive(false);
				//没体力提示框消息1隐藏
				this.NoPowerDialog.FindChild("Message1").gameObject.SetActive(false);
				//没体力提示框消息2隐藏
				this.NoPowerDialog.FindChild("Message2").gameObject.SetActive(false);
				//没体力提示框消息3隐藏
				this.NoPowerDialog.FindChild("Message3").gameObject.SetActive(false);
				//没体力提示框消息4隐藏
				this.NoPowerDialog.FindChild("Message4").gameObject.SetActive(false);
				//没体力提示框消息5隐藏
				this.NoPowerDialog.FindChild("Message5").gameObject.SetActive(false);
				//设置NoPowerDialogIsShow为false
				this.NoPowerDialogIsShow = false;
			}
		}

		/// <summary>
		/// 开始减少补充体力的时间
		/// </summary>
		public void UpdateCountDown() {
			Debug.Log("减少补充体力的时间");
			EnergySystem.Instance().CutDownReplenishTime();
		}

		/// <summary>
		/// 恢复体力
		/// </summary>
		public void RestoreEnergy() {
			//首先隐藏没体力对话框中的信息
			if(this.NoPowerDialog != null && this.NoPowerDialog.gameObject.activeSelf) {
				// An open dialog is closed and disarmed whether or not energy is then granted.
				Debug.Log("隐藏对话框信息");
				this.NoPowerDialog.FindChild("Message1").gameObject.SetActive(false);
				this.NoPowerDialog.FindChild("Message2").gameObject.SetActive(false);
				this.NoPowerDialog.FindChild("Message3").gameObject.SetActive(false);
				this.NoPowerDialog.FindChild("Message4").gameObject.SetActive(false);
				this.NoPowerDialog.FindChild("Message5").gameObject.SetActive(false);
				
				//隐藏没体力对话框
				Debug.Log ("隐藏对话框");
				this.NoPowerDialog.gameObject.SetActive (false);
				
				Debug.Log ("设置NoPowerDialogIsShow为假");
				this.NoPowerDialogIsShow = false;
			} 
			
			//因为广告播放完成后会执行多次，所以使用bool变量来标识一下 
			if(IsBeginRestoreEnergy) {
				//设置体力值
				Debug.Log ("开始补充体力");
				Debug.Log ("补充体力前的体力是：" + EnergySystem.Instance().Energy);
				EnergySystem.Instance().ReplenishEnergy (TimeUtil.GetTimeSpanForSecond(System.DateTime.Now) + EnergySystem.Instance().ReplenishInterval, 1); 
				// Lights the effect for the slot just filled; for example, energy 3 after
				// replenishing shows AddEnergyEffect[2].
				AddEnergyEffect[EnergySystem.Instance().Energy - 1].gameObject.SetActive(true);

				// The gain sound comes from the effect's parent AudioSource and plays only when
				// the saved sound flag is on.
				if((bool)GlobalManager.Instance().SaveData["sound"]) {
					AddEnergyEffect[EnergySystem.Instance().Energy - 1].parent.GetComponent<AudioSource>().Play();
				}

				//重新设置bool变量
				IsBeginRestoreEnergy = false;
				Debug.Log ("补充体力成功，补充体力后的体力值是：" + EnergySystem.Instance().Energy);
			} else {
				Debug.Log ("已经补充体力了");
			}
		}

		/// <summary>
		/// 界面渐入
		/// </summary>
		private void FadeIn() {
			// Adds iTween's camera fade overlay and animates it back from an amount of 0.5 over 1
			// second.
			iTween.CameraFadeAdd ();
			Hashtable table = new Hashtable ();
			table.Add("amount", 0.5f);
			table.Add("time", 1f);
			table.Add("easeType", iTween.EaseType.easeInQuad);
			iTween.CameraFadeFrom (table);
		}
		
		/// <summary>
		/// 界面渐出
		/// </summary>
		public void FadeOut() {
			iTween.CameraFadeAdd ();
			Hashtable table = new Hashtable ();
			table.Add("amount", 0.5f);
			// When the 0.8 second fade ends, iTween calls GoToNextScene by name on this
			// GameObject, so renaming that private method stops the scene change.
			table.Add("oncomplete", "GoToNextScene");		
			table.Add("oncompletetarget", gameObject);		
			table.Add("time", 0.8f);
			table.Add("easeType", iTween.EaseType.easeInQuad);
			iTween.CameraFadeTo (table);
		}
		
		/// <summary>
		/// 进入下一场景
		/// </summary>
		private void GoToNextScene() {
			// Loads Level Select when the current chapter's entry has isShowFilm true, and
			// otherwise that chapter's title film, for example ID "2" loads Chapter_2_Title_Film.
			// With no matching entry, no scene loads.
			JsonData unlockSave = GlobalManager.Instance ().SaveData ["unlock"];
			foreach (JsonData item in unlockSave) {
				if (item ["name"].Equals ((JsonData)GlobalManager.Instance ().CurrentChapterID)) {
					if ((bool)item["isShowFilm"]) {
						SceneManager.LoadSceneAsync ("Level Select");
					} else {
						SceneManager.LoadSceneAsync ("Chapter_" + GlobalManager.Instance ().CurrentChapterID + "_Title_Film");
					}
				}
			}
		}
	}
}
