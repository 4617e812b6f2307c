/*
 * Bootstraps the app from Start: platform and ad setup, input, screen and frame-rate settings,
 * then a switch to the main scene and background music. When the app pauses or quits, it checks
 * the saved notification setting. It then either schedules a daily reminder or unregisters all
 * alarms. OnAppVersionChanged only asserts the shape of its argument, a two-element string array
 * holding the old and new versions.
 */
using UnityEngine;
using PriveLio;
using PriveLio.Diagnostics;
using PriveLio.Context;
using System;

public class Director : MonoBehaviour
{
	private void Start()
	{
		Platform.Init();
		AdManager.Run(AppSkuIdentifier.dimension);
		BannerAnchor.BannerActive = true;
		/* sample setting */
		Input.multiTouchEnabled = false;

		Scene.EnableAndroidEscapeEvent = true;
		Screen.fullScreen = true;

		Application.targetFrameRate = 60;

		if (BMPlatform.isFirstRun)
			AdManager.SkipInterstitial(300f);

		BMSoundHelper.VolumeBGM = 1f;
		Scene.ChangeTo("MainScene", null);
		BMSoundHelper.PlayBGM("bgm_play");
	}

    void OnAppVersionChanged(object parms)
    {
        Debugger.Assert(parms != null);

        string[] versionString = parms as string[];
        Debugger.Assert(versionString.Length == 2);

        string oldVersion = versionString[0];
        string newVersion = versionString[1];
    }

    /// <summary>
    /// Only the transition into pause acts; resuming does nothing here.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            if (DataContainer<Data.Root>.Data.gameData.record.enableNotification == true)
                RegisterNotification();
            else
                Alarm.AllUnregister();
        }
    }

    void OnApplicationQuit()
    {
        if (DataContainer<Data.Root>.Data.gameData.record.enableNotification == true)
            RegisterNotification();
        else
            Alarm.AllUnregister();
    }

    void RegisterNotification()
    {
        string[] IDS = 
        {
            "Dimension",
        };

        string[] TEXTS = 
        {
            "Are you bored? Play the Dimension.",
            "Playing Dimension to relieve stress.",
            "Have you forgotten anything? Dimension is waiting.",
        };
        
        // DateTime.Today is midnight of the current day, so adding one day and 18 hours targets
        // 18:00 tomorrow, whatever time the app is paused.
        DateTime BeginTime = DateTime.Today.AddDays(1).AddHours(18);

        // Random.Range with int arguments excludes the upper bound, so each index stays within its
        // array.
        Alarm.Register("DailyNotification", IDS[UnityEngine.Random.Range(0 ,IDS.Length)], TEXTS[UnityEngine.Random.Range(0 ,TEXTS.Length)], BeginTime, false);
    }
}
