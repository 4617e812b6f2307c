/*
 * A draggable, tappable piece that sends out two lines in the directions of its shape. The mouse
 * callbacks move it while keeping the offset from the grab point, and a tap near its home position
 * rotates the shape. BeginExtend hides the body and lets both SlicerLine children grow until they
 * hit a wall; Return then slides the piece home. The static ANIMATING flag, raised between
 * BeginExtend and Return, blocks grabbing and dragging for every slicer, and static events report
 * each stage. Boosters are kept in a list, and the fast booster triples the line speed.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class Slicer : MonoBehaviour
{
    public static THEME Theme = THEME.DEFAULT;
    /// <summary>
    /// Shared by all instances. It is true from BeginExtend until Return, and during that time
    /// OnMouseDown and OnMouseDrag ignore input.
    /// </summary>
    public static bool ANIMATING = false;

    public static readonly Color BASIC_COLOR = Color.white;
    public static readonly Color FAST_COLOR = Color.yellow;

    public enum THEME
    {
        DEFAULT
    }

    public enum TYPE
    {
        /// <summary>
        /// The first four values name the two directions of a corner shape and rotate in this
        /// order. UD and LR are straight shapes, and MAX has no directions.
        /// </summary>
        UL,
        UR,
        DR,
        DL,
        UD,
        LR,
        MAX
    }

    public static Action<Slicer> OnDidRotate;
    public static Action<Slicer> OnDidMouseDown;
    public static Action<Slicer> OnDidMouseUp;
    public static Action<Slicer> OnDidReturn;

    public Action<Slicer> OnDidCrashWithBall;
    public const float GAP = -2.5f;

    public static Slicer Current;

    [SerializeField] private tk2dBaseSprite image;
    [SerializeField] private CircleCollider2D collider;
    [SerializeField] private SlicerLine line1;
    [SerializeField] private SlicerLine line2;
    [SerializeField] private GameObject rotationSign;
    [SerializeField] private GameObject rotateSlicerImage;
    [SerializeField] private GameObject fastParticle;

    private const float ZPOS = -5f;
    private const float BOOSTER_FAST_AMOUNT = 3f;

    /// <summary>
    /// Local position captured in Initialize. It is the target for Return, the reference for the
    /// tap-to-rotate check and the base for the drag lift.
    /// </summary>
    private Vector3 originPosition;
    /// <summary>
    /// Vector from the pointer to the slicer at grab time, so that dragging keeps the grab point
    /// under the pointer instead of snapping the center to it.
    /// </summary>
    private Vector3 offsetPos = Vector3.zero;

    public List<GameBooster.TYPE> boosters = new List<GameBooster.TYPE>();

    public bool CanRotate { get; private set; }
    public Slicer.TYPE Type { get; private set; }

    /// <summary>
    /// Handlers are added here and removed in OnDisable, so a slicer that is disabled and enabled
    /// again holds one subscription of each.
    /// </summary>
    private void OnEnable()
    {
        this.line1.OnDidBallEnterCollision += this.OnDidBallEnterLineCollision;
        this.line2.OnDidBallEnterCollision += this.OnDidBallEnterLineCollision;
        Dimension.OnDidBeginSlicerExtend += OnDidBeginSlicerExtend;
        Dimension.OnDidSlicerDie += OnDidSlicerDie;
    }

    private void OnDisable()
    {
        this.line1.OnDidBallEnterCollision -= this.OnDidBallEnterLineCollision;
        this.line2.OnDidBallEnterCollision -= this.OnDidBallEnterLineCollision;
        Dimension.OnDidBeginSlicerExtend -= OnDidBeginSlicerExtend;
        Dimension.OnDidSlicerDie -= OnDidSlicerDie;
    }

    private void OnMouseDown()
    {
        if (Dimension.Pause) return;

        if (ANIMATING) return;

		Slicer.Current = this;

		Vector3 mousePos = Scene.SceneCamera.ScreenToWorldPoint(Input.mousePosition);
		mousePos = new Vector3(mousePos.x, mousePos.y, ZPOS);
		this.offsetPos = this.transform.position - mousePos;

        AnimateScaleUp();
        if (OnDidMouseDown != null) OnDidMouseDown(this);
    }

    private void OnMouseDrag()
    {
        if (Dimension.Pause) return;

        if (ANIMATING) return;
        SetActiveRotateSign(false);

        // Depth 95 is the camera distance used for the screen-to-world conversion. The result is
        // then shifted by the grab offset and the vertical lift.
        var mp = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 95f);
        var newPos = Scene.SceneCamera.ScreenToWorldPoint(mp);
        var dynamicOffsetY = GetDynamicOffsetYWithMousePos(newPos);
        this.transform.position = newPos + this.offsetPos + new Vector3(0f, dynamicOffsetY, ZPOS);
    }

    private void OnMouseUp()
    {
        if (Dimension.Pause) return;
        AnimateScaleDown();
        if (OnDidMouseUp != null) OnDidMouseUp(this);
    }

    private void OnMouseUpAsButton()
    {
        // A press and release counts as a rotate only when the slicer sits within 0.5 units of its
        // home, that is, it was not dragged away. The distance uses x and y only.
        if (this.CanRotate &&
            Vector2.Distance(this.transform.localPosition, this.originPosition) < 0.5f)
        {
            Rotate();
        }
    }

    private void OnDidBallEnterLineCollision()
    {
        if (this.OnDidCrashWithBall != null)
            this.OnDidCrashWithBall(this);
    }

    /// <summary>
    /// Both this handler and OnDidSlicerDie come from static events, so every enabled slicer loses
    /// its fast booster when either event fires.
    /// </summary>
    private void OnDidBeginSlicerExtend()
    {
        RemoveBooster(GameBooster.TYPE.SLICER_FAST);
    }

    private void OnDidSlicerDie()
    {
        RemoveBooster(GameBooster.TYPE.SLICER_FAST);
    }

    /// <summary>
    /// Sets the shape, aims both lines, shows the body and rotate hint, and stores the current
    /// local position as home, so place the slicer before calling this.
    /// </summary>
    public void Initialize(Slicer.TYPE type, bool canRotate)
    {
        this.Type = type;
        this.CanRotate = canRotate;

        this.image.gameObject.SetActive(true);
        this.rotateSlicerImage.gameObject.SetActive(true);

        this.SetImageWithType(this.Type);

        List<Vector3> directions = GetDirectionWithType(type);
        this.line1.Initialize(directions[0]);
        this.line2.Initialize(directions[1]);
        this.EnableCircleCollider(true);


        this.originPosition = this.transform.localPosition;
        this.SetActiveRotateSign(this.CanRotate);
        this.SetActiveRotateSlicerImage(this.CanRotate);

        this.fastParticle.SetActive(false);
    }

    public void BeginExtend()
    {
        ANIMATING = true;
        // With the fast booster, lines grow three times faster; for example, 10 becomes 30 units
        // per second at the default line speed.
        float speedRate = HasBoosterFast() ? BOOSTER_FAST_AMOUNT : 1f;

        this.EnableCircleCollider(false);
        this.image.gameObject.SetActive(false);
        this.rotateSlicerImage.gameObject.SetActive(false);
        this.line1.BeginExtend(speedRate);
        this.line2.BeginExtend(speedRate);
    }

    public void StopAllExtending()
    {
        this.line1.StopExtend();
        this.line2.StopExtend();
    }

    /// <summary>
    /// Clears ANIMATING at once but keeps the collider off during the 0.1 s slide home. The
    /// completion callback turns the collider back on and restores the rotate hint.
    /// </summary>
    public void Return()
    {
        ANIMATING = false;
        this.EnableCircleCollider(false);

        int id = transform.GetInstanceID();
        // Completing any running tween on this transform first stops two position or scale tweens
        // from fighting over it.
        HOTween.Complete(id);
        TweenParms parms = new TweenParms()
            .Prop("localPosition", this.originPosition)
            .IntId(id)
            .Ease(EaseType.EaseOutQuad)
            .OnComplete(() =>
            {
                this.EnableCircleCollider(true);
                this.SetActiveRotateSign(this.CanRotate);
            });
        HOTween.To(this.transform, 0.1f, parms);

        if (OnDidReturn != null) OnDidReturn(this);
    }

    /// <summary>
    /// Shrinks to 0.7 in 0.2 s, swaps the shape through Initialize at the smallest point, then
    /// grows back in 0.2 s. The int is cast straight to TYPE.
    /// </summary>
    public void ChangeToOtherType(int type)
    {
        int id = transform.GetInstanceID();
        HOTween.Complete(id);
        SequenceParms sequenceParms = new SequenceParms()
            .IntId(id);
        Sequence seq = new Sequence(sequenceParms);

        TweenParms parms = new TweenParms()
            .Prop("localScale", Vector3.one*0.7f)
            .Ease(EaseType.EaseOutQuad);
        seq.Append(HOTween.To(this.transform, 0.2f, parms));

        seq.AppendCallback(delegate {
            this.Initialize((Slicer.TYPE)type, this.CanRotate);
        });

        parms = new TweenParms()
            .Prop("localScale", Vector3.one)
            .Ease(EaseType.EaseOutQuad);
        seq.Append(HOTween.To(transform, 0.2f, parms));

        seq.Play();
    }

    /// <summary>
    /// Boosters are cleared before the object goes to Alpha.GOPool.Abandon, so a slicer that is
    /// used again starts with none.
    /// </summary>
    public void Abandon()
    {
        RemoveAllBoosters();
        Alpha.GOPool.Abandon(this.gameObject);
        this.gameObject.SetActive(false);
    }

    private void Rotate()
    {
        BMSoundHelper.Play("slicerRotate", false, 1f);

        // Corner shapes advance one step in enum order and wrap around: DL (3) hits the limit and
        // becomes UL (0), and UR (1) becomes DR (2). Straight shapes swap between UD and LR.
        if (this.Type <= Slicer.TYPE.DL)
        {
            int nextIndex = (int)this.Type;
            if (nextIndex >= (int)Slicer.TYPE.DL)
                nextIndex = (int)TYPE.UL;
            else
                ++nextIndex;

            this.Type = (Slicer.TYPE)nextIndex;
        }
        else
        {
            this.Type = this.Type == Slicer.TYPE.UD ? Slicer.TYPE.LR : Slicer.TYPE.UD;
        }

        this.SetImageWithType(this.Type);

        List<Vector3> directions = GetDirectionWithType(this.Type);
        this.line1.Initialize(directions[0]);
        this.line2.Initialize(directions[1]);

        if (OnDidRotate != null) OnDidRotate(this);
    }

    private List<Vector3> GetDirectionWithType(Slicer.TYPE type)
    {
        switch (type)
        {
            case Slicer.TYPE.UL:
                return new List<Vector3>{Vector3.up, Vector3.left};

            case Slicer.TYPE.UR:
                return new List<Vector3>{Vector3.up, Vector3.right};

            case Slicer.TYPE.DL:
                return new List<Vector3>{Vector3.down, Vector3.left};

            case Slicer.TYPE.DR:
                return new List<Vector3>{Vector3.down, Vector3.right};

            case Slicer.TYPE.UD:
                return new List<Vector3>{Vector3.up, Vector3.down};

            case Slicer.TYPE.LR:
                return new List<Vector3>{Vector3.left, Vector3.right};

            // MAX or any other value returns null, and the callers index into the result, so only
            // the six shapes are valid.
            default:
                return null;
        }
    }

    private void EnableCircleCollider(bool active)
    {
        this.collider.enabled = active;
        this.GetComponent<CircleCollider2D>().enabled = active;
    }

    private void SetActiveRotateSign(bool active)
    {
        int id = this.rotationSign.GetInstanceID();
        HOTween.Complete(id);
        Color destColor = active ? Color.white : new Color(1f, 1f, 1f, 0f);

        TweenParms parms = new TweenParms()
            .Prop("color", destColor)
            .IntId(id);
        HOTween.To(this.rotationSign.GetComponent<tk2dBaseSprite>(), 0.1f, parms);
    }

    private void SetImageWithType(Slicer.TYPE type)
    {
        // The sprite name combines the theme number and the shape name; for example, DEFAULT (0)
        // with UR gives slicer_0_UR.
        this.image.spriteName = string.Format("slicer_{0}_{1}", ((int)(Slicer.Theme)).ToString(), type.ToString());
    }

    private void SetActiveRotateSlicerImage(bool active)
    {
        this.rotateSlicerImage.SetActive(active);
    }

    /// <summary>
    /// Lifts the dragged slicer once the pointer is more than 1 unit above home, measured relative
    /// to the parent, with the lift capped at 2. A pointer 2.5 units above gives 1.5, and one 4
    /// units above gives 2.
    /// </summary>
    private float GetDynamicOffsetYWithMousePos(Vector3 pos)
    {
        float dynamicOffsetY = Mathf.Max(0f, pos.y - this.transform.parent.position.y - this.originPosition.y - 1f);
        dynamicOffsetY = Mathf.Min(2f, dynamicOffsetY);

        return dynamicOffsetY;
    }

    private void AnimateScaleUp()
    {
        int id = this.image.transform.GetInstanceID();
        HOTween.Complete(id);
        TweenParms parms = new TweenParms()
            .Prop("localScale", Vector3.one*1.1f)
            .IntId(id)
            .Ease(EaseType.EaseOutQuad);
        HOTween.To(this.image.transform, 0.2f, parms);
    }

    private void AnimateScaleDown()
    {
        int id = this.image.transform.GetInstanceID();
        HOTween.Complete(id);
        TweenParms parms = new TweenParms()
            .Prop("localScale", Vector3.one)
            .IntId(id)
            .Ease(EaseType.EaseOutQuad);
        HOTween.To(this.image.transform, 0.2f, parms);
    }

    public void AddBooster(GameBooster.TYPE type)
    {
        this.boosters.Add(type);

        if (type == GameBooster.TYPE.SLICER_FAST)
            this.fastParticle.SetActive(true);
    }

    public void RemoveBooster(GameBooster.TYPE type)
    {
        // Walks the list backwards so RemoveAt does not skip the next entry; every copy of the
        // type is removed.
        for (int i = this.boosters.Count - 1; i >= 0 ; i--)
        {
            if (type == GameBooster.TYPE.SLICER_FAST)
                this.fastParticle.SetActive(false);

            if (this.boosters[i] == type)
                this.boosters.RemoveAt(i);
        }
    }

    private void RemoveAllBoosters()
    {
        this.boosters.Clear();
    }

    /// <summary>
    /// Checked only in BeginExtend, so a booster added during an extension does not speed up lines
    /// already moving.
    /// </summary>
    private bool HasBoosterFast()
    {
        for (int i = 0; i < this.boosters.Count; i++)
        {
            if (this.boosters[i] == GameBooster.TYPE.SLICER_FAST)
                return true;
        }

        return false;
    }
}
