/*
 * Replaces the target's mesh with a random entry of array at Start; an empty array leaves the mesh
 * unchanged.
 */
using UnityEngine;

public class RandomMesh : MonoBehaviour
{
    public Mesh[] array;
    public GameObject target;

    void Start()
    {
        if (array.Length > 0)
            target.GetComponent<MeshFilter>().mesh = array[Random.Range(0, array.Length)];
    }
}
