/*
 * Puts two rewarded-video networks behind one singleton. Init registers callbacks with both SDKs
 * and starts YoMob preloading, and ShowAD picks a network at random, weighted toward YoMob, then
 * shows the placement or scene for the requested style. The SDK callbacks log Umeng events and
 * forward to three static callbacks set by the game. The style passed to ShowAD is kept in
 * _AdStyle so later callbacks report and reward the right kind. YoMob readiness is tracked in
 * _IsYoModAdReady, while OneWay readiness is asked of its SDK.
 */
using UnityEngine;
using Together;

namespace com.selredor.utils {
	public class ADUtil {

		public enum AD_STYLE {AddEnergy = 1, Relive = 2};

		private enum AD_PLATFORM {OneWay = 1, YoMob = 2};

		private static ADUtil _instance;


		public bool IsDebugMode;
		private AD_STYLE _AdStyle;

		private AD_PLATFORM _CurrentAdPlatform = AD_PLATFORM.YoMob;

		/// <summary>
		/// All three are optional; each is null-checked before it is invoked.
		/// </summary>
		public static System.Action AdPlatformInitFinishedCallback = null;
		public static System.Action AdStartShowCallback = null;
		/// <summary>
		/// Receives the style stored by the latest ShowAD call. It is raised when a OneWay video
		/// finishes or a YoMob ad is closed.
		/// </summary>
		public static System.Action<AD_STYLE> AdShowSuccessCallback = null;

		/// <summary>
		/// Used in SelectAdPlatform: about this share of ShowAD calls try OneWay, and the rest go
		/// to YoMob.
		/// </summary>
		private const float ONEWAY_PRIORITY = 0.2f;
		private const string IOS_APP_ID = "YOUR_ONEWAY_IOS_APP_ID";
		private const string ANDROID_APP_ID = "YOUR_ONEWAY_ANDROID_APP_ID";

		private bool _IsYoModAdReady;
		private bool _IsYoModInitFinished;

		private const float YOMOB_PRIORITY = 0.8f;
		private const string APP_ID = "YOUR_YOMOB_APP_ID";

		private static readonly object lockHelper = new object();

		/// <summary>
		/// Double-checked locking: the lock is taken only while no instance exists, and the inner
		/// check stops two threads that both passed the outer one from each creating an instance.
		/// </summary>
		public static ADUtil Instance()
		{
			if (_instance == null) {
				lock (lockHelper) {
					if (_instance == null) {
						_instance = new ADUtil ();
					}
				}
			}
			return _instance;
		}

		/// <summary>
		/// Call once before ShowAD. The IsDebugMode value set here also chooses the YoMob test path
		/// and whether OneWay start events are sent to Umeng.
		/// </summary>
		public void Init(bool debugMode)
		{	
			IsDebugMode = debugMode;

			// subscribe for callbacks (optional)
			OneWaySDK.onOneWaySDKReadyEvent +=onOneWaySDKReady;
			OneWaySDK.onOneWaySDKDidStartEvent +=onOneWaySDKDidStart;
			OneWaySDK.onOneWaySDKDidFinishEvent +=onOneWaySDKDidFinish;
			OneWaySDK.onOneWaySDKDidErrorEvent +=onOneWaySDKDidError;
			OneWaySDK.init(IOS_APP_ID, ANDROID_APP_ID, debugMode);
			Debug.Log ("OneWay初始化结束");

			TGSDK.SDKInitFinishedCallback = OnYoModInitFinished;
			TGSDK.PreloadAdSuccessCallback = OnPreloadAdSuccess;
			TGSDK.PreloadAdFailedCallback = OnPreloadAdFailed;
			TGSDK.VideoAdLoadedCallback = OnVideoAdLoaded;
			TGSDK.AdShowSuccessCallback = OnAdShowSuccess;
			TGSDK.AdShowFailedCallback = OnAdShowFailed;
			TGSDK.AdCompleteCallback = OnAdComplete;
			TGSDK.AdCloseCallback = OnAdClose;

			// Debug mode initialises YoMob with a test app ID, and ShowAD then shows its test view
			// instead of the real scenes.
			if (debugMode) {
				Debug.Log ("YoMob测试模式");
				TGSDK.Initialize ("YOUR_YOMOB_TEST_APP_ID");
				TGSDK.SetDebugModel (true);
			} else {
				TGSDK.Initialize(APP_ID);
				TGSDK.SetDebugModel (false);
			}

			// Starts the first YoMob preload. _IsYoModAdReady stays false until OnVideoAdLoaded
			// runs.
			TGSDK.PreloadAd ();

			Debug.Log ("YoMob初始化结束");
		}

