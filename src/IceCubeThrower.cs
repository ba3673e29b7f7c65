/*
 * Spawns the swimmers of a fixed pool in turn at its own position, spaced so the pool cycles once
 * per melt time.
 */
using UnityEngine;

public class IceCubeThrower : DynamicObject {
    public IceCubeMeltSwimmer[] swimmers;
    public float swimmerSpeed = 3.5f;
    public float timeToMelt = 3.0f;
    private float spawnIV;
    private float nextSwimmerIn;
    private int nextSwimmerIndex;

    public override void Awake() {
        base.Awake();
        foreach (var swimmer in swimmers) {
            swimmer.swimSpeed = swimmerSpeed;
            swimmer.timeToMelt = timeToMelt;
            swimmer.Deactivate();
        }
        // Example: 3 swimmers with timeToMelt 3 give one spawn per second, so each cube is reused
        // just as it melts.
        spawnIV = timeToMelt / (float)swimmers.Length;
        nextSwimmerIn = 0;
        nextSwimmerIndex = 0;
    }

    public override void DoUpdate() {
        if (GameManager.isPaused) return;

        nextSwimmerIn -= BbTime.deltaTime();
        // Because the countdown starts at 0, the first spawn happens on the first in-range update;
        // spawning only runs inside simulation range.
        if (nextSwimmerIn <= 0.0f) {
            swimmers[nextSwimmerIndex].Reset(myTransform.position);
            nextSwimmerIndex++;
            if (nextSwimmerIndex >= swimmers.Length) nextSwimmerIndex = 0;
            nextSwimmerIn = spawnIV;
        }
    }

    public void OnDrawGizmos() {
        Gizmos.color = new Color(0.0f, 1.0f, 1.0f, 1.0f);
        Gizmos.DrawSphere(transform.position - Vector3.forward * 2.0f, 1.5f);
    }
}
