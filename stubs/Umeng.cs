/*
 * Stand-in for the Umeng analytics SDK: each call records an event, in order, in one shared list
 * (Analytics.Events) and prints it while logging is on.
 */
using System;
using System.Collections.Generic;

namespace Umeng
{
	public static class Analytics
	{
		public static readonly List<string> Events = new List<string>();

		private static bool _LogEnabled = true;

		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			Record("Start:" + appKey + "," + channelId);
		}

		public static void SetLogEnabled(bool value)
		{
			_LogEnabled = value;
		}

		public static void Event(string eventId)
		{
			Record("Event:" + eventId);
		}

		internal static void Record(string entry)
		{
			Events.Add(entry);
			if (_LogEnabled) {
				Console.WriteLine("Umeng " + entry);
			}
		}
	}

	public static class GA
	{
		public static void StartLevel(string level)
		{
			Analytics.Record("StartLevel:" + level);
		}

		public static void FinishLevel(string level)
		{
			Analytics.Record("FinishLevel:" + level);
		}

		public static void FailLevel(string level)
		{
			Analytics.Record("FailLevel:" + level);
		}
	}
}
