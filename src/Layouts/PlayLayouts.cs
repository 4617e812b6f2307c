using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The play scene, the play area it shares with the tutorial, the pooled play prefabs and the
/// clear and tutorial popups. The board's 0..10 square lies on world x -5..5, y -3.7..6.3.
/// </summary>
public static partial class Layouts
{
	static readonly Vector3 BOARD_POSITION = new Vector3(-5f, -3.7f, 0f);

	static void RegisterPlay()
	{
		Layout("PlayScene", BuildPlayScene);
		Layout("ClearPopup", BuildClearPopup);
		Layout("TutorialPopup", BuildTutorialPopup);
		Prefab("ball", BuildBall);
		Prefab("brick", BuildBrick);
		Prefab("slicer", BuildSlicer);
		Prefab("star", BuildStar);
		Prefab("ScoreLabel", BuildScoreLabel);
		Prefab("SlicerDie", BuildSlicerDie);
	}

	/// <summary>The mission bar above the board and the slicer row below it.</summary>
	static Dimension BuildDimension(Transform parent)
	{
		GameObject go = Node("Dimension", parent);

		GameObject missionGO = Node("Mission", go.transform, 0f, 7.5f);
		tk2dTextMesh percent = Label("PercentLabel", missionGO.transform, string.Empty, -3f, 0f);
		tk2dTiledSprite progressBar = Node("ProgressBar", missionGO.transform, -3f, -0.8f).AddComponent<tk2dTiledSprite>();
		ParticleSystem trace = Particle("ProgressTrace", progressBar.transform);
		GameObject lifeRoot = Node("LifeRoot", missionGO.transform, 3f, 0f);
		tk2dTextMesh life = Label("LifeLabel", lifeRoot.transform, string.Empty);
		tk2dTextMesh time = Label("TimeLabel", missionGO.transform, string.Empty, 3f, -0.8f);
		Mission mission = Add<Mission>(missionGO, "percentLabel", percent, "progressBar", progressBar, "lifeCountRoot", lifeRoot,
			"lifeCountLabel", life, "timeLabel", time, "progressTraceParticle", trace.transform);

		GameObject boardGO = Node("Board", go.transform, BOARD_POSITION.x, BOARD_POSITION.y);
		Ground background = BuildGround("Background", boardGO.transform, 1f);
		Ground ground = BuildGround("Ground", boardGO.transform, 0.5f);
		Wall wall = BuildWall(boardGO.transform);
		Board board = Add<Board>(boardGO, "wall", wall, "ground", ground, "background", background);

		Transform slicerContainer = Node("SlicerContainer", go.transform, 0f, -6.5f).transform;
		return Add<Dimension>(go, "mission", mission, "board", board, "slicerContainer", slicerContainer);
	}

	static Ground BuildGround(string name, Transform parent, float z)
	{
		GameObject go = Node(name, parent, 0f, 0f, z);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<Ground>();
	}

	static Wall BuildWall(Transform parent)
	{
		GameObject go = Node("Wall", parent);
		LineRenderer line = go.AddComponent<LineRenderer>();
		return Add<Wall>(go, "lineRenderer", line);
	}

	static GameObject BuildPlayScene()
	{
		Camera cam;
		GameObject curtain;
		GameObject root = Root("PlayScene", out cam, out curtain);
		Dimension dimension = BuildDimension(root.transform);
		Pocket pocket = BuildPocket(root.transform, 3f, 9f);
		Button("BackButton", root.transform, "Back", -4f, 9f);
		BuildBooster("FastBooster", root.transform, GameBooster.TYPE.SLICER_FAST, -2.5f);
		BuildBooster("TrashBooster", root.transform, GameBooster.TYPE.SLICER_TRASH, 2.5f);

		Add<PlaySceneHandler>(root, "cam", cam, "curtain", curtain, "dimension", dimension, "pocket", pocket);
		return root;
	}

	static void BuildBooster(string name, Transform parent, GameBooster.TYPE type, float x)
	{
		GameObject go = Node(name, parent, x, -9f);
		Transform icon = Sprite("Icon", go.transform, type.ToString().ToLower()).transform;
		tk2dTextMesh price = Label("PriceLabel", go.transform, string.Empty, 0f, -0.6f);
		GameObject[] toggles = { Sprite("ToggleOff", go.transform, "toggle_off").gameObject, Sprite("ToggleOn", go.transform, "toggle_on").gameObject };
		Add<GameBooster>(go, "type", type, "priceLabel", price, "icon", icon, "toggles", toggles);
	}

