/*
 * Plays the named 3D sound when a player collider enters this trigger, then stays silent for delay
 * seconds, counted down each frame in Update.
 */
using UnityEngine;
using SpitNRun;

[RequireComponent(typeof(BoxCollider2D))]
public class SoundZone : MonoBehaviour {
    public string SoundName;

	void Start() {
        collider2D.isTrigger = true;
        playAgain = 0;
    }

    float playAgain;
    public float delay = 10;

    void Update()
    {
        if (playAgain > 0)
        {
            playAgain -= BbTime.deltaTime();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (playAgain<=0 && SoundName != null)
        {
            Player character = other.gameObject.GetComponentInParent<Player>();
            if (character != null)
            {
                GameManager.Play3DSound(SoundName, transform, false);
                // With the default delay of 10, entering again within ten seconds plays nothing.
                playAgain = delay;
            }
        }
    }

}
