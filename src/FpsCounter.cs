using UnityEngine;
using SpitNRun;
using UnityEngine.UI;

public class FpsCounter : MonoBehaviour
{
	public float updateInterval = 0.5F;
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
    public Text label;

    void Start()
    {
        timeleft = updateInterval;
    }

	void Update()
	{
		timeleft -= Time.deltaTime;
		// Adds the frame rate scaled by timeScale; the average is taken over the frames in the
		// interval.
		accum += Time.timeScale / Time.deltaTime;
		++frames;

		if (timeleft <= 0.0)
		{
			float fps = accum / frames;
			string format = string.Format("FPS: {0:F1}", fps);
            label.text = format;

			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
