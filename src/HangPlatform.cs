/*
 * A platform that creaks while swinging fast and plays a hit sound when it hits something other
 * than the player, at most once per second.
 */
using UnityEngine;

public class HangPlatform : SpitNRun.Platform {

    private SingleAudioPlayer creakPlayer;
    public string hitSoundName;
    float nextHitSoundIn;

    public override void Awake() {
        base.Awake();
        creakPlayer = new SingleAudioPlayer("platformCreakSingle", 1.5f);
    }

    public override void DoFixedUpdate() {
        // Creaks when turning faster than 10 degrees per second in either direction.
        float speed = Mathf.Abs(rigidbody2D.angularVelocity);
        if (speed > 10.0f) {
            creakPlayer.Play3D(myTransform);
        }

        // The hit cooldown only counts down here, so it runs only while the platform is in
        // simulation range.
        nextHitSoundIn -= BbTime.deltaTime();
    }

    void OnCollisionEnter2D(Collision2D coll) {
        // A name of one character or fewer turns hit sounds off.
        if ((hitSoundName == null) || (hitSoundName.Length <= 1)) {
            return;
        }
        if (coll.gameObject.GetComponentInParent<SpitNRun.Player>()) {
            return;
        }
        if (nextHitSoundIn <= 0.0f) {
            GameManager.Play3DSound(hitSoundName, myTransform, false);
            nextHitSoundIn = 1.0f;
        }
    }
}