	static GameObject BuildBall()
	{
		GameObject go = Sprite("ball", null, "ball").gameObject;
		Rigidbody2D body = go.AddComponent<Rigidbody2D>();
		go.AddComponent<CircleCollider2D>().radius = 0.15f;
		Add<Ball>(go, "rigidbody2D", body);
		return go;
	}

	static GameObject BuildBrick()
	{
		GameObject go = Node("brick", null);
		go.tag = "Brick";
		go.AddComponent<BoxCollider2D>();
		go.AddComponent<Brick>();
		return go;
	}

	static GameObject BuildSlicer()
	{
		GameObject go = Node("slicer", null);
		CircleCollider2D collider = go.AddComponent<CircleCollider2D>();
		collider.radius = 0.6f;
		tk2dSprite image = Sprite("Image", go.transform, string.Empty);
		SlicerLine line1 = BuildSlicerLine("Line1", go.transform);
		SlicerLine line2 = BuildSlicerLine("Line2", go.transform);
		GameObject rotationSign = Sprite("RotationSign", go.transform, "rotate_sign", 0.5f, 0.5f).gameObject;
		GameObject rotateImage = Sprite("RotateImage", go.transform, "slicer_rotate").gameObject;
		GameObject fastParticle = Inactive(Particle("FastParticle", go.transform).gameObject);

		Add<Slicer>(go, "image", image, "collider", collider, "line1", line1, "line2", line2, "rotationSign", rotationSign,
			"rotateSlicerImage", rotateImage, "fastParticle", fastParticle);
		return go;
	}

	static SlicerLine BuildSlicerLine(string name, Transform parent)
	{
		GameObject go = Node(name, parent);
		LineRenderer line = go.AddComponent<LineRenderer>();
		line.positionCount = 2;
		EdgeCollider2D edge = go.AddComponent<EdgeCollider2D>();
		edge.edgeRadius = 0.05f;
		return Add<SlicerLine>(go, "lineRenderer", line, "edgeCol", edge);
	}

	static GameObject BuildStar()
	{
		tk2dSprite sprite = Sprite("star", null, "star");
		Add<Star>(sprite.gameObject, "sprite", sprite);
		return sprite.gameObject;
	}

	static GameObject BuildScoreLabel()
	{
		tk2dTextMesh label = Label("ScoreLabel", null, string.Empty);
		Add<ScoreLabel>(label.gameObject, "label", label);
		return label.gameObject;
	}

	static GameObject BuildSlicerDie()
	{
		GameObject go = Node("SlicerDie", null);
		ParticleSystem[] particles = { Particle("Spark", go.transform), Particle("Smoke", go.transform) };
		Add<ParticlePlayer>(go, "particleSystems", particles);
		return go;
	}

