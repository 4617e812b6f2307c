using UnityEngine;

public class SimpleRotate : MonoBehaviour {
	
	private float rotationAmount;

	// Update is called once per frame
	void Update () {
		// Turns 15 degrees per second clockwise about z.
		this.rotationAmount -= Time.deltaTime * 15f;
        this.transform.eulerAngles = new Vector3(0, 0, this.rotationAmount);
	}
}
