/*
 * Shows a whole-number percentage, for example 87.6 as 88%, then fades it from white to
 * transparent over one second and returns it to the pool.
 */
using UnityEngine;

using Holoville.HOTween;

public class ScoreLabel : MonoBehaviour {

	[SerializeField] tk2dTextMesh label;

	public void Initialize(float amount) {
		// Opaque white undoes the transparency left by an earlier fade on a reused label.
		label.color = Color.white;
		label.text = amount.ToString("F0") + "%";
		label.Commit();

		AnimateFadeOut();
	}
	void AnimateFadeIn() {
		int id = label.GetInstanceID();
		HOTween.Complete( id );

		TweenParms parms = new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f))
		.IntId(id).Ease(EaseType.EaseOutQuad);

		HOTween.To(label, .3f, parms);
	}

	void AnimateFadeOut() {
		int id = label.GetInstanceID();
		HOTween.Complete( id );

		TweenParms parms = new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f))
		.IntId(id).Ease(EaseType.EaseInQuad).OnComplete(()=>{
			Abandon();
		});

		HOTween.To(label, 1f, parms);
	}

	void Abandon() {
		Alpha.GOPool.Abandon(gameObject);
		gameObject.SetActive(false);
	}
}
