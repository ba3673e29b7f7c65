/*
 * Round icon button whose type picks its icon sprite, one of four background sprites, its click
 * handler and its size. Setting type reruns initButton, which clears earlier listeners, wires a
 * handler only for the navigation and customization types, and scales the button and its icon.
 * Those handlers push a fullscreen and play a click sound; the other types get no handler from the
 * type, though the action setter can add one. Awake must have cached the Button and RectTransforms
 * before type is set, or initButton does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyUIRoundButton : MyUIElement
{
    /// <summary>
    /// Icon sprites, one per RoundButtonType; initButton assigns the matching one to iconImage.
    /// </summary>
    public Sprite achievementsSprite;
    public Sprite shopSprite;
    public Sprite settingsSprite;
    public Sprite skillSprite;
    public Sprite lifesSprite;
    public Sprite keySprite;
    public Sprite clockSprite;
    public Sprite starSprite;
    public Sprite startSprite;
    public Sprite moreGamesSprite;
    public Sprite restartSprite;
    public Sprite quitSprite;
    public Sprite checkpointSprite;
    public Sprite hatSprite;
    public Sprite hairSprite;
    public Sprite clothSprite;
    public Sprite handSprite;
    public Sprite shoeSprite;

    /// <summary>
    /// Background sprites shared between types; bg1, for example, serves Achievements, Key, Clock,
    /// Start, Restart, Hat and Shoe.
    /// </summary>
    public Sprite bg1;
    public Sprite bg2;
    public Sprite bg3;
    public Sprite bg4;

    public Image iconImage;
    public Image bgImage;

    public enum RoundButtonType
    {
        Achievements,
        Shop,
        Settings,
        Skill,
        Lifes,
        Key,
        Clock,
        Star,
        Start,
        MoreGames,
        Restart,
        Quit,
        Checkpoint,
        Hat,
        Hair,
        Cloth,
        Hand,
        Shoe
    };

    private RoundButtonType __type;
    /// <summary>
    /// Assigning the type, even to its current value, rebuilds the button through initButton.
    /// </summary>
    public RoundButtonType type
    {
        get { return __type; }
        set { __SetType(value); }
    }

    private void __SetType(RoundButtonType t)
    {
        __type = t;
        initButton();
    }

    private Button _button;
    private RectTransform _rectTransform;
    private RectTransform _rectTransformIcon;


    /// <summary>
    /// Caches the components that initButton and the show, hide and responsiveness overrides use;
    /// iconImage must already be assigned, because its RectTransform is read here.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        _button = GetComponent<Button>();
        _rectTransform = GetComponent<RectTransform>();
        _rectTransformIcon = iconImage.GetComponent<RectTransform>();
    }

    private void initButton()
    {
        // Before Awake has run, _button is null and setting type only stores the value; nothing is
        // rebuilt later unless type is set again.
        if (_button)
        {
            // Navigation types keep scale 1, counter types such as Lifes or Key use 0.7, and
            // customization types use 0.9.
            float scale = 1.0f;

            // Clearing listeners first keeps a retyped button from firing the old type's handler;
            // it also drops any listener added earlier through action.
            _button.onClick.RemoveAllListeners();

            switch (type)
            {
                case RoundButtonType.Achievements:
                    _button.onClick.AddListener(() => {
                        Achievements();
                    });
                    iconImage.sprite = achievementsSprite;
                    bgImage.sprite = bg1;
                    // Only the four navigation types set canBeUnresponsive; the other cases leave
                    // it as it was.
                    canBeUnresponsive = true;
                    break;
                case RoundButtonType.Shop:
                    _button.onClick.AddListener(() => {
                        Shop();
                    });
                    iconImage.sprite = shopSprite;
                    bgImage.sprite = bg2;
                    canBeUnresponsive = true;
                    break;
                case RoundButtonType.Settings:
                    _button.onClick.AddListener(() => {
                        Settings();
                    });
                    iconImage.sprite = settingsSprite;
                    bgImage.sprite = bg3;
                    canBeUnresponsive = true;
                    break;
                case RoundButtonType.Skill:
                    _button.onClick.AddListener(() => {
                        Skill();
                    });
                    iconImage.sprite = skillSprite;
                    bgImage.sprite = bg4;
                    canBeUnresponsive = true;
                    break;
                // Lifes through Checkpoint get an icon, a background and a scale but no click
                // handler here; an owner has to add one through action.
                case RoundButtonType.Lifes:
                    iconImage.sprite = lifesSprite;
                    bgImage.sprite = bg3;
                    scale = 0.7f;
                    break;
                case RoundButtonType.Key:
                    iconImage.sprite = keySprite;
                    bgImage.sprite = bg1;
                    scale = 0.7f;
                    break;
                case RoundButtonType.Clock:
                    iconImage.sprite = clockSprite;
                    bgImage.sprite = bg1;
                    scale = 0.7f;
                    break;
                case RoundButtonType.Star:
                    iconImage.sprite = starSprite;
                    bgImage.sprite = bg2;
                    scale = 0.7f;
                    break;
                case RoundButtonType.Start:
                    iconImage.sprite = startSprite;
                    bgImage.sprite = bg1;
                    scale = 0.7f;
                    break;
                case RoundButtonType.MoreGames:
                    iconImage.sprite = moreGamesSprite;
                    bgImage.sprite = bg3;
                    scale = 0.7f;
                    break;
                case RoundButtonType.Restart:
                    iconImage.sprite = restartSprite;
                    bgImage.sprite = bg1;
                    scale = 0.7f;
                    break;
                case RoundButtonType.Quit:
                    iconImage.sprite = quitSprite;
                    bgImage.sprite = bg4;
                    scale = 0.7f;
                    break;
                case RoundButtonType.Checkpoint:
                    iconImage.sprite = checkpointSprite;
                    bgImage.sprite = bg2;
                    scale = 0.7f;
                    break;
                case RoundButtonType.Hat:
                    _button.onClick.AddListener(() => {
                        Hat();
                    });
                    bgImage.sprite = bg1;
                    iconImage.sprite = hatSprite;
                    scale = 0.9f;
                    break;
                case RoundButtonType.Hair:
                    _button.onClick.AddListener(() => {
                        Hair();
                    });
                    bgImage.sprite = bg2;
                    iconImage.sprite = hairSprite;
                    scale = 0.9f;
                    break;
                case RoundButtonType.Cloth:
                    _button.onClick.AddListener(() => {
                        Cloth();
                    });
                    bgImage.sprite = bg3;
                    iconImage.sprite = clothSprite;
                    scale = 0.9f;
                    break;
                case RoundButtonType.Hand:
                    _button.onClick.AddListener(() => {
                        Hand();
                    });
                    bgImage.sprite = bg4;
                    iconImage.sprite = handSprite;
                    scale = 0.9f;
                    break;
                case RoundButtonType.Shoe:
                    _button.onClick.AddListener(() => {
                        Shoe();
                    });
                    bgImage.sprite = bg1;
                    iconImage.sprite = shoeSprite;
                    scale = 0.9f;
                    break;
            }

            // update size
            Vector2 sizeDeltaContainer = _rectTransform.sizeDelta;
            // sizeDelta is multiplied rather than set, so repeated type assignments compound: a
            // 100x100 button typed as Key twice ends at 49x49 (100 * 0.7 * 0.7).
            sizeDeltaContainer *= scale;
            _rectTransform.sizeDelta = sizeDeltaContainer;

            // The icon is scaled by the same factor, so it keeps its proportion inside the
            // background.
            Vector2 sizeDeltaIcon = _rectTransformIcon.sizeDelta;
            sizeDeltaIcon *= scale;
            _rectTransformIcon.sizeDelta = sizeDeltaIcon;
        }
    }

    /// <summary>
    /// Write-only. It appends a listener on top of whatever initButton wired, so set type before
    /// action, because retyping clears it. With no cached Button, the value is ignored.
    /// </summary>
    public UnityEngine.Events.UnityAction action
    {
        set
        {
            if (_button)
            {
                _button.onClick.AddListener(value);
            }
        }
    }

    /// <summary>
    /// Each navigation handler below pushes its fullscreen through the menu system's spawner and
    /// then plays this sound.
    /// </summary>
    void PlaySound()
    {
        GameManager.PlaySound("MenuSpitButton");
    }

    void Achievements()
    {
        MenuSystem.Instance.fullScreenSpawner.PushScreen(MyUIFullscreen.FullScreenType.Achievements);
        PlaySound();
    }

    void Skill()
    {
        MenuSystem.Instance.fullScreenSpawner.PushScreen(MyUIFullscreen.FullScreenType.Skills);
        PlaySound();
    }

    void Shop()
    {
        MenuSystem.Instance.fullScreenSpawner.PushScreen(MyUIFullscreen.FullScreenType.Shop);
        PlaySound();
    }

    void Settings()
    {
        MenuSystem.Instance.fullScreenSpawner.PushScreen(MyUIFullscreen.FullScreenType.Settings);
        PlaySound();
    }

    /// <summary>
    /// Hair, Cloth, Hat, Hand and Shoe each open the fullscreen of the same name.
    /// </summary>
    void Hair()
    {
        MenuSystem.Instance.fullScreenSpawner.PushScreen(MyUIFullscreen.FullScreenType.Hair);
        PlaySound();
    }

    void Cloth()
    {
        MenuSystem.Instance.fullScreenSpawner.PushScreen(MyUIFullscreen.FullScreenType.Cloth);
        PlaySound();
    }

    void Hat()
    {
        MenuSystem.Instance.fullScreenSpawner.PushScreen(MyUIFullscreen.FullScreenType.Hat);
        PlaySound();
    }

    void Hand()
    {
        MenuSystem.Instance.fullScreenSpawner.PushScreen(MyUIFullscreen.FullScreenType.Hand);
        PlaySound();
    }

    void Shoe()
    {
        MenuSystem.Instance.fullScreenSpawner.PushScreen(MyUIFullscreen.FullScreenType.Shoe);
        PlaySound();
    }

    /// <summary>
    /// Showing makes the button clickable again; Hide disables it after the base hide, so a hidden
    /// button ignores presses.
    /// </summary>
    protected override void _Show()
    {
        base._Show();

        _button.interactable = true;
    }

    public override void Hide(bool markedForDestruction = false)
    {
        base.Hide(markedForDestruction);

        _button.interactable = false;
    }

    /// <summary>
    /// Responsiveness maps straight onto Button.interactable, without calling the base
    /// implementation.
    /// </summary>
    protected override void _SetResponsive(bool responsive)
    {
        _button.interactable = responsive;
    }
}
