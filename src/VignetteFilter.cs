/*
 * Draws a black screen vignette as a three-ring mesh and animates it open or closed.
 * createVignette, run by Init, builds the rings and triangles. SetProgress moves the inner rings
 * between the center and the fixed outer ring, and SetAlpha recolors them. FadeIn and FadeOut step
 * progress toward 1 or 0 each frame, and the borders limit the range shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class VignetteFilter : MonoBehaviour
{
	private float __upperBorder = 1;
	public float upperBorder
	{
		get
		{
			return this.__upperBorder;
		}
		set
		{
			this.__upperBorder = value;
		}
	}

	private float __lowerBorder = 0.0f;
	public float lowerBorder
	{
		get
		{
			return this.__lowerBorder;
		}
		set
		{
			this.__lowerBorder = value;
		}
	}

	private float radStep;

	public float screenHeigth = 100;
	protected float screenWidth = 100;
	public float zValue = 5.0f;


	private int circleSteps = 60;


	public float fadeOutAlpha { get; private set; }

	/// <summary>
	/// Fade position from 0 (closed) to 1 (open), kept in that range by SetProgress.
	/// </summary>
	private float currentProgress;
	private float currentAlpha;

	/// <summary>
	/// Three vertices per step: index i*3 on the outer ring, i*3+1 on the middle ring, i*3+2 on the
	/// inner ring.
	/// </summary>
	private Vector3[] vertices;
	private Color[] colors;
	private Mesh mesh;


	public void Init()
	{
		__upperBorder = 1.0f;
		__lowerBorder = 0.0f;
		fadeOutAlpha = 1.0f;
		currentAlpha = 1.0f;

		createVignette();
		gameObject.SetActive(false);
	}


	private void OnLevelWasLoaded(int level)
	{
		__upperBorder = 1.0f;
		__lowerBorder = 0.0f;
		fadeOutAlpha = 1.0f;
		if (mesh != null)
			SetAlpha(1.0f);
		else
			currentAlpha = 1.0f;
	}


	// calculates the width and screenwidth from the height
	private void calcWidth()
	{
		Canvas canvas = this.GetComponentInParent<Canvas>();
		if (canvas)
			screenWidth = screenHeigth * canvas.worldCamera.aspect;
		else
			Debug.LogError("No Canvas for Vignette");
	}


	#region Fading
	public void FadeIn(float time = 1.0f, float alpha = 1)
	{
		gameObject.SetActive(true);
		StopAllCoroutines();
		// Progress rises by 1/time per second, so time 2 opens a fully closed vignette in two
		// seconds.
		StartCoroutine(__FadeIn(1.0f / time));
	}


	public void FadeOut(float time = 1.0f, float alpha = 1.0f)
	{
		// Stopping coroutines first matters: SetFadeOutAlpha may start an alpha fade, which would
		// otherwise be stopped at once.
		StopAllCoroutines();
		SetFadeOutAlpha(alpha);
		gameObject.SetActive(true);
		StartCoroutine(__FadeOut(1.0f / time));
	}


	System.Collections.IEnumerator __FadeIn(float dtMult)
	{
		while (currentProgress < 1.0f)
		{
			SetProgress(currentProgress + Time.deltaTime * dtMult);
			yield return null;
		}


		if (__upperBorder == 1.0f)
			gameObject.SetActive(false);
	}


	System.Collections.IEnumerator __FadeOut(float dtMult)
	{
		while (currentProgress > 0.0f)
		{
			SetProgress(currentProgress - Time.deltaTime * dtMult);
			yield return null;
		}
	}

	#endregion


	#region Setter
	private void SetProgress(float progress)
	{
		progress = Mathf.Clamp01(progress);
		
		currentProgress = progress;

		// Borders map progress onto the shown range, e.g. lower 0.2, upper 0.6 and progress 0.5
		// give realProgress 0.4.
		float realProgress = currentProgress * (__upperBorder - __lowerBorder) + __lowerBorder;

		// At full opening all three rings lie together on the outer ring, so the object is hidden
		// instead.
		if (realProgress >= 1)
		{
			gameObject.SetActive(false);
		}
		else if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}

		float baseFactor = 0.74f;

		float scale = realProgress * baseFactor;
		// The middle ring sits a little outside the inner one and meets it at both ends; at
		// realProgress 0.5, scale is 0.37 and scale2 about 0.4255.
		float scale2 = scale + (baseFactor - scale) * realProgress * 0.3f;


		for (int i = 0; i < circleSteps; ++i)
		{
			float xValue = Mathf.Sin(i * radStep);
			float yValue = Mathf.Cos(i * radStep);

			vertices[i * 3 + 2] = new Vector3(xValue * screenWidth * scale, yValue * screenHeigth * scale, zValue);
			vertices[i * 3 + 1] = new Vector3(xValue * screenWidth * scale2, yValue * screenHeigth * scale2, zValue);
			vertices[i * 3 + 0] = new Vector3(xValue * screenWidth * baseFactor, yValue * screenHeigth * baseFactor, zValue);

			// Middle ring alpha is currentAlpha × (0.75 + 0.25 × (1 − progress)), e.g. alpha 1 at
			// progress 0.5 gives 0.875.
			colors[i * 3 + 1] = new Color(0, 0, 0, currentAlpha * ((1.0f - currentProgress) * 0.25f + 0.75f));
		}

		mesh.vertices = vertices;
		mesh.colors = colors;
	}

	private void SetAlpha(float a)
	{
		if (a != currentAlpha)
		{
			currentAlpha = a;

			// assign color to vertices
			for (int i = 0; i < circleSteps; i++)
			{
				colors[i * 3] = new Color(0, 0, 0, currentAlpha);
				// Middle ring alpha is currentAlpha × (0.5 + 0.5 × (1 − progress)), e.g. 0.8 at
				// progress 0.5 gives 0.6.
				colors[i * 3 + 1] = new Color(0, 0, 0, currentAlpha * ((1.0f - currentProgress) * 0.5f + 0.5f));
			}

			mesh.colors = colors;
		}
	}


	private void SetFadeOutAlpha(float alpha)
	{
		if (currentAlpha != alpha)
		{
			gameObject.SetActive(true);
			fadeOutAlpha = alpha;
			// While not fully open, the alpha changes gradually at one unit per second; when fully
			// open, it is set at once.
			if (currentProgress < 1.0f)
			{
				StartCoroutine(__FadeAlpha(1.0f));
			}
			else
				SetAlpha(alpha);
		}
	}

	System.Collections.IEnumerator __FadeAlpha(float mult)
	{
		float newAlpha = currentAlpha;
		float sign = (currentAlpha > fadeOutAlpha) ? -1 : 1;

		while (!Mathf.Approximately(currentAlpha, fadeOutAlpha))
		{
			newAlpha += Time.deltaTime * sign * mult;

			// clamp alpha
			if (sign < 0)
				newAlpha = Mathf.Clamp(newAlpha, fadeOutAlpha, 1.0f);
			else
				newAlpha = Mathf.Clamp(newAlpha, 0.0f, fadeOutAlpha);
			SetAlpha(newAlpha);
			yield return null;
		}
		yield return null;
	}
	#endregion


	private void createVignette()
	{
		calcWidth();

		currentProgress = 0.0f;

		vertices = new Vector3[circleSteps * 3];
		colors = new Color[circleSteps * 3];

		radStep = (2.0f * Mathf.PI) / circleSteps;

		for (int i = 0; i < circleSteps; ++i)
		{
			// Outer and middle rings are opaque and the inner ring transparent, so the band
			// between middle and inner blends into the clear center.
			colors[i * 3] = new Color(0, 0, 0, 1.0f);
			colors[i * 3 + 1] = new Color(0, 0, 0, 1.0f);
			colors[i * 3 + 2] = new Color(0, 0, 0, 0.0f);
		}


		int index;
		// Four triangles per step: two join the outer and middle rings and two join the middle and
		// inner rings, between this step and the next.
		int[] indices = new int[circleSteps * 4 * 3];
		for (int i = 0; i < circleSteps; ++i)
		{
			index = i * 12;

			indices[index + 0] = i * 3 + 0;
			indices[index + 1] = (i == circleSteps - 1) ? 0 : indices[index + 0] + 3;
			indices[index + 2] = indices[index + 0] + 1;

			indices[index + 3] = indices[index + 2];
			indices[index + 4] = indices[index + 1];
			indices[index + 5] = indices[index + 4] + 1;

			indices[index + 6] = indices[index + 2];
			indices[index + 7] = (i == circleSteps - 1) ? 1 : indices[index + 6] + 3;
			indices[index + 8] = indices[index + 6] + 1;

			indices[index + 9] = indices[index + 8];
			indices[index + 10] = indices[index + 7];
			indices[index + 11] = indices[index + 10] + 1;
		}


		// create mesh
		mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.SetTriangles(indices, 0);
		mesh.MarkDynamic();

		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null)
			filter = gameObject.AddComponent<MeshFilter>();

		filter.sharedMesh = mesh;
	}

	void OnDestroy()
	{
		this.StopAllCoroutines();
	}
}
