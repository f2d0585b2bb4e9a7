/*
 * Keeps a box trigger sized to given bounds and tracks which ReferenceOnMeshFilter objects are
 * inside it. Start must fetch the box before UpdateSizes is called.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class CreatorCollider : MonoBehaviour
{
    public List<ReferenceOnMeshFilter> list;
    BoxCollider box;

    [Header("Stats")]
    public Vector3 center;

    // Use this for initialization
    void Start()
    {
        box = GetComponent<BoxCollider>();
    }

    public void UpdateSizes(Bounds bounds, Quaternion rotation)
    {

        box.center = rotation * (transform.position - bounds.center) + Vector3.up * (bounds.center.y * 2 - transform.parent.position.y * 2);

        var r = rotation * bounds.size;

        // Rotating the size can make components negative; for example, 90° about Y turns (2,1,4)
        // into (4,1,-2). Absolute values keep the box extents positive.
        box.size = new Vector3(Mathf.Abs(r.x), Mathf.Abs(r.y), Mathf.Abs(r.z));
        center = bounds.center;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<ReferenceOnMeshFilter>())
            list.Add(other.GetComponent<ReferenceOnMeshFilter>());
    }

    void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<ReferenceOnMeshFilter>())
            list.Remove(other.GetComponent<ReferenceOnMeshFilter>());
    }
}
