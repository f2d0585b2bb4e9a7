/*
 * After timer seconds, scaled or unscaled, destroys or deactivates this object; t is reset on
 * expiry, so a reactivated object counts down again, and a timer of zero or less never fires.
 */
using UnityEngine;

public class HideByTimer : MonoBehaviour
{
    public bool isDestroy;
    float t;
    public float timer = 1;
    public bool isUnscaledDeltaTime;
    void Awake ()
    {
        t = timer;
    }

    void Update()
    {
        if(t > 0)
        {
            if (isUnscaledDeltaTime)
                t -= Time.unscaledDeltaTime;
            else
                t -= Time.deltaTime;
            if (t <= 0)
            {
                t = timer;
                if (isDestroy)
                    Destroy(gameObject);
                else
                    gameObject.SetActive(false);
            }
        }
    }
}
