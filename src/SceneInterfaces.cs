/// <summary>
/// What the scene framework calls on the handler at the root of each layout it opens.
/// </summary>
public interface IHandlerBase
{
	void DoDataExchange();
}

public interface IGameScene
{
	void OnEnterScene(object param);
	void OnLeaveScene();
}

public interface IPopupWnd : IHandlerBase
{
	void OnEnterPopup(object param);
	void OnLeavePopup();
}

public interface IUIOverlay : IHandlerBase
{
	void OnEnterUIOveray(object param);
	void OnLeaveUIOveray();
}

/// <summary>
/// What a popup closes with, handed to the onClose of Scene.ShowPopup.
/// </summary>
public enum BEHAVIOUR
{
	CLOSE,
	PLAY_TUTORIAL,
	NEXT,
}
