/*
 * Drifts this text down 20 units per second and fades it 0.5 alpha per second, destroying it once
 * transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatedTextItem : MonoBehaviour {
	void Update () {
		Vector3 pos = transform.position;
		pos.y -= 20 * Time.deltaTime;
		transform.position = pos;

		Color col = GetComponent<Text> ().color;
		col.a -= 0.5f * Time.deltaTime;
		GetComponent<Text> ().color = col;
		
		if (col.a <= 0) {
			Destroy (gameObject);
		}
	}
}
