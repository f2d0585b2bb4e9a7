/*
 * Holds a map point's state, Active or Collected, set through ChangeTo.
 */
using UnityEngine;

public class MapPointHolder : MonoBehaviour
{
    public enum MapPointType
    {
        Active,
        Collected
    }

    public MapPointType type;

    public void ChangeTo(MapPointType newType)
    {
        type = newType;
    }
}
