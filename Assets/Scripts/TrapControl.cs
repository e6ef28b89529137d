/*
 * Moves a trap in a straight line to a target point and reports arrival. IsInvoke shows the trap
 * by scale; switching it off resets the trap to its open pose and stops all motion before hiding
 * it. SetMove stores the direction, distance and start point. Update, only while invoked, steps
 * the trap each frame until its distance from the start reaches the stored distance, then calls
 * AfterMove. IsOpen poses LeftPre and RightPre with fixed local positions and rolls of ±45° or
 * ±90°.
 */
using UnityEngine;

public class TrapControl : MonoBehaviour
{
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
                Reset();
                transform.localScale = Vector3.zero;
            }
            _IsInvoke = value;
        }
    }

    /// <summary>
    /// Starts true without the setter running, so no pose is applied until IsOpen is assigned.
    /// LeftPre and RightPre must be set before then, including through Reset when IsInvoke is
    /// turned off.
    /// </summary>
    private bool _IsOpen = true;
    public bool IsOpen
    {
        get { return _IsOpen; }
        set
        {
            if (value)
            {
                LeftPre.transform.localPosition = new Vector3(0.652f, -0.662f, 0);
                LeftPre.transform.localEulerAngles = new Vector3(0, 0, 45f);
                RightPre.transform.localPosition = new Vector3(-0.641f, -0.654f, 0);
                RightPre.transform.localEulerAngles = new Vector3(0, 0, -45f);
            }
            else
            {
                LeftPre.transform.localPosition = new Vector3(0.255f, -0.511f, 0);
                LeftPre.transform.localEulerAngles = new Vector3(0, 0, -90f);
                RightPre.transform.localPosition = new Vector3(-0.259f, -0.509f, 0);
                RightPre.transform.localEulerAngles = new Vector3(0, 0, 90f);
            }
            _IsOpen = value;
        }
    }
    private bool NeedMove;
    private bool NeedOpen;

    /// <summary>
    /// Not cleared after firing, so it runs again on later moves unless it is replaced.
    /// </summary>
    public CallBack AfterMove;

    public Transform LeftPre;
    public Transform RightPre;


    Vector3 MoveDri = Vector3.zero;
    float MoveTime;
    float MoveSpeed;
    float MoveDistance;
    Vector3 StartMovePosition;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (IsInvoke)
        {
            if (NeedMove)
            {
                MoveMethod();
            }
            if (NeedOpen)
            {
                OpenMethod();
            }

        }
    }

    private void Reset()
    {
        IsOpen = true;
        NeedOpen = false;
        NeedMove = false;
    }

    private void MoveMethod()
    {
        MoveTime += Time.deltaTime;
        // Arrival is checked before stepping, so the trap can pass the target by up to one step;
        // at speed 0.3 and 60 fps a step is 0.005 units.
        if (Vector3.Distance(transform.position, StartMovePosition) >= MoveDistance)
        {
            NeedMove = false;
            MoveTime = 0;
            MoveDistance = 0;
            if (AfterMove != null) AfterMove();
        }
        else
        {
            transform.position += MoveDri * MoveSpeed * Time.deltaTime;
        }
    }

    public void SetMove(Vector3 AimPosition, float Speed = 1)
    {
        // If the aim equals the current position, the direction is zero and the distance 0, so the
        // next invoked Update reports arrival at once.
        MoveDri = (AimPosition - transform.position).normalized;
        MoveDistance = Vector3.Distance(AimPosition, transform.position);
        StartMovePosition = transform.position;
        // Defaults to 1 unit per second; the speed is applied per second of frame time, not per
        // frame.
        MoveSpeed = Speed;
        NeedMove = true;
    }

    private void OpenMethod()
    {

    }
}
