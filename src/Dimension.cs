/*
 * Runs one playing field: it places balls, stars and a tray of slicers on the board and reacts to
 * the static slicer events it subscribes to while enabled. A slicer dropped on the board starts
 * extending and slows the balls. Each line end that reaches the wall is stored by brick index, and
 * the second one triggers the capture: the wall splits into two polygons, one is kept, and balls
 * and stars in the other are killed or reported. A ball hitting an extending slicer costs a life
 * instead. BeginNewGame must run first, since later calls read the level data it stores.
 */
using Data;
using System;
using System.Collections.Generic;
using Alpha;
using UnityEngine;

public class Dimension : MonoBehaviour
{
    /// <summary>
    /// Raised after a capture with the not-yet-captured stars that lie inside the discarded
    /// polygon; Mission adds their count to its gained stars.
    /// </summary>
    public static Action<List<Star>> OnDidGetStar;
    public static Action OnDidBeginNewGame;
    public static Action OnDidBeginSlicerExtend;
    public static Action OnDidSlicerDie;
    public static Action OnDidGenerateSlicer;

    /// <summary>
    /// Static so Mission.Update can read it without a reference; BeginNewGame and BeginNextStage
    /// clear it and SetPause sets it.
    /// </summary>
    public static bool Pause { get; private set; }

    private const float BALL_SPEED = 100f;
    private const int MAX_STAR_COUNT = 3;

    public Mission mission;
    public Board board;
    public Transform slicerContainer;
    

    private Data.Level currentLevelData;
    private List<Ball> balls = new List<Ball>();
    private List<Star> stars = new List<Star>();

    private List<Slicer> slicers = new List<Slicer>();
    /// <summary>
    /// Each entry packs a slicer type as value % 6 and a reverse flag as value / 6 == 1, so 8 means
    /// type 2 reversed; entries are used in order, indexed by generatedSlicerCount.
    /// </summary>
    private List<int> slicerOrders = new List<int>();
    private int generatedSlicerCount;

    public int UsedSlicerCount { get; private set; }
    public int DestoryedBallCount { get; private set; }
    public float CapturedLandAmount { get; private set; }

    /// <summary>
    /// Keyed by the wall brick index the line end hit, valued with the hit point in board-local
    /// coordinates. It holds at most two entries before a capture consumes them, and it is cleared
    /// after a capture, a crash or a new game or stage. Dictionary.Add throws if both ends report
    /// the same brick index.
    /// </summary>
    private Dictionary<int, Vector3> reachedLineInfoDic = new Dictionary<int, Vector3>();

    /// <summary>
    /// Handlers are attached only while enabled, so a disabled field ignores drops and wall hits.
    /// </summary>
    private void OnEnable()
    {
        SlicerLine.OnDidReachAtWall += OnDidReachSlicerLineAtWall;
        Slicer.OnDidMouseUp += OnDidSlicerMouseUp;
    }

    private void OnDisable()
    {
        SlicerLine.OnDidReachAtWall -= OnDidReachSlicerLineAtWall;
        Slicer.OnDidMouseUp -= OnDidSlicerMouseUp;
    }

    private void OnDidSlicerMouseUp(Slicer slicer)
    {
        // In the first two tutorial steps (stepIndex 0 and 1) a drop is accepted only inside the
        // tutorial mask polygon and is snapped to the mask position; this branch neither slows
        // balls nor counts the slicer as used.
        if (TutorialPopupHandler.ON && TutorialPopupHandler.stepIndex < 2)
        {
            Vector3 p = slicer.transform.position - board.transform.position;
            if (MHUtil.IsPointInPolygon(p, TutorialPopupHandler.CurrentMaskArea))
            {
                BMSoundHelper.Play("slicer_drop", false, 1.0f);
                // The mask position is relative to the board, so adding the difference between the
                // board's and the slicer parent's local positions expresses it in the slicer
                // parent's space.
                Vector3 diff = board.transform.localPosition - slicer.transform.parent.localPosition;
                slicer.transform.localPosition = TutorialPopupHandler.CurrentMaskPos + new Vector2(diff.x, diff.y);
                slicer.BeginExtend();
                if (OnDidBeginSlicerExtend != null) OnDidBeginSlicerExtend();

            }
            else
            {
                slicer.Return();
            }

            // Returning here keeps the normal drop rules below from also running during the
            // tutorial.
            return;
        }


        // The slicer position is made board-relative before the test; a drop outside the board
        // sends the slicer back to the tray.
        if (board.IsPositionOnBoard(slicer.transform.position - board.transform.position))
        {
            BMSoundHelper.Play("slicer_drop", false, 1.0f);
            slicer.BeginExtend();
            // Balls stay slowed while the slicer extends; SpeedUpAllBalls restores them after
            // either a capture or a crash.
            SpeedDownAllBalls();
            UsedSlicerCount++;
            if (OnDidBeginSlicerExtend != null) OnDidBeginSlicerExtend();
        }
        else
        {
            slicer.Return();
        }
    }

