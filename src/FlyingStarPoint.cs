/*
 * Hides its visual, or its whole object when no visual is set, once the linked map point is
 * Collected.
 */
using UnityEngine;

public class FlyingStarPoint : MonoBehaviour
{
    public int ident;
    public MapPointHolder mapaPoint;
    public GameObject visual;

    public void UpdateState()
    {
        bool show = mapaPoint.type != MapPointHolder.MapPointType.Collected;
        if (visual)
            visual.SetActive(show);
        else
            gameObject.SetActive(show);
    }
}
