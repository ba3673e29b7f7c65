using UnityEngine;

// ReSharper disable once CheckNamespace
public class LockObject : MonoBehaviour
{
    void Start()
    {

    }

    /// <summary>
    /// Empty on purpose-free terms: it does nothing per frame.
    /// </summary>
    void Update()
    {
    }
}
