using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using JsonFx.Json;
using Alrelix;

/// <summary>
/// Drives the level editor scene: wires EditConditions actions, reads and writes per-level JSON
/// files, and previews the ground wall.
/// </summary>
public class EditorSceneHandler : MonoBehaviour, IGameScene, IHandlerBase
{
	/// <summary>
	/// prefab 인스펙터
	/// </summary>
	[SerializeField] Camera cam;
	[SerializeField] GameObject curtain;
	/// <summary>
	/// 씬 인스펙터
	/// </summary>
	public EditConditions conditions;
	public WaypointManager pointManager;
	[SerializeField] tk2dTextMesh packageNameLabel;
	[SerializeField] tk2dTextMesh levelNumberLabel;
	[SerializeField] Wall wall;
	public static Action OnWillNeedWaypointEditorRefresh;
	public static Action OnDidEnable;
	Data.Level currentLevel;

	void Update()
	{
		// Play
		if(Input.GetKeyDown(KeyCode.D)) {
			OnPlay();
		}

		// Next Level
		if(Input.GetKeyDown(KeyCode.L)) {
			MoveToNextLevel();
		}

		// Prev Level
		if(Input.GetKeyDown(KeyCode.K)) {
			MoveToPrevLevel();
		}
    }

	public void DoDataExchange() {}

	public void OnEnterScene(object param)
	{
		conditions.OnNew += OnNew;
		conditions.OnSave += OnSave;
		conditions.OnLoadLevel += OnLoadLevel;
		conditions.OnMerge += OnMerge;
		conditions.OnPlay += OnPlay;
		conditions.OnRoundPath += OnRoundPath;
		conditions.OnDrawLineAtGameScene += OnDrawLineAtGameScene;

		if(OnDidEnable != null) {
			OnDidEnable();
		}
	}

	/// <summary>
	/// Unsubscribes every handler added in OnEnterScene so re-entering the scene does not invoke
	/// them twice.
	/// </summary>
	public void OnLeaveScene()
	{
		conditions.OnNew -= OnNew;
		conditions.OnSave -= OnSave;
		conditions.OnLoadLevel -= OnLoadLevel;
		conditions.OnMerge -= OnMerge;
		conditions.OnPlay -= OnPlay;
		conditions.OnRoundPath -= OnRoundPath;
		conditions.OnDrawLineAtGameScene -= OnDrawLineAtGameScene;
	}

	void OnNew()
	{
		/// 초기화할 대상을 생성
		Data.Level initLevelData = new Data.Level();
		/// 모든 볼을 파괴
		conditions.ResetAllBalls();
		conditions.ResetAllStars();

		/// 인터페이스 조건으로 일단 초기화
		int levelNo = conditions.levelNumber - 1;	/// 레벨넘버는 1부터 시작이지만 데이터 인덱스는 0부터 시작이다.
		initLevelData.type = (int)conditions.type;
		initLevelData.index = levelNo;
		initLevelData.isEndless = this.conditions.isEndless ? 1 : 0;
		initLevelData.lifeCount = this.conditions.lifeCount;
		initLevelData.ballCount = this.conditions.ballCount;
		initLevelData.ballSpeed = this.conditions.ballSpeed;
		initLevelData.targetPercent = this.conditions.targetPercent;
		initLevelData.maxSlicerDisplayCount = this.conditions.maxSlicerDisplayCount;
		initLevelData.limitSlicerUseCount = this.conditions.limitSlicerUseCount;

		/// 기본 경로
		List<Vector3> pathData = GetPathData();
		// The new level's ground points are truncated to whole numbers, unlike OnSave, which keeps
		// 2 decimals.
		initLevelData.groundPath = new double[pathData.Count * 2];	/// x, y 때문에 배열이 두배
		for(int i = 0, j = 0; j < pathData.Count*2; j+=2, i++) {
			initLevelData.groundPath[j] = (int)(pathData[i].x);
			initLevelData.groundPath[j + 1] = (int)(pathData[i].y);
		}

		/// 초기화 
		initLevelData.ballPositions = new double[2];
		initLevelData.ballDirections = new double[2];
		initLevelData.starPositions = new double[2];
		initLevelData.slicerOrders = string.Empty;

		/// 초기화 정보를 인터페이스에 반영
		conditions.SetConditionsToInspector(initLevelData);

		Debug.Log ("----- New Level ----- ");
	}

