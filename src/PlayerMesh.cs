/*
 * At Awake this shows the boy mesh on the child SkinnedMeshRenderer; setBoy and setGirl swap in
 * the sharedMesh of a temporarily instantiated MeshFilter prefab, and the copy is destroyed once
 * the mesh is assigned.
 */
using UnityEngine;

public class PlayerMesh : MonoBehaviour {

    public MeshFilter boyMeshPrefab;
    public MeshFilter girlMeshPrefab;

    SkinnedMeshRenderer skRenderer;

    private void Awake()
    {
        skRenderer = GetComponentInChildren<SkinnedMeshRenderer>();

        setBoy();
    }

    void SetMesh( Mesh m)
    {
        skRenderer.sharedMesh = m;
    }

    public void setBoy()
    {
        // Instantiates the prefab only to read its mesh. The instantiated copy is destroyed
        // afterwards.
        MeshFilter meFilt = (MeshFilter)Instantiate(boyMeshPrefab);

        SetMesh(meFilt.sharedMesh);
        Destroy(meFilt.gameObject);
    }

    public void setGirl()
    {
        MeshFilter meFilt = (MeshFilter)Instantiate(girlMeshPrefab);

        SetMesh(meFilt.sharedMesh);
        Destroy(meFilt.gameObject);
    }

}
