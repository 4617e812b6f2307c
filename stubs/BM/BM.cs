// Plain stand-ins for the studio's consent, sound and platform helpers: consent is given at once,
// sound plays nothing, and the first run lasts until PlayerPrefs holds the first-run mark.
using System;
using UnityEngine;

public static class BMConsent
{
	public static void Begin(Action onFinished) { onFinished(); }
}

public static class BMSoundHelper
{
	public static float VolumeBGM { get; set; } = 1f;
	public static void Play(string name, bool loop = false, float volume = 1f) { }
	public static void PlayBGM(string name) { }
}

public static class BMPlatform
{
	const string FIRST_RUN_KEY = "BMPlatform.firstRun";

	public static bool isFirstRun
	{
		get
		{
			bool first = !PlayerPrefs.HasKey(FIRST_RUN_KEY);
			PlayerPrefs.SetInt(FIRST_RUN_KEY, 1);
			PlayerPrefs.Save();
			return first;
		}
	}
}
