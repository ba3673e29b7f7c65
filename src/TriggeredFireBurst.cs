/*
 * Turns a flame particle system and its optional sound loop on or off as game events arrive,
 * starting off; isBursting reports the current state.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public class TriggeredFireBurst : GameEventReceiver
{
    public bool isBursting { get; private set; }

    private ParticleSystem pSystem;

    private SoundLoopPlayer loopPlayer;

    void Start()
    {
        pSystem = particleSystem;
        loopPlayer = gameObject.GetComponent<SoundLoopPlayer>();
        // Falls back to a child particle system when the object itself has none.
        if (!pSystem)
        {
            pSystem = GetComponentInChildren<ParticleSystem>();
        }
        Burst(false);
    }

    void Burst(bool burst)
    {
        isBursting = burst;
        if (loopPlayer)
        {
            loopPlayer.isActive = burst;
        }
        if (burst)
        {
            pSystem.Play();
        }
        else
        {
            pSystem.Stop();
        }
    }

    public override void ActiveGameEventReceived(bool activated)
    {
        Burst(activated);
    }
}
