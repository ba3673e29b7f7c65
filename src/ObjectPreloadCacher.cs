/*
 * Pre-instantiates a fixed number of copies of one resource and hands them out in rotation, so
 * effects can be shown without instantiating at runtime. The copies of every instance sit under
 * one static root, which the first constructor marks to persist across scene loads. Each create
 * call activates the current slot's copy, restarts its particles, moves it into place and then
 * advances the slot index, wrapping to zero after the last slot.
 */
using System;
using UnityEngine;

public class ObjectPreloadCacher
{
    // Fields
    private UnityEngine.GameObject[] _objectsArray;
    /// <summary>
    /// Index of the next copy to hand out. With 3 slots it runs 0, 1, 2, 0.
    /// </summary>
    private int _currentSlot;
    private static UnityEngine.GameObject _parent = new UnityEngine.GameObject("X_Cached Objects");
    /// <summary>
    /// Ensures DontDestroyOnLoad is called on the shared root only once across all instances.
    /// </summary>
    private static bool _initialized = false;
    
    // Constructors
    public ObjectPreloadCacher(string resourceName, string targetLayer, int numSlots)
    {
        if (!ObjectPreloadCacher._initialized)
        {
            ObjectPreloadCacher._initialized = true;
            UnityEngine.Object.DontDestroyOnLoad(ObjectPreloadCacher._parent);
        }
        // When numSlots is zero or negative, no array is created.
        if (numSlots > 0)
        {
            this._objectsArray = new UnityEngine.GameObject[numSlots];
            this._currentSlot = 0;
            for (int slot = 0; slot < this._objectsArray.Length; slot++)
            {
                // Each copy starts at the origin on the named layer, under the shared root, and
                // stays inactive until it is handed out.
                this._objectsArray[slot] = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(resourceName), UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
                this._objectsArray[slot].layer = UnityEngine.LayerMask.NameToLayer(targetLayer);
                this._objectsArray[slot].transform.parent = ObjectPreloadCacher._parent.transform;
                this._objectsArray[slot].gameObject.SetActive(false);
                if (this._objectsArray[slot].particleSystem != null)
                {
                    this._objectsArray[slot].AddComponent<ParticleDeactivate>();
                }
                // The copies persist across scene loads, like their root.
                UnityEngine.Object.DontDestroyOnLoad(this._objectsArray[slot]);
            }
        }
    }
    
    // Properties
    public static UnityEngine.GameObject parent
    {
        get { return ObjectPreloadCacher._parent; }
    }
    
    // Methods
    public UnityEngine.GameObject createOnPosition(Vector3 pos, bool force = true)
    {
        // The default force value is true, so a copy whose particles are still playing is reused
        // and restarted. With force false and live particles, the method returns null and the slot
        // does not advance.
        this._objectsArray[this._currentSlot].SetActive(true);
        UnityEngine.ParticleSystem particles = this._objectsArray[this._currentSlot].particleSystem;
        if (particles != null)
        {
            if (!force && this._objectsArray[this._currentSlot].particleSystem.IsAlive())
            {
                return null;
            }
            // Clearing before Play removes the particles left from the copy's previous use.
            particles.Clear(true);
        }
        UnityEngine.GameObject cachedObject = this._objectsArray[this._currentSlot];
        cachedObject.transform.position = pos;
        if (particles != null)
        {
            particles.Play(true);
        }
        UnityEngine.Animation anim = this._objectsArray[this._currentSlot].animation;
        if (anim != null)
        {
            anim.Play();
        }
        // With 4 slots, the fifth call reuses slot 0.
        this._currentSlot += 1;
        if (this._currentSlot >= this._objectsArray.Length)
        {
            this._currentSlot = 0;
        }
        return cachedObject;
    }
    
    /// <summary>
    /// Counts copies that are active or whose particle system, including child systems, is still
    /// alive.
    /// </summary>
    public int getNumberOfActiveObjects()
    {
        int count = 0;
        foreach (UnityEngine.GameObject cachedObject in this._objectsArray)
        {
            UnityEngine.ParticleSystem particles = cachedObject.particleSystem;
            if (cachedObject.activeSelf || (particles != null && particles.IsAlive(true)))
            {
                count += 1;
            }
        }
        return count;
    }
    
    /// <summary>
    /// Works like createOnPosition, but also sets the Euler rotation, plays no animation and
    /// defaults force to false.
    /// </summary>
    public UnityEngine.GameObject createOnPositionAndRotation(Vector3 pos, Vector3 rotation, bool force = false)
    {
        this._objectsArray[this._currentSlot].SetActive(true);
        UnityEngine.ParticleSystem particles = this._objectsArray[this._currentSlot].particleSystem;
        if (particles != null)
        {
            // As in createOnPosition: with force false, a slot whose particles are still playing is
            // not reused and null is returned; passing true always reuses it.
            if (!force && this._objectsArray[this._currentSlot].particleSystem.IsAlive())
            {
                return null;
            }
            particles.Clear(true);
        }
        UnityEngine.GameObject cachedObject = this._objectsArray[this._currentSlot].gameObject;
        cachedObject.transform.position = pos;
        cachedObject.transform.eulerAngles = rotation;
        if (particles != null)
        {
            particles.Play(true);
        }
        this._currentSlot += 1;
        if (this._currentSlot >= this._objectsArray.Length)
        {
            this._currentSlot = 0;
        }
        // Turning the copy off and on after placing it makes its components run OnDisable and
        // OnEnable again.
        cachedObject.SetActive(false);
        cachedObject.SetActive(true);
        return cachedObject;
    }
}
