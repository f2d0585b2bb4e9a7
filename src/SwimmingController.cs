/*
 * Its only state is the public inWater flag; the class has no methods.
 */
using UnityEngine;

public class SwimmingController : MonoBehaviour
{
    public bool inWater;
}
