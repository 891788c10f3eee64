// Stand-in for the Muneris mobile SDK (device id, remote settings "cargo", app events, takeovers, the
// virtual store and its callbacks). No server is reached: the install id is kept in PlayerPrefs (it is
// the save key), the cargo is read from cargo.json beside the PlayerPrefs file, app events are logged,
// there is no ad network, and the store answers every purchase unpaid.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Muneris
{
	public interface IMunerisCallback
	{
	}

	public class DeviceId
	{
		public readonly string InstallId;

		internal DeviceId(string installId) { InstallId = installId; }
	}

	public class Muneris
	{
		const string InstallIdKey = "muneris_install_id";
		static readonly Muneris _instance = new Muneris();
		internal static readonly List<object> callbacks = new List<object>();

		public static Muneris Instance { get { return _instance; } }

		internal static void Reset() { callbacks.Clear(); }

		// Made once per install and kept.
		public DeviceId GetDeviceId()
		{
			if (!PlayerPrefs.HasKey(InstallIdKey))
			{
				PlayerPrefs.SetString(InstallIdKey, System.Guid.NewGuid().ToString("N"));
				PlayerPrefs.Save();
			}
			return new DeviceId(PlayerPrefs.GetString(InstallIdKey));
		}

		// The remote settings: the string values of cargo.json beside the PlayerPrefs file, empty without it.
		public Hashtable GetCargo()
		{
			Hashtable cargo = new Hashtable();
			string path = PlayerPrefs.Path == null ? null : Path.Combine(Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.Path)), "cargo.json");
			if (path == null || !File.Exists(path)) return cargo;
			foreach (KeyValuePair<string, string> entry in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)))
				cargo[entry.Key] = entry.Value;
			return cargo;
		}

		public static void AddCallback(object callback, string[] options) { callbacks.Add(callback); }
	}
}

namespace Muneris.AppEvent
{
	public static class AppEvents
	{
		public static void Report(string eventName) { Debug.Log("Muneris app event: " + eventName); }
	}
}

namespace Muneris.Takeover
{
	public static class Takeovers
	{
		// No ad network is reachable, so no takeover is ever available.
		public static bool HasTakeover(string eventName) { return false; }
	}
}
