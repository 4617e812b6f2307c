/*
 * Moves a pooled ball at a controlled speed. Initialize sets position, direction, base speed and
 * the slow factor read from player preferences. FixedUpdate then rescales the velocity on every
 * physics step, so collisions change only the ball's direction. SpeedDown and SpeedUp switch the
 * multiplier. AnimateKill stops the ball, shrinks and fades it, then returns it to the pool.
 */
using UnityEngine;
using Holoville.HOTween;

public class Ball : MonoBehaviour
{
	[SerializeField] Rigidbody2D rigidbody2D = null;

	public float SpeedRate
	{
		get; private set;
	}

	public float Speed
	{
		get; private set;
	}

	float SLOW_PERCENT = 0.75f;

	void FixedUpdate()
	{
		// Normalizing keeps the magnitude at Speed times SpeedRate. For example, a speed of 4
		// while slowed by 0.75 gives a magnitude of 3.
		rigidbody2D.velocity = rigidbody2D.velocity.normalized * Speed * SpeedRate;
	}

	public void Initialize(Vector3 position, Vector3 direction, float speed)
	{
		transform.localScale = Vector3.one;
		transform.localPosition = position;

		GetComponent<tk2dSprite>().color = Color.white;

		rigidbody2D.velocity = direction.normalized * speed;
		Speed = speed;
		SpeedRate = 1f;

		SLOW_PERCENT = PlayerPrefs.GetFloat("BALL_SLOW_AMOUNT", 0.75f);
	}

	public void AnimateKill()
	{
		rigidbody2D.velocity = Vector2.zero;

		var sprite = GetComponent<tk2dSprite>();
		int id = transform.GetInstanceID();
		// Finishes any tweens still running under this id before the shrink and fade tweens start.
		HOTween.Complete(id);

		var tparms = new TweenParms().Prop("localScale", new Vector3(0.3f, 0.3f, 0.3f)).IntId(id).Ease(EaseType.EaseOutQuad).OnComplete(() =>
                {
					Abandon();
                });
		HOTween.To(transform, 0.3f, tparms);

		tparms = new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).IntId(id).Ease(EaseType.EaseOutQuad);
		HOTween.To(sprite, 0.3f, tparms);
	}

	public void Abandon()
	{
		Alpha.GOPool.Abandon(gameObject);
		gameObject.SetActive(false);
	}

	public void SpeedDown()
	{
		SpeedRate = SLOW_PERCENT;
	}

	public void SpeedUp()
	{
		SpeedRate = 1f;
	}
}
