/*
 * Image fill bar whose fill is (current-min)/(max-min), recomputed whenever min, max or current is
 * set. For example, min 0, max 200 and current 50 give 0.25.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatBar : MonoBehaviour
{
    public Image fill;
    public float min;
    public float max = 1;
    public float current;

    public void SetMax(float value)
    {
        max = value;
        UpdateFill();
    }

    public void SetMin(float value)
    {
        min = value;
        UpdateFill();
    }

    public void SetCurrent(float value)
    {
        current = value;
        UpdateFill();
    }

    void UpdateFill()
    {
        if (fill && max > min)
            fill.fillAmount = (current - min) / (max - min);
    }
}
