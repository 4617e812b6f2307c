using System.IO;
using JsonFx.Json;
using UnityEngine;

namespace Data
{
	public interface ILoadable
	{
		void Load();
	}

	/// <summary>
	/// All of the game's data: the packages and their levels from Assets/Data/text, and the saved
	/// progress from PlayerPrefs.
	/// </summary>
	public class Root : ILoadable
	{
		public const string TEXT_PATH = "Assets/Data/text/";

		class PackageList
		{
			public Package[] packages;
			public string tutorial;
		}

		public Package[] packages;
		public Tutorial tutorial;
		public SavedRecord<GameRecord> gameData;
		public SavedRecord<UserRecord> userData;

		public void Load()
		{
			PackageList list = JsonReader.Deserialize<PackageList>(File.ReadAllText(TEXT_PATH + "packages.txt"));
			packages = list.packages;
			foreach (Package package in packages) {
				package.levels = ReadLevels(package.name);
				package.LoadContext();
			}
			tutorial = new Tutorial { levels = ReadLevels(list.tutorial) };
			gameData = new SavedRecord<GameRecord>("GameData");
			userData = new SavedRecord<UserRecord>("UserData");
		}

		static Level[] ReadLevels(string packageName)
		{
			return JsonReader.Deserialize<Level[]>(File.ReadAllText(TEXT_PATH + "pkg_" + packageName + ".txt"));
		}
	}

	public class Tutorial
	{
		public Level[] levels;
	}

	public class GameRecord
	{
		public bool enableNotification = true;
		public bool didFinishTutorial = false;
	}

	public class UserRecord
	{
		public string latestPlayInfo = "0/0";
		public int gainedClearStageCount;
		public int gainedStarCount;
		public int showShapePackageSuggest;
		public int showThreePackageSuggest;
	}

	/// <summary>
	/// A record kept under its own key in PlayerPrefs.
	/// </summary>
	public class SavedRecord<T> where T : new()
	{
		readonly string key;
		public T record;

		public SavedRecord(string _key)
		{
			key = _key;
			record = Context.Read<T>(key);
		}

		public void SaveContext()
		{
			Context.Write(key, record);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Saved progress: each record is kept as JSON in PlayerPrefs under its own key; the caller
	/// saves PlayerPrefs once its records are written.
	/// </summary>
	static class Context
	{
		public static T Read<T>(string key) where T : new()
		{
			return PlayerPrefs.HasKey(key) ? JsonReader.Deserialize<T>(PlayerPrefs.GetString(key)) : new T();
		}

		public static void Write(string key, object record)
		{
			PlayerPrefs.SetString(key, JsonWriter.Serialize(record));
		}
	}
}
