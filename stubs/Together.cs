/*
 * Stand-in for the two rewarded-video ad SDKs, OneWay and YoMob's TGSDK: no real ads. An ad
 * "loads" while AdFill.On is true, and showing one "plays" it at once through the SDK's callbacks.
 */
using System;
using System.Collections.Generic;

namespace Together
{
	/// <summary>The host's switch for both networks, and what was shown or recorded, in order.</summary>
	public static class AdFill
	{
		public static bool On = true;
		public static readonly List<string> Shown = new List<string>();
	}

	public static class OneWaySDK
	{
		public static event Action<string> onOneWaySDKReadyEvent;
		public static event Action<string> onOneWaySDKDidStartEvent;
		public static event Action<string, string> onOneWaySDKDidFinishEvent;
		public static event Action<string, string> onOneWaySDKDidErrorEvent;

		private static bool _Loaded;

		/// <summary>
		/// The app ids and debug flag are ignored, unlike the real SDK, which registers with its
		/// ids; here the first ad loads at once, with an empty placement id, whenever AdFill.On is
		/// true.
		/// </summary>
		public static void init(string iosAppId, string androidAppId, bool debug)
		{
			Load("");
		}

		public static bool IsReady()
		{
			return _Loaded;
		}

		public static void showPlacementID(string placementID)
		{
			if (!_Loaded) {
				if (onOneWaySDKDidErrorEvent != null) {
					onOneWaySDKDidErrorEvent("NOT_READY", "no ad loaded for placement " + placementID);
				}
				return;
			}
			AdFill.Shown.Add("OneWay:" + placementID);
			if (onOneWaySDKDidStartEvent != null) {
				onOneWaySDKDidStartEvent(placementID);
			}
			if (onOneWaySDKDidFinishEvent != null) {
				onOneWaySDKDidFinishEvent(placementID, "COMPLETED");
			}
			_Loaded = false;
			Load(placementID);
		}

		private static void Load(string placementID)
		{
			if (!AdFill.On) {
				return;
			}
			_Loaded = true;
			if (onOneWaySDKReadyEvent != null) {
				onOneWaySDKReadyEvent(placementID);
			}
		}
	}

	public static class TGSDK
	{
		public static Action<string> SDKInitFinishedCallback;
		public static Action<string> PreloadAdSuccessCallback;
		public static Action<string> PreloadAdFailedCallback;
		public static Action<string> VideoAdLoadedCallback;
		public static Action<string> AdShowSuccessCallback;
		public static Action<string> AdShowFailedCallback;
		public static Action<string> AdCompleteCallback;
		public static Action<string> AdCloseCallback;

		private static bool _Loaded;

		public static void Initialize(string appId)
		{
			if (SDKInitFinishedCallback != null) {
				SDKInitFinishedCallback(appId);
			}
		}

		/// <summary>
		/// An empty body, so the flag changes nothing here, unlike the real SDK's debug switch.
		/// </summary>
		public static void SetDebugModel(bool debug)
		{
		}

		public static void PreloadAd()
		{
			if (!AdFill.On) {
				if (PreloadAdFailedCallback != null) {
					PreloadAdFailedCallback("no fill");
				}
				return;
			}
			_Loaded = true;
			if (PreloadAdSuccessCallback != null) {
				PreloadAdSuccessCallback("");
			}
			if (VideoAdLoadedCallback != null) {
				VideoAdLoadedCallback("");
			}
		}

		public static bool CouldShowAd(string sceneId)
		{
			return _Loaded;
		}

		public static void ShowAd(string sceneId)
		{
			if (!_Loaded) {
				if (AdShowFailedCallback != null) {
					AdShowFailedCallback("no ad loaded for scene " + sceneId);
				}
				return;
			}
			_Loaded = false;
			AdFill.Shown.Add("TGSDK.ShowAd:" + sceneId);
			if (AdShowSuccessCallback != null) {
				AdShowSuccessCallback(sceneId);
			}
			if (AdCompleteCallback != null) {
				AdCompleteCallback(sceneId);
			}
			if (AdCloseCallback != null) {
				AdCloseCallback(sceneId);
			}
		}

		public static void ShowAdScene(string sceneId)
		{
			AdFill.Shown.Add("TGSDK.ShowAdScene:" + sceneId);
		}

		public static void ShowTestView(string sceneId)
		{
			AdFill.Shown.Add("TGSDK.ShowTestView:" + sceneId);
		}
	}
}
