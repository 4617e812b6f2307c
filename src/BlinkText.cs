/*
 * Makes a text label blink by fading it between transparent and opaque, endlessly, while the
 * component is enabled. The tween is keyed by the label's instance ID, so enabling again or
 * disabling removes the old tween.
 */
using Holoville.HOTween;
using UnityEngine;

public class BlinkText : MonoBehaviour
{
    [SerializeField] private tk2dTextMesh label;

    private readonly Color ORIGIN_COLOR = new Color(1f, 1f, 1f, 1f);
    private readonly Color FADE_COLOR = new Color(1f, 1f, 1f, 0f);

    private void OnEnable()
    {
        int id = this.label.GetInstanceID();
        HOTween.Kill(id);

        // The label starts transparent, so each yoyo cycle runs 2 s up to full opacity and 2 s
        // back down.
        this.label.color = FADE_COLOR;
        TweenParms parms = new TweenParms()
            .Prop("color", ORIGIN_COLOR)
            .IntId(id)
            .Loops(-1, LoopType.Yoyo)
            .Ease(EaseType.EaseOutQuad);
        HOTween.To(this.label, 2f, parms);
    }

    private void OnDisable()
    {
        int id = this.label.GetInstanceID();
        HOTween.Kill(id);
    }
}
