/*
 * Base class that runs an enemy's behaviour through hook methods for subclasses. Update does
 * nothing until IsInvoke is true. Then, each frame, it advances the invoke timer, calls Move while
 * IsMove and Attack while IsAttack with their own timers, and finally calls AfterUpdate. The three
 * flag setters call the matching start hook on true, or the end hook and a timer reset on false.
 * LifePoint calls the loss and zero hooks.
 */
using UnityEngine;

public abstract class Enemy: MonoBehaviour
{
    protected bool _IsInvoke = false;
    public bool IsInvoke
    {
        set
        {
            // The hook runs before _IsInvoke changes, so inside it IsInvoke still returns the old
            // value; setting true again calls StartInvoke again.
            if (value)
            {
                StartInvoke();
            }
            else
            {            
                InvokeTime = 0;
                NoInvoke();
            }
            _IsInvoke = value;
        }
        get
        {
            return _IsInvoke;
        }
    }

    private bool _IsMove = false;

    public bool IsMove
    {
        set
        {
            if (value)
            {
                BeforeMove();
            }
            else
            {                
                AfterMove();
                MoveTime = 0;
            }
            _IsMove = value;
        }
        get
        {
            return _IsMove;
        }
    }

    private bool _IsAttack = false;

    public bool IsAttack
    {
        set
        {
            if (value)
            {
                BeforeAttack();
            }
            else
            {                
                AfterAttack();
                AttackTime = 0;
            }
            _IsAttack = value;
        }
        get
        {
            return _IsAttack;
        }
    }

    public string Name = string.Empty;

    private int _LifePoint = 1;
    public int LifePoint
    {
        set {
            // Both checks run before the value is stored. Going from 1 to 0 calls LifePointLose
            // and then LifePointIsZero; setting 0 again calls only LifePointIsZero.
            if (value < _LifePoint)
            {
                LifePointLose();
            }
            if (value <= 0)
            {
                LifePointIsZero();
            }
            _LifePoint = value;            
        }
        get
        {
            return _LifePoint;
        }
    }

    private float InvokeTime = 0;
    private float MoveTime = 0;//移动时间
    private float AttackTime = 0;//攻击时间


    void Awake()
    {
        AfterAwake();
    }
    
    // Use this for initialization
    void Start ()
    {
        AfterStart();
    }

    void FixedUpdate()
    {
        AfterFixedUpdate();
    }

    // Update is called once per frame
    void Update ()
    {
        if (IsInvoke)
        {           
            InvokeTime += Time.deltaTime;

            if (IsMove)
            {
                MoveTime += Time.deltaTime;

                // Move and Attack run every frame while their flags are set, and only while
                // IsInvoke is also true.
                Move();
            }

            if (IsAttack)
            {
                AttackTime += Time.deltaTime;

                Attack();
            }

            AfterUpdate();
        }
	}

    protected void StartInvoke()
    {
        AfterInvoke();
    }

    protected void NoInvoke()
    {
        AfterNoInvoke();
    }

    protected abstract void AfterAwake();
    protected abstract void AfterStart();
    protected abstract void AfterUpdate();
    protected abstract void AfterFixedUpdate();
    protected abstract void AfterInvoke();
    protected abstract void AfterNoInvoke();
    protected abstract void BeforeMove();
    protected abstract void Move();
    protected abstract void AfterMove();
    protected abstract void BeforeAttack();
    protected abstract void Attack();
    protected abstract void AfterAttack();
    protected abstract void LifePointLose();
    protected abstract void LifePointIsZero();
}
