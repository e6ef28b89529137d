/*
 * Runs the panel for acting on the ghost chosen through ClickGhost: a flower button and a catch
 * button, both gated on the energy value stored in GameData. Pressing the flower button takes a
 * FlowerControl from a list-backed pool, attaches it below the ghost, starts its upward move and
 * fade-in, plays a ghost animation and sends a 1003 message with "13". The flower itself later
 * spends the energy and returns to the pool. Pressing the catch button hands control to the bow
 * and shooting panels. Flowers and traps are reused through property pools: each getter pops the
 * first item, creating one when the list is empty, and each setter pushes an item back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class FeedGhostControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so FlowerControl and other scripts can reach the panel without a reference; if
    /// several copies exist, only the last one to run Awake is kept.
    /// </summary>
    public static FeedGhostControl Instance;

    private bool _IsInvoke;
    /// <summary>
    /// Shows or hides the panel by scaling it to one or zero, so the object and its scripts keep
    /// running while hidden. Assigning true re-gates both buttons on energy and copies the chosen
    /// ghost's CharmPoint into GameData, so ClickGhost.Instance.ChoseGhost must already be set.
    /// </summary>
    public bool IsInvoke
    {
        get { return _IsInvoke; }
        set
        {
            if (value)
            {
                transform.localScale = Vector3.one;
                FlowerBtn.interactable = EnergyPoint > 0 ? true : false;
                CatchBtn.interactable = EnergyPoint > 0 ? true : false;
                GameData.Instance.SetStringDic("CharmPoint", ClickGhost.Instance.ChoseGhost.CharmPoint.ToString());
            }
            else
            {
                transform.localScale = Vector3.zero;
            }
            _IsInvoke = value;
        }
    }
    public Button FlowerBtn;
    public Button CatchBtn;
    public GameObject FlowerPrfab;

    public GameObject TrapPrfab;

    List<FlowerControl> ListFlowers = new List<FlowerControl>();
    List<TrapControl> ListTraps = new List<TrapControl>();
    private TrapControl TC;

    /// <summary>
    /// Not cached: the getter reads GameData on every access and the setter writes it back as a
    /// string, so all readers of "EnergyPoint" see the same value. A value of zero or less disables
    /// both buttons, but a positive value does not re-enable them; that happens in IsInvoke and in
    /// the flower's fade-out callback.
    /// </summary>
    public int EnergyPoint
    {
        get { return GameData.Instance.GetIntFromDic("EnergyPoint"); }
        set
        {
            GameData.Instance.SetStringDic("EnergyPoint", value.ToString());
            if (value <= 0)
            {
                FlowerBtn.interactable = false;
                CatchBtn.interactable = false;
            }
            Debug.Log("设置了精力值：" + value);
        }
    }



    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        FlowerBtn.onClick.AddListener(SendFlower);
        CatchBtn.onClick.AddListener(StartShoot);
        // Resets the shared charm total to "0" on startup; IsInvoke overwrites it with the chosen
        // ghost's value each time the panel opens.
        GameData.Instance.SetStringDic("CharmPoint", "0");
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void SendFlower()
    {
        // Disabled at once so a second flower cannot be sent while one is in flight; FlowerControl
        // turns it back on after the fade-out, if energy remains.
        FlowerBtn.interactable = false;
        FlowerControl ITF = GetAFlower;
        ITF.transform.SetParent(ClickGhost.Instance.ChoseGhost.transform);
        ITF.transform.localEulerAngles = Vector3.zero;
        // Placed one unit below and half a unit in front of the ghost in its local space. MovePlan
        // then moves it along its own up axis at 2 units per second until it is 1.1 units from the
        // start, about 0.55 s.
        ITF.transform.localPosition = new Vector3(0, -1f, 0.5f);
        ITF.IsInvoke = true;
        ITF.MovePlan(ITF.transform.up, 2f, 1.1f);
        ITF.IsAppear = true;
        ClickGhost.Instance.ChoseGhost.PlayTheAnimi(3, 1);
        RentalixNetWork.Instance.Send1003("13");
        // Stops another ghost from being picked until the flower's fade-out callback sets this
        // back to true.
        ClickGhost.Instance.NeedChooseGhost = false;

    }

    private void SendCatch()
    {
        CatchBtn.interactable = false;
        GhostControl GC = ClickGhost.Instance.ChoseGhost;
        GC.PlayTheAnimi(7, 1);
        TC = GetATrap;
        // Starts 1.4 units above and 0.5 in front of the ghost in world space.
        TC.transform.position = ClickGhost.Instance.ChoseGhost.transform.position + Vector3.up * 1.4f + ClickGhost.Instance.ChoseGhost.transform.forward * 0.5f;
        TC.transform.SetParent(ClickGhost.Instance.ChoseGhost.transform);
        TC.transform.localEulerAngles = Vector3.zero;
        // Parenting with a zero local rotation copies the ghost's rotation; unparenting then lets
        // the trap move in world space without following the ghost.
        TC.transform.SetParent(null);
        TC.IsInvoke = true;
        TC.IsOpen = true;
        TC.AfterMove = delegate ()
        {
            Invoke("AfterCatch", 1);
        };
        // The target is 0.5 above and 0.5 in front, so the trap drops 0.9 units; at speed 0.3 that
        // takes about 3 s, after which AfterCatch runs with a further 1 s delay.
        TC.SetMove(ClickGhost.Instance.ChoseGhost.transform.position + ClickGhost.Instance.ChoseGhost.transform.forward * 0.5f + Vector3.up * 0.5f, 0.3f);
    }

    private void StartShoot()
    {
        // Hides the compass, stops ghost picking, and switches on the bow and the shooting panel
        // before showing this panel, which also refreshes the buttons and the charm value.
        UIControl.Instance.ControlCompassPanel(false);
        ClickGhost.Instance.NeedChooseGhost = false;
        BowArrow.Instance.IsInvoke = true;
        ShootGhostGameControl.Instance.IsInvoke = true;
        IsInvoke = true;
    }

    #region 捕获鬼宠


    private void AfterCatch()
    {
        CatchBtn.interactable = true;
        // Turning IsInvoke off resets the trap to open and stops its motion before hiding it, so
        // it is clean when it is handed back to the pool.
        TC.IsInvoke = false;
        GetATrap = TC;
    }

    /// <summary>
    /// Unlike an ordinary property, the getter removes and returns the first pooled flower,
    /// instantiating one from FlowerPrfab when the pool is empty, and the setter adds a flower
    /// back. Reading it twice yields two different flowers. It is public so that FlowerControl can
    /// return itself.
    /// </summary>
    public FlowerControl GetAFlower
    {
        get
        {
            if (ListFlowers.Count == 0)
            {
                CreateOneFlower();
            }
            FlowerControl ITF = ListFlowers[0];
            ListFlowers.RemoveAt(0);
            return ITF;
        }
        set
        {
            ListFlowers.Add(value);
        }
    }
    private void CreateOneFlower()
    {
        // Goes through the setter so the new flower lands in the pool, where the getter then pops
        // it.
        GetAFlower = Instantiate(FlowerPrfab).GetComponent<FlowerControl>();
    }

    /// <summary>
    /// Same pop-or-create and push-back pattern as GetAFlower, for traps built from TrapPrfab.
    /// </summary>
    TrapControl GetATrap
    {
        get
        {
            if (ListTraps.Count == 0)
            {
                CreateOneTrap();
            }
            TrapControl ITF = ListTraps[0];
            ListTraps.RemoveAt(0);
            return ITF;
        }
        set
        {
            ListTraps.Add(value);
        }
    }
    private void CreateOneTrap()
    {
        ListTraps.Add(Instantiate(TrapPrfab).GetComponent<TrapControl>());
    }
    #endregion
}
