using System;
using UnityEngine;

/// <summary>
/// On each star of a level. The RandomSpawn upgrade turns some stars into coins, with the coin's look.
/// </summary>
[Serializable]
public class starScript : MonoBehaviour {

    private Mesh starMesh;

    private Material starMaterial;

    private bool isCoin;

    public virtual void Awake () {
        starMesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
        starMaterial = renderer.material;
    }

    public virtual bool isSetToCoin () {
        return isCoin;
    }

    public virtual void setToCoin (Mesh mesh, Material material) {
        setLook(mesh, material);
        isCoin = true;
    }

    public virtual void setToStar () {
        setLook(starMesh, starMaterial);
        isCoin = false;
    }

    private void setLook (Mesh mesh, Material material) {
        ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh = mesh;
        renderer.material = material;
    }
}
