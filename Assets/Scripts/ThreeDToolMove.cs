/*
 * Shows a 3D tool that grows while chosen and shrinks away once released. IsDraging true sets the
 * scale to 0.3, and IsChosen false hides the tool at its local origin. While chosen, Update grows
 * it toward 0.3 at one unit per second or, when IsUp is set, shrinks it. Once the scale is at or
 * below 0.1, Update calls ChooseAndDrag.Instance.Reset. ChangePositionByV2 maps a 2D offset to
 * local x and y.
 */
using UnityEngine;

public class ThreeDToolMove : MonoBehaviour
{
    private bool _IsChosen;
    public bool IsChosen
    {
        get { return _IsChosen; }
        set
        {
            if (value)
            {
            }
            else
            {
                transform.localScale = Vector3.zero;
                transform.localPosition = Vector3.zero;
            }
            _IsChosen = value;
        }
    }

    private bool _IsDraging;
    public bool IsDraging
    {
        get { return _IsDraging; }
        set
        {
            if (value)
            {
                transform.localScale = Vector3.one * 0.3f;
            }
            else
            {
            }
            _IsDraging = value;
        }
    }

    private bool _IsUp;
    public bool IsUp
    {
        get { return _IsUp; }
        set
        {
            _IsUp = value;
        }
    }

    private float Content;

    // Use this for initialization
    void Start()
    {
        // Taken once from the world z at Start, so later depth changes do not update it; z 17.32
        // gives 0.01.
        Content = transform.position.z / 1732;
    }

    // Update is called once per frame
    void Update()
    {
        if (IsChosen)
        {
            if (IsUp)
            {
                if (transform.localScale.x > 0.1f)
                {
                    transform.localScale -= Time.deltaTime * Vector3.one;
                }
                else
                {
                    // Called on every frame for as long as IsChosen and IsUp both stay true at
                    // this small scale.
                    ChooseAndDrag.Instance.Reset();
                }
            }
            else
            {
                if (transform.localScale.x < 0.3f)
                {
                    // Growth can overshoot 0.3 by one frame's step, since there is no clamp.
                    transform.localScale += Time.deltaTime * Vector3.one;
                }
            }
        }
    }
    public void ChangePositionByV2(Vector2 v)
    {
        // Flips x: v (100, 50) with Content 0.01 gives local (-1, 0.5, 0).
        transform.localPosition = new Vector3(-v.x * Content, v.y * Content, 0);
    }
}
