// Stand-in for the Gravitum analytics SDK (namespace Gravitum): prints what it is given and keeps
// it in public static fields, so tests can see what reached Gravitum.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Gravitum
{
	public static class Analytics
	{
		public enum Gender { Male }

		// Every event sent, in order: its name and a copy of its data.
		public static readonly List<(string name, Dictionary<string, object> data)> Events = new List<(string name, Dictionary<string, object> data)>();

		public static void SetUserName(string name) { Debug.Log("[analytics:gravitum] user name " + name); }
		public static void SetUserId(string id) { Debug.Log("[analytics:gravitum] user id " + id); }
		public static void SetGender(Gender gender) { Debug.Log("[analytics:gravitum] gender " + gender); }
		public static void SetFacebookId(string id) { Debug.Log("[analytics:gravitum] facebook id " + id); }
		public static void SetBirthday(DateTime birthday) { Debug.Log("[analytics:gravitum] birthday " + birthday.ToString("yyyy-MM-dd")); }
		public static void Init() { Debug.Log("[analytics:gravitum] init"); }

		public static void SendEvent(string name, Dictionary<string, object> data)
		{
			Dictionary<string, object> copy = new Dictionary<string, object>(data);
			Events.Add((name, copy));
			Debug.Log("[analytics:gravitum] " + name + " {" + string.Join(", ", copy.Select(p => p.Key + "=" + p.Value)) + "}");
		}
	}
}
