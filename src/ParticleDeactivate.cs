/*
 * Once its particle system has no live particles left, moves the object far off along z and
 * deactivates it.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public class ParticleDeactivate : MonoBehaviour
{
    private ParticleSystem ps;

    public void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    public void Update()
    {
        if (!ps.IsAlive())
        {
            gameObject.transform.position = new Vector3(0, 0, -1.0e8f);
            gameObject.SetActive(false);
        }
    }
}
