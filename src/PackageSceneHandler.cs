/*
 * Shows the package list. On entering, it spawns one pooled button for each package in a single
 * column going downward and wires each button's click to OnDidClickPackage. A click opens
 * LevelScene for packages that need it and otherwise goes straight to PlayScene, passing a
 * LevelInfo whose level index stays 0. Old buttons are abandoned and unhooked before each rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using Alpha;

public class PackageSceneHandler : MonoBehaviour, IGameScene, IHandlerBase {
	/// <summary>
	/// prefab 인스펙터
	/// </summary>
	[SerializeField] Camera cam;
	[SerializeField] GameObject curtain;
	[SerializeField] tk2dUIScrollableArea scrollArea;	/// ScrollableArea
	[SerializeField] Transform container;		/// button들을 담을 컨테이너

	List<PackageButton> packageButtons = new List<PackageButton>();

	/// lifeCycle
	public void DoDataExchange() { }
	
	public void OnEnterScene(object param)
	{
		GeneratePackageButtons();
	}
	public void OnLeaveScene() { }

	void OnEscape () {
		OnClickBackButton ();
	}

	/// event handlers
	public void OnClickBackButton()
	{
		BMSoundHelper.Play("button");
		Scene.ChangeTo("MainScene", null);
	}

	void OnDidClickPackage(int index)
	{
		BMSoundHelper.Play("button");
		LevelInfo info = new LevelInfo();
		info.packageIndex = index;

		bool needLevelScene = DataContainer<Data.Root>.Data.packages[index].needLevelScene == 1;
		Scene.ChangeTo(needLevelScene ? "LevelScene" : "PlayScene", info);
	}

	void GeneratePackageButtons()
	{
		AbandonAllPackageButtons();
		for(int i = 0; i < DataContainer<Data.Root>.Data.packages.Length; i++) {
			PackageButton button = GOPool.GetItem<PackageButton>("PackageButton", container);
			button.Initialize(DataContainer<Data.Root>.Data.packages[i]);

			/// 위치 데이터 셋팅
			float posX = 0;
			// Button i sits at y = -i * GAP, so the third button (i = 2) is two gaps below the
			// first.
			float posY = (-i * PackageButton.GAP);
			button.transform.localPosition = new Vector3(posX, posY, 0);

			button.OnDidClick += OnDidClickPackage;
			packageButtons.Add(button);
		}
		scrollArea.CalculateContentAndVisibleLength(5, 0);	/// 너비, 간격
	}

	void AbandonAllPackageButtons()
	{
		for(int i = 0; i < packageButtons.Count; i++) {
			packageButtons[i].Abandon();
			packageButtons[i].OnDidClick -= OnDidClickPackage;
		}

		packageButtons.Clear();
	}
}
