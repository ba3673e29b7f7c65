/*
 * Turns a hat type into a new scene object by picking the prefab assigned in the inspector for
 * that type and instantiating it; PlayerCustomizer gets this component through
 * GameManager.getHatModel() and parents the result under its hat place.
 */
using UnityEngine;

public class HatModel : MonoBehaviour {

    // inspector
    public GameObject armyPrefab;
    public GameObject bandanaPrefab;
    public GameObject capPrefab;
    public GameObject cowboyPrefab;
    public GameObject pudelPrefab;
    public GameObject schleifePrefab;

    // interface
    public Transform getModel(CustomHat.HatType type) {
        GameObject modPrefab = null;

        switch (type)
        {
            case CustomHat.HatType.Army:
                modPrefab = armyPrefab;
                break;
            case CustomHat.HatType.Bandana:
                modPrefab = bandanaPrefab;
                break;
            case CustomHat.HatType.Cap:
                modPrefab = capPrefab;
                break;
            case CustomHat.HatType.Cowboy:
                modPrefab = cowboyPrefab;
                break;
            case CustomHat.HatType.Pudel:
                modPrefab = pudelPrefab;
                break;
            case CustomHat.HatType.Schleife:
                modPrefab = schleifePrefab;
                break;
        }

        // None, or a type whose prefab field is unassigned, returns null, which PlayerCustomizer
        // treats as no hat; otherwise each call makes a fresh copy of the prefab.
        if (modPrefab != null)
        {
            // make the hat out of the prefab
            GameObject hatObj = (GameObject)Instantiate(modPrefab);
            return hatObj.transform;
        }
        else
        {
            return null;
        }

    }

}
