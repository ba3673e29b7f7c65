// Stand-in for the ClockStone Audio Toolkit's AudioController: playing a sound id gives an AudioObject on a
// new object (under the given transform, else under the controller's own kept object); nothing is heard.
// The global and category volumes are only held.
using UnityEngine;

public class AudioController : MonoBehaviour
{
    private static AudioController instance;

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

    private static float globalVolume = 1f;
    private static readonly System.Collections.Generic.Dictionary<string, float> categoryVolumes = new System.Collections.Generic.Dictionary<string, float>();
    public static void SetGlobalVolume(float volume)
    {
        globalVolume = volume;
    }
    public static void SetCategoryVolume(string name, float volume)
    {
        categoryVolumes[name] = volume;
    }
    public static AudioObject Play(string audioID)
    {
        return Play(audioID, Instance.transform);
    }

    public static AudioObject Play(string audioID, Transform parentObj)
    {
        var go = new GameObject("AudioObject " + audioID);
        go.transform.SetParent(parentObj, false);
        var audio = go.AddComponent<AudioObject>();
        audio.audioID = audioID;
        return audio;
    }
}
