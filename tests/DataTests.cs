/*
 * Checks the data layer without playing. A new World's packages and levels start locked and
 * unplayed, and records saved with SaveContext come back after a restart in new objects. The
 * shipped package text never gains record fields. Two cases build Data.Level and Data.Package by
 * hand to check the wall path and the cleared-level count.
 */
using UnityEngine;
using Xunit;

/// <summary>Level data and the progress saved in PlayerPrefs.</summary>
public class DataTests
{
	[Fact]
	public void NewPlayerStartsLockedAndRecordsSurviveAFreshLoad()
	{
		using (World world = new World())
		{
			Data.Package basic = World.Data.packages[0];
			Assert.Equal((int)Data.Package.STATE.LOCK, basic.record.State);
			Assert.Equal((int)Data.Level.STATE.CANT_PLAY, basic.levels[1].record.State);
			Assert.Equal("0/0", World.Data.userData.record.latestPlayInfo);
			Assert.False(World.Data.gameData.record.didFinishTutorial);
			Assert.True(World.Data.gameData.record.enableNotification);

			basic.record.State = (int)Data.Package.STATE.COMPLETE;
			basic.levels[1].record.State = (int)Data.Level.STATE.CLEAR_PLAY;
			basic.levels[1].record.StarCount = 2;
			basic.SaveContext();

			world.Restart(null);
			// Restart reloads the data, so the old object is no longer the one held; the values
			// below must come from what SaveContext stored.
			Assert.NotSame(basic, World.Data.packages[0]);
			basic = World.Data.packages[0];
			Assert.Equal((int)Data.Package.STATE.COMPLETE, basic.record.State);
			Assert.Equal((int)Data.Level.STATE.CLEAR_PLAY, basic.levels[1].record.State);
			Assert.Equal(2, basic.levels[1].record.StarCount);
			// Records are kept apart from the package text, which must not pick up a StarCount
			// field.
			Assert.DoesNotContain("StarCount", System.IO.File.ReadAllText("Assets/Data/text/pkg_basic.txt"));
		}
	}

	[Fact]
	public void WallPathClosesTheGroundPath()
	{
		// The six numbers are three x,y points; the wall repeats the first point at the end,
		// giving four.
		Data.Level level = new Data.Level { groundPath = new double[] { 0, 0, 10, 0, 10, 10 } };
		Vector2[] wall = level.GetWallPath();
		Assert.Equal(4, wall.Length);
		Assert.Equal(new Vector2(10, 10), wall[2]);
		Assert.Equal(wall[0], wall[3]);
	}

	[Fact]
	public void ClearLevelCountCountsOnlyClearedLevels()
	{
		Data.Package package = new Data.Package { levels = new Data.Level[4] };
		Data.Level.STATE[] states = { Data.Level.STATE.CLEAR_PLAY, Data.Level.STATE.CAN_PLAY, Data.Level.STATE.CURRENT, Data.Level.STATE.CLEAR_PLAY };
		for (int i = 0; i < states.Length; i++)
			package.levels[i] = new Data.Level { record = new Data.LevelRecord { State = (int)states[i] } };
		// Of the four states only the two CLEAR_PLAY levels count; CURRENT does not.
		Assert.Equal(2, package.GetClearLevelCount());
	}
}
