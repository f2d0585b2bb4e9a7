/*
 * Clones every assigned prefab into the scene once, when Unity calls Awake.
 */
using UnityEngine;

public class InitWorld : MonoBehaviour {

    public Object[] prefabs;

    void Awake()
    {
        foreach (Object o in prefabs)
        {
            Instantiate(o);
        }
    } 
}
