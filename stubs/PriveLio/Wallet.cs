// Small working replacement for the studio framework's wallet: item counts kept in PlayerPrefs.
using UnityEngine;

namespace PriveLio
{
	public static class Wallet
	{
		const string KEY = "Wallet.";

		public static bool IsValid() { return true; }
		public static int GetItemCount(string item) { return PlayerPrefs.GetInt(KEY + item); }
		public static void Add(string item, int count) { PlayerPrefs.SetInt(KEY + item, GetItemCount(item) + count); }

		/// <summary>Takes count of the item; false, and nothing taken, when there are fewer.</summary>
		public static bool Use(string item, int count)
		{
			if (GetItemCount(item) < count) return false;
			PlayerPrefs.SetInt(KEY + item, GetItemCount(item) - count);
			return true;
		}

		public static void Save() { PlayerPrefs.Save(); }
	}
}
