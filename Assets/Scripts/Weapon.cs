/*
 * Base class for weapons driven by IsInvoke: switching on calls AfterInvoke, and switching off
 * calls AfterDisInvoke and zeroes FlyTime. While the weapon is invoked, Update adds frame time to
 * FlyTime and then calls AfterUpdate, so subclasses can read the time since activation.
 */
using UnityEngine;
public abstract class Weapon : MonoBehaviour
{
    internal Rigidbody rigidbody;
    protected bool IsFoundComponent;
    protected float FlyTime;

    protected bool _IsInvoke;
    public bool IsInvoke
    {
        get { return _IsInvoke; }
        set
        {
            if (value)
            {
                AfterInvoke();
            }
            else
            {
                AfterDisInvoke();
                // FlyTime resets only when switched off, so assigning true twice in a row keeps
                // the time accumulating.
                FlyTime = 0;
            }
            _IsInvoke = value;
        }
    }
    private void Start()
    {
        AfterStart();
    }
    private void Update()
    {
        if (IsInvoke)
        {
            FlyTime += Time.deltaTime;
            AfterUpdate();
        }
    }

    protected void FindComponent()
    {
        if (IsFoundComponent) return;
        rigidbody = GetComponent<Rigidbody>();
    }
    protected void AfterStart()
    {

    }
    protected abstract void AfterInvoke();
    protected abstract void AfterDisInvoke();
    protected abstract void AfterUpdate();
}
