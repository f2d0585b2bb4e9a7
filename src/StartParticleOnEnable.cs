/*
 * Plays the particle system whenever enabled and stops it when disabled or after deactivateAfter
 * seconds.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class StartParticleOnEnable : MonoBehaviour
{
    /// <summary>
    /// A negative value disables the timed stop; zero stops on the first Update.
    /// </summary>
    public float deactivateAfter = -1;
    //timer
    float t;
    private void OnEnable()
    {
        t = deactivateAfter;
        GetComponent<ParticleSystem>().Play();
    }
    // Update is called once per frame
    void Update()
    {
        t -= Time.deltaTime;
        if(deactivateAfter >= 0 && t < 0)
        GetComponent<ParticleSystem>().Stop();
    }

    void OnDisable()
    {
        GetComponent<ParticleSystem>().Stop();
    }
}
