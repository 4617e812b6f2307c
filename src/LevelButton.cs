/*
 * A pooled level-select button showing a one-based number, earned stars and a state panel,
 * reporting its index when clicked.
 */
using System;
using UnityEngine;

using Holoville.HOTween;
using Alpha;

public class LevelButton : MonoBehaviour {
	public static float GAP_X = 2.5f;
	public static float GAP_Y = 3f;

	public int Index { get; private set; }

	public Action<int> OnDidClick;

	[SerializeField] tk2dTextMesh numberLabel;
	[SerializeField] GameObject lockImage;
	[SerializeField] GameObject[] statesUI;
	[SerializeField] GameObject[] stars;
	[SerializeField] GameObject[] starBackgrounds;

	// event handling
	void OnClickButton() {
		if(OnDidClick!=null) OnDidClick(Index);
	}

	public void Initialize(int index, global::Data.Level.STATE state, int gainedStarCount, int totalStarCount) {
		Index = index;
		UpdateNumberLabel( index );
		UpdateStarUI( gainedStarCount, totalStarCount );
		UpdateStateUI( state );
	}

	public void Abandon() {
		// Deactivated before pooling, since the pool only reuses an inactive object.
		gameObject.SetActive(false);
		GOPool.Abandon(gameObject);
	}

	public void SetCurrentIndicator() {
		UpdateStateUI(global::Data.Level.STATE.CURRENT);
	}
	void UpdateLockState(global::Data.Level.STATE state) {
		lockImage.SetActive(state==global::Data.Level.STATE.LOCK);
		GetComponent<BoxCollider>().enabled = state!=global::Data.Level.STATE.LOCK;
	}
	void UpdateNumberLabel(int index) {
		numberLabel.text = (index+1).ToString();
		numberLabel.Commit();
	}
	void UpdateStarUI(int starCount, int totalStarCount) {
		// Shows the first starCount stars over totalStarCount background slots; for 2 of 3, stars
		// 0 and 1 and backgrounds 0 to 2 show.
		for(int i=0; i<stars.Length; i++) stars[i].SetActive(i<starCount);
		for(int i=0; i<starBackgrounds.Length; i++) starBackgrounds[i].SetActive(i<totalStarCount);
	}

	void UpdateStateUI(global::Data.Level.STATE state) {
		// Only the statesUI entry at the enum's value is shown; the collider is off for LOCK so
		// locked buttons take no clicks.
		for(int i=0; i<statesUI.Length; i++) statesUI[i].SetActive(i==(int)state);

		GetComponent<BoxCollider>().enabled = state!=global::Data.Level.STATE.LOCK;
	}
}
