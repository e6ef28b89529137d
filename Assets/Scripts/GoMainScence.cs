using UnityEngine;
using UnityEngine.SceneManagement;

public class GoMainScence : MonoBehaviour {


    // Use this for initialization
    void Start () {
        // Starts loading Main asynchronously as soon as this object starts.
        SceneManager.LoadSceneAsync("Main");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
