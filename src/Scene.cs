using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// The scene framework's root: framework scenes and popups are opened by name from Resources under
/// it, made the first time and reactivated after, since pooled objects live under them.
/// </summary>
public class Scene : MonoBehaviour
{
	class Popup
	{
		public string name;
		public GameObject go;
		public Action<object> onClose;
	}

	public static bool EnableAndroidEscapeEvent;
	/// <summary>Seconds a ChangeTo waits while the leaving scene's curtain fades in.</summary>
	public static float SceneChangeTime = 1f;
	public static Camera SceneCamera { get; private set; }
	public static string CurrentName { get; private set; }

	static Scene instance;
	static GameObject current;
	static readonly Dictionary<string, GameObject> opened = new Dictionary<string, GameObject>();
	static readonly List<Popup> popups = new List<Popup>();

	public static IEnumerable<string> PopupNames
	{
		get { foreach (Popup p in popups) yield return p.name; }
	}

	void Awake()
	{
		instance = this;
		current = null;
		CurrentName = null;
		opened.Clear();
		popups.Clear();
	}

	void Update()
	{
		if (!EnableAndroidEscapeEvent || !Input.GetKeyDown(KeyCode.Escape))
			return;

		GameObject top = popups.Count > 0 ? popups[popups.Count - 1].go : current;
		if (top != null) top.SendMessage("OnEscape");
	}

	public static void ChangeTo(string name, object param)
	{
		float wait = SceneChangeTime;
		if (wait <= 0f) {
			Switch(name, param);
			return;
		}
		instance.StartCoroutine(instance.CoChangeTo(name, param, wait));
	}

	IEnumerator CoChangeTo(string name, object param, float wait)
	{
		Transform curtain = current == null ? null : current.transform.Find("curtain");
		if (curtain != null) {
			tk2dBaseSprite sprite = curtain.GetComponent<tk2dBaseSprite>();
			curtain.gameObject.SetActive(true);
			sprite.color = new Color(0f, 0f, 0f, 0f);
			HOTween.To(sprite, wait, new TweenParms().Prop("color", Color.black));
		}
		yield return new WaitForSeconds(wait);
		Switch(name, param);
	}

	static void Switch(string name, object param)
	{
		if (current != null) {
			current.GetComponent<IGameScene>().OnLeaveScene();
			current.SetActive(false);
		}
		current = Open(name);
		CurrentName = name;
		SceneCamera = current.GetComponentInChildren<Camera>();

		IGameScene scene = current.GetComponent<IGameScene>();
		(scene as IHandlerBase).DoDataExchange();
		scene.OnEnterScene(param);
	}

	static GameObject Open(string name)
	{
		GameObject go;
		if (!opened.TryGetValue(name, out go)) {
			go = Instantiate(Resources.Load(name) as GameObject);
			go.name = name;
			go.transform.SetParent(instance.transform, false);
			opened[name] = go;
		}
		Transform curtain = go.transform.Find("curtain");
		if (curtain != null) curtain.gameObject.SetActive(false);
		go.SetActive(true);
		return go;
	}

	public static void ShowPopup(string name, object param, Action<object> onClose)
	{
		GameObject go = Open(name);
		popups.Add(new Popup { name = name, go = go, onClose = onClose });

		IPopupWnd wnd = go.GetComponent<IPopupWnd>();
		wnd.DoDataExchange();
		wnd.OnEnterPopup(param);
	}

	public static void ClosePopup(string name, object result)
	{
		Popup popup = popups.FindLast(p => p.name == name);
		if (popup == null)
			return;

		popups.Remove(popup);
		popup.go.GetComponent<IPopupWnd>().OnLeavePopup();
		popup.go.SetActive(false);
		if (popup.onClose != null) popup.onClose(result);
	}

	/// <summary>
	/// The bounds of every renderer under go, or a point at its position when it has none.
	/// </summary>
	public static Bounds GetRenderBound(GameObject go)
	{
		Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
		if (renderers.Length == 0)
			return new Bounds(go.transform.position, Vector3.zero);

		Bounds bounds = renderers[0].bounds;
		foreach (Renderer r in renderers)
			bounds.Encapsulate(r.bounds);
		return bounds;
	}
}
