/*
 * Runs a two-level interactive tutorial inside a popup by reacting to game events. OnEnable
 * subscribes to mission, Dimension and Slicer events and sets the static ON flag; OnDisable undoes
 * both, so the handlers fire only while the popup is active. The static stepIndex decides which
 * label, mask and hand hint is shown. Mask data for that step is exposed through CurrentMaskArea
 * and CurrentMaskPos. OnEnterPopup resets state and starts tutorial level 0; clearing it starts
 * level 1, and clearing that shows the end view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using PriveLio;

public class TutorialPopupHandler : MonoBehaviour, IPopupWnd
{
    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;
    [SerializeField] Dimension dimension;
    [SerializeField] private tk2dSprite[] starImages;
    [SerializeField] private Transform hand;
    [SerializeField] private GameObject[] masks;
    [SerializeField] private GameObject[] labels;
    [SerializeField] private GameObject[] beginEnd;
    [SerializeField] private GameObject starRoot;
    [SerializeField] private GameObject closeButton;
    [SerializeField] private ParticleSystem coloredPaper;
    [SerializeField] private GameObject rotateGuideLabel;
    /// <summary>
    /// Fixed z depth given to every position the tutorial sets on the hand.
    /// </summary>
    private const float HAND_POSZ = -10f;
    /// <summary>
    /// Centers of the mask areas per step, relative to the board's position. Only steps 0 and 1
    /// have entries, so CurrentMaskPos and CurrentMaskArea need stepIndex to be 0 or 1.
    /// </summary>
    private static List<Vector2> maskPos = new List<Vector2>
    {
        new Vector2(8f, 5f),
        new Vector2(3f, 7f),
    };

    private Data.Level currentLevel;
    /// <summary>
    /// False while the first tutorial level is in progress. CoProcessFinish uses it to tell the
    /// first clear from the second.
    /// </summary>
    private bool didFinisishBasicTutorial;
    /// <summary>
    /// Stars captured so far; its count picks the next free star image slot.
    /// </summary>
    private List<Star> gainedStars = new List<Star>();

    public static bool ON = false;
    /// <summary>
    /// Current tutorial step. It advances when a slicer begins extending and indexes maskPos, masks
    /// and labels.
    /// </summary>
    public static int stepIndex = 0;

    public static Vector2[] CurrentMaskArea 
    {
        get { return GetCurrentMaskArea(TutorialPopupHandler.stepIndex); }
    }
    public static Vector2 CurrentMaskPos 
    {
        get { return maskPos[TutorialPopupHandler.stepIndex]; }
    }

    public void DoDataExchange()
    {
    }

    /// <summary>
    /// Each subscription here is removed one for one in OnDisable. Without that, the static events
    /// would keep calling this instance after it is disabled.
    /// </summary>
    private void OnEnable()
    {
        ON = true;
        dimension.mission.OnDidClearLevel += OnDidClearLevel;
        dimension.mission.OnDidNotReachAtGoal += OnDidNotReachAtGoal;
        Dimension.OnDidGetStar += OnDidGetStar;
        Dimension.OnDidBeginSlicerExtend += OnDidBeginSlicerExtend;
        Dimension.OnDidGenerateSlicer += OnDidGenerateSlicer;
        Slicer.OnDidMouseDown += OnDidMouseSlicerDown;
        Slicer.OnDidMouseUp += OnDidMouseSlicerUp;
        Slicer.OnDidReturn += OnDidReturn;
        Dimension.OnDidSlicerDie += OnDidSlicerDie;
    }
    private void OnDisable()
    {
        ON = false;
        dimension.mission.OnDidClearLevel -= OnDidClearLevel;
        dimension.mission.OnDidNotReachAtGoal -= OnDidNotReachAtGoal;
        Dimension.OnDidGetStar -= OnDidGetStar;
        Dimension.OnDidBeginSlicerExtend -= OnDidBeginSlicerExtend;
        Dimension.OnDidGenerateSlicer -= OnDidGenerateSlicer;
        Slicer.OnDidMouseDown -= OnDidMouseSlicerDown;
        Slicer.OnDidMouseUp -= OnDidMouseSlicerUp;
        Slicer.OnDidReturn -= OnDidReturn;
        Dimension.OnDidSlicerDie -= OnDidSlicerDie;
    }
    /// <summary>
    /// param must be a boxed bool that decides whether the close button shows; the cast throws for
    /// anything else. stepIndex is reset to 0 before level 0 starts, so the first step's label and
    /// move-hand hint appear.
    /// </summary>
    public void OnEnterPopup(object param)
    {
        bool show = (bool)param;
        closeButton.SetActive(show);
        TutorialPopupHandler.stepIndex = 0;
        SetActiveBeginEnd(0);
        currentLevel = DataContainer<Data.Root>.Data.tutorial.levels[0];
        BeginTutorial(currentLevel);
        UpdateStepWithIndex(TutorialPopupHandler.stepIndex);
        UpdateLabelActive(0);
        HideAllMask();
        gainedStars.Clear();
        // The star counter stays hidden in step 0; UpdateStepWithIndex(1) turns it on.
        starRoot.SetActive(false);
        didFinisishBasicTutorial = false;
    }

    public void OnLeavePopup()
    {
    }

    /// <summary>
    /// Pressing a slicer hides the hint hand and shows the mask for the current step.
    /// </summary>
    private void OnDidMouseSlicerDown(Slicer slicer)
    {
        HideHand();
        ShowMask();
    }

    private void OnDidMouseSlicerUp(Slicer slicer)
    {
        HideAllMask();
    }

    /// <summary>
    /// Extending a slicer moves on to the next step. Labels stay hidden until a later event, such
    /// as a missed goal, shows them again.
    /// </summary>
    private void OnDidBeginSlicerExtend()
    {
        TutorialPopupHandler.stepIndex++;
        HideAllLabels();
    }

    /// <summary>
    /// A missed goal spawns a new slicer and replays the hints for the step reached so far.
    /// </summary>
    private void OnDidNotReachAtGoal()
    {
        dimension.GenerateSlicer();
        UpdateStepWithIndex(TutorialPopupHandler.stepIndex);
    }

    private void OnDidGetStar(List<Star> capturedStars)
    {
        AnimateGainStars(capturedStars);
    }

    /// <summary>
    /// When a slicer returns, the hand hint for step 0 or 1 is replayed; later steps get no hand.
    /// </summary>
    private void OnDidReturn(Slicer slicer)
    {
        if (TutorialPopupHandler.stepIndex == 1)
            AnimateScaleHand();
        else if(TutorialPopupHandler.stepIndex == 0)
            AnimateMoveHand();
    }

    private void OnDidClearLevel(int starCount)
    {
        StartCoroutine(CoProcessFinish());
    }

    private void OnDidSlicerDie()
    {
        StartCoroutine(CoShowNoticeWhenDie());
    }

    /// <summary>
    /// The rotate hint shows only while Dimension reports a slicer that can rotate.
    /// </summary>
    private void OnDidGenerateSlicer()
    {
        rotateGuideLabel.SetActive(dimension.HasCanRotateSlicers());
    }

    /// <summary>
    /// Shows label 5 for two seconds, then label 4, before a new slicer is created.
    /// </summary>
    IEnumerator CoShowNoticeWhenDie()
    {
        UpdateLabelActive(5);
        yield return new WaitForSeconds(2f);
        UpdateLabelActive(4);
        dimension.GenerateSlicer();
    }

    private void OnClickCloseButton()
    {
        BMSoundHelper.Play("button", false);

        Scene.ClosePopup("TutorialPopup", BEHAVIOUR.CLOSE);
    }

    /// <summary>
    /// The finished flag is saved before the popup closes with PLAY_TUTORIAL.
    /// </summary>
    private void OnClickOk()
    {
        BMSoundHelper.Play("button", false);

        DataContainer<Data.Root>.Data.gameData.record.didFinishTutorial = true;
        DataContainer<Data.Root>.Data.gameData.SaveContext();

        Scene.ClosePopup("TutorialPopup", BEHAVIOUR.PLAY_TUTORIAL);
    }

    /// <summary>
    /// Both tutorial levels use the same fixed ground color.
    /// </summary>
    void BeginTutorial(Data.Level level)
    {
        Color32 color = new Color32(227, 145, 165, 255);
        dimension.BeginNewGame(level, color);
    }

    /// <summary>
    /// Shows the label for index. Indexes 0 and 1 also start their hand animation; other indexes
    /// only change the label. For example, index 4 after the first clear shows label 4 alone.
    /// </summary>
    void UpdateStepWithIndex(int index)
    {
        UpdateLabelActive(index);

        switch (index)
        {
            case 0:
                AnimateMoveHand();
                break;
            case 1:
                starRoot.SetActive(true);
                AnimateScaleHand();
                break;
        }
    }

    /// <summary>
    /// Pauses play, kills the balls and waits two seconds for the effect. It then either loads the
    /// second tutorial level with label 4 or, after the second clear, switches beginEnd to its
    /// second object.
    /// </summary>
    IEnumerator CoProcessFinish()
    {
        coloredPaper.Play();

        BMSoundHelper.Play("clear1", false);
        dimension.SetPause(true);
        dimension.AnimateKillAllBalls();
        yield return new WaitForSeconds(2f);

        if (!didFinisishBasicTutorial)
        {
            // first tutorial finished.
            didFinisishBasicTutorial = true;
            BeginTutorial(DataContainer<Data.Root>.Data.tutorial.levels[1]);
            HideAllMask();
            UpdateStepWithIndex(4);
            starRoot.SetActive(false);
        }
        else
        {
            // all tutorial finished
            BMSoundHelper.Play("clear2", false);
            SetActiveBeginEnd(1);
        }
    }

    /// <summary>
    /// Each captured star flies for one second to the next free image slot. The slot is taken
    /// before the star joins gainedStars, so stars captured together get consecutive slots; with 2
    /// already gained, a pair goes to slots 2 and 3. Locals copied inside the loop keep each
    /// closure bound to its own star and slot.
    /// </summary>
    void AnimateGainStars(List<Star> capturedStars)
    {
        for (int i = 0; i < capturedStars.Count; i++)
        {
            int targetStarImageIndex = gainedStars.Count;
            Star targetStar = capturedStars[i];

            var imagePos = starImages[targetStarImageIndex].transform.position;
            var tparms = new TweenParms().Prop("position", imagePos).OnComplete(() =>
            {
                targetStar.SetStateToCaptured();
                starImages[targetStarImageIndex].gameObject.SetActive(true);
            });
            HOTween.To(capturedStars[i].transform, 1f, tparms);
            gainedStars.Add(capturedStars[i]);
        }
    }

    /// <summary>
    /// Builds a looping hint: fade in at the slicer, move over 1.5 seconds to the current mask
    /// position on the board, fade out, wait 1 second, then restart. The sequence and its move
    /// tween carry the hand's instance id, which HideHand and AnimateScaleHand use to kill them.
    /// </summary>
    Sequence AnimateMoveHand()
    {
        Vector3 sPos = dimension.slicerContainer.position;
        Vector3 origin = new Vector3(sPos.x, sPos.y, HAND_POSZ);
        Vector3 dest   = dimension.board.transform.position + new Vector3(TutorialPopupHandler.CurrentMaskPos.x, TutorialPopupHandler.CurrentMaskPos.y, HAND_POSZ);

        int instanceId = hand.GetInstanceID();

        // Scale and alpha are reset because a killed scale pulse can leave the hand enlarged, and
        // the hand must start fully transparent for the fade-in.
        hand.localScale = Vector3.one;
        hand.GetComponent<tk2dBaseSprite>().color = new Color(1f, 1f, 1f, 0f);

        SequenceParms seq = new SequenceParms().IntId(instanceId).Loops(-1, LoopType.Restart);
        var sequence = new Sequence(seq);

        hand.gameObject.SetActive(true);
        hand.position = origin;

        // appear
        var tparms = new TweenParms().Prop("color", Color.white).Ease(EaseType.EaseOutQuad);
        sequence.Append(HOTween.To(hand.GetComponent<tk2dBaseSprite>(), 0.3f, tparms));

        // move to pos
        tparms = new TweenParms().Prop("position", dest).IntId(instanceId).Ease(EaseType.EaseInOutQuad);
        sequence.Append(HOTween.To(hand, 1.5f, tparms));

        // disappear
        tparms = new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).Ease(EaseType.EaseOutQuad);
        sequence.Append(HOTween.To(hand.GetComponent<tk2dBaseSprite>(), 0.3f, tparms));

        sequence.AppendInterval(1f);
        sequence.Play();

        return sequence;
    }

    /// <summary>
    /// Kills any hand animation by id, then pulses the hand at the slicer between scale 1 and 1.2,
    /// one second each way, with no end.
    /// </summary>
    void AnimateScaleHand()
    {
        int instanceId = hand.GetInstanceID();

        HOTween.Kill(hand.GetInstanceID());

        hand.gameObject.SetActive(true);
        hand.GetComponent<tk2dBaseSprite>().color = Color.white;
        Vector3 sPos = dimension.slicerContainer.position;
        hand.localScale = Vector3.one;
        hand.position = new Vector3(sPos.x, sPos.y, HAND_POSZ);

        TweenParms tparms = new TweenParms().Prop("localScale", Vector3.one * 1.2f).Ease(EaseType.EaseOutQuad).Loops(-1, LoopType.Yoyo).IntId(instanceId);
        HOTween.To(hand, 1f, tparms);
    }

    void HideHand()
    {
        HOTween.Kill(hand.GetInstanceID());
        hand.gameObject.SetActive(false);
    }

    /// <summary>
    /// Masks exist for steps 0 and 1 only. From step 2 on, this leaves the masks unchanged;
    /// otherwise it activates just the mask whose index equals stepIndex.
    /// </summary>
    void ShowMask()
    {
        if (TutorialPopupHandler.stepIndex >= 2)
            return;
        
        for (int i = 0; i < masks.Length; i++)
            masks[i].SetActive(i == TutorialPopupHandler.stepIndex);
    }

    void HideAllMask()
    {
        for (int i = 0; i < masks.Length; i++)
            masks[i].SetActive(false);
    }

    private void UpdateLabelActive(int index)
    {
        for (int i = 0; i < labels.Length ; i++)
            labels[i].SetActive(index == i);
    }

    private void HideAllLabels()
    {
        for (int i = 0; i < labels.Length ; i++)
            labels[i].SetActive(false);
    }

    /// <summary>
    /// Builds a square of side 4 around the step's mask center. For step 0, the center (8, 5) gives
    /// the corners (6, 3), (10, 3), (10, 7) and (6, 7).
    /// </summary>
    private static Vector2[] GetCurrentMaskArea(int index)
    {
        float halfRange = 2f;

        List<Vector2> result = new List<Vector2>();
        result.Add(new Vector2(maskPos[index].x - halfRange, maskPos[index].y - halfRange));
        result.Add(new Vector2(maskPos[index].x + halfRange, maskPos[index].y - halfRange));
        result.Add(new Vector2(maskPos[index].x + halfRange, maskPos[index].y + halfRange));
        result.Add(new Vector2(maskPos[index].x - halfRange, maskPos[index].y + halfRange));
        return result.ToArray();
    }

    /// <summary>
    /// Activates only beginEnd[index]; 0 is used on entry and 1 when both levels are cleared.
    /// </summary>
    private void SetActiveBeginEnd(int index)
    {
        for (int i = 0; i < beginEnd.Length ; i++)
            beginEnd[i].SetActive(index == i);
    }
}
