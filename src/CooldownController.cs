/*
 * Runs a visual cooldown: shows the cooldown and arrow objects, optionally slows game time to
 * 0.01, turns the arrow over workTime real seconds, then restores time and visuals and invokes
 * onEnd.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class CooldownController : MonoBehaviour {
    public GameObject cooldown;
    public GameObject cooldownArrow;
    public bool isCooldown;

    public void StartCooldown(UnityAction onEnd, float workTime, bool withStopTime = true) {
        StartCoroutine(WorkAnimation(onEnd, workTime, withStopTime));
    }

    public IEnumerator WorkAnimation(UnityAction onEnd, float workTime, bool withStopTime = true) {
        cooldown.SetActive(true);
        cooldownArrow.SetActive(true);
        isCooldown = true;
        if (withStopTime) {
            Time.timeScale = 0.01f;
        }
        var arrowTransform = cooldownArrow.GetComponent<RectTransform>();
        // About 20 steps per second, e.g. workTime 1.5 gives 30 steps of 0.05 s; under 0.05 s the
        // loop is skipped.
        var ITER_COUNT = Mathf.FloorToInt(20 * workTime);
        var tick = workTime / ITER_COUNT;
        for (var i = 0; i < ITER_COUNT; i++) {
            // Waits in real seconds so the slowed timeScale does not stretch the cooldown.
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(tick));
            arrowTransform.rotation = Quaternion.Euler(0, 0, -i * 360f / ITER_COUNT);
        }
        cooldown.SetActive(false);
        cooldownArrow.SetActive(false);
        isCooldown = false;
        if (withStopTime) {
            Time.timeScale = 1f;
        }
        if (onEnd != null)
            onEnd.Invoke();
    }
}
