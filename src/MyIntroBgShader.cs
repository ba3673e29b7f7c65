using System;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class MyIntroBgShader : MonoBehaviour {
	public Vector2 displace = new Vector2(0.7f, 0.0f);
	[Range(0, 1)] public float dispAmount = 1.0f;
	[Range(0, 1)] public float redLuminance = 0.299f;
	[Range(0, 1)] public float greenLuminance = 0.587f;
	[Range(0, 1)] public float blueLuminance = 0.114f;
	[Range(0, 1)] public float grayAmount = 1.0f;
    
	public Shader shader;
	protected Material _material;
	float _deltaTime = -1.0f;
    /// <summary>
    /// Frames longer than 1/15 s count as slow.
    /// </summary>
    static float __abortAt = 1.0f / 15.0f;
    int _timesHappened = 0;

    protected virtual void Start()
    {
        // Disable if we don't support image effects
        if(!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }

        // Disable the image effect if the shader can't
        // run on the users graphics card
        if(!shader || !shader.isSupported)
        {
            enabled = false;
        }
    }

	protected Material material
	{
		get
		{
			if(_material == null)
			{
				_material = new Material(shader);
				_material.hideFlags = HideFlags.HideAndDontSave;
			}
			return _material;
		}
	}

	protected virtual void OnDisable()
	{
		if(_material)
		{
			DestroyImmediate(_material);
		}
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
        // if a frame is slower than the threshold, record that this happened;
        // the second time in a row this happens, we abort the screenshader
        if (_deltaTime > 0)
	    {
	        _deltaTime = Time.unscaledTime - _deltaTime;
	        if (_deltaTime > __abortAt)
	        {
	            _timesHappened++;
                // A counter, not a strict streak: fast frames decrement it, so two slow frames
                // with no fast frame between them disable the effect.
                if (_timesHappened > 1)
	            {
	                this.enabled = false;
                    return;
	            }
            }
            else if (_timesHappened>0)
            {
                _timesHappened--;
            }
	    }
        _deltaTime = Time.unscaledTime;

		// With both amounts at zero, this copies the image unchanged and skips the material.
		if (dispAmount == 0.0f && grayAmount == 0f) {
			Graphics.Blit(source, destination);
			return;
		}

		// Scales the inspector value down. For example, 0.7 becomes 0.00042.
		material.SetVector("_Displace", new Vector2(displace.x * (float)0.0006, displace.y * (float)0.0006));
		material.SetFloat("_Amount", dispAmount);
		material.SetVector("_Data", new Vector4(redLuminance, greenLuminance, blueLuminance, grayAmount));

		Graphics.Blit(source, destination, material);
	}

}
