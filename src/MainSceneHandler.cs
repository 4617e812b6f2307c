/*
 * Defines LevelInfo, the package and level index pair passed between scenes, and the main menu
 * handler. On entering, the handler parses the saved latest-play text, picks a level to suggest
 * from it and shows that choice on the label. While the tutorial is unfinished it shows the
 * tutorial popup instead of the menu form. The start button plays the suggested level; the other
 * buttons move to the package list or open popups.
 */
using System;
using UnityEngine;

public class LevelInfo {
	public int packageIndex;
	public int levelIndex;

	public LevelInfo () {
		packageIndex = 0;
		levelIndex = 0;
	}

	public LevelInfo (int _packageIndex, int _levelIndex) {
		packageIndex = _packageIndex;
		levelIndex = _levelIndex;
	}
}

public class MainSceneHandler : MonoBehaviour, IGameScene, IHandlerBase {
	/// <summary>
	/// prefab 인스펙터
	/// </summary>
	[SerializeField] Camera cam;
	[SerializeField] GameObject curtain;
	[SerializeField] Pocket pocket;
	[SerializeField] tk2dTextMesh latestPlayLabel;
	[SerializeField] GameObject form;
	[SerializeField] GameObject newBadge;

	LevelInfo latestPlayInfo;

	/// lifeCycle
	public void DoDataExchange() { }
	
	public void OnEnterScene(object param)
	{
		/// 전체 클리어한 팩키지 혹은 레벨이 가장 우선순위 높음
		string savedInfoStr = DataContainer<Data.Root>.Data.userData.record.latestPlayInfo;
		LevelInfo savedInfo = GetLevelInfoFromText(savedInfoStr);

		latestPlayInfo = GetSuggestionMode(savedInfo);

		/// 레벨 텍스트 갱신
		UpdateLatestPlayLabel(latestPlayInfo);
		UpdateNewBadgeAtModeButton();

		// Turned back on at every entry because the tutorial branch below hides it.
		if(!form.activeSelf) {
			form.SetActive(true);
		}
		/// 튜토리얼 표시
		if(!DataContainer<Data.Root>.Data.gameData.record.didFinishTutorial) {
			form.SetActive(false);

			Scene.ShowPopup("TutorialPopup", false, (object result) => {
				OnCloseTutorialPopup(result);
			});
		}
	}

	public void OnLeaveScene() { }

	void OnEscape() {
		Scene.ShowPopup ("ExitPopup", null, null);
	}

	/// event handlers
	void OnClickStartButton()
	{
		BMSoundHelper.Play("button");
		Scene.ChangeTo("PlayScene", latestPlayInfo);
	}

	void OnClickModeButton()
	{
		BMSoundHelper.Play("button");
		Scene.ChangeTo("PackageScene", null);
	}

	void OnClickSettingButton()
	{
		BMSoundHelper.Play("button");

		Scene.ShowPopup("SettingPopup", null, null);
	}

	void OnClickStoreButton()
	{
		BMSoundHelper.Play("button");

		Scene.ShowPopup("StorePopup", null, (object result) => {
			pocket.UpdateLabel();
		});
	}

	void OnCloseTutorialPopup(object param)
	{
		BEHAVIOUR behaviour = (BEHAVIOUR)param;

		switch(behaviour) {
		case BEHAVIOUR.PLAY_TUTORIAL:
			// 씬 체인지는 페이드인/아웃을 수박씬과 통일한다. 딜레이를 주고 수박으로 바로 플레이 씬으로 넘어가는 문제 해결.
			Scene.SceneChangeTime = 0;
			Scene.ChangeTo("PlayScene", new LevelInfo(5, 0));	/// Slice Guide 팩키지의 0번째 레벨 (튜토리얼 씬 시작 정보)
			// Puts the change time back to 1 right after the tutorial transition is started with
			// 0.
			Scene.SceneChangeTime = 1f;
			break;
		default:
			break;
		}
	}

	void UpdateLatestPlayLabel(LevelInfo info)
	{
		// The level number is added only for packages that have a level scene, and it is shown
		// one-based: level index 2 reads as the display name followed by 3.
		bool needLevelScene = DataContainer<Data.Root>.Data.packages[info.packageIndex].needLevelScene == 1;
		string text = DataContainer<Data.Root>.Data.packages[info.packageIndex].displayName + (needLevelScene ? " " + (info.levelIndex + 1).ToString() : string.Empty);

		latestPlayLabel.text = text;
		latestPlayLabel.Commit();
	}

	LevelInfo GetLevelInfoFromText(string infoStr)
	{
		LevelInfo output = new LevelInfo ();
		// Expects text such as 3/7, package index then level index, and 3/ leaves the level at 0;
		// text without a slash has no second part, so reading it raises IndexOutOfRangeException.
		string[] splitInfo = infoStr.Split(new char[] {'/'});
		int packageIndex = Convert.ToInt32(splitInfo[0]);
		if(!string.IsNullOrEmpty(splitInfo[1])) {
			int levelIndex = Convert.ToInt32(splitInfo[1]);
			output.levelIndex = levelIndex;
		}
		output.packageIndex = packageIndex;
		return output;
	}

	bool DidClearAllLevels(LevelInfo info)
	{
		// A package without a level scene never counts as fully cleared; otherwise, with 10
		// levels, a saved level index of 9 or more counts as all cleared.
		bool notContainsLevel = DataContainer<Data.Root>.Data.packages[info.packageIndex].needLevelScene == 0;
		if(notContainsLevel) {
			return false;
		}
		return info.levelIndex + 1 >= DataContainer<Data.Root>.Data.packages[info.packageIndex].levels.Length;
	}

	LevelInfo GetSuggestionMode(LevelInfo info)
	{
		// Within the same package the suggestion ends on the last CAN_PLAY level, since later
		// matches overwrite earlier ones; if there is none, the saved level index stays.
		if(!DidClearAllLevels(info)) {
			Data.Package package = DataContainer<Data.Root>.Data.packages[info.packageIndex];
			/// 팩키지 클리어하지 않았는데 CLEAR_PLAY 인 레벨이 없는 경우 플레이할 레벨로 바꿔줌
			if(package.needLevelScene == 1) {
				if(package.GetClearLevelCount() < package.levels.Length) {
					info.packageIndex = package.index;
					for(int i = 0; i < package.levels.Length; i++) {
						if(package.levels[i].record.State == (int)Data.Level.STATE.CAN_PLAY) {
							info.levelIndex = i;
						}
					}
				}
			}
			return info;

		} else {
			// After a fully cleared package, each package with a level scene and uncleared levels
			// overwrites the choice, so the last such package in the list decides packageIndex.
			for(int i = 0; i <  DataContainer<Data.Root>.Data.packages.Length; i++) {
				Data.Package package = DataContainer<Data.Root>.Data.packages[i];
				if(package.needLevelScene == 1) {
					if(package.GetClearLevelCount() < package.levels.Length) {
						info.packageIndex = package.index;
						for(int j = 0; j < package.levels.Length; j++) {
							if(package.levels[j].record.State == (int)Data.Level.STATE.CAN_PLAY) {
								info.levelIndex = j;
							}
						}
					}
				}
			}
		}

		return info;
	}

	void UpdateNewBadgeAtModeButton()
	{
		// The badge shows while either package suggestion flag equals 1.
		newBadge.SetActive(DataContainer<Data.Root>.Data.userData.record.showShapePackageSuggest == 1 || 
		                   DataContainer<Data.Root>.Data.userData.record.showThreePackageSuggest == 1);
	}
}