    /// <summary>
    /// Runs once per line end reaching the wall. The first call only records its hit; the second
    /// finds two entries and performs the capture, using this call's start point, made board-local,
    /// as the vertex both polygons share.
    /// </summary>
    private void OnDidReachSlicerLineAtWall(Vector3 start, Vector3 end, RaycastHit2D hitBrick)
    {
        StoreReachedSlicerLineInfo(start, end, hitBrick);

        if (reachedLineInfoDic.Count >= 2)
        {
            Vector3 targetPos = start - board.transform.position;
            // The slicer is removed before the capture is processed, and ANIMATING is cleared last
            // so a new slicer can only act after the board is updated.
            ResetSlicer(Slicer.Current);
            ProcessCapturedArea(targetPos, reachedLineInfoDic);
            SpeedUpAllBalls();
            Slicer.ANIMATING = false;
        }
    }

    /// <summary>
    /// Lowering LifeCount first lets Mission's setter raise its failure event when lives hit zero.
    /// In THREE missions a crash reports the goal as not reached and no new slicer is made; in
    /// other types a new tray is generated only while lives remain.
    /// </summary>
    private void OnDidSlicerCrashWithBall(Slicer slicer)
    {
        BMSoundHelper.Play("die", false, 1.0f);
        mission.LifeCount--;
        ResetSlicer(slicer);
        ResetReachedLineInfoDictionary();
        AnimateSliceDie(slicer.transform.position);
        Slicer.ANIMATING = false;
        if (OnDidSlicerDie != null) OnDidSlicerDie();

        if (mission.Type == Mission.TYPE.THREE)
        {
            if (mission.OnDidNotReachAtGoal != null) mission.OnDidNotReachAtGoal();
        }
        else if (mission.LifeCount > 0)
        {
            // GenerateSlicer returns early while any slicer in the tray is still active, so this
            // only refills an empty tray.
            GenerateSlicer();
        }

        SpeedUpAllBalls();
    }

    /// <summary>
    /// Order matters: everything is reset before generation, the ground is built before balls
    /// because random ball placement tests the board, and slicer orders are parsed before
    /// GenerateSlicer reads them. The mission starts last, after the board exists.
    /// </summary>
    public void BeginNewGame(Data.Level levelData, Color32 color)
    {
        currentLevelData = levelData;

        Pause = false;
        Slicer.ANIMATING = false;
        UsedSlicerCount = 0;
        generatedSlicerCount = 0;
        slicerOrders.Clear();
        ResetUserPlayData();
        ResetAllSlicers();
        ResetAllBalls();
        ResetAllStars();
        ResetReachedLineInfoDictionary();

        board.GenerateGround(levelData.GetWallPath(), levelData.GetGroundPath(), color);
        GenerateBalls(levelData);
        GenerateSlicerOrder(levelData);
        GenerateSlicer();
        GenerateStars(levelData);

        mission.BeginNewLevel(levelData, color);

        if (OnDidBeginNewGame != null) OnDidBeginNewGame();
    }

    /// <summary>
    /// Keeps the current level data and does not regenerate stars or slicer orders, so every slicer
    /// after this point gets a random type. The wall points, minus the last, give the mission the
    /// area the new target percent is measured against.
    /// </summary>
    public void BeginNextStage(float targetPercent)
    {
        Pause = false;
        Slicer.ANIMATING = false;
        UsedSlicerCount = 0;
        generatedSlicerCount = 0;
        slicerOrders.Clear();
        ResetAllSlicers();
        ResetAllBalls();
        ResetAllStars();
        ResetReachedLineInfoDictionary();
        board.FitGroundToBackgroundSize();
        GenerateBalls(currentLevelData);
        GenerateSlicer();
        mission.BeginNextStage(MHUtil.ConvertToVector2(MHUtil.RemoveLast(board.WallPoints)), targetPercent);
    }

