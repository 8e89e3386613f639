/*
 * Shows the energy bar on the chapter screen and runs the refill countdown. While energy is below
 * the cap, Update redraws the bars each frame and recomputes the remaining seconds about once a
 * second from EnergySystem.NextReplenishTime. When the countdown reaches zero, it grants one point
 * through ReplenishEnergy. On regaining focus it reruns EnergySystem.Init from the save, so time
 * spent in the background is credited. UpdateUI also swaps the countdown, the ad button and the
 * awake or sleeping pictures depending on whether energy is full.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using com.selredor.salvation.common;
using com.selredor.utils;

namespace com.selredor.salvation.scene.chapterselectscene
{
	/// <summary>
	/// 体力管理器
	/// </summary>
	public class EnergyManager : MonoBehaviour
	{
		[Header("1-5格体力的图片:")]
		public Transform Energy_1;
		public Transform Energy_2;
		public Transform Energy_3;
		public Transform Energy_4;
		public Transform Energy_5;

		[Header ("水珠人清醒状态:")]
		public Transform WakeUpState;
		[Header ("水珠人睡着状态:")]
		public Transform SleepState;

		[Header ("倒计时:")]
		public Transform CountDown;		//倒计时

		[Header ("播放广告按钮图片:")]
		public Transform PlayADSprite;
		[Header ("播放广告按钮:")]
		public Transform PlayADBtn;

		private int _CountDownTime;		//倒计时时间
		/// <summary>
		/// Seconds left before the next countdown refresh; it starts at 1, so the first refresh
		/// waits about a second.
		/// </summary>
		private float _ExcuteCountDownInterval = 1;		//倒计时计时器

		// Use this for initialization
		void Start ()
		{
			_CountDownTime = EnergySystem.Instance ().ReplenishInterval;
			UpdateUI (EnergySystem.Instance ().Energy);
		}
		
		// Update is called once per frame
		void Update ()
		{
			if (!EnergySystem.Instance ().IsEnergyFull ()) {//体力未溢出
				UpdateUI (EnergySystem.Instance ().Energy);
				if (_ExcuteCountDownInterval >= 0) {
					_ExcuteCountDownInterval -= Time.deltaTime;
				} else {
					// With no due time stored, the countdown falls back to decrementing the local
					// counter once per tick.
					if(EnergySystem.Instance ().NextReplenishTime == 0){
						_CountDownTime --;
					}else{
						_CountDownTime = (int)(EnergySystem.Instance().NextReplenishTime - TimeUtil.GetTimeSpanForSecond(System.DateTime.Now));
					}
					UpdateCountDownTime();
					_ExcuteCountDownInterval = 1;
				}
				
				// On reaching zero, the next due time becomes now plus ReplenishInterval;
				// ReplenishEnergy clears it to 0 instead if this point fills the bar.
				if (_CountDownTime <= 0) {
					EnergySystem.Instance ().ReplenishEnergy (TimeUtil.GetTimeSpanForSecond (System.DateTime.Now) + EnergySystem.Instance ().ReplenishInterval, 1);
					_CountDownTime = EnergySystem.Instance ().ReplenishInterval;
					UpdateUI (EnergySystem.Instance ().Energy);
				}
			} else {
				// Runs only while the countdown is still shown, so the switch to the full layout
				// happens once and later frames skip UpdateUI.
				if(CountDown.gameObject.activeSelf){//刷新体力为满状态
					UpdateUI (EnergySystem.Instance ().Energy);
				}
			}
		}

		/// <summary>
		/// Init needs GlobalManager's SaveData, so the catch-up is skipped until startup has
		/// finished.
		/// </summary>
		private void OnApplicationFocus(bool focus){
			if (focus) {
				if(	GlobalManager.Instance().IsInitFinished()){
					//纠正当前间隔时间已经恢复了多少点体力
					int power = int.Parse (GlobalManager.Instance ().SaveData ["power"].ToString ());
					double replenishTime = double.Parse (GlobalManager.Instance ().SaveData ["replenishTime"].ToString ());
					EnergySystem.Instance ().Init (power, replenishTime);
				}
			}
		}

		/// <summary>
		/// 刷新补充体力剩余时间
		/// </summary>
		private void UpdateCountDownTime ()
		{
			// No zero padding is applied: 3725 seconds gives 3725/3600 = 1, 125/60 = 2 and 125%60
			// = 5, shown as 1:2:5.
			short hour = System.Convert.ToInt16 (_CountDownTime / 3600);		//倒计时小时
			short minutes = System.Convert.ToInt16 (_CountDownTime % 3600 / 60);		//倒计时分钟
			short second = System.Convert.ToInt16 (_CountDownTime % 3600 % 60);		//倒计时秒
			CountDown.FindChild ("Time").GetComponent<Text> ().text = hour + ":" + minutes + ":" + second;
		}

		/// <summary>
		/// 刷新界面显示
		/// </summary>
		/// <param name="energy"></param>
		private void UpdateUI (int energy)
		{
			// Shows the first n bar images; a value outside 0 to 5 leaves the bars as they were
			// but still updates the full or not-full layout below.
			switch (energy) {
			case 0:	
				Energy_1.gameObject.SetActive (false);
				Energy_2.gameObject.SetActive (false);
				Energy_3.gameObject.SetActive (false);
				Energy_4.gameObject.SetActive (false);
				Energy_5.gameObject.SetActive (false);
				break;
			case 1:
				Energy_1.gameObject.SetActive (true);
				Energy_2.gameObject.SetActive (false);
				Energy_3.gameObject.SetActive (false);
				Energy_4.gameObject.SetActive (false);
				Energy_5.gameObject.SetActive (false);
				break;
			case 2:
				Energy_1.gameObject.SetActive (true);
				Energy_2.gameObject.SetActive (true);
				Energy_3.gameObject.SetActive (false);
				Energy_4.gameObject.SetActive (false);
				Energy_5.gameObject.SetActive (false);
				break;
			case 3:
				Energy_1.gameObject.SetActive (true);
				Energy_2.gameObject.SetActive (true);
				Energy_3.gameObject.SetActive (true);
				Energy_4.gameObject.SetActive (false);
				Energy_5.gameObject.SetActive (false);
				break;
			case 4:
				Energy_1.gameObject.SetActive (true);
				Energy_2.gameObject.SetActive (true);
				Energy_3.gameObject.SetActive (true);
				Energy_4.gameObject.SetActive (true);
				Energy_5.gameObject.SetActive (false);
				break;
			case 5:
				Energy_1.gameObject.SetActive (true);
				Energy_2.gameObject.SetActive (true);
				Energy_3.gameObject.SetActive (true);
				Energy_4.gameObject.SetActive (true);
				Energy_5.gameObject.SetActive (true);
				break;
			default:
				break;
			}

			if (EnergySystem.Instance().IsEnergyFull()) {
				CountDown.gameObject.SetActive(false);
				PlayADSprite.gameObject.SetActive(false);
				PlayADBtn.gameObject.SetActive(false);
				SleepState.gameObject.SetActive(false);
				WakeUpState.gameObject.SetActive(true);
			} else {
				CountDown.gameObject.SetActive(true);
				PlayADSprite.gameObject.SetActive(true);
				PlayADBtn.gameObject.SetActive(true);
				SleepState.gameObject.SetActive(true);
				WakeUpState.gameObject.SetActive(false);
			}
		}
	}
}
