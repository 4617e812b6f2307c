/*
 * Runs the level editor scene and checks saving, loading, ball removal and merging against the
 * level files under Assets/Data/text. OpenEditor restarts the World into the Editor entry and
 * waits until EditorScene is current. Fields are set and methods called on EditConditions and
 * WaypointManager through script commands. The written files are then read back directly, either
 * to compare their text or to deserialize a Data.Level.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level editor, on a copy of the shipped files in a temporary directory.</summary>
public class EditorTests
{
	static World OpenEditor()
	{
		World world = new World();
		world.Restart("Editor");
		world.Run("wait 1.2");
		Assert.Equal("EditorScene", Scene.CurrentName);
		return world;
	}

	[Fact]
	public void SaveThenLoadGivesTheSameLevel()
	{
		using (World world = OpenEditor())
		{
			world.Run("set EditConditions EditConditions.levelNumber 3",
				"set EditConditions EditConditions.type TIME",
				"set EditConditions EditConditions.ballCount 1",
				"set EditConditions EditConditions.ballSpeed 4",
				"set EditConditions EditConditions.lifeCount 2",
				"set EditConditions EditConditions.targetPercent 45",
				"set EditConditions EditConditions.maxSlicerDisplayCount 2",
				"set EditConditions EditConditions.slicerOrders 4/12/x:2",
				"set WaypointManager WaypointManager.selected.points 0,0 10,0 10,6.333 0,6",
				"send EditConditions AddBall", "send EditConditions AddStar", "send EditConditions Save");
			string saved = File.ReadAllText("Assets/Data/text/levels/basic/3.txt");

			// Loading another level in between makes the fields read back for level 3 come from
			// its file, not from what the editor still held.
			world.Run("send EditConditions New", "send EditConditions LoadLevel 1", "send EditConditions LoadLevel 3");
			EditConditions conditions = world.Get<EditConditions>("EditConditions");
			Assert.Equal(Mission.TYPE.TIME, conditions.type);
			Assert.Equal(3, conditions.levelNumber);
			Assert.Equal(45, conditions.targetPercent);
			Assert.Equal("4/12/x:2", conditions.slicerOrders);
			Assert.Single(conditions.balls);
			Assert.Single(conditions.stars);
			// The 6.333 typed in comes back as 6.33 after the round trip.
			Assert.Equal(new Vector3(10f, 6.33f, 0f), world.Get<WaypointManager>("WaypointManager").selected.points[2]);
			Assert.Equal("3", world.Get<tk2dTextMesh>("LevelNumberLabel").text);

			world.Run("send EditConditions Save");
			// Saving the reloaded level must reproduce the file byte for byte.
			Assert.Equal(saved, File.ReadAllText("Assets/Data/text/levels/basic/3.txt"));
		}
	}

	[Fact]
	public void RemovingABallLeavesItOutOfTheSave()
	{
		using (World world = OpenEditor())
		{
			world.Run("set EditConditions EditConditions.ballCount 2", "send EditConditions New", "send EditConditions AddBall");
			Assert.Equal(3, world.Count("EditorBall"));
			world.Run("send EditConditions RemoveBall EditorBall#0", "send EditConditions Save");
			Assert.Equal(2, world.Count("EditorBall"));
			Data.Level saved = JsonFx.Json.JsonReader.Deserialize<Data.Level>(File.ReadAllText("Assets/Data/text/levels/basic/1.txt"));
			Assert.Equal(4, saved.ballPositions.Length);
			Assert.Equal(1, saved.ballCount);
		}
	}

	[Fact]
	public void MergeOfTheShippedSplitFilesEqualsEachPackageFile()
	{
		using (World world = OpenEditor())
		{
			string[] packages = Directory.GetDirectories("Assets/Data/text/levels").Select(Path.GetFileName).ToArray();
			Assert.Equal(7, packages.Length);
			foreach (string package in packages)
			{
				string file = "Assets/Data/text/pkg_" + package + ".txt";
				string shipped = File.ReadAllText(file);
				// Deleting the shipped file first makes Merge write it anew from the split level
				// files instead of leaving the old one in place.
				File.Delete(file);
				world.Run("set EditConditions EditConditions.packageName " + package, "send EditConditions Merge");
				Assert.Equal(shipped, File.ReadAllText(file));
			}
		}
	}

	[Fact]
	public void LoadingAMissingLevelLeavesNoBallsOrStars()
	{
		using (World world = OpenEditor())
		{
			world.Run("send EditConditions LoadLevel 2");
			EditConditions conditions = world.Get<EditConditions>("EditConditions");
			Assert.Equal(2, conditions.balls.Count);
			world.Run("send EditConditions LoadLevel 9");
			Assert.Empty(conditions.balls);
			Assert.Empty(conditions.stars);
			Assert.Equal(0, world.Count("EditorBall"));
			// A level with no file clears the balls and stars but leaves levelNumber at the last
			// level that loaded.
			Assert.Equal(2, conditions.levelNumber);
		}
	}
}