	void OnSave()
	{
		Data.Level saveLevelData = new Data.Level();

		/// 인터페이스 조건으로 일단 저장
		saveLevelData.index = conditions.levelNumber - 1;
		saveLevelData.type = (int)conditions.type;
		saveLevelData.isEndless = conditions.isEndless ? 1 : 0;
		saveLevelData.lifeCount = conditions.lifeCount;
		saveLevelData.ballCount = conditions.ballCount;
		saveLevelData.ballSpeed = conditions.ballSpeed;
		saveLevelData.targetPercent = conditions.targetPercent;
		saveLevelData.maxSlicerDisplayCount = conditions.maxSlicerDisplayCount;
		saveLevelData.limitSlicerUseCount = conditions.limitSlicerUseCount;

		/// 경로
		List<Vector3> pathData = GetPathData();
		saveLevelData.groundPath = new double[pathData.Count * 2];	/// x, y 때문에 배열이 두배

		for(int i = 0, j = 0; j < pathData.Count*2; j+=2, i++) {
			saveLevelData.groundPath[j] = System.Math.Round(pathData[i].x, 2);
			saveLevelData.groundPath[j + 1] = System.Math.Round(pathData[i].y, 2);
		}

		/// 볼
		saveLevelData.ballPositions = conditions.GetBallPositions();
		saveLevelData.ballDirections = conditions.GetBallDirections();
		/// 별
		saveLevelData.starPositions = conditions.GetStarPositions();

		/// 슬라이서가 표시되는 순서
		saveLevelData.slicerOrders = conditions.slicerOrders;

		/// 파일로 저장
		SaveLevelToFile(saveLevelData);
		Debug.Log ("----- Level Save ----- ");
	}

	/// <summary>
	/// Writes every split level file of the package into one JSON array at
	/// Assets/Data/text/pkg_&lt;package&gt;.txt, replacing any existing file.
	/// </summary>
	void OnMerge()
	{
		string packageName = conditions.packageName;
		string filePath = "Assets/Data/text/pkg_" + packageName + ".txt";

		string str = SerializeAllLevelAtPath(packageName);
		File.WriteAllText(filePath, str);
		Debug.Log(" -----  merge  -----" + str);
	}

	void OnPlay()
	{
		Scene.ChangeTo("PlayScene", LoadLevelFromFile(conditions.levelNumber));
	}

	void OnLoadLevel(int levelIndex)
	{
		LoadLevel(levelIndex);
	}


	/// <summary>
	/// 클리핑 됐을 경우 맞춰놓은 위치에 공이 날라가는 버그를 방지하기 위해 지형 영역을 보정합니다. 
	/// </summary>
	List<Vector3> GetPathData() {
		List<Vector3> path = pointManager.selected.points;
		/// slicer가 지형에 근접했을 때 플레이 화면에 잘릴 수 있기 때문에 보정 시켜줍니다. 
		for(int i = 0; i < path.Count - 1; i++) {			/// 첫 인덱스와 끝 인덱스는 값이 같으니까 연산하지 않도록 -1 해준다. 
			Vector3 point = path[i];
			if(path[i].x < 0) {
				point.x = 0;
			} else if(path[i].x > 10) {
				point.x = 10;
			}
			if(path[i].y < 0) {
				point.y = 0;
			} else if(path[i].y > 10) {
				point.y = 10;
			}
			path[i] = point;
		}

		return path;
	}

	/// <summary>
	/// Clears balls and stars before reading, so a missing file still leaves the editor empty.
	/// Index here is the 1-based file number.
	/// </summary>
	bool LoadLevel(int index)
	{
		conditions.ResetAllBalls();
		conditions.ResetAllStars();

		Data.Level level = LoadLevelFromFile(index);	/// 레벨넘버만 가지고 파일을 읽어옴		

		if(level == null) {
			return false;
		}

		currentLevel = level;
		/// 경로를 에디터로 표시합니다. 
		Vector2[] path = level.GetGroundPath();
		List<Vector3> points = new List<Vector3>();
		for(int i = 0; i < path.Length; i++) {
			points.Add(new Vector3(path[i].x, path[i].y, 0));
		}
		pointManager.selected.points = points;

		/// 읽어온 레벨정보를 인터페이스에 표시
		conditions.SetConditionsToInspector(level);

		/// 경로 UI를 다시 그리도록 요청
		if(OnWillNeedWaypointEditorRefresh != null) {
			OnWillNeedWaypointEditorRefresh();
		}

		Debug.Log("Level : " + level.index);

		UpdatePackageAndLevelNumberLabel();

		return true;
	}

	void UpdatePackageAndLevelNumberLabel()
	{
		packageNameLabel.text = conditions.packageName;
		packageNameLabel.Commit();

		levelNumberLabel.text = conditions.levelNumber.ToString();
		levelNumberLabel.Commit();
	}