    public void SetPause(bool needPause)
    {
        Pause = needPause;
    }

    private void GenerateBalls(Data.Level level)
    {
        // Positions and directions are flat pairs [x0, y0, x1, y1, ...]; integer division counts
        // whole pairs, so an array of length 5 yields 2 and its last value is ignored.
        int ballPosCount = level.ballPositions == null ? 0 : level.ballPositions.Length / 2;
        int ballDirCount = level.ballDirections == null ? 0 : level.ballDirections.Length / 2;

        for (int i = 0; i < level.ballCount; ++i)
        {
            Ball newBall;
            float x = 0;
            float y = 0;

            // A ball uses the level's fixed position and direction only when both exist for its
            // index; any extra ball up to ballCount is placed randomly.
            if (i < ballPosCount && i < ballDirCount)
            {
                x = (float)level.ballPositions[i * 2];
                y = (float)level.ballPositions[i * 2 + 1];
                float dirX = (float)level.ballDirections[i * 2];
                float dirY = (float)level.ballDirections[i * 2 + 1];
                newBall = Alpha.GOPool.GetItem<Ball>("ball", board.transform);
                // z of -1 puts balls in front of the ground mesh.
                newBall.Initialize(new Vector3(x, y, -1f), new Vector3(dirX, dirY, 0f), level.ballSpeed);
            }
            else
            {
                // Random candidates in the square from 1 to 9 that fall off the board decrement i
                // and are retried, so each placed ball lies on the board.
                x = UnityEngine.Random.Range(1f, 9f);
                y = UnityEngine.Random.Range(1f, 9f);

                if (!board.IsPositionOnBoard(new Vector2(x, y)))
                {
                    i--;
                    continue;
                }

                newBall = Alpha.GOPool.GetItem<Ball>("ball", board.transform);
                newBall.Initialize(new Vector3(x, y, -1f), UnityEngine.Random.insideUnitCircle, level.ballSpeed);
            }

            balls.Add(newBall);
        }
    }

    /// <summary>
    /// Hands each ball back through Abandon and then empties the list; balls already removed by
    /// KillBalls are not in it.
    /// </summary>
    public void ResetAllBalls()
    {
        for (int i = 0; i < balls.Count; ++i)
            balls[i].Abandon();
        balls.Clear();
    }

    public void AnimateKillAllBalls()
    {
        for (int i = 0; i < balls.Count; ++i)
            balls[i].AnimateKill();
    }

    /// <summary>
    /// Only active balls change speed; SpeedUpAllBalls below applies the same filter.
    /// </summary>
    private void SpeedDownAllBalls()
    {
        for (int i = 0; i < balls.Count; ++i)
        {
            if (balls[i].gameObject.activeSelf)
                balls[i].SpeedDown();
        }
    }

    private void SpeedUpAllBalls()
    {
        for (int i = 0; i < balls.Count; ++i)
        {
            if (balls[i].gameObject.activeSelf)
                balls[i].SpeedUp();
        }
    }

    /// <summary>
    /// A new tray of maxSlicerDisplayCount slicers is made only when none is active. Slicers are
    /// centred on the container: with 3 slicers the x offsets are -GAP, 0 and +GAP.
    /// </summary>
    public void GenerateSlicer()
    {
        for (int i = 0; i < slicers.Count; ++i)
        {
            if (slicers[i].gameObject.activeSelf)
                return;
        }

        for (int i = 0; i < currentLevelData.maxSlicerDisplayCount; ++i)
        {
            Slicer slicer = Alpha.GOPool.GetItem<Slicer>("slicer", slicerContainer);
            slicer.transform.localPosition = new Vector3(Slicer.GAP * i - ((currentLevelData.maxSlicerDisplayCount - 1) * 0.5f) * Slicer.GAP, 0f, 0f);

            int type = 0;
            bool reverse = false;
            // Once the preset orders run out, the type is random in 0 to 5 and reverse has even
            // odds.
            if (generatedSlicerCount >= slicerOrders.Count)
            {
                type = UnityEngine.Random.Range(0, 6);
                reverse = UnityEngine.Random.Range(0, 2) == 0;
            }
            else
            {
                // Decodes the packed order, for example 10 gives type 4 with reverse true.
                type = slicerOrders[generatedSlicerCount] % 6;
                reverse = slicerOrders[generatedSlicerCount] / 6 == 1;
            }

            slicer.Initialize((Slicer.TYPE)type, reverse);
            // Each slicer gets its own crash handler; ResetSlicer and ResetAllSlicers detach it.
            slicer.OnDidCrashWithBall += OnDidSlicerCrashWithBall;

            slicers.Add(slicer);
            generatedSlicerCount++;
        }

        if (OnDidGenerateSlicer != null) OnDidGenerateSlicer();
    }

