/*
 * Tracks a level's goal and drives its UI: the area removed as a percent of the whole area against
 * a target percent, a life count, a countdown for TIME missions, and gained stars. Dimension feeds
 * it removed area and life changes, and HOTween animates the remaining-percent label, progress bar
 * and trace particle. It raises events for level clear, stage clear in endless play, failure and a
 * capture that falls short. BeginNewLevel must run before BeginNextStage, which reads the level
 * data it stores.
 */
using UnityEngine;
using Holoville.HOTween;

public class Mission : MonoBehaviour
{
    /// <summary>
    /// Levels store the type as an integer that is cast to this enum, so the member order sets each
    /// numeric value.
    /// </summary>
    public enum TYPE
    {
        BASIC = 0,
        THREE,
        TIME,
        ENDLESS,
        SHAPE,
        NOVICE,
        HARD
    }

    private const float MAX_PROGRESSBAR_WIDTH = 618f;
    private const float MAX_PROGRESSBAR_WIDTH_METER = 10f;
    private const float MAX_PROGRESSBAR_HEIGHT = 46f;
    private const float TIME_BONUS_SEC = 10f;

    /// <summary>
    /// Receives the stars gained in the level when it is cleared.
    /// </summary>
    public System.Action<int> OnDidClearLevel;
    public System.Action OnDidClearStage;
    public System.Action OnDidFailWithRestriction;
    public System.Action OnDidNotReachAtGoal;

    [SerializeField]
    private tk2dTextMesh percentLabel;
    [SerializeField]
    private tk2dTiledSprite progressBar;
    [SerializeField]
    private GameObject lifeCountRoot;
    [SerializeField]
    private tk2dTextMesh lifeCountLabel;
    [SerializeField]
    private tk2dTextMesh timeLabel;
    [SerializeField]
    private Transform progressTraceParticle;

    public Mission.TYPE Type { get; private set; }
    public bool IsEndless { get; private set; }
    public float WholeAreaSize { get; private set; }
    public float TargetPercent { get; private set; }
    public float RemovedAreaSize { get; private set; }
    public int GainedStarCount { get; private set; }

    /// <summary>
    /// Reaches 1 when the target is met: whole area 100, removed 40 and target 80 give 0.4 * 100 /
    /// 80 = 0.5.
    /// </summary>
    public float Progress
    {
        get
        {
            // TargetPercent is in percent units, so the removed fraction is scaled to percent first.
            return (RemovedAreaSize / WholeAreaSize) * 100f / TargetPercent;
        }
    }

    private int lifeCount;
    public int LifeCount
    {
        get
        {
            return lifeCount;
        }

        // Each assignment refreshes the label and raises the failure event whenever the new value
        // is zero or less.
        set
        {
            lifeCount = value;
            lifeCountLabel.text = lifeCount.ToString();
            if (lifeCount <= 0 && OnDidFailWithRestriction != null)
                OnDidFailWithRestriction();
        }
    }

    private float remainTime;
    public float RemainTime
    {
        get
        {
            // Non-TIME missions report -1, which also keeps Update from counting down.
            if (Type != TYPE.TIME)
                return -1f;

            return remainTime;
        }

        set
        {
            remainTime = value;
            UpdateTimeLabel();
        }
    }

    /// <summary>
    /// Public because HOTween animates it by the name "beforeTarget"; it holds the remaining
    /// percent the label shows.
    /// </summary>
    [HideInInspector]
    public float beforeTarget;

    private Data.Level currentLevelData;

    private void OnEnable()
    {
        Dimension.OnDidGetStar += OnDidGetStar;
    }

    private void OnDisable()
    {
        Dimension.OnDidGetStar -= OnDidGetStar;
    }

    /// <summary>
    /// Pausing stops the countdown. The failure event fires once, on the frame the time crosses
    /// zero, because later frames fail the RemainTime &gt; 0 check.
    /// </summary>
    void Update()
    {
        if (Dimension.Pause)
            return;

        if (Type == TYPE.TIME && RemainTime > 0f)
        {
            RemainTime -= Time.deltaTime;

            if (RemainTime <= 0 && OnDidFailWithRestriction != null)
                OnDidFailWithRestriction();
        }
    }

    private void OnDidGetStar(System.Collections.Generic.List<Star> capturedStars)
    {
        GainedStarCount += capturedStars.Count;
    }

    /// <summary>
    /// Life UI visibility is set before LifeCount, whose setter writes the label. The bar is set
    /// straight to zero width, and the trace particle is stopped, moved to the start and restarted.
    /// </summary>
    public void BeginNewLevel(Data.Level levelData, Color32 color)
    {
        currentLevelData = levelData;
        Type = (TYPE)levelData.type;
        IsEndless = levelData.isEndless == 1;
        WholeAreaSize = MHUtil.CalculateSurfaceSize(levelData.GetGroundPath());
        TargetPercent = levelData.targetPercent;
        RemovedAreaSize = 0f;
        beforeTarget = levelData.targetPercent;
        GainedStarCount = 0;
        ActiveLifeCountUI(Type);
        LifeCount = levelData.lifeCount;
        UpdatePercentLabel();
        percentLabel.gameObject.SetActive(!IsEndless);
        progressBar.dimensions = new Vector2(0f, Mission.MAX_PROGRESSBAR_HEIGHT);
        progressTraceParticle.GetComponent<ParticleSystem>().Stop();
        progressTraceParticle.localPosition = Vector3.zero;
        progressTraceParticle.GetComponent<ParticleSystem>().Play();
        if (Type == TYPE.TIME)
        {
            RemainTime = Mission.TIME_BONUS_SEC;
        }
    }

