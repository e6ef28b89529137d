/*
 * Plays the ghost's animation states one at a time and holds each for a minimum time.
 * SetNextAction queues a state with its minimum and callbacks. While the ghost control is invoked,
 * Update counts time in the current state. Once that minimum is reached and a different state is
 * queued, GoNextAction runs the callbacks, plays the state by its enum name and queues floatfly
 * again. animator and ghostControl are not set in this class.
 */
using UnityEngine;
using System.Collections.Generic;

public class FSM_Ghost : MonoBehaviour {

    private GhostAction _NextAction;
    internal GhostAction NextAction
    { get { return _NextAction; } set { _NextAction = value; } }

    internal Animator animator;
    internal GhostControl ghostControl;

    private List<string> ListActionName = new List<string>();
    private float ActionTime;         //当前动作时间
    GhostAction NowAction = GhostAction.floatfly;    //当前动作
    private float _AimActionTime;    
    public float AimActionTime
    { get { return _AimActionTime; } set { _AimActionTime = value;} }
    private float _NextAimActionTime;
    public float NextAimActionTime
    { get { return _NextAimActionTime; }set { _NextAimActionTime = value;} }

    CallBack BeforeAction, AfterAction, NextAfterAction; //设置之前的回调方法

    void Start()
    {
        GetComponent<GhostControl>().FSM = this;
        GetAllAnimiName();
    }
    // Update is called once per frame
    void Update()
    {
        if (ghostControl.IsInvoke)
        {
            //记录NowAction持续的时间
            ActionTime += Time.deltaTime;
            //执行某个动作（动作不为空  且 满足一定条件）
            if (NextAction != NowAction)
                if (ChangableJuge())
                {
                    GoNextAction();
                    // GoNextAction had set ActionTime to the old minimum, so it is reset here and
                    // the new state's minimum counts from zero.
                    ActionTime = 0;
                }
        }
    }
    /// <summary>
    /// 获取该ghost的所有动画名字
    /// </summary>
    private void GetAllAnimiName()
    {
        foreach (GhostAction _ghostAction in System.Enum.GetValues(typeof(GhostAction)))
        {
            ListActionName.Add(_ghostAction.ToString());
        }
    }
    /// <summary>
    /// 可否转换到下一动画
    /// </summary>
    /// <returns></returns>
    private bool ChangableJuge()
    {
        if (ActionTime >= AimActionTime)
            return true;
        return false;
    }
    /// <summary>
    /// 执行下一动作
    /// </summary>
    private void GoNextAction()
    {
        
        if (AfterAction != null)
            AfterAction();
        // The finishing state's After callback has just run; the new state's After callback is
        // kept until that state is left in turn.
        AfterAction = NextAfterAction;

        NowAction = NextAction;
        AimActionTime = NextAimActionTime;
        if (BeforeAction != null)
            BeforeAction();
        BeforeAction = null;
        
        animator.Play(NowAction.ToString());


        // This makes ChangableJuge pass, so the floatfly request below is accepted. Example:
        // SetNextAction(attack, 2) while floatfly is current plays attack and queues floatfly with
        // time 0. Update then resets ActionTime to 0, and after 2 s the ghost returns to floatfly
        // and attack's After callback runs.
        ActionTime = AimActionTime;    //返回floatfly不受刚结束动作时间的限制
        SetNextAction(GhostAction.floatfly);
    }
    /// <summary>
    /// 设置下一动作
    /// </summary>
    /// <param name="GA">动画名字</param>
    /// <param name="time">动画时间</param>
    /// <param name="Before">前一动画调用方法</param>
    /// <param name="After">后一动画调用方法</param>
    public void SetNextAction(GhostAction GA = GhostAction.floatfly, float time = 0, CallBack Before = null, CallBack After = null)
    {
        // Requests are dropped while the current state has not yet run its minimum time.
        if (!ChangableJuge())
            return;
        NextAction = GA;
        NextAimActionTime = time;
        BeforeAction = Before;
        NextAfterAction = After;
    }
}
