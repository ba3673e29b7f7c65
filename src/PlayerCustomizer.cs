/*
 * Dresses a character from a PlayerCustomization: it gets the hat from HatModel and places it
 * under hatPlaceTransform, recreates the SkinnedMeshRenderer with the boy or girl mesh, and sets
 * the shared material's main texture. Init caches the material and renderer and runs from both
 * Start and SetCustomization, because another component may call SetCustomization first; Start
 * applies the current player's customization only if none has been set yet.
 */
using UnityEngine;

public class PlayerCustomizer : MonoBehaviour
{

    public Mesh BoyMesh;

    public Mesh GirlMesh;

    SkinnedMeshRenderer skMeshRenderer;


    public Transform hatPlaceTransform;

    Transform currentHat;

    Material _material;

    /// <summary>
    /// This flag stops Start from overwriting a customization that another component applied before
    /// Start ran.
    /// </summary>
    bool _setAtLeastOnce;

    SpitNRun.PlayerCustomization _currentCust;


    void Awake()
    {
        _setAtLeastOnce = false;
    }

    void Start()
    {
        Init();

        if (!_setAtLeastOnce)
        {
            if (GameManager.gameData != null)
            {
                SetCustomization(GameManager.gameData.getCurrentPlayerCustomization());
            }
        }
    }

    void Init()
    {
        if (_material == null)
        {
            Renderer r = GetComponentInChildren<SkinnedMeshRenderer>();

            if (r == null)
            {
                r = GetComponentInChildren<MeshRenderer>();
            }

            // sharedMaterial is the material asset itself, so the texture set later changes every
            // renderer that shares it.
            _material = r.sharedMaterial;

            currentHat = null;
            skMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
        }
    }

    /// <summary>
    /// Compares the packed IDs from GetId and returns false when either side is null, so the first
    /// call always applies the customization.
    /// </summary>
    public bool alreadySet(SpitNRun.PlayerCustomization cust)
    {
        if (_currentCust == null)
            return false;

        if (cust == null)
            return false;

        return _currentCust.GetId() == cust.GetId();
    }

    public void SetCustomization(SpitNRun.PlayerCustomization cust)
    {
        Init();

        _setAtLeastOnce = true;

        if (alreadySet(cust))
            return;

        _currentCust = cust;


        Transform newHat = null;

        if (newHat == null)
        {
            if (_currentCust.hatConfig != null)
                newHat = GameManager.getHatModel().getModel(_currentCust.hatConfig.hatType);

            if (newHat != null)
            {
                // worldPositionStays is false and the local transform is reset, so the hat sits
                // exactly at the hat place and inherits its scale.
                newHat.SetParent(hatPlaceTransform, false);

                newHat.localPosition = Vector3.zero;
                newHat.localScale = Vector3.one;
                newHat.localEulerAngles = Vector3.zero;

                //Change The Layermask to the same as the hatPlace!
                newHat.gameObject.layer = hatPlaceTransform.gameObject.layer;
                // Children do not inherit layers, so the root and its first child are set here;
                // deeper descendants keep the layer from the prefab.
                newHat.GetChild(0).gameObject.layer = hatPlaceTransform.gameObject.layer;
            }
        }


        if (currentHat != newHat)
        {

            if (currentHat)
                currentHat.gameObject.SetActive(false);

            currentHat = newHat;

            if (currentHat)
                currentHat.gameObject.SetActive(true);
        }

        ReplaceMeshRendererForNexusUpdateProblem();

        if (_currentCust.gender == SpitNRun.Gender.Boy)
            skMeshRenderer.sharedMesh = BoyMesh;
        else
            skMeshRenderer.sharedMesh = GirlMesh;

        _material.mainTexture = _currentCust.getTexture();

    }


    private void ReplaceMeshRendererForNexusUpdateProblem()
    {
        // HACK
        Transform[] bones = skMeshRenderer.bones;
        Transform rootBone = skMeshRenderer.rootBone;

        GameObject goSkinObj = skMeshRenderer.gameObject;
        // A GameObject can hold only one renderer, so the old one must be destroyed immediately
        // before AddComponent. Only the bones, root bone, material, quality and shadow flags carry
        // over; other settings return to their defaults.
        DestroyImmediate(skMeshRenderer);
        skMeshRenderer = goSkinObj.AddComponent<SkinnedMeshRenderer>();
        // Reinit..
        skMeshRenderer.bones = bones;
        skMeshRenderer.quality = SkinQuality.Bone4;
        skMeshRenderer.rootBone = rootBone;
        skMeshRenderer.sharedMaterial = _material;
        skMeshRenderer.castShadows = false;
        skMeshRenderer.receiveShadows = false;
    }
}
