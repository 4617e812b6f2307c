using UnityEngine;

/// <summary>
/// Shows and toggles the daily notification setting.
/// </summary>
public class SettingPopupHandler : MonoBehaviour, IPopupWnd
{
	[SerializeField] Camera cam;
	[SerializeField] GameObject curtain;
	[SerializeField] tk2dTextMesh notificationLabel;

	public void DoDataExchange() { }

	public void OnEnterPopup(object param)
	{
		UpdateNotificationLabel();
	}

	public void OnLeavePopup() { }

	void OnEscape() {
		OnClickCloseButton();
	}

	/// event handlers
	void OnClickNotificationButton()
	{
		BMSoundHelper.Play("button");
		Data.SavedRecord<Data.GameRecord> gameData = DataContainer<Data.Root>.Data.gameData;
		gameData.record.enableNotification = !gameData.record.enableNotification;
		gameData.SaveContext();
		UpdateNotificationLabel();
	}

	void OnClickCloseButton()
	{
		BMSoundHelper.Play("button");
		Scene.ClosePopup("SettingPopup", BEHAVIOUR.CLOSE);
	}

	void UpdateNotificationLabel()
	{
		notificationLabel.text = DataContainer<Data.Root>.Data.gameData.record.enableNotification ? "Notification ON" : "Notification OFF";
		notificationLabel.Commit();
	}
}