    /// <summary>
    /// Orders are '/'-separated tokens. A one-character token is a type digit; a two-character
    /// token reads only its second character as the type and adds 6 to mark it reversed; a longer
    /// token is split on ':' and the number after it adds that many random codes. For example
    /// "2/a4/b:3" gives 2, 10 and three random codes. Empty tokens are skipped, and non-digit text
    /// makes Convert.ToInt32 throw.
    /// </summary>
    private void GenerateSlicerOrder(Data.Level level)
    {
        string orders = level.slicerOrders;
        if (string.IsNullOrEmpty(orders))
            return;

        string[] slices = orders.Split('/');
        for (int i = 0, ie = slices.Length; i < ie; ++i)
        {
            string slice = slices[i];

            if (slice.Length > 0 && slice.Length <= 1)
            {
                slicerOrders.Add(System.Convert.ToInt32(slice));
            }
            else if (slice.Length > 1 && slice.Length <= 2)
            {
                slicerOrders.Add(System.Convert.ToInt32(slice[1].ToString()) + 6);
            }
            else if (slice.Length > 2)
            {
                string[] detail = slice.Split(':');
                int count = System.Convert.ToInt32(detail[1]);
                for (int s = 0; s < count; ++s)
                {
                    int type = UnityEngine.Random.Range(0, 6);
                    bool reverse = UnityEngine.Random.Range(0, 2) == 0;
                    slicerOrders.Add(type + (reverse ? 6 : 0));
                }
            }
        }
    }

    /// <summary>
    /// A null slicer is ignored; otherwise it stops extending, leaves the tray list, is abandoned
    /// and has its crash handler detached.
    /// </summary>
    private void ResetSlicer(Slicer slicer)
    {
        if (slicer == null)
            return;

        slicer.StopAllExtending();
        slicers.Remove(slicer);
        slicer.Abandon();
        slicer.OnDidCrashWithBall -= OnDidSlicerCrashWithBall;
    }

    private void ResetAllSlicers()
    {
        for (int i = 0; i < slicers.Count; ++i)
        {
            slicers[i].StopAllExtending();
            slicers[i].OnDidCrashWithBall -= OnDidSlicerCrashWithBall;
            slicers[i].Abandon();
        }

        slicers.Clear();
    }

    private void GenerateStars()
    {
        for (int i = 0; i < Dimension.MAX_STAR_COUNT; ++i)
        {
            float x = UnityEngine.Random.Range(1f, 10f);
            float y = UnityEngine.Random.Range(1f, 10f);

            if (!board.IsPositionOnBoard(new Vector2(x - board.transform.position.x, y - board.transform.position.y)))
            {
                --i;
                continue;
            }

            Star star = GOPool.GetItem<Star>("star", board.transform);
            star.transform.localPosition = new Vector3(x, y, -1f);
            star.Initialize();
            stars.Add(star);
        }
    }

    /// <summary>
    /// Star positions are flat x, y pairs like ball positions; a null array places no stars.
    /// </summary>
    private void GenerateStars(Data.Level level)
    {
        if (level.starPositions == null)
            return;

        int starCount = level.starPositions.Length / 2;
        for (int i = 0; i < starCount; ++i)
        {
            float x = (float)level.starPositions[i * 2];
            float y = (float)level.starPositions[i * 2 + 1];

            Star star = GOPool.GetItem<Star>("star", board.transform);
            star.Initialize(new Vector3(x, y, -1f));
            stars.Add(star);
        }
    }

    private void ResetAllStars()
    {
        for (int i = 0; i < stars.Count; ++i)
            stars[i].Abandon();
        stars.Clear();
    }

    private void ResetReachedLineInfoDictionary()
    {
        reachedLineInfoDic.Clear();
    }

