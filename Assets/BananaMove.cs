/*
 * Moves a banana in world space each frame according to its BananaControl flags. A freshly thrown
 * banana first runs a fixed arc in Throw for 2.5 seconds and only then becomes active. An active,
 * living banana then wanders and bobs (Move), walks at the camera and hits the player (Attack), or
 * sinks and is marked dead when IsGetDeath is set. ThrowTime is shared: Throw uses it for the arc,
 * and Attack reuses it as its close-range timer.
 */
using UnityEngine;

/// <summary>
/// 控制香蕉的移动和状态
/// </summary>
public class BananaMove : MonoBehaviour {
    private BananaControl bananaControl;
    private Vector3 NextMove = Vector3.zero;
    private float MoveTime;                                    //移动时间
    private int Dri = 1;                                       //上下抖动的方向
    private bool ChangeDri;                                    //改变方向
    public bool IsGoThrow;
    public Vector3 AnOtherDri = Vector3.zero;              //属性面板上的附加方向
    private float ThrowTime;

    void Start () {                                            //获得游戏对象的组件
        bananaControl = GetComponent<BananaControl>();
    }
	
	// Update is called once per frame
	void Update () {
        if (bananaControl.IsInvoke&&!bananaControl.IsDeath) {  //根据状态来实施方法
            if (bananaControl.IsAttacking) {
                Attack();
            } else if (bananaControl.IsGetDeath) {
                transform.position -= Vector3.up * Time.deltaTime;
                bananaControl.IsDeath = true;
            } else {
                Move();
            }
        }
        // Runs regardless of IsInvoke, because a thrown banana is not active until the arc
        // finishes.
        if (IsGoThrow) {
            Throw();
        }


    
	}

    /// <summary>
    /// 扔出一个香蕉的函数
    /// </summary>
    private void Throw() {
        
        ThrowTime += Time.deltaTime;

        // Fixed steps per frame, not scaled by deltaTime: 0.04 along -forward, plus 0.02 per unit
        // of the drag direction sideways and upward.
        transform.position -= transform.forward * 0.04f;//向上向下左右做一些动作
        transform.position -= transform.right * AnOtherDri.x * 0.02f;
        transform.position += transform.up * AnOtherDri.y * 0.02f;
     

        // Vertical arc: it rises by 0.005 per frame at 0.5 s, falls by 0.025 at 1.25 s and again
        // at 2.0 s. Both falling branches give 0.05 at 1.5 s, so the fall has no jump there.
        if (ThrowTime<1f) {
            transform.position +=transform.up*(1f-ThrowTime)*0.01f;
        }else if (ThrowTime < 1.5f)
        {
            transform.position -= transform.up* ((ThrowTime - 1f) * 0.1f);
        }else if (ThrowTime < 2.5f)
        {
            transform.position -=transform.up* ((2.5f- ThrowTime) * 0.05f);
        }else {
        
            ThrowTime = 0;
            IsGoThrow = false;
            // Resetting ThrowTime here lets Attack start its own timer from zero.
            GetComponent<BananaControl>().IsInvoke = true;
        }
    }

    /// <summary>
    /// 香蕉的无纬度移动
    /// </summary>
    private void Move() {
        MoveTime += Time.deltaTime;                                                              //移动时间
        // The threshold is drawn again each frame, so a turn comes somewhere between about 1.9 and
        // 4.1 s, and the bob direction flips on each turn.
        if (MoveTime > Random.Range(1.9f,4.1f)) {
            if (ChangeDri)
                Dri = 1;
            else
                Dri = -1;
            // Each component is -1, 0 or 1 and the vector is not normalised. A diagonal like
            // (1,0,1) moves about 0.71 units per second against 0.5 for a straight one, and
            // (0,0,0) stands still without turning.
            NextMove = new Vector3(Random.Range(-1, 2), 0, Random.Range(-1, 2));                 //下一次移动的方向
            ChangeDri = !ChangeDri;
            MoveTime = 0;
        }
        if (NextMove != Vector3.zero) {
            transform.forward = NextMove;
        }
        // The bob slows as MoveTime grows. At MoveTime 1 it moves 0.9 units per second, and at 3
        // it moves 0.3.
        transform.position += transform.up * Dri * Time.deltaTime*(4-MoveTime)*0.3f;             //在y上面的抖动方向
        transform.position += NextMove * Time.deltaTime*0.5f;                                    //向下一个点移动
    }

    /// <summary>
    /// 香蕉在攻击状态下的方法
    /// </summary>
    private void Attack() {
        // IsAttacking pointed forward at the camera, so this walks toward the player at 0.5 units
        // per second.
        if (Vector3.Distance(Camera.main.transform.position, transform.position) > 1f) {         //如果香蕉距离我们大于1 米 香蕉向前移动
            transform.position += transform.forward * Time.deltaTime * 0.5f;                     //向前移动
           
        } else {                                                                                 //靠近之后开始计时
            ThrowTime+=Time.deltaTime;
            if (ThrowTime>5) {
                transform.position += transform.forward * Time.deltaTime;                        //五秒之后继续向前移动
            }
            // After 5 s within 1 m it moves on again, and at 6.2 s it hits the player, returns to
            // the pool and reports page code "11".
            if (ThrowTime > 6.2f) {                                                              //六点二秒之后香蕉会消失 主角会扣除血量
                BloodFrameControl.Instance.IsHitted = true;
                ThrowTime = 0;
                bananaControl.IsInvoke = false;
                AndroidManager.getInstance().sendMobileJumpPage("11");
            }
        }
    }
}
