/*
 * Holds the level settings shown in the editor's inspector, passes editor commands on to whatever
 * handler subscribes to its actions, and keeps the pooled star and ball objects of the level being
 * edited. Loading fills the fields and spawns objects from a Data.Level's flat coordinate arrays.
 * Saving goes the other way and reads the objects back into flat arrays rounded to two decimals.
 * Objects come from GOPool under the names EditorStar and EditorBall, and are deactivated and
 * returned with Abandon. SetConditionsToInspector only appends to the lists, so the Reset methods
 * must run first when replacing a level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alpha;

public class EditConditions : MonoBehaviour {
	/// <summary>
	/// Each action is raised by the public method of the same name below; that method does nothing
	/// when no handler is attached.
	/// </summary>
	public Action OnNew;
	public Action OnSave;
	public Action<int> OnLoadLevel;
	public Action OnMerge;
	public Action OnPlay;
	public Action<int> OnRoundPath;
	public Action OnDrawLineAtGameScene;

	/// <summary>
	/// 스테이지 정보
	/// </summary>
	public string packageName = string.Empty;
	/// <summary>
	/// One-based, unlike Data.Level.index; index 0 is shown as level 1.
	/// </summary>
	public int levelNumber = 1;
	public Mission.TYPE type;
	public bool isEndless;
	public int ballCount;
	public int ballSpeed;
	public int lifeCount;
	public int maxSlicerDisplayCount;
	public int targetPercent;
	public float ballSlowAmount = 1f;
	public int limitSlicerUseCount;
	public List<EditorBall> balls = new List<EditorBall>();
	public List<EditorStar> stars = new List<EditorStar>();
	public string slicerOrders = string.Empty;

	void Update () {

	}

	public void New()
	{
		if(OnNew != null) {
			OnNew();
		}
	}

	public void Save()
	{
		if(OnSave != null) {
			OnSave();
		}
	}

	public void LoadLevel(int index)
	{
		if(OnLoadLevel != null) {
			OnLoadLevel(index);
		}
	}

	public void Merge()
	{
		if(OnMerge != null) {
			OnMerge();
		}
	}

	public void Play()
	{
		if(OnPlay != null) {
			OnPlay();
		}
	}

	public void RoundPath(int point)
	{
		if(OnRoundPath != null) {
			OnRoundPath(point);
		}
	}

	public void DrawLineAtGameScene()
	{
		if(OnDrawLineAtGameScene != null) {
			OnDrawLineAtGameScene();
		}
	}

	public Data.Level GetConditionsFromInspector(Data.Level _level)
	{
		return _level;
	}

	public void SetConditionsToInspector(Data.Level _level)
	{
		// Data.Level stores this flag as an int, and only 1 counts as true.
		isEndless = _level.isEndless == 1;
		levelNumber = _level.index;
		type = (Mission.TYPE)_level.type;
		lifeCount = _level.lifeCount;
		maxSlicerDisplayCount = _level.maxSlicerDisplayCount;
		ballCount = _level.ballCount;
		ballSpeed = _level.ballSpeed;
		targetPercent = (int)_level.targetPercent;
		limitSlicerUseCount = _level.limitSlicerUseCount;
		if(_level.ballPositions.Length > 0) {
			GenerateBalls(_level);
		}
		if(_level.starPositions.Length > 0) {
			GenerateStars(_level);
		}
		slicerOrders = _level.slicerOrders;
		// Overwrites the assignment above so the field ends one-based: index 4 becomes level 5.
		levelNumber = _level.index + 1;
	}

	public void AddStar()
	{
		EditorStar star = GOPool.GetItem<EditorStar>("EditorStar", transform);
		star.Reset();
		stars.Add(star);
	}

	public void ResetAllStars()
	{
		for(int i = 0; i < stars.Count; i++) {
			stars[i].gameObject.SetActive(false);
			GOPool.Abandon(stars[i].gameObject);
		}
		stars.Clear();
	}

	void GenerateStars(Data.Level level)
	{
		// Positions are stored flat as x, y pairs, so 6 values give 3 stars and an odd trailing
		// value is dropped by the integer division; stars are placed at z = -1.
		int starCount = level.starPositions.Length / 2;
		for(int i = 0; i < starCount; i++) {
			EditorStar star = GOPool.GetItem<EditorStar>("EditorStar", transform);
			float posX = (float)level.starPositions[i * 2];
			float posY = (float)level.starPositions[i * 2 + 1];
			star.Initialize(new Vector3(posX, posY, -1f));
			stars.Add(star);
		}
	}

	public double[] GetStarPositions()
	{
		List<double> output = new List<double>();
		for(int i = 0; i < stars.Count; ++i) {
			// Rounded to two decimals, so 3.14159 is saved as 3.14, with two entries per star.
			output.Add(System.Math.Round(stars[i].transform.localPosition.x, 2));
			output.Add(System.Math.Round(stars[i].transform.localPosition.y, 2));
		}
		return output.ToArray();
	}

	public void AddBall()
	{
		EditorBall ball = GOPool.GetItem<EditorBall>("EditorBall", transform);
		ball.Reset();
		balls.Add(ball);
	}

	/// <summary>
	/// ballCount drops only when the ball is found and removed, which keeps it in step with the
	/// list; an empty list or an unknown ball changes nothing.
	/// </summary>
	public void RemoveBall(EditorBall ball)
	{
		for(int i = 0; i < balls.Count; i++) {
			if(balls.Contains(ball)) {
				balls.Remove(ball);
				ball.gameObject.SetActive(false);
				GOPool.Abandon(ball.gameObject);
				ballCount--;
				break;
			}
		}
	}

	public void ResetAllBalls()
	{
		for(int i = 0; i < balls.Count; i++) {
			balls[i].gameObject.SetActive(false);
			GOPool.Abandon(balls[i].gameObject);
		}
		balls.Clear();
	}

	void GenerateBalls(Data.Level level)
	{
		int posCount = level.ballPositions.Length / 2;
		int posDirection = level.ballDirections.Length / 2;
		// Spawns level.ballCount balls, which may differ from the number of stored pairs; a ball
		// beyond either the position pairs or the direction pairs is added without Initialize
		// being called.
		for(int i = 0; i < level.ballCount; i++) {
			EditorBall ball = GOPool.GetItem<EditorBall>("EditorBall", transform);
			float posX = 0f;
			float posY = 0f;
			if(i < posCount && i < posDirection) {
				posX = (float)level.ballPositions[i * 2];
				posY = (float)level.ballPositions[i * 2 + 1];
				float dirX = (float)level.ballDirections[i * 2];
				float dirY = (float)level.ballDirections[i * 2 + 1];
				ball.Initialize(new Vector3(posX, posY, -1f), new Vector3(dirX, dirY, 0f));
			}
			balls.Add(ball);
		}
	}

	public double[] GetBallPositions()
	{
		List<double> output = new List<double>();
		for(int i = 0; i < balls.Count; ++i) {
			output.Add(System.Math.Round(balls[i].transform.localPosition.x, 2));
			output.Add(System.Math.Round(balls[i].transform.localPosition.y, 2));
		}
		return output.ToArray();
	}

	public double[] GetBallDirections()
	{
		List<double> output = new List<double>();
		for(int i = 0; i < balls.Count; ++i) {
			// The ball's transform.right is saved as its direction pair, which GenerateBalls later
			// passes back to Initialize.
			output.Add(System.Math.Round(balls[i].transform.right.x, 2));
			output.Add(System.Math.Round(balls[i].transform.right.y, 2));
		}
		return output.ToArray();
	}
}