		public bool IsAdReady()
		{
			// True when either network can serve. ShowAD chooses its network separately, so a true
			// result here does not decide which network plays.
			if (OneWaySDK.IsReady () || _IsYoModAdReady) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// The style is stored first because the outcome arrives later through SDK callbacks, which
		/// read _AdStyle.
		/// </summary>
		public void ShowAD(AD_STYLE adStyle)
		{
			_AdStyle = adStyle;
			SelectAdPlatform ();

			// If the chosen network is not ready, the final branch only writes a log line and
			// raises no callback.
			if (_CurrentAdPlatform == AD_PLATFORM.OneWay && OneWaySDK.IsReady ()) {
				Debug.Log ("播放OneWay广告");
				// AddEnergy uses OneWay placement "1"; any other style uses "2".
				if (adStyle == AD_STYLE.AddEnergy) {
					OneWaySDK.showPlacementID ("1");
				} else {
					OneWaySDK.showPlacementID ("2");
				}
			} else if (_CurrentAdPlatform == AD_PLATFORM.YoMob && _IsYoModAdReady) {
				if (IsDebugMode) {
					string adpackage = "YOUR_YOMOB_TEST_SCENE_ID";
					if (TGSDK.CouldShowAd(adpackage)) {
						Debug.Log("播放YoMob测试广告");
						TGSDK.ShowTestView(adpackage);
					}
				} else {
					string adpackage;
					if (adStyle == AD_STYLE.AddEnergy) {
						adpackage = "YOUR_YOMOB_ADD_ENERGY_SCENE_ID";
					} else {
						adpackage = "YOUR_YOMOB_RELIVE_SCENE_ID";
					}
					// CouldShowAd is checked per scene because _IsYoModAdReady is not tied to any
					// scene.
					if (TGSDK.CouldShowAd(adpackage)) {
						Debug.Log("播放YoMod广告");
						TGSDK.ShowAd(adpackage);
						TGSDK.ShowAdScene(adpackage);
					} else {
						Debug.Log("广告未准备好");
					}
				}
			} else {
				Debug.Log ("广告未准备好" + OneWaySDK.IsReady () + "&&" + _IsYoModAdReady);
			}
		} 

		private void SelectAdPlatform()
		{
			// Random.value lies in [0, 1]. For example, 0.13 picks OneWay if it is ready and YoMob
			// otherwise, while 0.5 always picks YoMob.
			float value = Random.value;

			if (value < ONEWAY_PRIORITY) {
				if (!OneWaySDK.IsReady ()) {
					_CurrentAdPlatform = AD_PLATFORM.YoMob;
					Debug.Log ("OneWay无广告，广告平台修改为：" + _CurrentAdPlatform);
				} else {
					_CurrentAdPlatform = AD_PLATFORM.OneWay;
				}
			} else {
				_CurrentAdPlatform = AD_PLATFORM.YoMob;
			}
			Debug.Log ("当前广告平台是：" + _CurrentAdPlatform);
		}


		#region OneWay广告SDk回调

		void onOneWaySDKReady(string placementID)
		{
			Debug.Log ("OneWay广告准备完毕");

		}

		void onOneWaySDKDidStart(string placementID)
		{
			Debug.Log ("OneWay广告开始播放");

			// In debug mode the Umeng event is skipped, but the start callback still runs.
			if (IsDebugMode) {
				if (AdStartShowCallback != null) {
					AdStartShowCallback ();
				}
				return;
			}

			if (_AdStyle == AD_STYLE.AddEnergy) {
				Umeng.Analytics.Event ("StartShowAddEnergyAdFromOneWay");
			} else {
				Umeng.Analytics.Event ("StartShowReliveAdFromOneWay");
			}

			if (AdStartShowCallback != null) {
				AdStartShowCallback ();
			}
		}

		/// <summary>
		/// The state argument is not checked, so AdShowSuccessCallback is raised for every OneWay
		/// finish event.
		/// </summary>
		void onOneWaySDKDidFinish(string placementID, string state)
		{
			Debug.Log ("OneWay广告播放完毕");
			if (_AdStyle == AD_STYLE.AddEnergy) {
				Umeng.Analytics.Event ("AddEnergyAdFromOneWayFinished");
			} else {
				Umeng.Analytics.Event ("ReliveAdFromOneWayFinished");
			}

			if (AdShowSuccessCallback != null) {
				AdShowSuccessCallback (_AdStyle);
			}
		}

		/// <summary>
		/// Only logs and records an event; no callback tells the game the ad failed.
		/// </summary>
		void onOneWaySDKDidError(string err, string msg)
		{
			Debug.Log ("OneWay广告播放异常，异常代码: " + err + ",异常信息:" + msg);
			if (_AdStyle == AD_STYLE.AddEnergy) {
				Umeng.Analytics.Event ("AddEnergyAdFromOneWayShowError");
			} else {
				Umeng.Analytics.Event ("ReliveAdFromOneWayShowError");
			}
		}

		#endregion;

		#region 油摸广告SDK回调
			
		public void OnYoModInitFinished(string ret)
		{
			if (AdPlatformInitFinishedCallback != null) {
				AdPlatformInitFinishedCallback ();
			}

		}

		public void OnPreloadAdSuccess(string ret)
		{
			Debug.Log ("预加载广告成功");
		}

		public void OnPreloadAdFailed(string error)
		{
			Debug.Log ("预加载广告失败，失败原因:" + error);
			Umeng.Analytics.Event ("YoMobRepareFails");
		}

		public void OnVideoAdLoaded(string ret)
		{
			Debug.Log ("视频广告加载完成");
			// The only place that marks YoMob as ready. ShowAD does not try YoMob until this has
			// run.
			this._IsYoModAdReady = true;
		}

		public void OnAdShowSuccess(string ret)
		{			
			Debug.Log ("YoMob广告开始播放");

			// Debug mode clears readiness and preloads the next ad just like the normal path, but
			// sends no Umeng event.
			if (IsDebugMode) {
				_IsYoModAdReady = false;
				TGSDK.PreloadAd ();
				if (AdStartShowCallback != null) {
					Debug.Log ("调用回调函数");
					AdStartShowCallback ();
				}
				return;
			}

			if (_AdStyle == AD_STYLE.AddEnergy) {
				Umeng.Analytics.Event ("StartShowAddEnergyAdFromYoMob");
			} else {
				Umeng.Analytics.Event ("StartShowReliveAdFromYoMob");
			}

			this._IsYoModAdReady = false;
			TGSDK.PreloadAd ();

			if (AdStartShowCallback != null) {
				AdStartShowCallback ();
			}
		}

		public void OnAdShowFailed(string error)
		{
			Debug.Log ("YoMob广告播放失败，失败原因: " + error);
			if (_AdStyle == AD_STYLE.AddEnergy) {
				Umeng.Analytics.Event ("AddEnergyAdFromYoMobShowError");
			} else {
				Umeng.Analytics.Event ("ReliveAdFromYoMobShowError");
			}
			// A failed show also clears readiness and requests a new preload, so YoMob stays
			// unavailable until OnVideoAdLoaded runs again.
			this._IsYoModAdReady = false;
			TGSDK.PreloadAd ();
		}

		/// <summary>
		/// Only records analytics; the reward callback is raised in OnAdClose instead.
		/// </summary>
		public void OnAdComplete(string ret)
		{
			Debug.Log ("YoMob广告播放完毕");

			if (_AdStyle == AD_STYLE.AddEnergy) {
				Umeng.Analytics.Event ("AddEnergyAdFromYoMobFinished");
			} else {
				Umeng.Analytics.Event ("ReliveAdFromYoMobFinished");
			}
		}
			
		public void OnAdClose(string ret)
		{
			Debug.Log ("YoMob广告关闭");

			if (AdShowSuccessCallback != null) {
				AdShowSuccessCallback (_AdStyle);
			}
		}

		#endregion;
	}
}
