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
		public GameData gameData;
		public UserData userData;

		public void Load()
		{
			PackageList list = JsonReader.Deserialize<PackageList>(File.ReadAllText(TEXT_PATH + "packages.txt"));
			packages = list.packages;
			foreach (Package package in packages) {
				package.levels = ReadLevels(package.name);
				package.LoadContext();
			}
			tutorial = new Tutorial { levels = ReadLevels(list.tutorial) };
			gameData = new GameData { record = Context.Read<GameRecord>(GameData.KEY) };
			userData = new UserData { record = Context.Read<UserRecord>(UserData.KEY) };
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

	public class GameData
	{
		public const string KEY = "GameData";
		public GameRecord record;

		public void SaveContext()
		{
			Context.Write(KEY, record);
		}
	}

	public class UserRecord
	{
		public string latestPlayInfo = "0/0";
		public int gainedClearStageCount;
		public int gainedStarCount;
		public int showShapePackageSuggest;
		public int showThreePackageSuggest;
	}

	public class UserData
	{
		public const string KEY = "UserData";
		public UserRecord record;

		public void SaveContext()
		{
			Context.Write(KEY, record);
		}
	}

	/// <summary>
	/// Saved progress: each record is kept as JSON in PlayerPrefs under its own key.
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
			PlayerPrefs.Save();
		}
	}
}
