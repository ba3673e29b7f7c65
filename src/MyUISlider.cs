/*
 * Settings slider whose type picks its range, starting value, label and the GameManager setter it
 * drives. Setting type reruns initSlider, which reads the current value from GameManager and
 * writes every later change straight back through the matching setter. Show and Hide toggle
 * whether the slider accepts input.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyUISlider : MyUIElement
{
    public enum SliderType
    {
        GlobalVolume,
        MusicVolume,
        JoystickSize
    }

    private SliderType __type;
    public SliderType type
    {
        get { return __type; }
        set { __SetType(value); }
    }

    private void __SetType(SliderType t)
    {
        __type = t;
        initSlider();
    }

    private Slider _slider;
    private Text _text;

    /// <summary>
    /// Caches the Slider and the first child Text; type has to be set after this, since initSlider
    /// does nothing while _slider is null.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        _slider = GetComponent<Slider>();
        _text = GetComponentInChildren<Text>();
    }

    private void initSlider()
    {
        if (_slider)
        {
            // Clearing listeners first stops a retyped slider from driving the old setting.
            _slider.onValueChanged.RemoveAllListeners();
            switch (type)
            {
                case SliderType.GlobalVolume:
                    _slider.minValue = 0;
                    _slider.maxValue = 1;
                    // The stored value is assigned after the listeners are cleared and before the
                    // new one is added, so loading it does not echo back into the setter.
                    _slider.value = GameManager.getGlobalVolume();
                    _slider.onValueChanged.AddListener(GlobalVolume);
                    _text.text = GameManager.getLocalizedText("_SettingsGlobalVolume");
                    break;
                case SliderType.MusicVolume:
                    _slider.minValue = 0;
                    _slider.maxValue = 1;
                    _slider.value = GameManager.getMusicVolume();
                    _slider.onValueChanged.AddListener(MusicVolume);
                    _text.text = GameManager.getLocalizedText("_SettingsMusicVolume");
                    break;
                case SliderType.JoystickSize:
                    // Joystick scale runs from 0.4 to 1.5, unlike the 0 to 1 volume ranges; the
                    // Slider clamps a stored value that falls outside this range.
                    _slider.minValue = 0.4f;
                    _slider.maxValue = 1.5f;
                    _slider.value = GameManager.getJoystickScale();
                    _slider.onValueChanged.AddListener(JoystickSize);
                    _text.text = GameManager.getLocalizedText("_SettingsJoystickSize");
                    break;
            }
        }
    }

    void GlobalVolume(float value)
    {
        GameManager.setGlobalVolume(value);
    }

    void MusicVolume(float value)
    {
        GameManager.setMusicVolume(value);
    }

    void JoystickSize(float value)
    {
        GameManager.setJoystickScale(value);
    }

    protected override void _Show()
    {
        base._Show();

        _slider.interactable = true;
    }

    public override void Hide(bool markedForDestruction = false)
    {
        base.Hide(markedForDestruction);

        _slider.interactable = false;
    }
}