    /// <summary>
    /// TIME missions gain the bonus seconds on top of what remains instead of restarting.
    /// </summary>
    public void BeginNextStage(Vector2[] path, float target)
    {
        WholeAreaSize = MHUtil.CalculateSurfaceSize(path);
        TargetPercent = target;
        RemovedAreaSize = 0f;
        beforeTarget = currentLevelData.targetPercent;
        beforeTarget = target;
        UpdatePercentLabel();
        UpdateProgressBar();
        progressTraceParticle.GetComponent<ParticleSystem>().Stop();
        progressTraceParticle.localPosition = Vector3.zero;
        progressTraceParticle.GetComponent<ParticleSystem>().Play();
        if (Type == TYPE.TIME)
        {
            RemainTime += Mission.TIME_BONUS_SEC;
        }
    }

    /// <summary>
    /// Every capture checks the goal: reaching the target clears the stage in endless play or the
    /// level otherwise, and a shortfall raises OnDidNotReachAtGoal.
    /// </summary>
    public void AddRemovedAreaSize(float _removedAreaSize)
    {
        RemovedAreaSize += _removedAreaSize;
        UpdatePercentLabel();
        UpdateProgressBar();

        if ((RemovedAreaSize / WholeAreaSize) * 100f >= TargetPercent)
        {
            if (IsEndless)
            {
                if (OnDidClearStage != null) OnDidClearStage();
            }
            else
            {
                if (OnDidClearLevel != null) OnDidClearLevel(GainedStarCount);
            }
        }
        else if (OnDidNotReachAtGoal != null)
        {
            OnDidNotReachAtGoal();
        }
    }

    /// <summary>
    /// Shows the percent still needed, clamped at 0: target 80 with 25 percent removed shows 55.0%.
    /// Completing the previous tween with the same id first stops tweens from stacking.
    /// </summary>
    private void UpdatePercentLabel()
    {
        float target = Mathf.Max(0f, TargetPercent - (RemovedAreaSize / WholeAreaSize) * 100f);
        var id = percentLabel.GetInstanceID();
        HOTween.Complete(id);
        TweenParms p = new TweenParms();
        p.Prop("beforeTarget", target)
            .IntId(id)
            .OnUpdate(() =>
            {
                percentLabel.text = string.Format("{0}%", beforeTarget.ToString("F1"));
            });
        HOTween.To(this, 0.3f, p);
    }

    private void UpdateProgressBar()
    {
        if (RemovedAreaSize > 0)
            BMSoundHelper.Play("progress", false, 1.0f);

        // Fraction of the target as a 0-to-1 value: removed 40 of 100 with target 80 gives 0.5, so
        // the bar is 309 wide (capped at 618) and the particle moves 5 units right.
        float percent = ((RemovedAreaSize / WholeAreaSize) / TargetPercent) * 100f;

        Vector2 newDimension = new Vector2(Mathf.Min(Mission.MAX_PROGRESSBAR_WIDTH, percent * Mission.MAX_PROGRESSBAR_WIDTH), Mission.MAX_PROGRESSBAR_HEIGHT);
        var id = progressBar.GetInstanceID();
        HOTween.Complete(id);
        TweenParms p = new TweenParms().Prop("dimensions", newDimension).IntId(id);
        HOTween.To(progressBar, 0.3f, p);


        HOTween.Complete(progressTraceParticle.GetInstanceID());
        p = new TweenParms().Prop("localPosition", Vector3.right * percent * Mission.MAX_PROGRESSBAR_WIDTH_METER).IntId(progressTraceParticle.GetInstanceID());
        HOTween.To(progressTraceParticle, 0.3f, p);
    }

    private void UpdateTimeLabel()
    {
        timeLabel.text = Mathf.Max(0f, RemainTime).ToString("F1");
        timeLabel.Commit();
    }

    /// <summary>
    /// The life counter is shown only for NOVICE, HARD and any value outside the listed cases.
    /// </summary>
    private void ActiveLifeCountUI(TYPE type)
    {
        bool active = true;
        switch (type)
        {
            case TYPE.BASIC:
                active = false;
                break;
            case TYPE.THREE:
                active = false;
                break;
            case TYPE.SHAPE:
                active = false;
                break;
            case TYPE.TIME:
                active = false;
                break;
            case TYPE.ENDLESS:
                active = false;
                break;
            default:
                active = true;
                break;
        }

        lifeCountRoot.SetActive(active);
    }
}
