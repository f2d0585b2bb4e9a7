/*
 * Turns the object about its X axis as a day-night cycle, counting days as the angle wraps.
 */
using UnityEngine;

public class DayNightSurvival : MonoBehaviour
{
    public float offsetDayInGrad;
    public float stime;
    public int currentDay = 1;
    public float dayLength = 600;

    void Update()
    {
        // With a dayLength of 600, each second adds 0.6 degrees, so one day takes 600 seconds.
        stime += 360 * Time.deltaTime / dayLength;
        if (stime >= 360)
        {
            stime -= 360;
            currentDay++;
        }
        UpdateTime();
    }

    public void UpdateTime()
    {
        transform.rotation = Quaternion.Euler(stime, 0, 0);
    }
}
