/*
 * Controls the shooting panel, which IsInvoke shows or hides by scale. Its close button hides the
 * panel, switches off the bow and brings back the compass, undoing what
 * FeedGhostControl.StartShoot switched on. The add-point button sends a 1003 message with "19".
 */
using UnityEngine;
using UnityEngine.UI;

public class ShootGhostGameControl : MonoBehaviour
{

    public static ShootGhostGameControl Instance;

    public Button CloserBtn;
    private bool _IsInvoke;
    public bool IsInvoke
    {
        get
        {
            return _IsInvoke;
        }
        set
        {
            if(value)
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

    public Button AddPiontBtn;

    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // The listeners are added in Start, so both buttons must be assigned before the scene
        // starts.
        CloserBtn.onClick.AddListener(() => 
        {
            IsInvoke = false;
            BowArrow.Instance.IsInvoke = false;
            UIControl.Instance.ControlCompassPanel(true);
        });
        AddPiontBtn.onClick.AddListener(()=> 
        {

            RentalixNetWork.Instance.Send1003("19");
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
