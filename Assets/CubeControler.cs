/*
 * A placed cube that stores its grid cell in BuildPosition and sits at that cell's center, half a
 * unit along each axis. Material reads or replaces its renderer's material.
 */
using UnityEngine;

public class CubeControler : MonoBehaviour
{

    Vector3 _BuildPosition = Vector3.zero;
    public Vector3 BuildPosition
    {
        set
        {
            // For example, cell (2, 0, -1) puts the cube at (2.5, 0.5, -0.5).
            this.transform.position = value + new Vector3(0.5f, 0.5f, 0.5f);
            _BuildPosition = value;
        }
        get
        {
            return _BuildPosition;
        }
    }
    public Material Material
    {
        set
        {
            meshRenderer.material = value;
        }
        get
        {
            return meshRenderer.material;
        }
    }
    MeshRenderer meshRenderer;
    // Use this for initialization
    void Start()
    {
        // Material depends on this lookup, so it can only be used after Start.
        meshRenderer = this.GetComponent<MeshRenderer>();
    }
    // Update is called once per frame
    void Update()
    {

    }
}
