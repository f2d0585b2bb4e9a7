/*
 * Plays the particle system for sparkTime seconds after each Show call and then stops it.
 * Particles start stopped.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class FireFlare : MonoBehaviour
{
    private ParticleSystem particles;
    public float sparkTime = 0.1f;
    private float t = 0.0f;

    void Start()
    {
        particles = GetComponent<ParticleSystem>();
        particles.Stop();

    }

    public void Show()
    {
        // Calling Show while a spark is running restarts the countdown instead of adding to it.
        t = sparkTime;
        particles.Play();
    }

    void Update()
    {
        // count sparkle here
        if(t > 0)
        {
            t -= Time.deltaTime;
            if(t <= 0)
            {
                particles.Stop();
            }
        }
    }
}
