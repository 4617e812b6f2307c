/*
 * Builds the level-select screen for one package. On entering, it takes a LevelInfo, spawns one
 * pooled button for each level of that package in a four-column grid, and marks the level after
 * the last cleared one. Clicking a button stores that button's index in the same LevelInfo and
 * switches to PlayScene with it. Buttons from an earlier build are abandoned and their click
 * handlers removed before new ones are made, so entering again doesn't stack handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using Alpha;

public class LevelSceneHandler : MonoBehaviour, IGameScene, IHandlerBase {
	const int COLUM_COUNT = 4;

	/// <summary>
	/// prefab 인스펙터
	/// </summary>
	[SerializeField] Camera cam;
	[SerializeField] GameObject curtain;
	[SerializeField] tk2dUIScrollableArea scrollArea;
	[SerializeField] Transform container;		/// button들을 담을 컨테이너
	[SerializeField] tk2dTextMesh titleLabel;	/// 씬 타이틀 레이블

	LevelInfo currentLevelInfo;
	List<LevelButton> levelButtons = new List<LevelButton>();

	/// lifeCycle
	public void DoDataExchange() { }
	
	public void OnEnterScene(object param)
	{
		// param must be a non-null LevelInfo, because its packageIndex is read right away.
		LevelInfo info = (LevelInfo)param;
		currentLevelInfo = info;
			
		GenerateLevels(DataContainer<Data.Root>.Data.packages[info.packageIndex]);
		UpdateTitleLabel(info.packageIndex);
	}
	public void OnLeaveScene() { }

	void OnEscape() {
		OnClickBackButton ();
	}

	/// event handlers
	void OnDidClickLevel(int index)
	{
		BMSoundHelper.Play("button");
		currentLevelInfo.levelIndex = index;
		Scene.ChangeTo("PlayScene", currentLevelInfo);
	}

	public void OnClickBackButton()
	{
		BMSoundHelper.Play("button");
		Scene.ChangeTo("PackageScene", null);
	}

	void GenerateLevels(Data.Package package)
	{
		AbandonAllLevels();

		for(int i = 0; i < package.levels.Length; i++) {
			LevelButton button = GOPool.GetItem<LevelButton>("LevelButton", container);

			/// 데이터 셋팅
			Data.Level.STATE state = (Data.Level.STATE)package.levels[i].record.State;
			if(i == 0 && state == Data.Level.STATE.CANT_PLAY) {		/// 첫번째 스테이지는 해금되어 있다.
				state = Data.Level.STATE.CAN_PLAY;
			}
			int prevCount = package.levels[i].record.StarCount;
			// A level with no star array gets a target of 0 instead of failing.
			int target = package.levels[i].starPositions == null ? 0 : package.levels[i].starPositions.Length;
			button.Initialize(i, state, prevCount, (int)(target * 0.5f)); /// 2로 나누는 이유는 별은 x,y를 가지고 있기 때문. 문제가 생기면 별 구조를 수정할 것.

			/// 위치 데이터 셋팅
			float posX = (i % COLUM_COUNT) * LevelButton.GAP_X;
			float posY = -((i / COLUM_COUNT) * LevelButton.GAP_Y);
			button.transform.localPosition = new Vector3(posX, posY, 0);

			button.OnDidClick += OnDidClickLevel;
			levelButtons.Add(button);
		}

		CheckHasOpenedLevel(package);

		AlignCenter();
		scrollArea.CalculateContentAndVisibleLength(5, 0);	/// 너비, 간격
	}

	void AlignCenter()
	{
		// Moves the container left by half the grid width so the columns centre on zero: with
		// columns at 0 to 3 * GAP_X, the shift is -1.5 * GAP_X.
		float posX = -(((float)COLUM_COUNT - 1) * LevelButton.GAP_X) * 0.5f;
		container.transform.localPosition = new Vector3(posX, 0, 0);
	}

	void AbandonAllLevels()
	{
		for(int i = 0; i < levelButtons.Count; i++) {
			levelButtons[i].Abandon();
			levelButtons[i].OnDidClick -= OnDidClickLevel;
		}

		levelButtons.Clear();
	}

	void UpdateTitleLabel(int packageIndex)
	{
		titleLabel.text = DataContainer<Data.Root>.Data.packages[packageIndex].displayName;
		titleLabel.Commit();
	}

	void CheckHasOpenedLevel(Data.Package package)
	{
		/// 가장 마지막으로 열린 스테이지 찾기
		for(int i = package.levels.Length - 1; i >= 0; i--) {
			// Scanning from the end, a CAN_PLAY level stops the search with no marker; the first
			// CLEAR_PLAY level found marks the next button, unless it is the last level.
			Data.Level.STATE state = (Data.Level.STATE)package.levels[i].record.State;
			if(state == Data.Level.STATE.CAN_PLAY) {
				break;
			} else if(state == Data.Level.STATE.CLEAR_PLAY) {
				if(i + 1 < package.levels.Length) {
					levelButtons[i + 1].SetCurrentIndicator();
				}
				break;
			}
		}
	}
}
