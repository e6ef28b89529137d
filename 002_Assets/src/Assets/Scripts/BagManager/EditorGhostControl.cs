using UnityEngine;

public class EditorGhostControl : MonoBehaviour {

    public Animator animator;

    public bool IsCouleBeClick = true;

    // Use this for initialization
    void Start () {
        animator.Play("floatfly");
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void PlayRandomAnimi()
    {
    }
}
