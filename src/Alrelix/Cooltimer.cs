/*
 * Counts a per-GameObject cooldown down each frame by the smoothed frame time, runs the callback
 * once it reaches zero, then removes itself.
 */
using UnityEngine;
using System;

namespace Alrelix {
	public class Cooltimer : MonoBehaviour {
		public float cooltime;
		public Action onFinished;

		public static Cooltimer Set(Component component, float cooltime, Action onFinished) {
			// An existing timer is reused, so its callback is replaced.
			var timer = component.GetComponent<Cooltimer>();
			if(timer==null) {
				timer = component.gameObject.AddComponent<Cooltimer>();
			}
			timer.cooltime = cooltime;
			timer.onFinished = onFinished;
			return timer;
		}

		void Update() {
			cooltime = Mathf.Max(0f, cooltime-Time.smoothDeltaTime);
			if(cooltime<=0f) {
				if(onFinished!=null) onFinished();
				Destroy(this);
			}
		}
	}
}
