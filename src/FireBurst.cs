/*
 * Switches a flame between a small waiting flame and a large burst on a repeating timetable, and
 * moves a box collider toward the matching height. ivArray holds the durations of consecutive
 * phases; reaching an odd index starts a burst and an even index starts a wait, so index 0 is a
 * wait.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public class FireBurst : MonoBehaviour
{
    private ParticleSystem pSystem;
    private BoxCollider2D bCollider;

    public float[] ivArray;
    int positionInArray;
    private float currentTime;

    float targetColliderHeight = 0;

    float waitLifetime = 0.4f;
    float burstLifetime = 1;
    float waitColliderSize = 1.5f;
    float burstColliderSize = 7f;

    void Start()
    {
        pSystem = GetComponentInChildren<ParticleSystem>();
        bCollider = GetComponentInChildren<BoxCollider2D>();

        currentTime = 0;
        positionInArray = 0;
        Burst(false);
    }

    void Burst(bool burst)
    {
        if (burst)
        {
            pSystem.emissionRate = 40;
            pSystem.startLifetime = burstLifetime;
            targetColliderHeight = burstColliderSize;
            GameManager.Play3DSound("flameBurst3s", transform, false);
        }
        else
        {
            pSystem.emissionRate = 20;
            pSystem.startLifetime = waitLifetime;
            targetColliderHeight = waitColliderSize;
        }
    }

    void Update()
    {
        currentTime += BbTime.deltaTime();

        // Example: ivArray {2, 1}: after 2 seconds the index becomes 1 and a burst starts; after 1
        // more it wraps to 0 and the flame waits again.
        if (currentTime >= ivArray[positionInArray])
        {
            positionInArray++;
            currentTime = 0;
            if (positionInArray >= ivArray.Length)
            {
                positionInArray = 0;
            }

            Burst((positionInArray%2 == 1));
        }

        float yPos = bCollider.size.y;

        // Growing uses a small rate (0.06) and shrinking a large one (0.5); the lerp amount rises
        // with time spent in the phase.
        float toFactor = (targetColliderHeight > yPos) ? 0.06f : 0.5f;

        yPos = Mathf.Lerp(yPos, targetColliderHeight, currentTime * toFactor);
        bCollider.size = new Vector2(1.0f, yPos);
        // The box stays 1 wide and its centre sits at half the height, so it grows upward from the
        // object's origin.
        bCollider.center = new Vector2(0, yPos * 0.5f);
    }
}
