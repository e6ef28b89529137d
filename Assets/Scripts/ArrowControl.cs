/// <summary>
/// Pooled arrow projectile: when deactivated it stops its rigidbody, shrinks to zero scale, parks
/// under ObjectPool and hands itself back through GetAArrow. When activated it takes the world pose
/// of BowArrow's Arrow and turns physics on. While active it turns about its local X axis, is
/// driven along its up vector, and stops after FlyTime passes 5 or when it strikes a banana or a
/// ghost in front of the user.
/// </summary>
public class ArrowControl : Weapon
{
    protected override void AfterDisInvoke()
    {
        FindComponent();
        rigidbody.velocity = UnityEngine.Vector3.zero;
        rigidbody.isKinematic = true;
        transform.localScale = UnityEngine.Vector3.zero;
        transform.SetParent(ObjectPool.Instance.transform);
        transform.localPosition = UnityEngine.Vector3.zero;
        transform.localRotation = UnityEngine.Quaternion.identity;
        ObjectPool.Instance.GetAArrow = this;
    }

    protected override void AfterInvoke()
    {
        transform.localScale = UnityEngine.Vector3.one;
        // Parenting with a zero local pose copies the Arrow's position and rotation, and
        // unparenting afterwards keeps that world pose.
        transform.SetParent(BowArrow.Instance.Arrow.transform);
        transform.localPosition = UnityEngine.Vector3.zero;
        transform.localRotation = UnityEngine.Quaternion.identity;
        transform.SetParent(null);
        rigidbody.isKinematic = false;
    }

    private void AfterStart()
    {
    }



    protected override void AfterUpdate()
    {
        transform.Rotate(UnityEngine.Time.deltaTime * 10, 0, 0);
        // Velocity is overwritten every frame, so the speed stays at 8 and the
        // 10-degree-per-second spin bends the path.
        rigidbody.velocity = transform.up * 8;
        if (FlyTime > 5)
        {
            IsInvoke = false;
        }
    }

    private void OnCollisionEnter(UnityEngine.Collision c)
    {
        if (c.gameObject.layer == 10)
        {
            BananaControl Banana = c.gameObject.GetComponent<BananaControl>();
            if (!Banana.IsUserBanana)
            {
                Banana.GoDeath();
            }
            IsInvoke = false;
        }
        if (c.gameObject.layer == 8)
        {
            GhostControl Ghost = c.gameObject.GetComponent<GhostControl>();
            if (Ghost.IsFrontOfUser)
            {
                IsInvoke = false;
                // The integer Range(0, 10) yields 0 to 9, so 0 through 3 pass, which gives a 40%
                // hit chance.
                if (UnityEngine.Random.Range(0, 10) < 3.1f)
                {
                    CenterMessageControl.Instance.ShowCenterMessage("击中了！");
                    RentalixNetWork.Instance.Send1003("14");
                } 
                else
                {
                    CenterMessageControl.Instance.ShowCenterMessage("躲开了！");
                    Ghost.PlayTheAnimi("dodge");
                }
            }
        }
    }

    private void OnTriggerEnter(UnityEngine.Collider c)
    {
        UnityEngine.Debug.Log("触发器击中了："+c.gameObject.layer.ToString());
    }
}
