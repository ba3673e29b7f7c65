// Stand-in for the ClockStone Audio Toolkit's AudioController: playing a sound id gives an AudioObject on a
// new object (under the given transform, else under the controller's own kept object); nothing is heard.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    private static AudioController instance;

    // The ids played since this controller was made, in order (for tests).
    public readonly List<string> playedIds = new List<string>();

    public static AudioController Instance
    {
        get
        {
            if (!instance)
            {
                var go = new GameObject("AudioController");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<AudioController>();
            }

            return instance;
        }
    }

    public static AudioObject Play(string audioID)
    {
        return Play(audioID, Instance.transform);
    }

    public static AudioObject Play(string audioID, Transform parentObj)
    {
        Instance.playedIds.Add(audioID);
        var go = new GameObject("AudioObject " + audioID);
        go.transform.SetParent(parentObj, false);
        var audio = go.AddComponent<AudioObject>();
        audio.audioID = audioID;
        return audio;
    }
}
