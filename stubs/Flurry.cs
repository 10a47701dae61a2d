// Stand-in for the Flurry Analytics plugin (namespace KHD): prints each event with its parameters.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace KHD
{
	public class FlurryAnalytics
	{
		static FlurryAnalytics instance;
		public static FlurryAnalytics Instance { get { return instance ?? (instance = new FlurryAnalytics()); } }

		public void SetDebugLogEnabled(bool enabled)
		{
		}

		public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
		{
			Debug.Log("[analytics:flurry] " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
		}
	}
}
