using UnityEngine;

/// <summary>
/// Shows the gems and sells one gem pack through the store's billing.
/// </summary>
public class StorePopupHandler : MonoBehaviour, IPopupWnd
{
	public const string GEM_PACK_SKU = "gem_pack";
	public const int GEM_PACK_AMOUNT = 500;

	[SerializeField] Camera cam;
	[SerializeField] GameObject curtain;
	[SerializeField] tk2dTextMesh gemLabel;
	[SerializeField] tk2dTextMesh messageLabel;

	public void DoDataExchange() { }

	public void OnEnterPopup(object param)
	{
		messageLabel.text = string.Format("{0} gems", GEM_PACK_AMOUNT);
		messageLabel.Commit();
		UpdateGemLabel();
	}

	public void OnLeavePopup() { }

	void OnEscape() {
		OnClickCloseButton();
	}

	/// event handlers
	void OnClickGemPackButton()
	{
		BMSoundHelper.Play("button");
		PriveLio.Billing.Purchase(GEM_PACK_SKU, (bool paid) => {
			if(paid) {
				PriveLio.Wallet.Add("gem", GEM_PACK_AMOUNT);
				PriveLio.Wallet.Save();
			}
			messageLabel.text = paid ? "Thank you!" : "Purchase failed";
			messageLabel.Commit();
			UpdateGemLabel();
		});
	}

	void OnClickCloseButton()
	{
		BMSoundHelper.Play("button");
		Scene.ClosePopup("StorePopup", BEHAVIOUR.CLOSE);
	}

	void UpdateGemLabel()
	{
		gemLabel.text = PriveLio.Wallet.GetItemCount("gem").ToString("N0");
		gemLabel.Commit();
	}
}
