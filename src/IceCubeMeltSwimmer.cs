/*
 * A pooled ice cube that drifts along x while shrinking and deactivates itself once timeToMelt has
 * passed; IceCubeThrower sets its speed and melt time and reuses it through Reset.
 */
using UnityEngine;

public class IceCubeMeltSwimmer : SpitNRun.Platform {
    public float swimSpeed = 1.0f;
    public float timeToMelt = 3.0f;
    private float lifetime;

    private ParticleSystem myParticles;

    public override void Awake() {
        base.Awake();
        myParticles = GetComponentInChildren<ParticleSystem>();
    }

    public override void DoUpdate() {
        if (GameManager.isPaused) return;

        if (lifetime < timeToMelt) {
            // Share of life left, from 1 at spawn down to 0. Speed follows its square root and
            // scale follows it directly; with timeToMelt 3 and lifetime 0.75 the share is 0.75,
            // speed is about 0.87 × swimSpeed and scale is 1.125 × 0.5625 × 1.125.
            float liftimePercent = Mathf.Clamp01((timeToMelt - lifetime) / timeToMelt);
            lifetime += BbTime.deltaTime();
            Vector3 pos = myTransform.position;
            pos.x += swimSpeed * Mathf.Sqrt(liftimePercent) * BbTime.deltaTime();
            myTransform.position = pos;
            // Particle emission stops for the last 1.1 seconds of life.
            if ((timeToMelt - lifetime) <= 1.1f) {
                myParticles.Stop();
            }
            if (lifetime >= timeToMelt) {
                Deactivate();
            }
            else {
                myTransform.localScale = new Vector3(1.5f * liftimePercent, 0.75f * liftimePercent, 1.5f * liftimePercent);
            }
        }
    }

    public void Deactivate() {
        gameObject.SetActive(false);
    }

    public void Reset(Vector3 position) {
        lifetime = 0.0f;
        // A player still standing on this cube is detached before the cube is moved back to the
        // spawn point.
        if (GameManager.player && GameManager.player.platform == myTransform) {
            GameManager.player.SetPlatform(null);
        }
        gameObject.SetActive(true);
        myParticles.Clear();
        myParticles.Play();
        myTransform.position = position;
        myTransform.localScale = Vector3.one;
    }
}
