// Stand-in for the GameAnalytics plug-in, so the game's scripts run without it: events are only queued in memory, nothing is sent.
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class GA {

	public static class API {

		public static class Design {

			/// <summary>Queues a design event.</summary>
			public static void NewEvent(string eventName) {
				Hashtable item = new Hashtable { { GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.EventID], eventName } };
				GA_Queue.AddItem(item, GA_Submit.CategoryType.GA_Event, false);
			}
		}
	}

	public static void LogWarning(string message) {
		Debug.LogWarning(message);
	}
}

public static class GA_ServerFieldTypes {

	public enum FieldType {
		Gender, Birth_year, Friend_Count, Ios_id, Android_id, Platform, Device, Os, OsVersion, Sdk,
		InstallPublisher, InstallSite, InstallCampaign, InstallAdgroup, InstallAd, InstallKeyword, FacebookID, AndroidAdID, EventID
	}

	/// <summary>The server field name of each type, all distinct.</summary>
	public static readonly Dictionary<FieldType, string> Fields = new Dictionary<FieldType, string> {
		{ FieldType.Gender, "gender" }, { FieldType.Birth_year, "birth_year" }, { FieldType.Friend_Count, "friend_count" },
		{ FieldType.Ios_id, "ios_id" }, { FieldType.Android_id, "android_id" }, { FieldType.Platform, "platform" },
		{ FieldType.Device, "device" }, { FieldType.Os, "os" }, { FieldType.OsVersion, "os_version" }, { FieldType.Sdk, "sdk" },
		{ FieldType.InstallPublisher, "install_publisher" }, { FieldType.InstallSite, "install_site" },
		{ FieldType.InstallCampaign, "install_campaign" }, { FieldType.InstallAdgroup, "install_adgroup" },
		{ FieldType.InstallAd, "install_ad" }, { FieldType.InstallKeyword, "install_keyword" },
		{ FieldType.FacebookID, "facebook_id" }, { FieldType.AndroidAdID, "android_ad_id" }, { FieldType.EventID, "event_id" }
	};
}

public static class GA_Submit {

	public enum CategoryType { GA_User, GA_Event }
}

public static class GA_Queue {

	/// <summary>Every queued item with its category, in order; they stay here.</summary>
	public static readonly List<(GA_Submit.CategoryType Category, Hashtable Item)> Queued = new List<(GA_Submit.CategoryType Category, Hashtable Item)>();

	/// <summary>Keeps the item in memory and logs it, keys sorted. stack is ignored.</summary>
	public static void AddItem(Hashtable item, GA_Submit.CategoryType type, bool stack) {
		Queued.Add((type, item));
		List<string> keys = new List<string>();
		foreach (object key in item.Keys)
			keys.Add(key.ToString());
		keys.Sort(StringComparer.Ordinal);
		List<string> fields = keys.ConvertAll(key => key + "=" + item[key]);
		Debug.Log("GA queued " + type + ": " + string.Join(", ", fields));
	}
}
