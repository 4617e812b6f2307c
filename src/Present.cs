/*
 * A selectable reward box: Initialize closes it and sets its amount, and a click marks it
 * selected, reveals the reward and reports its index; the selection highlight is toggled
 * separately.
 */
using System;
using UnityEngine;

using Holoville.HOTween;

public class Present : MonoBehaviour {

	public int Index { get; private set; }
	public int RewardAmount { get; private set; }
	public bool Selected { get; private set; }
	public Action<int> OnDidSelect;

	[SerializeField] GameObject box;
	[SerializeField] GameObject reward;
	[SerializeField] tk2dTextMesh label;
	[SerializeField] GameObject selection;

	public void Initialize(int index, int amount) {
		Index = index;
		// Clears any selection left from earlier use of this object.
		Selected = false;
		RewardAmount = amount;

		label.text = amount.ToString();
		label.Commit();

		box.SetActive(true);
		reward.SetActive(false);
	}

	public void OnDidClick() {
		Selected = true;
		ShowReward();
		if(OnDidSelect!=null) OnDidSelect(Index);
	}

	public void SetSelectionActive(bool active) {
		selection.SetActive(active);
	}

	void ShowReward() {
		box.SetActive(false);
		reward.SetActive(true);
	}
}
