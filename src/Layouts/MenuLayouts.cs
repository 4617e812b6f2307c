using UnityEngine;

/// <summary>
/// The menu scenes, their list buttons and the setting, store and exit popups.
/// </summary>
public static partial class Layouts
{
	static void RegisterMenus()
	{
		Layout("MainScene", BuildMainScene);
		Layout("PackageScene", BuildPackageScene);
		Layout("LevelScene", BuildLevelScene);
		Layout("SettingPopup", BuildSettingPopup);
		Layout("StorePopup", BuildStorePopup);
		Layout("ExitPopup", BuildExitPopup);
		Prefab("PackageButton", BuildPackageButton);
		Prefab("LevelButton", BuildLevelButton);
	}

	static Pocket BuildPocket(Transform parent, float x, float y)
	{
		GameObject go = Node("Pocket", parent, x, y);
		Sprite("Icon", go.transform, "gem");
		tk2dTextMesh label = Label("PocketLabel", go.transform, "0", 1f, 0f);
		CountAnimation ca = Add<CountAnimation>(label.gameObject, "text", label);
		return Add<Pocket>(go, "label", label, "ca", ca);
	}

	static GameObject BuildMainScene()
	{
		Camera cam;
		GameObject curtain;
		GameObject root = Root("MainScene", out cam, out curtain);
		Pocket pocket = BuildPocket(root.transform, 3f, 9f);

		GameObject form = Node("Form", root.transform);
		Label("Title", form.transform, "Dimension", 0f, 5f);
		tk2dTextMesh latest = Label("LatestPlayLabel", form.transform, string.Empty, 0f, 0f);
		Add<BlinkText>(latest.gameObject, "label", latest);
		Button("StartButton", form.transform, "Start", 0f, -2f);
		GameObject mode = Button("ModeButton", form.transform, "Mode", 0f, -4f);
		GameObject newBadge = Inactive(Sprite("NewBadge", mode.transform, "new", 1.5f, 0.5f).gameObject);
		Button("SettingButton", form.transform, "Setting", -3f, -7f);
		Button("StoreButton", form.transform, "Store", 3f, -7f);

		Add<MainSceneHandler>(root, "cam", cam, "curtain", curtain, "pocket", pocket, "latestPlayLabel", latest,
			"form", form, "newBadge", newBadge);
		return root;
	}

	static GameObject BuildPackageScene()
	{
		Camera cam;
		GameObject curtain;
		GameObject root = Root("PackageScene", out cam, out curtain);
		Label("Title", root.transform, "Mode", 0f, 9f);
		GameObject area = Node("ScrollArea", root.transform);
		tk2dUIScrollableArea scrollArea = area.AddComponent<tk2dUIScrollableArea>();
		Transform container = Node("Container", area.transform, 0f, 6f).transform;
		Button("BackButton", root.transform, "Back", -4f, 9f);

		Add<PackageSceneHandler>(root, "cam", cam, "curtain", curtain, "scrollArea", scrollArea, "container", container);
		return root;
	}

	static GameObject BuildLevelScene()
	{
		Camera cam;
		GameObject curtain;
		GameObject root = Root("LevelScene", out cam, out curtain);
		tk2dTextMesh title = Label("Title", root.transform, string.Empty, 0f, 9f);
		GameObject area = Node("ScrollArea", root.transform);
		tk2dUIScrollableArea scrollArea = area.AddComponent<tk2dUIScrollableArea>();
		Transform container = Node("Container", area.transform, 0f, 6f).transform;
		Button("BackButton", root.transform, "Back", -4f, 9f);

		Add<LevelSceneHandler>(root, "cam", cam, "curtain", curtain, "scrollArea", scrollArea, "container", container,
			"titleLabel", title);
		return root;
	}