    /// <summary>
    /// Finds the hit brick's index along the wall and a hit point on the slicer line. For a
    /// vertical line (equal start and end x) it keeps the line's x and takes the brick's y;
    /// otherwise the brick's x and the line's y. A vertical line at x 3 hitting a brick at (3.2, 8)
    /// gives (3, 8), then made board-local.
    /// </summary>
    private void StoreReachedSlicerLineInfo(Vector3 start, Vector3 end, RaycastHit2D hitBrick)
    {
        Brick targetBrick = hitBrick.transform.GetComponent<Brick>();
        int index = board.GetBrickIndexOnWall(targetBrick);

        float brickX = start.x == end.x ? end.x : hitBrick.transform.position.x;
        float brickY = start.x == end.x ? hitBrick.transform.position.y : end.y;
        float x = brickX - board.transform.position.x;
        float y = brickY - board.transform.position.y;

        Vector3 brickPos = new Vector3(x, y, 0f);
        reachedLineInfoDic.Add(index, brickPos);
    }

    /// <summary>
    /// Sorts the two brick indices and builds two polygons from the shared centre. With keys 2 and
    /// 5 and 8 wall positions: path1 is centre, hit 2, v3, v4, v5, hit 5; path2 is centre, hit 5,
    /// v6, v7, v1, v2, hit 2. Vertex 0 is never added on the wrap.
    /// </summary>
    private void ProcessCapturedArea(Vector3 slicerCenter, Dictionary<int, Vector3> infoDic)
    {
        List<int> keyList = new List<int>();
        foreach (int key in infoDic.Keys)
            keyList.Add(key);

        keyList.Sort();

        LineRenderer line = board.WallLine;
        Vector3[] positions = new Vector3[line.positionCount];
        line.GetPositions(positions);

        List<Vector2> path1 = new List<Vector2>();
        List<Vector2> path2 = new List<Vector2>();
        path1.Add(slicerCenter);
        path1.Add(infoDic[keyList[0]]);
        for (int i = keyList[0] + 1; i <= keyList[1]; ++i)
            path1.Add(positions[i]);
        path1.Add(infoDic[keyList[1]]);

        path2.Add(slicerCenter);
        path2.Add(infoDic[keyList[1]]);
        for (int i = keyList[1] + 1, ie = positions.Length; i < ie; ++i)
            path2.Add(positions[i]);
        for (int i = 1; i <= keyList[0]; ++i)
            path2.Add(positions[i]);
        path2.Add(infoDic[keyList[0]]);

        List<Ball> path1BallList = new List<Ball>();
        List<Ball> path2BallList = new List<Ball>();
        // Each ball is counted for the first polygon that contains it; a ball inside neither is
        // left alive.
        for (int i = 0; i < balls.Count; ++i)
        {
            Vector2 ballPos = new Vector2(balls[i].transform.localPosition.x, balls[i].transform.localPosition.y);
            if (MHUtil.IsPointInPolygon(ballPos, path1.ToArray()))
            {
                path1BallList.Add(balls[i]);
            }
            else if (MHUtil.IsPointInPolygon(ballPos, path2.ToArray()))
            {
                path2BallList.Add(balls[i]);
            }
        }

        float path1Area = MHUtil.CalculateSurfaceSize(path1.ToArray());
        float path2Area = MHUtil.CalculateSurfaceSize(path2.ToArray());
        List<Vector2> favorPath = new List<Vector2>();
        List<Vector2> disfavorPath = new List<Vector2>();

        // The side with more balls is kept and the other side's balls die; on a tie the larger
        // area is kept, path1 winning equal areas. With one ball each and areas 30 and 20, path1
        // is kept and path2's ball is killed.
        if (path1BallList.Count > path2BallList.Count)
        {
            favorPath = path1;
            disfavorPath = path2;
            KillBalls(path2BallList);
        }
        else if (path2BallList.Count > path1BallList.Count)
        {
            favorPath = path2;
            disfavorPath = path1;
            KillBalls(path1BallList);
        }
        else if (path1Area >= path2Area)
        {
            favorPath = path1;
            disfavorPath = path2;
            KillBalls(path2BallList);
        }
        else
        {
            favorPath = path2;
            disfavorPath = path1;
            KillBalls(path1BallList);
        }

        // Stars already in the CAPTURED state are skipped; the rest inside the discarded polygon
        // are reported together in one event.
        List<Star> capturedStars = new List<Star>();
        bool gotStar = false;
        for (int i = 0; i < stars.Count; ++i)
        {
            if (stars[i].State == Star.STATE.CAPTURED)
                continue;

            if (MHUtil.IsPointInPolygon(stars[i].transform.localPosition, disfavorPath.ToArray()))
            {
                capturedStars.Add(stars[i]);
                gotStar = true;
            }
        }

        if (gotStar && OnDidGetStar != null) OnDidGetStar(capturedStars);

        BMSoundHelper.Play("capturedArea", false, 1.0f);

        // The ground takes the open polygon, while the wall gets it closed by repeating its first
        // point.
        board.UpdateGround(favorPath.ToArray());
        favorPath.Add(favorPath[0]);
        board.UpdateWall(favorPath.ToArray());
        ResetReachedLineInfoDictionary();

        // The discarded area drives the score label, the running total and the mission;
        // AddRemovedAreaSize may raise clear or not-reached events, so it is called last.
        float discardAmount = MHUtil.CalculateSurfaceSize(disfavorPath.ToArray());
        Vector2 center = GetCenterOfPolygon(disfavorPath);
        ShowCapturedAmountLabel(discardAmount, center);
        CapturedLandAmount += discardAmount;
        mission.AddRemovedAreaSize(discardAmount);
    }

