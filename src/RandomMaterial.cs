/*
 * Holds a material array and a target skinned renderer, with no behaviour.
 */
using UnityEngine;

public class RandomMaterial : MonoBehaviour
{
    public Material[] mats;
    public SkinnedMeshRenderer target;
}