	/// <summary>One state object a Data.Package.STATE, each with its icon and two labels.</summary>
	static GameObject BuildPackageButton()
	{
		GameObject root = Sprite("PackageButton", null, "package_bg").gameObject;
		tk2dSprite icon = Sprite("Icon", root.transform, string.Empty, -3f, 0f);
		tk2dTextMesh title = Label("Title", root.transform, string.Empty, 0f, 0.5f);

		int count = System.Enum.GetValues(typeof(Data.Package.STATE)).Length;
		GameObject[] states = new GameObject[count];
		tk2dSprite[] stateIcons = new tk2dSprite[count];
		tk2dTextMesh[] upLabels = new tk2dTextMesh[count];
		tk2dTextMesh[] downLabels = new tk2dTextMesh[count];
		for(int i = 0; i < count; i++) {
			states[i] = Node("State_" + (Data.Package.STATE)i, root.transform);
			stateIcons[i] = Sprite("StateIcon", states[i].transform, string.Empty, 3f, 0f);
			upLabels[i] = Label("Up", states[i].transform, string.Empty, 2f, 0.5f);
			downLabels[i] = Label("Down", states[i].transform, string.Empty, 0f, -0.5f);
		}
		GameObject progress = Node("ProgressBar", root.transform, -2f, -1f);
		tk2dTiledSprite progressBar = progress.AddComponent<tk2dTiledSprite>();
		GameObject newBadge = Inactive(Sprite("NewBadge", root.transform, "new", -4f, 1f).gameObject);

		Add<PackageButton>(root, "icon", icon, "titleLabel", title, "stateGO", states, "stateIcons", stateIcons,
			"upLabels", upLabels, "downLabels", downLabels, "progressBar", progressBar, "newBadge", newBadge);
		return root;
	}

	/// <summary>One state object a Data.Level.STATE, three stars over their backgrounds.</summary>
	static GameObject BuildLevelButton()
	{
		GameObject root = Sprite("LevelButton", null, "level_bg").gameObject;
		root.AddComponent<BoxCollider>();
		tk2dTextMesh number = Label("Number", root.transform, string.Empty);
		GameObject lockImage = Inactive(Sprite("Lock", root.transform, "lock").gameObject);

		int count = System.Enum.GetValues(typeof(Data.Level.STATE)).Length;
		GameObject[] states = new GameObject[count];
		for(int i = 0; i < count; i++) {
			states[i] = Sprite("State_" + (Data.Level.STATE)i, root.transform, "level_" + (Data.Level.STATE)i).gameObject;
		}
		GameObject[] stars = new GameObject[3];
		GameObject[] starBackgrounds = new GameObject[3];
		for(int i = 0; i < 3; i++) {
			starBackgrounds[i] = Sprite("StarBackground" + i, root.transform, "star_bg", (i - 1) * 0.6f, -0.8f).gameObject;
			stars[i] = Sprite("Star" + i, root.transform, "star", (i - 1) * 0.6f, -0.8f).gameObject;
		}

		Add<LevelButton>(root, "numberLabel", number, "lockImage", lockImage, "statesUI", states, "stars", stars,
			"starBackgrounds", starBackgrounds);
		return root;
	}

	/// <summary>A popup's window pops up each time it shows.</summary>
	static GameObject Window(Transform parent)
	{
		GameObject window = Sprite("Window", parent, "window").gameObject;
		window.AddComponent<ScaleUpWhenActive>();
		return window;
	}

	static GameObject BuildSettingPopup()
	{
		Camera cam;
		GameObject curtain;
		GameObject root = Root("SettingPopup", out cam, out curtain);
		GameObject window = Window(root.transform);
		tk2dTextMesh notification = Label("NotificationLabel", window.transform, string.Empty, 0f, 1f);
		Button("NotificationButton", window.transform, "Toggle", 0f, -1f);
		Button("CloseButton", window.transform, "Close", 0f, -3f);

		Add<SettingPopupHandler>(root, "cam", cam, "curtain", curtain, "notificationLabel", notification);
		return root;
	}

	static GameObject BuildStorePopup()
	{
		Camera cam;
		GameObject curtain;
		GameObject root = Root("StorePopup", out cam, out curtain);
		GameObject window = Window(root.transform);
		tk2dTextMesh gems = Label("GemLabel", window.transform, string.Empty, 0f, 2f);
		tk2dTextMesh message = Label("MessageLabel", window.transform, string.Empty, 0f, 0f);
		Button("GemPackButton", window.transform, "Buy", 0f, -1.5f);
		Button("CloseButton", window.transform, "Close", 0f, -3f);

		Add<StorePopupHandler>(root, "cam", cam, "curtain", curtain, "gemLabel", gems, "messageLabel", message);
		return root;
	}

	static GameObject BuildExitPopup()
	{
		Camera cam;
		GameObject curtain;
		GameObject root = Root("ExitPopup", out cam, out curtain);
		GameObject window = Window(root.transform);
		Label("Question", window.transform, "Quit the game?", 0f, 1f);
		Button("YesButton", window.transform, "Yes", -2f, -2f);
		Button("NoButton", window.transform, "No", 2f, -2f);

		Add<ExitPopupHandler>(root, "cam", cam, "curtain", curtain);
		return root;
	}
}