	static GameObject BuildClearPopup()
	{
		Camera cam;
		GameObject curtain;
		GameObject root = Root("ClearPopup", out cam, out curtain);
		GameObject window = Window(root.transform);
		Sprite("Light", window.transform, "light", 0f, 4f).gameObject.AddComponent<SimpleRotate>();
		Label("Title", window.transform, "Clear!", 0f, 6f);

		GameObject ringRoot = Node("Rings", window.transform, 0f, 4f);
		Transform[] rings = new Transform[3];
		GameObject[] stars = new GameObject[3];
		for(int i = 0; i < 3; i++) {
			rings[i] = Sprite("Ring" + i, ringRoot.transform, "ring").transform;
			stars[i] = Sprite("Star" + i, window.transform, "star", (i - 1) * 1.5f, 4f).gameObject;
		}
		ConcentricAnimation concentric = Add<ConcentricAnimation>(ringRoot, "objectSequence", rings);
		tk2dTextMesh stageCount = Label("StageCountLabel", window.transform, string.Empty, 0f, 4f);

		GameObject bonus = Node("StarBonus", window.transform, 0f, 1f);
		tk2dTextMesh progress = Label("ProgressLabel", bonus.transform, string.Empty);
		tk2dSprite reward = Sprite("RewardImage", bonus.transform, string.Empty, -2f, 0f);
		Image radial = Node("ProgressRadial", bonus.transform).AddComponent<Image>();
		Transform bonusBox = Sprite("BonusBox", bonus.transform, "bonus_box", 2f, 0f).transform;
		Transform bubble = Sprite("Bubble", bonusBox, "bubble", 3.2f, 1.5f).transform;
		StarBonus starBonus = Add<StarBonus>(bonus, "progressLabel", progress, "rewardImage", reward, "progressRadial", radial,
			"bonusBox", bonusBox, "bonusBubble", bubble);

		GameObject presentRoot = Node("Presents", window.transform, 0f, -2f);
		Present[] presents = new Present[3];
		for(int i = 0; i < 3; i++) {
			GameObject present = Node("Present", presentRoot.transform, (i - 1) * 2.5f, 0f);
			GameObject box = Sprite("Box", present.transform, "present_box").gameObject;
			GameObject rewardGO = Inactive(Sprite("Reward", present.transform, "gem").gameObject);
			tk2dTextMesh amount = Label("Amount", rewardGO.transform, string.Empty, 0f, -0.8f);
			GameObject selection = Inactive(Sprite("Selection", present.transform, "selection").gameObject);
			presents[i] = Add<Present>(present, "box", box, "reward", rewardGO, "label", amount, "selection", selection);
		}
		Button("NextButton", window.transform, "Next", 2f, -5f);
		Button("HomeButton", window.transform, "Home", -2f, -5f);
		Pocket pocket = BuildPocket(root.transform, 3f, 9f);

		Add<ClearPopupHandler>(root, "cam", cam, "curtain", curtain, "stars", stars, "stageCountLabel", stageCount,
			"concentric", concentric, "starBonus", starBonus, "presentRoot", presentRoot, "presents", presents, "pocket", pocket);
		return root;
	}

	static readonly string[] TUTORIAL_TEXTS =
	{
		"Drag the slicer into the box",
		"Drag the slicer into the box to cut off the star",
		"Cut off the side without a ball",
		"Tap a slicer to turn it",
		"Cut off the side without a ball",
		"A ball hit the line! Try again",
	};

	static GameObject BuildTutorialPopup()
	{
		Camera cam;
		GameObject curtain;
		GameObject root = Root("TutorialPopup", out cam, out curtain);
		Dimension dimension = BuildDimension(root.transform);

		GameObject starRoot = Node("StarRoot", root.transform, -3f, 9f);
		tk2dSprite[] starImages = new tk2dSprite[3];
		for(int i = 0; i < 3; i++) {
			starImages[i] = Sprite("StarImage" + i, starRoot.transform, "star", i * 1f, 0f);
			starImages[i].gameObject.SetActive(false);
		}
		Transform hand = Inactive(Sprite("Hand", root.transform, "hand").gameObject).transform;
		GameObject[] masks = new GameObject[2];
		Vector2[] maskCentres = { new Vector2(8f, 5f), new Vector2(3f, 7f) };
		for(int i = 0; i < masks.Length; i++) {
			masks[i] = Inactive(Sprite("Mask" + i, root.transform, "mask", BOARD_POSITION.x + maskCentres[i].x, BOARD_POSITION.y + maskCentres[i].y).gameObject);
		}
		GameObject[] labels = new GameObject[TUTORIAL_TEXTS.Length];
		for(int i = 0; i < labels.Length; i++) {
			labels[i] = Inactive(Label("Label" + i, root.transform, TUTORIAL_TEXTS[i], 0f, -8.5f).gameObject);
		}
		GameObject begin = Label("Begin", root.transform, "Let's learn how to slice!", 0f, 9f).gameObject;
		GameObject end = Inactive(Label("End", root.transform, "Well done!", 0f, 0f).gameObject);
		Button("OkButton", end.transform, "OK", 0f, -2f);
		GameObject closeButton = Button("CloseButton", root.transform, "Close", 4f, 9f);
		ParticleSystem coloredPaper = Particle("ColoredPaper", root.transform, 0f, 8f);
		GameObject rotateGuide = Inactive(Label("RotateGuideLabel", root.transform, TUTORIAL_TEXTS[3], 0f, -9.5f).gameObject);

		Add<TutorialPopupHandler>(root, "cam", cam, "curtain", curtain, "dimension", dimension, "starImages", starImages,
			"hand", hand, "masks", masks, "labels", labels, "beginEnd", new GameObject[] { begin, end }, "starRoot", starRoot,
			"closeButton", closeButton, "coloredPaper", coloredPaper, "rotateGuideLabel", rotateGuide);
		return root;
	}
}
