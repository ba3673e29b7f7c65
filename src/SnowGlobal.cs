/*
 * Starts a snow particle system at z 0, stretched horizontally by the level camera's aspect ratio,
 * with emission scaled to match.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public class SnowGlobal : MonoBehaviour
{
    private ParticleSystem snowParticles;
    
    private void Start()
    {
        snowParticles = particleSystem;
        
        var pos = transform.position;
        pos.z = 0;
        transform.position = pos;

        var sc = GameManager.levelCamera.myCamera.aspect;
        transform.localScale = new Vector3(sc, 1.0f, 1.0f);

        snowParticles.startLifetime = 5.0f;
        snowParticles.emissionRate = 10.0f*sc;
        // Capacity is the rounded emission rate times the 5-second lifetime; at aspect 1.5 that
        // gives 15 per second and 75 particles.
        snowParticles.maxParticles = Mathf.RoundToInt(snowParticles.emissionRate)*5;
        snowParticles.Play();
    }
}
