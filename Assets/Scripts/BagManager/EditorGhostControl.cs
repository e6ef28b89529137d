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

    /// <summary>
    /// 随机播放小鬼的一个动画
    /// </summary>
    public void PlayRandomAnimi()
    {
        string[] AllAnimiName = System.Enum.GetNames(typeof(GhostAction));
        // Every GhostAction name must match an animator state. The int Range excludes Length, so
        // each name is equally likely.
        animator.Play(AllAnimiName[Random.Range(0, AllAnimiName.Length)]);
    }
}
