/*
 * Walks the menu flow from a started player: main scene, package list, level list and play scene.
 * It moves through them with button messages, Escape key presses and waits of at least a second
 * for each scene change. Beyond scene names, it checks the labels, popup stack and latestPlayInfo
 * that each step leaves. It also covers the notification setting's effect on the alarm calls
 * printed on pause, a refused store purchase, and the exit popup's quit request on Engine.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start, the menu scenes and their popups, as the host drives them.</summary>
public class MenuTests
{
	[Fact]
	public void StartReachesMainSceneWithTheLatestPlayLabel()
	{
		using (World world = new World())
		{
			world.StartPlayer();
			Assert.Equal("MainScene", Scene.CurrentName);
			Assert.Equal("Basic 1", world.Get<tk2dTextMesh>("LatestPlayLabel").text);
			Assert.Empty(Scene.PopupNames);
		}
	}

	[Fact]
	public void PackageListThenLevelListOpenThatLevel()
	{
		using (World world = new World())
		{
			world.StartPlayer();
			world.Run("send MainScene OnClickModeButton", "wait 1.2");
			Assert.Equal("PackageScene", Scene.CurrentName);
			Assert.Equal(6, world.Count("PackageButton"));
			Assert.Equal("0%", world.Get<tk2dTextMesh>("Up#1").text);

			world.Run("send PackageButton#1 OnClickButton", "wait 1.2");
			Assert.Equal("LevelScene", Scene.CurrentName);
			Assert.Equal("Shape", world.Get<tk2dTextMesh>("Title").text);
			Assert.True(world.Get<Transform>("LevelButton#0").Find("State_CAN_PLAY").gameObject.activeSelf);

			world.Run("send LevelButton#1 OnClickButton", "wait 1.2");
			Assert.Equal("PlayScene", Scene.CurrentName);
			// latestPlayInfo holds package/level, here package 1 and level 1.
			Assert.Equal("1/1", World.Data.userData.record.latestPlayInfo);
			Assert.Equal(75f, world.Get<Mission>("Mission").WholeAreaSize);
		}
	}

	[Fact]
	public void BackAndEscapeLeadBackToMainScene()
	{
		using (World world = new World())
		{
			world.StartPlayer();
			// PackageButton#4 goes straight to PlayScene with no level list, and Escape there
			// returns to the package list.
			world.Run("send MainScene OnClickModeButton", "wait 1.2", "send PackageButton#4 OnClickButton", "wait 1.2");
			Assert.Equal("PlayScene", Scene.CurrentName);
			Assert.Equal("4/0", World.Data.userData.record.latestPlayInfo);
			world.Run("key Escape", "wait 1.2");
			Assert.Equal("PackageScene", Scene.CurrentName);

			world.Run("send PackageButton#0 OnClickButton", "wait 1.2", "send LevelButton#0 OnClickButton", "wait 1.2");
			// Entered through a level list, the back button returns to that list instead.
			world.Run("send PlayScene OnClickBackButton", "wait 1.2");
			Assert.Equal("LevelScene", Scene.CurrentName);
			world.Run("key Escape", "wait 1.2");
			Assert.Equal("PackageScene", Scene.CurrentName);
			world.Run("send PackageScene OnClickBackButton", "wait 1.2");
			Assert.Equal("MainScene", Scene.CurrentName);
		}
	}

	[Fact]
	public void SettingToggleIsSavedAndReadByDirectorsPause()
	{
		using (World world = new World())
		{
			world.StartPlayer();
			world.Run("send MainScene OnClickSettingButton", "send SettingPopup OnClickNotificationButton");
			Assert.Equal("Notification OFF", world.Get<tk2dTextMesh>("NotificationLabel").text);
			world.Run("send SettingPopup OnClickCloseButton");
			Assert.Empty(Scene.PopupNames);

			// Restarting through Loading reloads the data, so the false read next comes from what
			// was saved.
			world.Restart("Loading");
			world.Run("wait 2");
			Assert.False(World.Data.gameData.record.enableNotification);
			StringWriter output = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(output);
			// Console output is captured because the pause command's alarm calls show only as
			// printed lines; finally puts the real writer back even if Run throws.
			try { world.Run("pause"); }
			finally { Console.SetOut(console); }
			Assert.Contains("Alarm.AllUnregister", output.ToString());
			// With notifications off, only the unregister call is printed.
			Assert.DoesNotContain("Alarm.Register", output.ToString());
		}
	}

	[Fact]
	public void StorePurchaseIsRefusedAndTheGemsStay()
	{
		using (World world = new World())
		{
			world.StartPlayer();
			PriveLio.Wallet.Add("gem", 30);
			world.Run("send MainScene OnClickStoreButton", "send StorePopup OnClickGemPackButton");
			Assert.Equal("Purchase failed", world.Get<tk2dTextMesh>("MessageLabel").text);
			// The refused purchase leaves the 30 gems added before it, and the pocket label still
			// shows them once the popup closes.
			Assert.Equal(30, PriveLio.Wallet.GetItemCount("gem"));
			world.Run("send StorePopup OnClickCloseButton");
			Assert.Equal("30", world.Get<tk2dTextMesh>("PocketLabel").text);
		}
	}

	[Fact]
	public void EscapeOnMainSceneOpensExitPopupWhoseYesQuits()
	{
		using (World world = new World())
		{
			world.StartPlayer();
			world.Run("key Escape");
			Assert.Equal(new[] { "ExitPopup" }, Scene.PopupNames.ToArray());
			// A second Escape closes the popup instead of opening another; the third reopens it so
			// Yes can be sent.
			world.Run("key Escape");
			Assert.Empty(Scene.PopupNames);
			world.Run("key Escape", "send ExitPopup OnClickYesButton");
			Assert.True(Engine.QuitRequested);
		}
	}
}
