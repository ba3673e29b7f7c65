/*
 * Attaches a snow particle system in front of the UI camera and keeps it running only while the
 * game is not paused.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public class SnowOnCam : MonoBehaviour
{
    private ParticleSystem myParticleSystem;
    
    void Start()
    {
        var cam = MenuSystem.Instance.uiCam;
        myParticleSystem = particleSystem;
       
        if (cam)
        {
            transform.SetParent(cam.transform);
            transform.localPosition = new Vector3(0,0,1);
            transform.localScale = Vector3.one;
            transform.localEulerAngles = Vector3.zero;
            myParticleSystem.Play();
            // Play followed by Pause leaves the system paused, so the first unpaused Update starts
            // it through the isPaused branch.
            myParticleSystem.Pause();
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.isPaused)
        {
            if (myParticleSystem.isPlaying)
            {
                myParticleSystem.Pause();
                // Clearing on pause removes the visible flakes, so the snow restarts empty.
                myParticleSystem.Clear();
            }
        }
        else
        {
            if (myParticleSystem.isPaused)
            {
                myParticleSystem.Play();
            }
        }
    }
}
