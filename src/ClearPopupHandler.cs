using UnityEngine;

/// <summary>
/// What a play hands to the clear popup: the stars just gained, or an endless run's stage count.
/// </summary>
public class ClearInfo {
	public int isEndless;
	public int count;

	public ClearInfo(int _isEndless, int _count) {
		isEndless = _isEndless;
		count = _count;
	}
}

/// <summary>
/// Shows a clear, the star bonus progress and, once the collection reaches REWARD_PRICE, the
/// presents; one of them pays its gems into the wallet.
/// </summary>
public class ClearPopupHandler : MonoBehaviour, IPopupWnd
{
	/// <summary>Stars (endless: cleared stages) collected for one bonus.</summary>
	public const int REWARD_PRICE = 10;
	static readonly int[] REWARD_AMOUNTS = { 20, 50, 100 };

	[SerializeField] Camera cam;
	[SerializeField] GameObject curtain;
	[SerializeField] GameObject[] stars;
	[SerializeField] tk2dTextMesh stageCountLabel;
	[SerializeField] ConcentricAnimation concentric;
	[SerializeField] StarBonus starBonus;
	[SerializeField] GameObject presentRoot;
	[SerializeField] Present[] presents;
	[SerializeField] Pocket pocket;

	int isEndless;
	bool didSelectPresent;

	public void DoDataExchange() { }

	public void OnEnterPopup(object param)
	{
		ClearInfo info = (ClearInfo)param;
		isEndless = info.isEndless;

		for(int i = 0; i < stars.Length; i++) {
			stars[i].SetActive(isEndless == 0 && i < info.count);
		}
		stageCountLabel.gameObject.SetActive(isEndless == 1);
		stageCountLabel.text = info.count.ToString();
		stageCountLabel.Commit();

		presentRoot.SetActive(false);
		didSelectPresent = false;
		pocket.UpdateLabel();
		concentric.Play();
		starBonus.UpdateProgress(isEndless);
	}

	public void OnLeavePopup() { }

	/// event handlers
	void OnClickBonusBox()
	{
		BMSoundHelper.Play("button");
		presentRoot.SetActive(true);
		int shift = Random.Range(0, REWARD_AMOUNTS.Length);
		for(int i = 0; i < presents.Length; i++) {
			presents[i].Initialize(i, REWARD_AMOUNTS[(i + shift) % REWARD_AMOUNTS.Length]);
			presents[i].SetSelectionActive(false);
			presents[i].OnDidSelect = OnDidSelectPresent;
		}
	}

	/// <summary>
	/// Only the first present picked pays; the bonus is taken from the collection.
	/// </summary>
	void OnDidSelectPresent(int index)
	{
		if(didSelectPresent) {
			return;
		}
		didSelectPresent = true;

		int before = PriveLio.Wallet.GetItemCount("gem");
		PriveLio.Wallet.Add("gem", presents[index].RewardAmount);
		PriveLio.Wallet.Save();
		pocket.UpdateLabelWithAnimation(before, PriveLio.Wallet.GetItemCount("gem"));

		starBonus.UseCollections(isEndless, REWARD_PRICE);
		starBonus.HideBonusBox();
		presents[index].SetSelectionActive(true);
	}

	void OnClickNextButton()
	{
		BMSoundHelper.Play("button");
		Scene.ClosePopup("ClearPopup", BEHAVIOUR.NEXT);
	}

	void OnClickHomeButton()
	{
		BMSoundHelper.Play("button");
		Scene.ClosePopup("ClearPopup", BEHAVIOUR.CLOSE);
	}
}
