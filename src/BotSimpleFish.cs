/*
 * Moves the fish along its local right axis every frame and checks its distance from the spawn
 * point every sixth frame. It turns roughly around when it first goes past the allowed radius.
 */
using UnityEngine;

public class BotSimpleFish : MonoBehaviour {

	Vector3 startPoint;
	Vector3 direction;
	public float maxDistanceFromStartPoint = 40f;
	public float speed = 1f;
	const int STEPS_DELAY = 5;

	float distanceFromStartPoint;
	bool isFar;

	int k = 0;

	void Start () {
		startPoint = transform.position;

		direction = Vector3.forward;

		direction = Vector3.right;

		speed = 1f;

		maxDistanceFromStartPoint = 8f;
	}
	
	void Update () {

		k++;
		if (k > STEPS_DELAY) {
			k = 0;

			distanceFromStartPoint = (transform.position - startPoint).magnitude;

			if (distanceFromStartPoint < maxDistanceFromStartPoint) {
				isFar = false;
			}
			else {
				
				// isFar makes the turn happen once per trip outside the radius, not on every
				// check.
				if (!isFar) {
					transform.Rotate (Vector3.up, Random.Range(160,200));
				}
				
				isFar = true;
				
			}

		}	
			
		transform.Translate (direction * speed * Time.deltaTime);

	}
}
