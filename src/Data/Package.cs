using JsonFx.Json;
using UnityEngine;

namespace Data
{
	public class PackageRecord
	{
		public int State;
	}

	public class Package
	{
		/// <summary>PackageButton's state arrays follow this order.</summary>
		public enum STATE { LOCK, CURRENT, COMPLETE }

		/// <summary>The packages by index.</summary>
		public enum ID { BASIC, SHAPE, THINGS, TIME, ENDLESS, SLICE_GUIDE }

		public int index;
		public string name;
		public string displayName;
		public int needLevelScene;
		public int unlockLevelAtBasic;
		[JsonIgnore] public Level[] levels;
		[JsonIgnore] public PackageRecord record = new PackageRecord();

		string Key { get { return "Package." + name; } }

		public int GetClearLevelCount()
		{
			int count = 0;
			foreach (Level level in levels)
				if (level.record.State == (int)Level.STATE.CLEAR_PLAY) count++;
			return count;
		}

		/// <summary>Saves the package's record and those of its levels.</summary>
		public void SaveContext()
		{
			for (int i = 0; i < levels.Length; i++)
				Context.Write(Key + "." + i, levels[i].record);
			Context.Write(Key, record);
			PlayerPrefs.Save();
		}

		internal void LoadContext()
		{
			record = Context.Read<PackageRecord>(Key);
			for (int i = 0; i < levels.Length; i++)
				levels[i].record = Context.Read<LevelRecord>(Key + "." + i);
		}
	}
}
