/*
 * Plays the first-run tutorial from the Loading scene through its slicing levels with scripted
 * drags and waits, checking the popup's stages on the way. It then checks that OK opens the play
 * scene and that the finished flag survives a restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The first-run tutorial, played through the host loop.</summary>
public class TutorialTests
{
	[Fact]
	public void BothTutorialLevelsClearedThenOkPlaysSliceGuide()
	{
		using (World world = new World())
		{
			world.Restart("Loading");
			world.Run("wait 2");
			Assert.Equal(new[] { "TutorialPopup" }, Scene.PopupNames.ToArray());
			Assert.Equal(0, world.Count("Form"));
			Assert.Equal(0, world.Count("CloseButton"));

			world.Run("drag slicer 3 -1", "wait 1");
			Assert.Equal(1, TutorialPopupHandler.stepIndex);
			world.Run("wait 2");
			Assert.Equal(1, world.Count("Label1"));
			Assert.Equal(1, world.Count("StarRoot"));

			world.Run("drag slicer -2 1.3", "wait 1.5");
			Assert.Equal(1, world.Count("StarImage1"));
			world.Run("wait 2");
			Assert.Equal(1, world.Count("Label4"));

			world.Run("drag slicer -2 1.3", "wait 3");
			Assert.Equal(1, world.Count("End"));

			world.Run("send TutorialPopup OnClickOk");
			Assert.Equal("PlayScene", Scene.CurrentName);
			Assert.Equal("5/0", World.Data.userData.record.latestPlayInfo);
			// Restart keeps the working files, so the flag must have been saved.
			world.Restart(null);
			Assert.True(World.Data.gameData.record.didFinishTutorial);
		}
	}
}
