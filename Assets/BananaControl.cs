/*
 * Holds the state of one pooled banana character and drives its life cycle from Update. Setting
 * IsInvoke takes the banana out of the pool or returns it. IsAttacking and IsDeath switch texture
 * and animation as they are set. While active, a banana dies after 120 seconds, and a banana not
 * thrown by the user may randomly start attacking once the shared IsStartAttack flag is on. A dead
 * banana shrinks for two seconds and then goes back to the pool. BananaMove reads these flags to
 * pick its motion.
 */
using System.Collections.Generic;
using UnityEngine;


public class BananaControl : MonoBehaviour {
    private bool _IsInvoke;                                //表示为:是否可用
    public double Longitude;                               //接收到的经度（属性面板）
    public double Latitude;                                //接收到的纬度（属性面板）
    public float Distance;                                 //距离玩家的距离（属性面板）
    public float SkillRange;                               //技能的范围（属性面板）
    private bool _IsAttacking;                             //表示是否在攻击人类
    private bool _IsDeath;                                 //表示是否死亡
    private float DeathTime;                               //死亡时间
    private float WaitToAttackTime;                        //等待攻击的时间
    public bool IsGetDeath;                                //表示是否死于意外
    private float LiveTime;                                // 生存时间
    public Animator animator;                              //表示控制模型动画的控制者
    public SkinnedMeshRenderer skinnedMeshRenderer;        //表示他所控制的模型
    public string ID=string.Empty;                         //来自于服务器上的ID 
    public Vector3 StartPositoin=Vector3.zero;             //表示最开始的位置
    /// <summary>
    /// Static, so one flag is shared by every banana. ChooseAndDrag and CloseToolsBtnControl switch
    /// it.
    /// </summary>
    private static bool _IsStartAttack=false;              //表示是否开始攻击
    /// <summary>
    /// Chooses which pool list BackToPool removes the banana from, and exempts user bananas from
    /// random attacks.
    /// </summary>
    public bool IsUserBanana = true;

    public bool IsInvoke {                                 //根据值的改变调用不同的方法
        get {
            return _IsInvoke;
        }

        set {
            // The start position is taken from the current world position before the banana is
            // unparented and scaled up. Both branches restart the 120-second life timer.
            if (value) {
                StartPositoin = transform.position;
                OutFromPool();
                LiveTime = 0;
            } else {
                BackToPool();
                LiveTime = 0;
            }
            _IsInvoke = value;
        }
    }

    public Texture texture {                                //控制模型的贴图
        get {
            return skinnedMeshRenderer.material.mainTexture;
        }

        set {
           // A null texture is ignored and the current one is kept.
           if(value!=null)
                skinnedMeshRenderer.material.mainTexture = value;
        }
    }
    
    public bool IsDeath {
        get {
            return _IsDeath;
        }
        internal set {                                        //判断是否死亡
            if (value) {
                animator.Play("idle01");                      //如果死亡就会播放这个坐下的动画
            } else {
                animator.Play("thowThow");                    //如不是就会播放这个投掷的动画
                DeathTime = 0;                                //经过的时间归零
            }
            _IsDeath = value;
        }
    }

    public bool IsAttacking {
        get {
            return _IsAttacking;
        }

        set {
            if (value) {
                transform.LookAt(Camera.main.transform);
                skinnedMeshRenderer.material.mainTexture = ObjectPool.Instance.GetBananaTexture("attack");    //开始攻击之后转换皮肤 
                animator.Play("idle01");
            } else {
                skinnedMeshRenderer.material.mainTexture = ObjectPool.Instance.GetBananaTexture("happy");
            }
            _IsAttacking = value;
        }
    }


    public static bool IsStartAttack {
        get {
            return _IsStartAttack;
        }

        set { 
            
        _IsStartAttack = value; 
        
        }
    }



    void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        if (IsInvoke) {                                          //经过的时间增加
            LiveTime += Time.deltaTime;
            // Once 120 s have passed, IsDeath is set true, which starts the shrink-and-return
            // sequence below.
            if(LiveTime>=120f)                              
                IsDeath = true;
        }

        if (IsInvoke && !IsAttacking && !IsUserBanana&&IsStartAttack) {       //如果 可用 不是在攻击的状态并且不是自己的香蕉
            WaitToAttackTime += Time.deltaTime;   //经过的时间增加
            // Random.Range with ints excludes the upper bound, so values are 0 to 9999. At
            // WaitToAttackTime 2.5, only 0, 1 and 2 pass, a 3 in 10000 chance that frame. The
            // chance grows as the waiting time accumulates.
            if (Random.Range(0, 10000) < WaitToAttackTime) {    //如果随机出来的值比经过的时间小就开始攻击
                IsAttacking = true;                             //更改状态  
            }
        }


        if (IsInvoke && IsDeath) {      //如果可用并且死亡了
            DeathTime += Time.deltaTime; //一直会经过时间
            // Shrinks by 0.25 per second, so a banana at scale 1 reaches 0.5 when the 2-second
            // limit ends it.
            transform.localScale -=Vector3.one*0.25f*Time.deltaTime;
            if (DeathTime > 2.0f) {
                // IsInvoke false runs BackToPool, which zeroes the scale and leaves the lists.
                // IsDeath false then resets DeathTime and plays the throw animation, so the banana
                // is ready for its next use.
                IsInvoke = false;
                IsDeath = false;
                IsAttacking = false;
            }
        }        
	}


    private void BackToPool() {                                   //将他的大小改变为0 位置设置为0 存进对象池
        transform.SetParent(ObjectPool.Instance.transform);
        transform.localScale = Vector3.zero;
        transform.localPosition = Vector3.zero;
        Latitude = 0;
        Longitude = 0;
        ID = string.Empty;
        IsAttacking = false;                                 //回到池里不再攻击
        // The banana hands itself back through the pool's GetABanana setter.
        ObjectPool.Instance.GetABanana = this;               //存进对象池
        if (IsUserBanana) {
            ObjectPool.Instance.BananThrow.Remove(this);
        } else {
            ObjectPool.Instance.InGameBanana.Remove(this);
        }
    }

    private void OutFromPool() {
        transform.SetParent(null);                           //表示没有父物体
        transform.localScale = Vector3.one;                  //表示大小改变到正常大小
        // The target keeps the banana's own height, so it turns toward the camera only around the
        // vertical axis.
        transform.LookAt( new Vector3(Camera.main.transform.position.x,transform.position.y, Camera.main.transform.position.z));
    }

    public void GoDeath() {                                  //执行死亡
        Debug.Log("执行香蕉死亡程序");
        IsDeath = true;
        // Death animation starts through IsDeath, and page code "12" is reported.
        AndroidManager.getInstance().sendMobileJumpPage("12");
    }
}