    /// <summary>
    /// Removing killed balls from the list keeps them out of later speed changes, captures and
    /// ResetAllBalls; their kill animation still plays.
    /// </summary>
    private void KillBalls(List<Ball> deathNote)
    {
        DestoryedBallCount += deathNote.Count;

        for (int i = 0; i < deathNote.Count; ++i)
        {
            deathNote[i].AnimateKill();
            balls.Remove(deathNote[i]);
        }
    }

    /// <summary>
    /// Returns the centre of the polygon's bounding box: points (2, 3), (6, 3) and (6, 7) give (4,
    /// 5).
    /// </summary>
    private Vector2 GetCenterOfPolygon(List<Vector2> path)
    {
        float minX = 10f;
        float minY = 10f;
        float maxX = 0;
        float maxY = 0;
        for (int i = 0; i < path.Count; ++i)
        {
            if (path[i].x < minX)
                minX = path[i].x;
            if (path[i].y < minY)
                minY = path[i].y;
            if (path[i].x > maxX)
                maxX = path[i].x;
            if (path[i].y > maxY)
                maxY = path[i].y;
        }

        return new Vector2((minX + maxX) * 0.5f, (minY + maxY) * 0.5f);
    }

    private void AnimateSliceDie(Vector3 targetPos)
    {
        ParticlePlayer particle = GOPool.GetItem<ParticlePlayer>("SlicerDie", transform);
        particle.transform.position = targetPos;
        particle.Play();
    }

    /// <summary>
    /// Captures smaller than one area unit show no label.
    /// </summary>
    private void ShowCapturedAmountLabel(float discardAmount, Vector2 center)
    {
        if (discardAmount < 1f)
            return;

        ScoreLabel scoreLabel = GOPool.GetItem<ScoreLabel>("ScoreLabel", board.transform);
        scoreLabel.transform.localPosition = new Vector3(center.x, center.y, -5f);
        scoreLabel.Initialize(discardAmount);
    }

    /// <summary>
    /// True if any active slicer in the tray reports that it can rotate.
    /// </summary>
    public bool HasCanRotateSlicers()
    {
        for (int i = 0; i < slicers.Count; ++i)
        {
            if (slicers[i].gameObject.activeSelf && slicers[i].CanRotate)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Each active slicer is changed to a random type other than its current one; a draw equal to
    /// the current type decrements i to redraw for the same slicer. The reverse flag is not
    /// touched.
    /// </summary>
    public void TrashSlicers()
    {
        for (int i = 0; i < slicers.Count; ++i)
        {
            if (slicers[i].gameObject.activeSelf)
            {
                int type = UnityEngine.Random.Range(0, 6);
                if ((int)slicers[i].Type == type)
                {
                    --i;
                    continue;
                }

                slicers[i].ChangeToOtherType(type);
            }
        }
    }

    /// <summary>
    /// The booster is added to every slicer in the list, active or not.
    /// </summary>
    public void MakeSlicerBeFast()
    {
        for (int i = 0; i < slicers.Count; ++i)
        {
            slicers[i].AddBooster(GameBooster.TYPE.SLICER_FAST);
        }
    }

    private void ResetUserPlayData()
    {
        UsedSlicerCount = 0;
        DestoryedBallCount = 0;
        CapturedLandAmount = 0f;
    }
}
