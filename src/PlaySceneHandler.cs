using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays one level: joins the mission's and the boosters' events to the level records, the clear
/// popup and the way back. param is a LevelInfo from the menus or a Data.Level from the editor.
/// </summary>
public class PlaySceneHandler : MonoBehaviour, IGameScene, IHandlerBase {
	/// <summary>
	/// PackageButton reads the endless best score under this key and the package name.
	/// </summary>
	const string ENDLESS_BEST_KEY = "ENDLESS_BEST_";
	const float RESTART_DELAY = 1f;
	static readonly Color32 GROUND_COLOR = new Color32(120, 200, 230, 255);

	/// <summary>
	/// prefab 인스펙터
	/// </summary>
	[SerializeField] Camera cam;
	[SerializeField] GameObject curtain;
	[SerializeField] Dimension dimension;
	[SerializeField] Pocket pocket;

	/// null while playing a level from the editor, which saves no record.
	LevelInfo currentLevelInfo;
	Data.Level currentLevel;
	int clearedStageCount;

	/// lifeCycle
	public void DoDataExchange() { }

	public void OnEnterScene(object param)
	{
		dimension.mission.OnDidClearLevel += OnDidClearLevel;
		dimension.mission.OnDidClearStage += OnDidClearStage;
		dimension.mission.OnDidFailWithRestriction += OnDidFailWithRestriction;
		dimension.mission.OnDidNotReachAtGoal += OnDidNotReachAtGoal;
		Dimension.OnDidGetStar += OnDidGetStar;
		GameBooster.OnDidUse += OnDidUseBooster;

		Data.Level editorLevel = param as Data.Level;
		currentLevelInfo = editorLevel == null ? (LevelInfo)param : null;
		PlayLevel(editorLevel ?? FindLevel(currentLevelInfo));
	}

	public void OnLeaveScene()
	{
		dimension.mission.OnDidClearLevel -= OnDidClearLevel;
		dimension.mission.OnDidClearStage -= OnDidClearStage;
		dimension.mission.OnDidFailWithRestriction -= OnDidFailWithRestriction;
		dimension.mission.OnDidNotReachAtGoal -= OnDidNotReachAtGoal;
		Dimension.OnDidGetStar -= OnDidGetStar;
		GameBooster.OnDidUse -= OnDidUseBooster;
		StopAllCoroutines();
		dimension.SetPause(true);
	}

	void OnEscape() {
		OnClickBackButton();
	}

	/// event handlers
	void OnClickBackButton()
	{
		BMSoundHelper.Play("button");
		if(currentLevelInfo == null) {
			Scene.ChangeTo("EditorScene", null);
		} else if(CurrentPackage.needLevelScene == 0) {
			Scene.ChangeTo("PackageScene", null);
		} else {
			Scene.ChangeTo("LevelScene", currentLevelInfo);
		}
	}

	void OnDidClearLevel(int starCount)
	{
		dimension.SetPause(true);
		BMSoundHelper.Play("clear1");
		if(currentLevelInfo != null) {
			SaveClearRecord(starCount);
		}
		Scene.ShowPopup("ClearPopup", new ClearInfo(0, starCount), OnCloseClearPopup);
	}

	void OnDidClearStage()
	{
		clearedStageCount++;
		DataContainer<Data.Root>.Data.userData.record.gainedClearStageCount++;
		DataContainer<Data.Root>.Data.userData.SaveContext();
		dimension.BeginNextStage(currentLevel.targetPercent);
	}

	/// <summary>
	/// Out of lives or time. An endless run ends with its best stage count stored and the clear
	/// popup; any other level starts again after a moment.
	/// </summary>
	void OnDidFailWithRestriction()
	{
		dimension.SetPause(true);
		if(currentLevel.isEndless == 1) {
			if(currentLevelInfo != null) {
				string key = ENDLESS_BEST_KEY + CurrentPackage.name;
				PlayerPrefs.SetInt(key, Mathf.Max(PlayerPrefs.GetInt(key), clearedStageCount));
				PlayerPrefs.Save();
			}
			Scene.ShowPopup("ClearPopup", new ClearInfo(1, clearedStageCount), OnCloseClearPopup);
			return;
		}
		BMSoundHelper.Play("fail");
		StopAllCoroutines();
		StartCoroutine(CoRestartLevel());
	}

