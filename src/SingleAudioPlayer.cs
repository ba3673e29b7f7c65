/*
 * Rate-limits one sound. Play and Play3D reach GameManager only when SystemTime.time is past the
 * next allowed time, and each successful play moves that time waitTime ahead.
 */
using System;
using UnityEngine;

public class SingleAudioPlayer
{
    // Fields
    private System.String _audioId;
    private System.Single _waitTime;
    private System.Double _nextPlayableAtTime;
    
    // Constructors
    public SingleAudioPlayer(String audioId, Single waitTime)
    {
        this._audioId = audioId;
        this._waitTime = waitTime;
        this._nextPlayableAtTime = SystemTime.time;
    }
    
    // Methods
    public void Play3D(UnityEngine.Transform t)
    {
        if (SystemTime.time > this._nextPlayableAtTime)
        {
            GameManager.Play3DSound(this._audioId, t, false);
            // Both methods share this one timer. With waitTime 0.5 and a play at 10.0, every call
            // from either method is dropped until the time passes 10.5.
            this._nextPlayableAtTime = SystemTime.time + (double)this._waitTime;
        }
    }
    
    public void Play()
    {
        if (SystemTime.time > this._nextPlayableAtTime)
        {
            GameManager.PlaySound(this._audioId);
            this._nextPlayableAtTime = SystemTime.time + (double)this._waitTime;
        }
    }
}
