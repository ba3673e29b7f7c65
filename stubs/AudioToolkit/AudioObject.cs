// Stand-in for the ClockStone Audio Toolkit's AudioObject: one playing sound with its id, volume and
// playing/paused/stopped state; nothing is heard, and it plays until it is stopped.
using UnityEngine;

public class AudioObject : MonoBehaviour
{
    private bool paused;
    private bool stopped;

    public string audioID { get; internal set; }

    public float volume { get; set; } = 1f;

    public bool IsPlaying()
    {
        return !stopped && !paused;
    }

    public bool IsPaused(bool returnTrueIfStillFadingOut = true)
    {
        return paused;
    }

    public void Pause(float fadeOutTime)
    {
        paused = !stopped;
    }

    public void Unpause(float fadeInTime)
    {
        paused = false;
    }

    public void Stop()
    {
        Stop(0f);
    }

    // The object goes once the fade-out time has passed.
    public void Stop(float fadeOutLength)
    {
        if (!stopped)
        {
            stopped = true;
            paused = false;
            Destroy(gameObject, fadeOutLength);
        }
    }
}
