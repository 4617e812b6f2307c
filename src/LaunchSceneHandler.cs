/*
 * Scene handler whose lifecycle methods do nothing; it only holds inspector references to a camera
 * and a curtain.
 */
using UnityEngine;

public class LaunchSceneHandler : MonoBehaviour, IGameScene, IHandlerBase
{
	/// <summary>
	/// prefab 인스펙터
	/// </summary>
	[SerializeField] Camera cam;
	[SerializeField] GameObject curtain;

	public void DoDataExchange() {}

	/// lifeCycle
	public void OnEnterScene(object param)
	{
	}

	public void OnLeaveScene()
	{
	}
}
