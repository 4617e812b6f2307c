/*
 * Counts a displayed number up or down to a target, with an optional scale pulse alongside. Each
 * frame it writes the current value into a text mesh as an integer, one decimal or a percentage.
 */
using Holoville.HOTween;
using UnityEngine;

public class CountAnimation : MonoBehaviour
{
    public enum numericType
    {
        INT,
        FLOAT,
        PERCENT
    }

    [HideInInspector]
    public float num;

    public numericType type;
    public tk2dTextMesh text;

    public Sequence Do(float target, float durationSec, bool needScaleAnimation = true)
    {
        // Finishing an earlier run for this object name first makes its text land on that run's
        // final value before the new count starts. Objects that share a name also share this ID.
        HOTween.Complete(gameObject.name + "_COUNT_ANIMATION");
        Sequence seq = new Sequence(new SequenceParms().Id(gameObject.name + "_COUNT_ANIMATION"));

        // false makes target an absolute value. The update callback redraws the text every frame,
        // and the completion callback sets num to exactly target.
        var parms = new TweenParms().Prop("num",
            target,
            false)
            .OnUpdate(delegate {
                UpdateText();
            }).OnComplete(delegate {
                num = target;
                UpdateText();
            });
        seq.Insert(0f, HOTween.To(this, durationSec, parms));

        if (needScaleAnimation)
        {
            parms = new TweenParms()
                .Prop("localScale",
                Vector3.one*1.3f)
                .Id(gameObject.name + "_COUNT_ANIMATION")
                .Loops(2, LoopType.Yoyo)
                .Ease(EaseType.EaseInOutQuad);
            seq.Insert(0f, HOTween.To(this.transform, durationSec*0.5f, parms));
        }
        
        seq.Play();
        
        return seq;
    }

    /// <summary>
    /// N0 rounds and adds group separators; for example, 1234.6 shows as 1,235 under a
    /// comma-grouping culture. PERCENT appends % to that same form.
    /// </summary>
    void UpdateText()
    {
        switch (type)
        {
            case numericType.INT:
                text.text = num.ToString("N0");
                break;
            case numericType.FLOAT:
                text.text = num.ToString("N1");
                break;
            case numericType.PERCENT:
                 text.text = num.ToString("N0")+"%";
                break;
        }
    }

    public void Reset()
    {
        num = 0;
    }
}
