/*
 * Disables the tip collider at start, using this object's own collider when none is assigned. The
 * rod weapon and water layer name are only stored here.
 */
using UnityEngine;

public class Fishing : MonoBehaviour
{
    public Weapon fishingRodWeapon;
    public Collider tipCollider;
    public string waterLayerName = "Water";

	// Use this for initialization
	void Start ()
    {
        if (tipCollider == null)
        {
            tipCollider = GetComponent<Collider>();
        }
        tipCollider.enabled = false;
	}

    private void OnTriggerEnter(Collider other)
    {
    }
}
