/*
 * Serializable record tying a name and item type to a GameObject.
 */
using UnityEngine;

[System.Serializable]
public class Build
{
	public string name;
	public ItemType it;
	public GameObject G_O;
}
