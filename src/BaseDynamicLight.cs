/*
 * Drives one scene's directional light, ambient light and fog colour, and fades all three from
 * their current values to new targets over time. Awake sets up the light, registers the component
 * as the single static instance and queues a zero-time fade to the default colours. Update then
 * advances a shared static phase from 0 to 1 and pushes the blended colours through __SetColors.
 * SetColors, SetDefaultColors and StopFading are static, so callers change colours without a
 * reference, and all fade state lives in static fields.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public class BaseDynamicLight : MonoBehaviour
{
    public Vector3 directionalLightDirection;
    public Color defaultColorDirectional = Color.white;
    public Color defaultColorAmbient = Color.white;
    public Color defaultFogColor = Color.black;
    public float fogStart = 14;
    public float fogEnd = 65;

    private Light _light;
    private static BaseDynamicLight __instance;
    /// <summary>
    /// Fade progress from 0 to 1; -1 means no fade is running, and Update only works while it is
    /// zero or above.
    /// </summary>
    private static float _colorChangePhase = -1;
    private static Color _dirColorSource, _dirColorTarget, _dirColorActive;
    private static Color _ambColorSource, _ambColorTarget, _ambColorActive;
    private static Color _fogColorSource, _fogColorTarget, _fogColorActive;
    /// <summary>
    /// Phase added per second of game time, the inverse of the fade time; 0 makes the next Update
    /// jump straight to the target.
    /// </summary>
    private static float _colorChangeFactor;

    public static void __SetColors(Color dir, Color amb, Color fog)
    {
        // Does nothing until Awake has registered an instance.
        if (__instance != null)
        {
            __instance._light.color = dir;
            RenderSettings.ambientLight = amb;
            RenderSettings.fogColor = fog;
        }
    }

    public static void SetColors(Color dir, Color amb, Color fog, float time = 0)
    {
        // A new fade starts from the colours currently shown, so calling this mid-fade continues
        // from the half-blended state. Example: time 2 gives a factor of 0.5, so the phase reaches
        // 1 after two seconds of BbTime.
        _dirColorSource = _dirColorActive;
        _ambColorSource = _ambColorActive;
        _fogColorSource = _fogColorActive;

        _dirColorTarget = dir;
        _ambColorTarget = amb;
        _fogColorTarget = fog;

        _colorChangePhase = 0;
        _colorChangeFactor = time > 0 ? 1.0f / time : 0;
    }

    public static void SetDefaultColors(float time = 0)
    {
        _dirColorSource = _dirColorActive;
        _ambColorSource = _ambColorActive;
        _fogColorSource = _fogColorActive;

        // Reads the inspector defaults from the registered instance, so Awake must have run first.
        _dirColorTarget = __instance.defaultColorDirectional;
        _ambColorTarget = __instance.defaultColorAmbient;
        _fogColorTarget = __instance.defaultFogColor;

        _colorChangePhase = 0;
        _colorChangeFactor = time > 0 ? 1.0f / time : 0;
    }

    public static void StopFading()
    {
        _colorChangePhase = -1;
    }

    private void AddDynLight()
    {
        _light = GetComponent<Light>();

        if (!_light)
        {
            _light = gameObject.AddComponent<Light>();
        }

        _light.type = LightType.Directional;
        _light.intensity = 1.0f;
        // Only objects on layers 4 and 20 are lit by this light.
        _light.cullingMask = (1 << 4) | (1 << 20);
        _light.shadows = LightShadows.None;
        _light.renderMode = LightRenderMode.ForceVertex;

        // The stored direction is normalized in place, and the light is turned to look along it.
        directionalLightDirection.Normalize();
        transform.rotation = Quaternion.LookRotation(directionalLightDirection);

        // A fully transparent default fog colour switches fog off; any other alpha turns on linear
        // fog between fogStart and fogEnd.
        if (defaultFogColor.a > 0)
        {
            RenderSettings.fog = true;
            RenderSettings.fogMode = FogMode.Linear;

            RenderSettings.fogStartDistance = fogStart;
            RenderSettings.fogEndDistance = fogEnd;
        }
        else
        {
            RenderSettings.fog = false;
        }
    }

    /// <summary>
    /// Applies the default colours directly rather than through a fade, so they show without any
    /// Update running.
    /// </summary>
    public void EditorCreateLights()
    {
        AddDynLight();

        _light.color = defaultColorDirectional;
        RenderSettings.ambientLight = defaultColorAmbient;
        RenderSettings.fogColor = defaultFogColor;
    }

    void Awake()
    {
        AddDynLight();

        // A later Awake on another instance replaces this registration; the zero-time fade shows
        // the defaults on the first Update.
        __instance = this;
        SetColors(defaultColorDirectional, defaultColorAmbient, defaultFogColor, 0);
    }

    void OnDestroy()
    {
        __instance = null;
    }

    private static Color InterpolateColor(Color a, Color b, float factor)
    {
        // The phase can pass 1 by one frame's step, so it is clamped; alpha is always set to 1
        // rather than blended.
        factor = Mathf.Clamp01(factor);

        Color c;
        c.r = a.r + factor * (b.r - a.r);
        c.g = a.g + factor * (b.g - a.g);
        c.b = a.b + factor * (b.b - a.b);
        c.a = 1.0f;
        return c;
    }

    void Update()
    {
        if (_colorChangePhase >= 0)
        {
            if (_colorChangeFactor > 0)
            {
                _colorChangePhase += _colorChangeFactor*BbTime.deltaTime();
            }
            else
            {
                // A factor of 0 (fade time 0 or less) finishes the fade in a single frame.
                _colorChangePhase = 1;
            }

            _ambColorActive = InterpolateColor(_ambColorSource, _ambColorTarget, _colorChangePhase);
            _dirColorActive = InterpolateColor(_dirColorSource, _dirColorTarget, _colorChangePhase);
            _fogColorActive = InterpolateColor(_fogColorSource, _fogColorTarget, _colorChangePhase);

            __SetColors(_dirColorActive, _ambColorActive, _fogColorActive);

            // Once the target is reached the fade is switched off, and the last colours stay in
            // place.
            if (_colorChangePhase >= 1)
            {
                _colorChangePhase = -1;
            }
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = defaultColorDirectional;
        Gizmos.DrawLine(transform.position, transform.position + Vector3.Normalize(directionalLightDirection) * 5.0f);
    }
}
