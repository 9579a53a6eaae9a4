/*
 * Moves the object back and forth along x at a steady speed, turning around whenever its world x
 * passes either limit.
 */
using UnityEngine;

public class Horizontalmovement: MonoBehaviour {

	public float rightLimit = 2.5f;
	public float leftLimit = 1f;
	public float speed  = 2f;
	private int direction = 1;
	private Vector3 movement;

	void Update () {

		if (this.transform.position.x > rightLimit) {
			direction = -1;
		} else if (this.transform.position.x < leftLimit) {
			direction = 1;
		}

		// Scaled by deltaTime, so speed is in units per second whatever the frame rate.
		movement = Vector3.right * direction * speed * Time.deltaTime;

		this.transform.Translate(movement);

	}
}
