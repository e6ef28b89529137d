/*
 * Animates one pooled flower. It is shown by scale, faded in or out through its NewSurSaderControl
 * list, and moved in a straight line over a set distance; once past that distance it credits charm
 * and spends one energy point. MovePlan arms the move and Update advances it each frame. On
 * arrival the flower schedules its own fade-out two seconds later, and the fade's completion
 * callback hides it, returns it to FeedGhostControl's pool, and restores the flower button and
 * ghost picking. FeedGhostControl.Instance and ClickGhost.Instance must exist while this runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlowerControl : MonoBehaviour
{
    public static FlowerControl Instance;

    private bool _IsInvoke;
    public bool IsInvoke
    {
        get { return _IsInvoke; }
        set
        {
            if (value)
            {
                transform.localScale = Vector3.one;
            }
            else
            {
                transform.localScale = Vector3.zero;
            }
            _IsInvoke = value;
        }
    }

    /// <summary>
    /// Every shader controller gets the same Appear or DisAppear flag, but the fade-out callback is
    /// hooked only on the first entry, so the list needs at least one element when DisAppear runs.
    /// </summary>
    public List<NewSurSaderControl> ListShaderControler = new List<NewSurSaderControl>();
    private bool _IsAppear;
    public bool IsAppear
    {
        get { return _IsAppear; }
        set
        {
            for (int i = 0; i < ListShaderControler.Count; i++)
            {
                ListShaderControler[i].Appear = value;
            }
            _IsAppear = value;
        }
    }
    private bool _IsDisAppear;
    public bool IsDisAppear
    {
        get { return _IsDisAppear; }
        set
        {
            for (int i = 0; i < ListShaderControler.Count; i++)
            {
                ListShaderControler[i].DisAppear = value;
            }
            _IsDisAppear = value;
        }
    }

    private Vector3 MoveDri = Vector3.zero;
    private float MoveSpeed;
    private bool NeedMove;
    private float MoveDistance;
    /// <summary>
    /// Recorded by MovePlan so the distance is measured from where the move began, not from the
    /// parent.
    /// </summary>
    private Vector3 StartPosition = Vector3.zero;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (NeedMove)
        {
            MoveMethod();
        }
    }

    public void SetShaderMaxAndMin(float Max, float Min)
    {
        for (int i = 0; i < ListShaderControler.Count; i++)
        {
            ListShaderControler[i].MaxValue = Max;
            ListShaderControler[i].MinValue = Min;
        }
    }

    /// <summary>
    /// Dri is used as given and not normalized, so the speed scales with its length;
    /// FeedGhostControl passes transform.up, a unit vector.
    /// </summary>
    public void MovePlan(Vector3 Dri, float Speed,float _MoveDistance)
    {
        MoveDri = Dri;
        MoveSpeed = Speed;
        MoveDistance = _MoveDistance;
        NeedMove = true;
        StartPosition = transform.position;
    }

    private void MoveMethod()
    {
        transform.position += MoveDri * MoveSpeed * Time.deltaTime;
        // Checks after stepping, with strictly greater than, so the flower ends up to one frame's
        // step past the planned distance.
        if (Vector3.Distance(transform.position, StartPosition) > MoveDistance)
        {
            NeedMove = false;
            // Invoked by method name, so renaming DisAppear silently stops the fade-out.
            Invoke("DisAppear", 2);
            // Charm is counted in two places, the GameData total and the ghost's own CharmPoint.
            // Energy goes down through FeedGhostControl's setter, which disables both buttons at
            // zero.
            GameData.Instance.SetStringDic("CharmPoint", (GameData.Instance.GetIntFromDic("CharmPoint") + 1).ToString());
            ClickGhost.Instance.ChoseGhost.CharmPoint++;
            CenterMessageControl.Instance.ShowCenterMessage("送花成功，魅力+1！");
            FeedGhostControl.Instance.EnergyPoint--;
        }
    }

    private void DisAppear()
    {
        // The callback is attached before the flag is raised, so it is in place when the fade
        // completes.
        ListShaderControler[0].AfterDisAppear = delegate ()
        {
            IsInvoke = false;
            FeedGhostControl.Instance.GetAFlower = this;   //用完放回花的对象池
            // Re-enables sending only while energy is above zero; for example, after the last
            // point is spent, the button stays off.
            FeedGhostControl.Instance.FlowerBtn.interactable = FeedGhostControl.Instance.EnergyPoint > 0 ? true : false;
            ClickGhost.Instance.NeedChooseGhost = true;
        };
        IsDisAppear = true;

    }
}
