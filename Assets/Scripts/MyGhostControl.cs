/*
 * Runs the ghost's entrance and exit shows. The ghost is shown or hidden by scale, timed Invoke
 * and coroutine calls drive the magic plane and the dialog panel, and Update sinks the ghost
 * during the exit. Appear opens the dialog in state 1 after 2 s. DisAppear plays a dance, then
 * sinks and hides the ghost.
 */
using UnityEngine;
using System.Collections;

public class MyGhostControl : MonoBehaviour {

    public Animator animator;
    private bool _IsInvoke;     //是否调用物体
    public SkinnedMeshRenderer skinnedMeshRenderer;

    public static MyGhostControl Instance;

    private bool IsStartDisappear;

    public bool IsInvoke
    {
        get { return _IsInvoke; }
        set {
            // Visibility is set by scale rather than by deactivating the object, so Update and
            // coroutines keep running while the ghost is hidden.
            if (value)
                transform.localScale = Vector3.one;
            else transform.localScale = Vector3.zero;
            _IsInvoke = value;
        }
    }

    void Awake()
    {
        Instance = this;
    }
    
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	    if(IsStartDisappear)
        {
            transform.localPosition -= Vector3.up * Time.deltaTime;
            // DisAppear sets y to -1 and the ghost falls 1 unit per second, so it is hidden about
            // 1 s after sinking begins.
            if (transform.localPosition.y <= -2)
            {
                IsInvoke = false;
                IsStartDisappear = false;
            }
        }
	}
    /// <summary>
    /// 表演精灵出现
    /// </summary>
    public void Appear()
    {

        transform.localPosition = new Vector3(0, -1f, -3.5f);

        animator.Play("appear");
        IsInvoke = true;
        
        Invoke("CloserMagicPlane", 3);
          
        StartCoroutine(SwitchUIState(1, 2));
    }

    /// <summary>
    /// 表演精灵退出
    /// </summary>
    public void DisAppear()
    {
        MagicPlaneControl.Instance.IsInvoke = true;
        transform.localPosition = new Vector3(0, -1f, -3.5f);
        animator.Play("hula");
        StartCoroutine(MyGhostStartDisappear());

        Invoke("CloserMagicPlane",2);
    }
    /// <summary>
    /// 幽灵淡出
    /// </summary>
    /// <returns></returns>
    private IEnumerator MyGhostStartDisappear()
    {
        yield return new WaitForSeconds(1);
        IsStartDisappear = true;
    }
    /// <summary>
    /// 收回魔幻平面
    /// </summary>
    private void CloserMagicPlane()
    {
        MagicPlaneControl.Instance.IsInvoke = false;
    }
    /// <summary>
    /// 切换UI状态
    /// </summary>
    /// <param name="WaitTime"></param>
    /// <param name="StateNumber"></param>
    private IEnumerator SwitchUIState(int StateNumber, float WaitTime)
    {
        yield return new WaitForSeconds(WaitTime);
        MyGhostUIControl.Instance.SwitchTheState(StateNumber);
        // Cancel in state 1 shows message 10, whose follow-up AfterClick10 calls DisAppear, so
        // cancelling leads into the exit show.
        MyGhostUIControl.Instance.AfterCancel = () => { MyGhostUIControl.Instance.ShowMessage(10); MyGhostUIControl.Instance.IsZeroToOne = true; };
    }
}
