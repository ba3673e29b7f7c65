/*
 * Abstract animation component for enemies. Subclasses map each EnemyState to a clip and report
 * clip lengths, which Enemy.setStatus uses as change locks. The base class also runs a blink
 * effect by pulsing the alpha of its renderer's material colour, and destroys that material
 * instance on destroy.
 */
using UnityEngine;

public abstract class EnemyAnimation : MonoBehaviour
{
    public Transform myTransform { get; private set; }
    public Animation myAnimation { get; private set; }

    private bool _materialCloned;
    private Material _material;
    private bool _isBlinkMode;
    private float _phase;
    public Renderer blinkRendererOverride;

    public abstract void playAnimForState(EnemyState state);
    public abstract float getLengthForState(EnemyState state);

    #region MonoBehaviour Methods

    protected virtual void Awake()
    {
        myTransform = transform;
        myAnimation = GetComponentInChildren<Animation>();
    }

    protected virtual void Start()
    {
        // blinkRendererOverride, when set, chooses the renderer instead of the first one found in
        // the children.
        _materialCloned = true;
        Renderer rend;
        if (blinkRendererOverride == null)
        {
            rend = GetComponentInChildren<Renderer>();
        }
        else
        {
            rend = blinkRendererOverride;
        }

        if (rend == null)
        {
            Debug.LogError("No Renderer found on Player");
        }
        else
        {
            // Renderer.material gives a per-renderer instance, and OnDestroy destroys it.
            _material = rend.material;
        }

        // Blink mode is forced on first so that SetBlinkAnim(false) sees a change and writes the
        // default character colour.
        _isBlinkMode = true;
        SetBlinkAnim(false);
    }

    protected virtual void Update()
    {
        if (_isBlinkMode)
        {
            // The phase advances 20 radians per game second and wraps by MyHelper.Pi4; the alpha
            // (sin + 1) / 2 stays between 0 and 1.
            _phase += BbTime.deltaTime() * 20f;
            if (_phase > MyHelper.Pi4)
            {
                _phase -= MyHelper.Pi4;
            }
            float val = (Mathf.Sin(_phase) + 1f) * 0.5f;

            SetColor(new Color(0.8f, 0.7f, 7f, val));
        }
    }

    protected virtual void OnDestroy()
    {
        if (_materialCloned)
        {
            Object.Destroy(_material);
            _materialCloned = false;
        }
    }

    #endregion

    private void SetColor(Color col)
    {
        _material.SetColor("_Color", col);
    }
    /// <summary>
    /// Acts only on a change. Turning blink on restarts the phase at 0, which gives an alpha of
    /// 0.5; turning it off restores GameManager.defaultCharacterColor.
    /// </summary>
    public void SetBlinkAnim(bool blink)
    {
        if (blink != _isBlinkMode)
        {
            _isBlinkMode = blink;

            if (_isBlinkMode)
            {
                _phase = 0f;
            }
            else
            {
                SetColor(GameManager.defaultCharacterColor);
            }
        }
    }
}
