using UnityEngine;

public class Gem : MonoBehaviour {
	// Update is called once per frame
	void Update () {
        if (GameManager.isPaused)
        {
            return;
        }

        // Spins only around the Y axis at 90 degrees per second.
        transform.Rotate(new Vector3(BbTime.deltaTime()*0, BbTime.deltaTime()*90, BbTime.deltaTime()*0));
	}
}
