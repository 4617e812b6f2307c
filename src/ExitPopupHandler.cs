using UnityEngine;

/// <summary>
/// Asks before the game quits.
/// </summary>
public class ExitPopupHandler : MonoBehaviour, IPopupWnd
{
	[SerializeField] Camera cam;
	[SerializeField] GameObject curtain;

	public void DoDataExchange() { }
	public void OnEnterPopup(object param) { }
	public void OnLeavePopup() { }

	void OnEscape() {
		OnClickNoButton();
	}

	/// event handlers
	void OnClickYesButton()
	{
		BMSoundHelper.Play("button");
		Application.Quit();
	}

	void OnClickNoButton()
	{
		BMSoundHelper.Play("button");
		Scene.ClosePopup("ExitPopup", BEHAVIOUR.CLOSE);
	}
}
