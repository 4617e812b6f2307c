/*
 * Shows the wallet's gem count with group separators, either at once or counted up from one value
 * to another over 0.4 seconds.
 */
using UnityEngine;

public class Pocket : MonoBehaviour {
	[SerializeField] tk2dTextMesh label;
	[SerializeField] CountAnimation ca;

	void OnEnable() {
		if(PriveLio.Wallet.IsValid()) UpdateLabel();
	}

	public void UpdateLabel() {
		label.text = PriveLio.Wallet.GetItemCount("gem").ToString("N0");
		label.Commit();
	}

	public void UpdateLabelWithAnimation(int from, int to) {
		label.text = from.ToString("N0");
		label.Commit();
		ca.num = from;
		ca.Do(to, .4f);
	}
}
