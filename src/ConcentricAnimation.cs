/*
 * Plays a staggered pulse over a list of transforms: each one shrinks slightly and springs back
 * once, and later entries start later.
 */
using Holoville.HOTween;
using UnityEngine;

public class ConcentricAnimation : MonoBehaviour
{
    [SerializeField] private Transform[] objectSequence;
    
    void OnEnable ()
    {
    }

    public void Play(float delay = 0f)
    {
        ResetScale();
        
        for (int i = 0; i < this.objectSequence.Length; i++)
        {
            int id = this.objectSequence[i].GetInstanceID();
            HOTween.Complete(id);
            // Entry i scales to 0.9 + 0.01i and back over two yoyo loops, starting after i * 0.1 s
            // plus the delay. For example, i = 3 reaches 0.93 and starts 0.3 s after the delay.
            TweenParms parms = new TweenParms()
                .Prop("localScale", Vector3.one*(0.9f + i*0.01f))
                .Ease(EaseType.EaseInOutSine)
                .IntId(id)
                .Delay(i*0.1f + delay)
                .Loops(2, LoopType.Yoyo);
            HOTween.To(this.objectSequence[i], 0.6f, parms);
        }
    }

    private void ResetScale()
    {
        for (int i = 0; i < this.objectSequence.Length; i++)
        {
            this.objectSequence[i].localScale = Vector3.one;
        }
    }
}
