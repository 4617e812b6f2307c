/*
 * Plays levels in the running game by dropping slicers with drag commands and letting the engine
 * loop advance with waits. DropOnRow turns a board row into the pointer y that the drag needs.
 * ActiveSlicers collects the Slicer components of the active objects, so a case can see which
 * slicers are dealt. The cases cover a cleared level and its records after a restart, a ball
 * striking a growing line, an endless stage rolling over, booster charges against the gem wallet,
 * and the slicer types dealt from slicerOrders.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A level played through the layouts and the engine loop.</summary>
public class PlayTests
{
	/// <summary>The pointer y that drops the first slicer's centre on board row y (see Slicer's lift).</summary>
	static string DropOnRow(float boardY)
	{
		// Board row y sits at world y -3.7 + y; row 5 gives 1.3.
		float world = -3.7f + boardY;
		// While the result stays above -4.5 the pointer is 2 below the world y (row 5: 1.3 gives
		// -0.7). Otherwise it is (world - 5.5) / 2 (row 0: -3.7 gives -4.6).
		float pointer = world - 2f > -4.5f ? world - 2f : (world - 5.5f) / 2f;
		// Invariant culture keeps a point as the decimal mark whatever the machine's locale.
		return "drag slicer 0 " + pointer.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	static Slicer[] ActiveSlicers()
	{
		return Engine.ActiveObjects().Select(g => g.GetComponent<Slicer>()).Where(s => s != null).ToArray();
	}

	[Fact]
	public void ClearingALevelSavesItsRecordAndOpensTheNext()
	{
		using (World world = new World())
		{
			world.StartPlayer();
			world.Run("send MainScene OnClickStartButton", "wait 1.2");
			// This first level shows no life display.
			Assert.Empty(Program.Find("LifeRoot"));
			world.Run(DropOnRow(5f), "wait 1");
			Assert.Equal(new[] { "ClearPopup" }, Scene.PopupNames.ToArray());
			Assert.True(Dimension.Pause);

			world.Restart(null);
			Data.Package basic = World.Data.packages[0];
			Assert.Equal((int)Data.Level.STATE.CLEAR_PLAY, basic.levels[0].record.State);
			Assert.Equal(1, basic.levels[0].record.StarCount);
			Assert.Equal((int)Data.Level.STATE.CAN_PLAY, basic.levels[1].record.State);
			Assert.Equal(1, World.Data.userData.record.gainedStarCount);
			world.Restart("Loading");
			world.Run("wait 2");
			Assert.Equal("Basic 2", world.Get<tk2dTextMesh>("LatestPlayLabel").text);
		}
	}

	[Fact]
	public void ABallOnAGrowingLineCostsTheSlicerAndALife()
	{
		using (World world = new World())
		{
			world.StartPlayer();
			// The loaded level's type is changed before the start button, so this play runs as
			// NOVICE.
			World.Data.packages[0].levels[0].type = (int)Mission.TYPE.NOVICE;
			world.Run("send MainScene OnClickStartButton", "wait 1.2");
			Assert.Single(ActiveSlicers());
			// Row 2 puts the line where the ball strikes it while it grows: a life goes, no area
			// is removed, and one UD slicer is dealt.
			world.Run(DropOnRow(2f), "wait 1");
			Mission mission = world.Get<Mission>("Mission");
			Assert.Equal(2, mission.LifeCount);
			Assert.Equal("2", world.Get<tk2dTextMesh>("LifeLabel").text);
			Assert.Equal(0f, mission.RemovedAreaSize);
			Slicer dealt = ActiveSlicers().Single();
			Assert.Equal(Slicer.TYPE.UD, dealt.Type);
			Assert.Empty(Scene.PopupNames);

			// The next slicer dropped where the ball is about to be: both arms touch it at once.
			world.Run("wait 1");
			GameObject ball = Program.Find("ball")[0];
			// The ball's position 13/60 s ahead at its current velocity; at (3, 0) that is 0.65
			// units further along x.
			Vector2 ahead = (Vector2)ball.transform.position + ball.GetComponent<Rigidbody2D>().velocity * (13f / 60f);
			world.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag slicer {0} {1}", ahead.x, ahead.y - 1.9f), "wait 0.1");
			// Both arms touching at once still costs only one life, 2 to 1.
			Assert.Equal(1, mission.LifeCount);
			Assert.Single(ActiveSlicers());
		}
	}

	[Fact]
	public void AnEndlessStageClearedBeginsTheNextStage()
	{
		using (World world = new World())
		{
			world.StartPlayer();
			world.Run("send MainScene OnClickModeButton", "wait 1.2", "send PackageButton#4 OnClickButton", "wait 1.2");
			world.Run(DropOnRow(5f), "wait 1");
			Mission mission = world.Get<Mission>("Mission");
			Assert.Equal(1, World.Data.userData.record.gainedClearStageCount);
			// Instead of a clear popup, the stage count rises and the next stage starts with its
			// removed area back at 0.
			Assert.Equal(0f, mission.RemovedAreaSize);
			Assert.Equal(50f, mission.WholeAreaSize, 1);
			Assert.Empty(Scene.PopupNames);
			Assert.Single(ActiveSlicers());
		}
	}

	[Fact]
	public void ABoosterChargesItsPriceOnceAndNothingWhenGemsAreShort()
	{
		using (World world = new World())
		{
			world.StartPlayer();
			world.Run("send MainScene OnClickStartButton", "wait 1.2");
			GameBooster fast = world.Get<GameBooster>("FastBooster");
			world.Run("send FastBooster OnDidClick");
			// With no gems the click buys nothing and the slicer gets no booster.
			Assert.Equal(0, fast.Count);
			Assert.Empty(ActiveSlicers()[0].boosters);

			PriveLio.Wallet.Add("gem", 150);
			world.Run("send FastBooster OnDidClick");
			// 150 gems less the 100 charged leaves 50; the price label then reads 200 for the next
			// one.
			Assert.Equal(50, PriveLio.Wallet.GetItemCount("gem"));
			Assert.Equal(1, fast.Count);
			Assert.Equal("200", world.Get<tk2dTextMesh>("PriceLabel").text);
			Assert.Equal("50", world.Get<tk2dTextMesh>("PocketLabel").text);
			Assert.Contains(GameBooster.TYPE.SLICER_FAST, ActiveSlicers()[0].boosters);
		}
	}

	[Fact]
	public void SlicerOrdersDealTypesThenRotatableThenRandom()
	{
		using (World world = new World())
		{
			world.StartPlayer();
			Data.Level level = World.Data.packages[0].levels[0];
			level.slicerOrders = "0/12/x:2";
			level.maxSlicerDisplayCount = 4;
			// ChangeTo reopens the play scene so the edited slicerOrders and display count are
			// read.
			Scene.ChangeTo("PlayScene", new LevelInfo(0, 0));
			world.Run("wait 1.2");
			Slicer[] slicers = ActiveSlicers();
			Assert.Equal(4, slicers.Length);
			// The first two slicers are a fixed UL, then a rotatable DR; the rest must each be a
			// real type, never MAX.
			Assert.Equal(Slicer.TYPE.UL, slicers[0].Type);
			Assert.False(slicers[0].CanRotate);
			Assert.Equal(Slicer.TYPE.DR, slicers[1].Type);
			Assert.True(slicers[1].CanRotate);
			Assert.All(slicers, s => Assert.NotEqual(Slicer.TYPE.MAX, s.Type));
		}
	}
}