	/// <summary>
	/// Rounds each path point to the given number of decimals and drops z to 0, after the 0..10
	/// clamp has been applied.
	/// </summary>
	void OnRoundPath(int point)
	{
		List<Vector3> path = GetPathData();
		for(int i = 0; i < path.Count; i++) {
			float x = (float)System.Math.Round(path[i].x, point);
			float y = (float)System.Math.Round(path[i].y, point);
			path[i] = new Vector3(x, y, 0);
		}

		pointManager.selected.points = path;
	}

	// 파일
	void SaveLevelToFile(Data.Level level)
	{
		string serialzeStr = JsonWriter.Serialize(level);
		// The file name is index + 1, so index 0 is saved as 1.txt.
		string filePath = string.Format("{0}/{1}.txt", GetSplitTextPath(conditions.packageName), level.index + 1);	/// 저장하는 값은 인덱스에 1을 더해줍니다. 레벨의 인덱스는 0부터 시작이지만 파일 이름은 1부터 시작입니다.
		File.WriteAllText(filePath, serialzeStr);
		Debug.Log("EditorSceneHandler.SaveLevelToFile : " + filePath);
	}

	Data.Level LoadLevelFromFile(int index)
	{	/// 받아온 인덱스로 데이터를 전부 찾아야 한다. 
		string path = string.Format("{0}/{1}.txt", GetSplitTextPath(conditions.packageName), index);
		if(!File.Exists(path)) {
			Debug.LogError(string.Format("{1} / {0}.txt 없는 레벨입니다. 레벨파일을 만들어주세요", index, conditions.packageName));
			return null;
		}
		Debug.Log("LevelEditorSceneHandler.LoadLevel : " + path);
		string fileText = File.ReadAllText(path);
		Data.Level loadLevelData = JsonReader.Deserialize<Data.Level>(fileText);
		return loadLevelData;
	}

	/// <summary>
	/// Reads 1.txt, 2.txt and so on, up to the number of .txt files found, and stops at the first
	/// gap. Later files are then left out of the merge.
	/// </summary>
	string SerializeAllLevelAtPath(string packageName)
	{
		string[] path = Directory.GetFiles(GetSplitTextPath(packageName), "*.txt");
		int length = path.Length;
		List<Data.Level> levels = new List<Data.Level>();
		for(int i = 0; i < length; i++) {
			string filePath = string.Format("{0}/{1}.txt", GetSplitTextPath(packageName), i + 1);
			if(!File.Exists(filePath)) {
				Debug.LogError(string.Format("{1} / {0}.txt 없는 레벨입니다. 레벨파일을 만들어주세요", i + 1, conditions.packageName));
				break;
			}
			Data.Level loadLevelData = JsonReader.Deserialize<Data.Level>(File.ReadAllText(filePath));

            levels.Add(loadLevelData);
            
		}
		return JsonWriter.Serialize(levels);
	}

	string GetSplitTextPath(string packageName)
	{
		return "Assets/Data/text/levels/" + packageName;
	}

	void MoveToNextLevel()
	{
		// currentLevel is null until a level has loaded; until then these keys do nothing.
		if(currentLevel == null) return;
		LoadLevel(currentLevel.index + 2);	/// 원래는 index + 1 이여야 하지만 쿼리시 하나 낮은 레벨을 주기때문에 +2로 처리해줍니다. *이상하긴 하지만 테스트시에만 사용하는 기능이라 일단 이렇게 처리합니다. 
		wall.gameObject.SetActive(false);
	}

	void MoveToPrevLevel()
	{
		if(currentLevel == null) return;
		LoadLevel(currentLevel.index);	/// 원래는 index + 1 - 1 이여야 하지만 쿼리시 하나 낮은 레벨을 주기때문에 -1 이 필요없습니다. *이상하긴 하지만 테스트시에만 사용하는 기능이라 일단 이렇게 처리합니다. 
		wall.gameObject.SetActive(false);
	}

	void OnDrawLineAtGameScene()
	{	/// 경로 정보를 가지고 있고 waypoint로 떨어지지 않은 원본 point를 닫힌 곡선으로 연장해줍니다. 
		// Works on a copy so that closing the loop does not add a duplicate point to the editor
		// path.
		List<Vector3> originPoints = new List<Vector3>(pointManager.selected.points);
		originPoints.Add(originPoints[0]);

		wall.Build(MHUtil.ConvertToVector2(originPoints.ToArray()));
		wall.gameObject.SetActive(true);
	}
}
