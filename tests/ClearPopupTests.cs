/*
 * Starts a fresh World, clears the first basic level with a single drag, and checks the clear
 * popup that opens. Each case seeds gainedStarCount in the saved user data before the player
 * starts, so the progress label and bonus box depend on how near that count is to
 * ClearPopupHandler.REWARD_PRICE. The present case spends the collection and checks the gem wallet
 * and labels. It then restarts the World to check that the gems and the reduced count were saved.
 * The last case follows the Next button into the following level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The clear popup's star bonus, presents and next level.</summary>
public class ClearPopupTests
{
	/// <summary>Clears Basic 1, catching its one star, with the collection at starsBefore.</summary>
	static World ClearFirstLevel(int starsBefore)
	{
		World world = new World();
		World.Data.userData.record.gainedStarCount = starsBefore;
		World.Data.userData.SaveContext();
		world.StartPlayer();
		world.Run("send MainScene OnClickStartButton", "wait 1.2", "drag slicer 0 -0.7", "wait 1");
		Assert.Equal(new[] { "ClearPopup" }, Scene.PopupNames.ToArray());
		return world;
	}

	[Fact]
	public void BonusShowsOnlyFromTheRewardPriceOn()
	{
		// REWARD_PRICE - 2 stars plus the level's one gives REWARD_PRICE - 1, shown as 9/10, one
		// short of the bonus. One more star beforehand reaches 10/10 and the box appears.
		using (World world = ClearFirstLevel(ClearPopupHandler.REWARD_PRICE - 2))
		{
			Assert.Equal("9/10", world.Get<tk2dTextMesh>("ProgressLabel").text);
			Assert.Equal(0, world.Count("BonusBox"));
		}
		using (World world = ClearFirstLevel(ClearPopupHandler.REWARD_PRICE - 1))
		{
			Assert.Equal("10/10", world.Get<tk2dTextMesh>("ProgressLabel").text);
			Assert.Equal(1, world.Count("BonusBox"));
		}
	}

	[Fact]
	public void APickedPresentPaysOnceAndSpendsTheCollection()
	{
		using (World world = ClearFirstLevel(ClearPopupHandler.REWARD_PRICE + 2))
		{
			world.Run("send ClearPopup OnClickBonusBox");
			Present picked = world.Get<Present>("Present#1");
			Assert.Equal(3, world.Count("Present"));
			// A second present clicked after the first must not pay again.
			world.Run("send Present#1 OnDidClick", "send Present#2 OnDidClick", "wait 1");
			Assert.Equal(picked.RewardAmount, PriveLio.Wallet.GetItemCount("gem"));
			Assert.Equal(picked.RewardAmount.ToString("N0"), world.Get<tk2dTextMesh>("PocketLabel#1").text);
			// REWARD_PRICE + 2 stars plus the one caught gives REWARD_PRICE + 3, and the pick
			// spends REWARD_PRICE of them, leaving 3.
			Assert.Equal(3, World.Data.userData.record.gainedStarCount);
			Assert.Equal(0, world.Count("BonusBox"));
			Assert.Equal(1, world.Count("Selection"));

			world.Restart(null);
			Assert.Equal(picked.RewardAmount, PriveLio.Wallet.GetItemCount("gem"));
			Assert.Equal(3, World.Data.userData.record.gainedStarCount);
		}
	}

	[Fact]
	public void NextPlaysTheNextLevel()
	{
		using (World world = ClearFirstLevel(0))
		{
			world.Run("send ClearPopup OnClickNextButton");
			Assert.Empty(Scene.PopupNames);
			Assert.Equal("PlayScene", Scene.CurrentName);
			// Next moves the latest play from package 0, level 0 to level 1.
			Assert.Equal("0/1", World.Data.userData.record.latestPlayInfo);
			Assert.Equal(55f, world.Get<Mission>("Mission").TargetPercent);
			Assert.False(Dimension.Pause);
		}
	}
}
