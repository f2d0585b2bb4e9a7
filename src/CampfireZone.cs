/*
 * Sets the player's nearFire flag while a collider tagged Player is inside this trigger, and
 * clears it on exit.
 */
using UnityEngine;

public class CampfireZone : MonoBehaviour 
{
	public float radiationResistance = 10f;

	private void OnTriggerEnter(Collider coll)
	{
		if (coll.tag == "Player")
			GameController.Instance.playerData.nearFire = true;
	}

	private void OnTriggerExit(Collider coll)
	{
		if (coll.tag == "Player")
			GameController.Instance.playerData.nearFire = false;
	}
}
