/*
 * Pops an object in each time it is enabled: any running sequence is finished, scale jumps to 0.3,
 * grows to 1.4 over 0.5s, then settles to 1 over 0.4s.
 */
using UnityEngine;

using Holoville.HOTween;

public class ScaleUpWhenActive : MonoBehaviour {
	void OnEnable() {
	

	int id = transform.GetInstanceID();
	HOTween.Complete( id );
	transform.localScale = Vector3.one * .3f;

	SequenceParms parms = new SequenceParms().IntId(id);
	Sequence sequence = new Sequence(parms);
	TweenParms tw = new TweenParms().Prop("localScale", Vector3.one * 1.4f)
		.Ease (EaseType.EaseOutQuad);
	
	sequence.Append( HOTween.To(transform, .5f, tw) );

	tw = new TweenParms().Prop("localScale", Vector3.one)
		.Ease (EaseType.EaseInQuad);
	sequence.Append( HOTween.To(transform, .4f, tw) );
	sequence.Play();
	}
}
