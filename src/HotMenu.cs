using UnityEngine;

/// <summary>
/// Declares no members, so it adds no behaviour of its own.
/// </summary>
public class HotMenu : MonoBehaviour
{

}