	void OnDidNotReachAtGoal()
	{
		if(currentLevel.limitSlicerUseCount > 0 && dimension.UsedSlicerCount >= currentLevel.limitSlicerUseCount) {
			OnDidFailWithRestriction();
			return;
		}
		dimension.GenerateSlicer();
	}

	void OnDidGetStar(List<Star> capturedStars)
	{
		for(int i = 0; i < capturedStars.Count; i++) {
			capturedStars[i].SetStateToCaptured();
		}
	}

	void OnDidUseBooster(GameBooster.TYPE type)
	{
		if(type == GameBooster.TYPE.SLICER_FAST) {
			dimension.MakeSlicerBeFast();
		} else {
			dimension.TrashSlicers();
		}
		pocket.UpdateLabel();
	}

	/// <summary>
	/// NEXT plays the next level (endless: a new run); anything else goes back.
	/// </summary>
	void OnCloseClearPopup(object result)
	{
		if((BEHAVIOUR)result != BEHAVIOUR.NEXT) {
			OnClickBackButton();
			return;
		}
		if(currentLevelInfo != null && currentLevel.isEndless == 0) {
			if(currentLevelInfo.levelIndex + 1 >= CurrentPackage.levels.Length) {
				OnClickBackButton();
				return;
			}
			currentLevelInfo.levelIndex++;
			currentLevel = FindLevel(currentLevelInfo);
		}
		PlayLevel(currentLevel);
	}

	IEnumerator CoRestartLevel()
	{
		yield return new WaitForSeconds(RESTART_DELAY);
		PlayLevel(currentLevel);
	}

	Data.Package CurrentPackage
	{
		get { return DataContainer<Data.Root>.Data.packages[currentLevelInfo.packageIndex]; }
	}

	/// <summary>
	/// A package without a level scene plays its level 0. The play is remembered as "package/level".
	/// </summary>
	Data.Level FindLevel(LevelInfo info)
	{
		if(CurrentPackage.needLevelScene == 0) {
			info.levelIndex = 0;
		}
		DataContainer<Data.Root>.Data.userData.record.latestPlayInfo = string.Format("{0}/{1}", info.packageIndex, info.levelIndex);
		DataContainer<Data.Root>.Data.userData.SaveContext();
		return CurrentPackage.levels[info.levelIndex];
	}

	void PlayLevel(Data.Level level)
	{
		currentLevel = level;
		clearedStageCount = 0;
		dimension.BeginNewGame(level, GROUND_COLOR);
		pocket.UpdateLabel();
	}

	/// <summary>
	/// The level keeps its best star count and opens the next; the package completes once every
	/// level is cleared.
	/// </summary>
	void SaveClearRecord(int starCount)
	{
		Data.Package package = CurrentPackage;
		Data.LevelRecord record = package.levels[currentLevelInfo.levelIndex].record;
		record.State = (int)Data.Level.STATE.CLEAR_PLAY;
		record.StarCount = Mathf.Max(record.StarCount, starCount);

		int next = currentLevelInfo.levelIndex + 1;
		if(next < package.levels.Length && package.levels[next].record.State != (int)Data.Level.STATE.CLEAR_PLAY) {
			package.levels[next].record.State = (int)Data.Level.STATE.CAN_PLAY;
		}
		if(package.GetClearLevelCount() == package.levels.Length) {
			package.record.State = (int)Data.Package.STATE.COMPLETE;
		}
		package.SaveContext();

		DataContainer<Data.Root>.Data.userData.record.gainedStarCount += starCount;
		DataContainer<Data.Root>.Data.userData.SaveContext();
	}
}
