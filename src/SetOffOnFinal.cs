/*
 * Keeps this object active only when cheats are enabled in the global settings.
 */
using UnityEngine;

public class SetOffOnFinal : MonoBehaviour
{

	void Start()
    {
	    gameObject.SetActive( GlobalSettings.cheats );		
	}
}
