/*
 * Counts down from timer each time the object is enabled. When it expires, it destroys the object
 * or, with destroy off, deactivates it so a later enable restarts the countdown.
 */
using UnityEngine;

public class DestroyMeAfter : MonoBehaviour
{
    public float timer = 1;
    public bool destroy = true;

    //timer
    float t;
    private void OnEnable()
    {
        t = timer;
    }
    private void Update()
    {
        t -= Time.deltaTime;
        if (t < 0)
        {
            if (destroy)
            {
                Destroy(gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
