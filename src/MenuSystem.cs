/*
 * Keeps a single UI root that survives scene loads and builds its parts once: vignette, HUD,
 * fullscreen and popup spawners, and loader. A second copy destroys itself in Awake and also
 * removes the snow effect found under the kept instance. After each level load, the kept instance
 * replaces the HUD with a fresh one from the prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using SpitNRun;

public class MenuSystem : MonoBehaviour {
    [SerializeField]
    public UIHUDRefresh hudPrefab;
    [SerializeField] public Loader loaderPrefab;
    [SerializeField] public VignetteFilter vignettePrefab;
    [SerializeField] public RectTransform hudLayer;
    [SerializeField] public Transform fullscreenLayer;
    [SerializeField] public Transform frontLayer;
    [SerializeField] public Camera uiCam;
    [SerializeField] public RectTransform popupLayer;
    [SerializeField] public GameObject popupActionBlocker;
    [SerializeField] public Shader stageShader;

    public static MenuSystem Instance{
        get;
        private set;
    }

    public UIHUDRefresh hud { get; private set; }
    public Loader loader { get; private set; }
    public VignetteFilter vignette { get; private set; }
    public UIFullScreenSpawner fullScreenSpawner { get; private set; }
    public UIPopupSpawner popupSpawner { get; private set; }

    public static Canvas canvas = null;


    void Awake(){
        // The snow lookup uses the kept Instance, not this object, which is already destroyed.
        if (Instance != null) {
            DestroyImmediate(gameObject);
            var snow = Instance.GetComponentInChildren<SnowOnCam>();
            if (snow != null) {
                DestroyImmediate(snow.gameObject);
            }
        } else {
            Instance = this;
            DontDestroyOnLoad (gameObject);


            canvas = GetComponent<Canvas> ();

            var cs = GetComponent<CanvasScaler> ();
			// Ties dynamic pixels per unit to screen height; for example, 1080 pixels gives 10.8.
			cs.dynamicPixelsPerUnit = Screen.height / 100f;
			RectTransform rect = GetComponent<RectTransform> ();
			// Keeps the canvas height and sets the width to the screen aspect; height 600 on a
			// 1920x1080 screen gives about 1066.7.
			rect.sizeDelta = new Vector2 ((float)Screen.width / Screen.height * rect.sizeDelta.y, rect.sizeDelta.y);

            vignette = (VignetteFilter)Instantiate(vignettePrefab);
            vignette.transform.SetParent(transform, false);
            vignette.transform.localPosition = new Vector3(0, 0, 300);
            vignette.Init();

            hud = (UIHUDRefresh)Instantiate(hudPrefab);
            hud.transform.SetParent((Transform)hudLayer, false);

            // The spawners are found among this object's children, so they must exist there before
            // Init.
            fullScreenSpawner = GetComponentInChildren<UIFullScreenSpawner>();
            fullScreenSpawner.Init();

            popupSpawner = GetComponentInChildren<UIPopupSpawner>();
            popupSpawner.Init();


            loader = (Loader)Instantiate(loaderPrefab);
            loader.transform.SetParent(transform, false);

            // The blocker starts off, so no popup blocks input at launch.
            popupActionBlocker.SetActive(false);
        }

    }

    void OnLevelWasLoaded(int level){
        // The old HUD is removed at once, before its replacement is parented to the HUD layer.
        if (hud != null){
            DestroyImmediate(hud.gameObject);
            hud = (UIHUDRefresh)Instantiate(hudPrefab);
            hud.transform.SetParent((Transform)hudLayer, false);
        }
    }

    /// <summary>
    /// The kept instance gives up Instance when it goes.
    /// </summary>
    void OnDestroy(){
        if ( Instance == this){
            Instance = null;
        }
    }
}
