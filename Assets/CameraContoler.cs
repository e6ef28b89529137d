/*
 * Moves and turns the main camera while on-screen buttons are held. A button's down callback sets
 * a flag, and its up or exit callback clears it, so sliding a finger off a button also stops the
 * motion. Each frame Update applies every set flag: it moves or orbits the camera's parent, and it
 * pitches the camera itself. When a horizontal rotation ends, JugeRotate snaps the view's yaw to
 * one of four world axes and stores them on CubeBulider. Forward/back movement here and the
 * builder cursor's steps both use those axes.
 */
using UnityEngine;

public class CameraContoler : MonoBehaviour
{
    public static CameraContoler Instance;
    bool _IsLeftRotate = false;
    public bool IsLeftRotate
    {
        // JugeRotate runs on release, once the camera has reached its final yaw, and before the
        // flag is stored.
        set
        {
            if (!value)
            {
                JugeRotate();
            }
            _IsLeftRotate = value;
        }
        get
        {
            return _IsLeftRotate;
        }
    }
    bool _IsRightRotate = false;
    public bool IsRightRotate
    {
        set
        {
            if (!value)
            {
                JugeRotate();
            }
            _IsRightRotate = value;
        }
        get
        {
            return _IsRightRotate;
        }
    }
    /// <summary>
    /// These flags have no setters. Only the two horizontal-rotation flags trigger a recompute of
    /// the axes.
    /// </summary>
    bool IsForward;
    bool IsBack;
    bool IsLeftMove;
    bool IsRightMove;
    bool IsZoomIn;
    bool IsZoomOut;
    bool IsUpRotate;
    bool IsDownRotate;
    bool IsUP;
    bool IsDown;
    public ButtonControler LeftRotateBtn;
    public ButtonControler RightRotateBtn;
    public ButtonControler ForwardBtn;
    public ButtonControler BackBtn;
    public ButtonControler LeftMoveBtn;
    public ButtonControler RightMoveBtn;
    public ButtonControler ZoomInBtn;
    public ButtonControler ZoomOutBtn;
    public ButtonControler UpRotateBtn;
    public ButtonControler DownRotateBtn;
    public ButtonControler UpBtn;
    public ButtonControler DownBtn;
    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        GetClickEvent();
    }

    // Update is called once per frame
    void Update()
    {
        if (IsLeftRotate)
        {
            // Orbits the rig around a vertical line through the world origin at camera height, at
            // 30 degrees per second. Left uses a positive angle and right a negative one.
            Camera.main.transform.parent.RotateAround(new Vector3(0, Camera.main.transform.position.y, 0), Vector3.up, 30f * Time.deltaTime);
        }
        if (IsRightRotate)
        {
            Camera.main.transform.parent.RotateAround(new Vector3(0, Camera.main.transform.position.y, 0), Vector3.up, -30f * Time.deltaTime);
        }
        if (IsZoomIn)
        {
            // Zoom moves along the camera's full forward vector, pitch included, at 2 units per
            // second. Forward/back below uses the flat NowForward instead, so it never changes
            // height.
            Camera.main.transform.parent.position += Camera.main.transform.forward * Time.deltaTime * 2;
        }
        if (IsZoomOut)
        {
            Camera.main.transform.parent.position -= Camera.main.transform.forward * Time.deltaTime * 2;
        }
        if (IsLeftMove)
        {
            Camera.main.transform.parent.position -= Camera.main.transform.right * Time.deltaTime * 2;
        }
        if (IsRightMove)
        {
            Camera.main.transform.parent.position += Camera.main.transform.right * Time.deltaTime * 2;
        }
        if (IsForward)
        {
            // NowForward is one of the four world horizontal axes chosen by JugeRotate, not the
            // camera's own forward.
            Camera.main.transform.parent.position += CubeBulider.Instance.NowForward * Time.deltaTime * 2;
        }
        if (IsBack)
        {
            Camera.main.transform.parent.position -= CubeBulider.Instance.NowForward * Time.deltaTime * 2;
        }
        if (IsUpRotate)
        {
            // Pitching runs only while the local yaw reads 0. Going past straight up or down makes
            // the Euler readout flip y to 180, which the check after the step catches. For
            // example, a pitch of 89 stepping down by 2 reads back as x 89, y 180, so it is
            // clamped to 90 (straight down). Pitching up clamps to 270 (straight up) in the same
            // way.
            if (Camera.main.transform.localRotation.eulerAngles.y == 0)
            {
                Camera.main.transform.Rotate(-30f * Time.deltaTime, 0, 0);
                if (Camera.main.transform.localRotation.eulerAngles.y != 0)
                {
                    Camera.main.transform.localRotation = Quaternion.Euler(270, 0, 0);
                }

            }
        }
        if (IsDownRotate)
        {
            if (Camera.main.transform.localRotation.eulerAngles.y == 0)
            {
                Camera.main.transform.Rotate(30f * Time.deltaTime, 0, 0);
                if (Camera.main.transform.localRotation.eulerAngles.y != 0)
                {
                    Camera.main.transform.localRotation = Quaternion.Euler(90, 0, 0);
                }
            }
        }
        if (IsUP)
        {
            // Up and down move the rig along world vertical, whatever the camera's orientation.
            Camera.main.transform.parent.position += Vector3.up * Time.deltaTime * 2;
        }
        if (IsDown)
        {
            Camera.main.transform.parent.position -= Vector3.up * Time.deltaTime * 2;
        }
    }
    /// <summary>
    /// Each button gets three callbacks: down starts its motion, while up and exit both stop it.
    /// The registration order does not matter, because each call fills only its own slot.
    /// </summary>
    void GetClickEvent()
    {
        LeftRotateBtn.SetAfterDown(new CallBack(() =>
         {
             IsLeftRotate = true;
         }));
        LeftRotateBtn.SetAfterUp(new CallBack(() =>
        {
            IsLeftRotate = false;
        }));
        LeftRotateBtn.SetAfterExit(new CallBack(() =>
        {
            IsLeftRotate = false;
        }));
        RightRotateBtn.SetAfterDown(new CallBack(() =>
        {
            IsRightRotate = true;
        }));
        RightRotateBtn.SetAfterUp(new CallBack(() =>
        {
            IsRightRotate = false;
        }));
        RightRotateBtn.SetAfterExit(new CallBack(() =>
        {
            IsRightRotate = false;
        }));
        ForwardBtn.SetAfterDown(new CallBack(() =>
        {
            IsForward = true;
        }));
        ForwardBtn.SetAfterUp(new CallBack(() =>
        {
            IsForward = false;
        }));
        ForwardBtn.SetAfterExit(new CallBack(() =>
        {
            IsForward = false;
        }));
        BackBtn.SetAfterDown(new CallBack(() =>
        {
            IsBack = true;
        }));
        BackBtn.SetAfterUp(new CallBack(() =>
        {
            IsBack = false;
        }));
        BackBtn.SetAfterExit(new CallBack(() =>
        {
            IsBack = false;
        }));
        LeftMoveBtn.SetAfterDown(new CallBack(() =>
        {
            IsLeftMove = true;
        }));
        LeftMoveBtn.SetAfterUp(new CallBack(() =>
        {
            IsLeftMove = false;
        }));
        LeftMoveBtn.SetAfterExit(new CallBack(() =>
        {
            IsLeftMove = false;
        }));
        RightMoveBtn.SetAfterDown(new CallBack(() =>
        {
            IsRightMove = true;
        }));
        RightMoveBtn.SetAfterUp(new CallBack(() =>
        {
            IsRightMove = false;
        }));
        RightMoveBtn.SetAfterExit(new CallBack(() =>
        {
            IsRightMove = false;
        }));
        UpRotateBtn.SetAfterDown(new CallBack(() =>
        {
            IsUpRotate = true;
        }));
        UpRotateBtn.SetAfterUp(new CallBack(() =>
        {
            IsUpRotate = false;
        }));
        UpRotateBtn.SetAfterExit(new CallBack(() =>
        {
            IsUpRotate = false;
        }));
        DownRotateBtn.SetAfterDown(new CallBack(() =>
        {
            IsDownRotate = true;
        }));
        DownRotateBtn.SetAfterExit(new CallBack(() =>
        {
            IsDownRotate = false;
        }));
        DownRotateBtn.SetAfterUp(new CallBack(() =>
        {
            IsDownRotate = false;
        }));
        ZoomInBtn.SetAfterDown(new CallBack(() =>
        {
            IsZoomIn = true;
        }));
        ZoomInBtn.SetAfterUp(new CallBack(() =>
        {
            IsZoomIn = false;
        }));
        ZoomInBtn.SetAfterExit(new CallBack(() =>
        {
            IsZoomIn = false;
        }));
        ZoomOutBtn.SetAfterDown(new CallBack(() =>
        {
            IsZoomOut = true;
        }));
        ZoomOutBtn.SetAfterExit(new CallBack(() =>
        {
            IsZoomOut = false;
        }));
        ZoomOutBtn.SetAfterUp(new CallBack(() =>
        {
            IsZoomOut = false;
        }));
        UpBtn.SetAfterDown(new CallBack(() =>
             {
                 IsUP = true;
             }));
        UpBtn.SetAfterExit(new CallBack(() =>
        {
            IsUP = false;
        }));
        UpBtn.SetAfterUp(new CallBack(() =>
        {
            IsUP = false;
        }));
        DownBtn.SetAfterDown(new CallBack(() =>
        {
            IsDown = true;
        }));
        DownBtn.SetAfterExit(new CallBack(() =>
        {
            IsDown = false;
        }));
        DownBtn.SetAfterUp(new CallBack(() =>
        {
            IsDown = false;
        }));
    }
    /// <summary>
    /// Clears horizontal rotation and flat movement only; zoom, pitch and vertical flags stay as
    /// they are. Clearing the rotation flags goes through their setters, so the axes are re-snapped
    /// as well.
    /// </summary>
    public void StopAllMove()
    {
        IsRightRotate = false;
        IsLeftRotate = false;
        IsForward = false;
        IsBack = false;
        IsLeftMove = false;
        IsRightMove = false;
    }
    public void JugeRotate()
    {
        // Reads the world yaw, which combines the rig's orbit with any yaw on the camera.
        float angle = Camera.main.transform.rotation.eulerAngles.y;
        // The ranges are: (315, 45] gives +z forward; [225, 315) gives -x; [135, 225) gives -z;
        // (45, 135) gives +x. For example, yaw 100 gives forward +x and right -z. A yaw of exactly
        // 315 matches no branch, so the previous axes are kept.
        if (angle > 315 || angle <= 45)
        {
            CubeBulider.Instance.NowForward = Vector3.forward;
            CubeBulider.Instance.NowRight = Vector3.right;
        }
        if (angle < 315 && angle >= 225)
        {
            CubeBulider.Instance.NowForward = -Vector3.right;
            CubeBulider.Instance.NowRight = Vector3.forward;
        }
        if (angle < 225 && angle >= 135)
        {
            CubeBulider.Instance.NowForward = -Vector3.forward;
            CubeBulider.Instance.NowRight = -Vector3.right;
        }
        if (angle > 45 && angle < 135)
        {
            CubeBulider.Instance.NowForward = Vector3.right;
            CubeBulider.Instance.NowRight = -Vector3.forward;
        }
    }
}
