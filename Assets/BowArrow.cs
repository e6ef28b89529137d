/*
 * Shows a bow tool while it is switched on and fires pooled arrows on a left click, with a
 * cooldown between shots. Turning IsInvoke on shows the bow, registers it with
 * CloseToolsBtnControl as the chosen tool and rechecks CanShoot from the saved energy. Update
 * fires only when the tool is on and cooled down, and only if ClickGhost reports that the click
 * did not land on GUI. In the shoot-ghost mode each shot costs one FeedGhostControl energy point.
 * After a shot the arrow model is hidden and InCDTime counts up to CoolDownTime, then the arrow
 * shows again.
 */
using UnityEngine;

public class BowArrow : MonoBehaviour
{
    bool _IsInvoke;
    public bool IsInvoke
    {
        get { return _IsInvoke; }
        set
        {
            if (value)
            {
                this.transform.localScale = Vector3.one;
                CloseToolsBtnControl.Instance.NowChooseTool = this.gameObject;
                // The check runs on every activation, so CanShoot is rebuilt from the stored
                // energy each time the bow is picked.
                JugeShootable();
            }
            else
            {
                this.transform.localScale = Vector3.zero;
                CloseToolsBtnControl.Instance.NowChooseTool = null;
            }
            _IsInvoke = value;
        }
    }
    public static BowArrow Instance;
    public GameObject Bow;
    public GameObject Arrow;
    /// <summary>
    /// Starts true, so the first click after activation can fire at once.
    /// </summary>
    bool _IsCoolDown = true;
    public bool IsCoolDown
    {
        get { return _IsCoolDown; }
        set
        {
            if (value)
            {
                Arrow.transform.localScale = Vector3.one;
                // The timer restarts from zero here, so every cooldown lasts a full CoolDownTime.
                InCDTime = 0;
            }
            else
            {
                Arrow.transform.localScale = Vector3.zero;
            }
            _IsCoolDown = value;
        }
    }
    float _CoolDownTime = 1;
    public float CoolDownTime
    {
        get { return _CoolDownTime; }
        set { _CoolDownTime = value; }
    }
    float InCDTime;
    public bool CanShoot = true;
    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
        if (IsInvoke && IsCoolDown)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (CanShoot)
                {
                    if (!ClickGhost.Instance.CheckGuiRaycastObjects())
                    {
                        Shoot();
                        // With CoolDownTime 1, InCDTime passes 1 after about one second of frames,
                        // and then the arrow reappears.
                        IsCoolDown = false;
                    }
                }
                else
                {
                    CenterMessageControl.Instance.ShowCenterMessage("您已经精疲力尽了！");
                }

            }
        }
        // This runs whether or not the tool is on, so the cooldown keeps counting while the bow is
        // hidden.
        if (!IsCoolDown)
        {
            InCDTime += Time.deltaTime;
            if (InCDTime >= CoolDownTime)
            {
                IsCoolDown = true;
            }
        }
    }
    void Shoot()
    {
        ArrowControl ac = ObjectPool.Instance.GetAArrow;
        ac.IsInvoke = true;
        if (ShootGhostGameControl.Instance.IsInvoke)
        {
            FeedGhostControl.Instance.EnergyPoint -= 1;
            // Shooting stops once the count reaches zero. Only a later JugeShootable call, on the
            // next activation, can turn it back on.
            if (FeedGhostControl.Instance.EnergyPoint == 0)
            {
                CanShoot = false;
            }
        }
    }
    void JugeShootable()
    {
        // Compares the saved string with "0". Shooting is blocked only in the shoot-ghost mode.
        if (GameData.Instance.GetString("EnergyPoint") == "0" && ShootGhostGameControl.Instance.IsInvoke == true)
        {
            CanShoot = false;
        }
        else
        {
            CanShoot = true;
        }
    }
}
