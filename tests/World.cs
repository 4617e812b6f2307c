using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game world for one test: a temporary working directory with a copy of the shipped data, its
/// own PlayerPrefs file, and the layouts registered. Commands run as the host runs them.
/// </summary>
public sealed class World : IDisposable
{
	public readonly string Dir;
	readonly string previousDir = Directory.GetCurrentDirectory();

	public World()
	{
		Dir = Path.Combine(Path.GetTempPath(), "dimension-test-" + Guid.NewGuid().ToString("N"));
		CopyTree(Path.Combine(RepoRoot, "Assets"), Path.Combine(Dir, "Assets"));
		Directory.SetCurrentDirectory(Dir);
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Dir, "PlayerPrefs.json"));
		Restart(null);
	}

	public static string RepoRoot
	{
		get
		{
			string dir = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
			return dir;
		}
	}

	/// <summary>A new start of the game on the same files; scene is the Unity scene to load.</summary>
	public void Restart(string scene)
	{
		Engine.Reset();
		DataContainer<Data.Root>.Clear();
		PriveLio.Billing.AnswerPaid = false;
		UnityEngine.Random.InitState(7);
		Layouts.Register();
		if (scene != null) Engine.LoadScene(scene);
	}

	/// <summary>A player who has seen the tutorial, at the main scene.</summary>
	public void StartPlayer()
	{
		Data.Root data = DataContainer<Data.Root>.Data;
		data.gameData.record.didFinishTutorial = true;
		data.gameData.SaveContext();
		Restart("Loading");
		Run("wait 2");
	}

	public void Run(params string[] lines)
	{
		foreach (string line in lines) Program.Execute(line);
	}

	public T Get<T>(string name) where T : class
	{
		return Program.Find(name)[0].GetComponent<T>();
	}

	public int Count(string name) { return Program.Find(name).Count; }

	public static Data.Root Data { get { return DataContainer<Data.Root>.Data; } }

	public void Dispose()
	{
		Engine.Reset();
		Directory.SetCurrentDirectory(previousDir);
		Directory.Delete(Dir, true);
	}

	static void CopyTree(string from, string to)
	{
		Directory.CreateDirectory(to);
		foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
		foreach (string dir in Directory.GetDirectories(from)) CopyTree(dir, Path.Combine(to, Path.GetFileName(dir)));
	}
}
