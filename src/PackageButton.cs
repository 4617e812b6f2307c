/*
 * A pooled package button that draws a package's icon, title, state panel, progress text and bar
 * from its record, and reports its index on click. Initialize first promotes a stored LOCK state
 * to CURRENT and saves it. It then selects the state panel, fills that state's labels and sets the
 * new badge. Endless packages replace the progress labels with a saved best score.
 */
using System;
using UnityEngine;

public class PackageButton : MonoBehaviour {
	public static float GAP = 3f;

	/// <summary>
	/// Bar width at 100% clear; below that the width scales linearly.
	/// </summary>
	const float PROGRESS_BAR_WIDTH = 475f;
	const float PROGRESS_BAR_HIEGHT = 28f;
	const string BEST_KEY = "ENDLESS_BEST_";

	public int Index { get; private set; }
	public Action<int> OnDidClick;

	[SerializeField] tk2dSprite icon;
	[SerializeField] tk2dTextMesh titleLabel;
	[SerializeField] GameObject[] stateGO;
	[SerializeField] tk2dSprite[] stateIcons;
	[SerializeField] tk2dTextMesh[] upLabels; 
	[SerializeField] tk2dTextMesh[] downLabels;
	[SerializeField] tk2dTiledSprite progressBar;
	[SerializeField] GameObject newBadge;

	// event handling
	void OnClickButton() {
		if(OnDidClick!=null) OnDidClick(Index);
	}

	public void Initialize(Data.Package package) {
		Index = package.index;

		icon.spriteName = package.name;
		titleLabel.text = package.displayName;
		titleLabel.Commit();
		// Runs before the UI updates so they all read the promoted state.
		if(package.record.State==(int)Data.Package.STATE.LOCK){
			package.record.State = (int)Data.Package.STATE.CURRENT;
			package.SaveContext();
		}
		UpdateStateGo(package.record.State);
		UpdateAppearanceByState(package);
		UpdateNewBadge(package);
	}

	public void Abandon() {
		// Deactivated before pooling so the pool can reuse it.
		gameObject.SetActive(false);
		Alpha.GOPool.Abandon(gameObject);
	}

	void UpdateStateGo(int state) {
		for(int i=0; i<stateGO.Length; i++) stateGO[i].SetActive(i==state);
	}

	void UpdateAppearanceByState(Data.Package p) {
		icon.gameObject.SetActive(p.record.State!=(int)Data.Package.STATE.LOCK);
		int clearLevelCount = 0;
		int totalLevelCount = 0;

		// The numeric state picks both the branch and the stateIcons, upLabels and downLabels
		// entries, so each array needs one entry per state value.
		switch((Data.Package.STATE)p.record.State) {
			case Data.Package.STATE.LOCK:
				stateIcons[p.record.State].gameObject.SetActive(true);
				stateIcons[p.record.State].spriteName = "lock_gray";

				upLabels[p.record.State].text = string.Empty;
				upLabels[p.record.State].Commit();

				downLabels[p.record.State].color = new Color(0.5f, 0.5f, 5f);
				// unlockLevelAtBasic is zero-based; a value of 4 reads as level 5.
				downLabels[p.record.State].text = string.Format("Finish Basic level {0} to unlock", (p.unlockLevelAtBasic+1));
				downLabels[p.record.State].Commit();

				progressBar.color = new Color(0f, 0f, 0f, 0.5f);
				progressBar.dimensions = new Vector3(PROGRESS_BAR_WIDTH, PROGRESS_BAR_HIEGHT);

				break;
			case Data.Package.STATE.CURRENT:
				stateIcons[p.record.State].gameObject.SetActive(false);

				clearLevelCount = p.GetClearLevelCount();
				totalLevelCount = p.levels.Length;

				// For 3 of 12 levels cleared: 25% here and a bar 0.25 × 475 = 118.75 wide below.
				upLabels[p.record.State].text = string.Format("{0}%", ((float)clearLevelCount/totalLevelCount * 100f).ToString("F0"));
				upLabels[p.record.State].Commit();

				downLabels[p.record.State].color = new Color(254f/255f, 217f/255f, 130f/255f, 1f);
				downLabels[p.record.State].text = string.Format("{0}/{1}", clearLevelCount, totalLevelCount);
				downLabels[p.record.State].Commit();

				progressBar.color = new Color(1f, 1f, 1f, 0.5f);
				progressBar.dimensions = new Vector3((float)clearLevelCount/totalLevelCount * PROGRESS_BAR_WIDTH, PROGRESS_BAR_HIEGHT);
				
				break;
			case Data.Package.STATE.COMPLETE:
				stateIcons[p.record.State].gameObject.SetActive(true);
				stateIcons[p.record.State].spriteName = "crown_big";

				clearLevelCount = p.GetClearLevelCount();
				totalLevelCount = p.levels.Length;

				// A completed package shows a crown and no percentage, keeping the cleared/total
				// count and the proportional bar.
				upLabels[p.record.State].text = string.Empty;
				upLabels[p.record.State].Commit();

				downLabels[p.record.State].color = new Color(254f/255f, 217f/255f, 130f/255f, 1f);
				downLabels[p.record.State].text = string.Format("{0}/{1}", clearLevelCount, totalLevelCount);
				downLabels[p.record.State].Commit();

				progressBar.color = new Color(1f, 1f, 1f, 0.5f);
				progressBar.dimensions = new Vector3((float)clearLevelCount/totalLevelCount * PROGRESS_BAR_WIDTH, PROGRESS_BAR_HIEGHT);

				break;
		}

		// Runs after the switch and overwrites its labels; a missing saved best reads as 0.
		if(p.needLevelScene==0){ // endless
			stateIcons[p.record.State].gameObject.SetActive(false);

			upLabels[p.record.State].text = PlayerPrefs.GetInt(BEST_KEY+p.name).ToString();
			upLabels[p.record.State].Commit();

			downLabels[p.record.State].text = "Best score";
			downLabels[p.record.State].Commit();
		}
	}

	void UpdateNewBadge(Data.Package p) {
		newBadge.SetActive(false);
		if(p.index==(int)Data.Package.ID.SHAPE){
			// The badge is off unless the package is SHAPE or THINGS and its suggest flag equals
			// 1.
			newBadge.SetActive(DataContainer<Data.Root>.Data.userData.record.showShapePackageSuggest==1);
		}else if(p.index==(int)Data.Package.ID.THINGS){
			newBadge.SetActive(DataContainer<Data.Root>.Data.userData.record.showThreePackageSuggest==1);
		}
	}
}
