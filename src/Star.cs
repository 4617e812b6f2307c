/*
 * A collectible star that spins while idle and, once captured, shrinks and fades before passing
 * itself to Alpha.GOPool.Abandon and deactivating. Its tweens all use the game object's instance
 * ID, so each animation first completes and kills whatever is running under that ID before
 * starting its own.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class Star : MonoBehaviour
{
    public enum STATE
    {
        IDLE,
        CAPTURED
    }

    [SerializeField] private tk2dSprite sprite;

    public Star.STATE State { get; private set; }

    public void Initialize()
    {
        this.sprite.color = Color.white;
        this.transform.localScale = Vector3.one;
        this.State = Star.STATE.IDLE;
        AnimateIdle();
    }

    public void Initialize(Vector3 position)
    {
        this.sprite.color = Color.white;
        this.transform.localScale = Vector3.one;
        this.transform.localPosition = position;
        this.State = Star.STATE.IDLE;
        AnimateIdle();
    }
    
    public void SetStateToCaptured()
    {
        this.State = Star.STATE.CAPTURED;
        AnimateDisappear();
    }
    
    public void AnimateIdle()
    {
        int id = this.gameObject.GetInstanceID();
        HOTween.Complete(id);
        HOTween.Kill(id);

        // Resetting the rotation makes each 2 s loop turn from 0 to 360 degrees about z at a
        // steady rate. Beyond360 lets the plugin tween a full 360-degree turn.
        this.transform.localRotation = Quaternion.identity;
        var rotationPlugin = new PlugQuaternion(new Vector3(0f, 0f, 360f), EaseType.Linear, false).Beyond360();
        TweenParms parms = new TweenParms()
            .Prop("localRotation", rotationPlugin)
            .IntId(id)
            .Loops(-1)
            .Ease(EaseType.Linear);
        HOTween.To(this.transform, 2f, parms);
    }

    private void AnimateDisappear()
    {
        int id = this.gameObject.GetInstanceID();
        HOTween.Complete(id);
        HOTween.Kill(id);

        SequenceParms sequenceParms = new SequenceParms()
            .IntId(id)
            .OnComplete(delegate {
                this.Abandon();
            });
        Sequence seq = new Sequence(sequenceParms);

        // Scale and fade start together and both last 0.3 s; the sequence's completion then calls
        // Abandon.
        TweenParms parms = new TweenParms()
            .Prop("localScale", Vector3.zero)
            .Ease(EaseType.EaseOutQuad);
        seq.Append(HOTween.To(this.transform, 0.3f, parms));

        parms = new TweenParms()
            .Prop("color", new Color(1f, 1f, 1f, 0f))
            .Ease(EaseType.EaseOutQuad);
        seq.Insert(0f, HOTween.To(this.sprite, 0.3f, parms));

        seq.Play();
    }

    public void Abandon()
    {
        // Kills any tween still using this ID, so nothing animates the object after it is
        // deactivated.
        HOTween.Kill(this.gameObject.GetInstanceID());
        Alpha.GOPool.Abandon(this.gameObject);
        this.gameObject.SetActive(false);
    }
}
