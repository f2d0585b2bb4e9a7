/*
 * An empty component with no members; it carries no data or behaviour.
 */
using UnityEngine;

public class ReferenceOnMeshFilter : MonoBehaviour
{
}
