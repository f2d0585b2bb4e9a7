/*
 * Holds an inspector-assigned image and parent, and caches the game controller's weapon controller
 * on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClockWiseFillArea : MonoBehaviour {


    public Image fillArea;
    public GameObject parent;
    WeaponController wc;

	// Use this for initialization
	void Start () {
        wc = GameController.Instance.weaponController;
    }
}
