using UnityEngine;

public class GhostTextureController : MonoBehaviour {

    public SkinnedMeshRenderer _ghostRender;

    private static GhostTextureController controller;

    /// <summary>
    /// Null until an instance's Start runs; with several instances, the last started wins.
    /// </summary>
    public static GhostTextureController getInstance()
    {
        return controller;
    }

    void Awake1()
    {
        
    }
    // Use this for initialization
    void Start () {
        controller = this;
    }
	
	// Update is called once per frame
	void Update () {
      



    }
    
}
