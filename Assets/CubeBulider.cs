/*
 * A builder cursor that steps one unit at a time along world up or along the camera-aligned
 * NowForward/NowRight, which CameraContoler.JugeRotate sets. After each step it asks Minecraft
 * whether its cell is free. IsCreatable shows the answer by giving every child LineRenderer one of
 * two materials.
 */
using UnityEngine;

public class CubeBulider : MonoBehaviour
{
    public static CubeBulider Instance;
    bool _IsCreatable;
    public bool IsCreatable
    {
        set
        {
            if (value)
            {
                // AllLines is gathered in Start, so this setter needs Start to have run first.
                for (int i = 0; i < AllLines.Length; i++)
                {
                    AllLines[i].material = CreatableMat;
                }
            }
            else
            {
                for (int i = 0; i < AllLines.Length; i++)
                {
                    AllLines[i].material = UnCreatableMat;
                }
            }
            _IsCreatable = value;
        }
        get
        {
            return _IsCreatable;
        }
    }
    LineRenderer[] AllLines;
    public Material CreatableMat;
    public Material UnCreatableMat;
    public Vector3 NowRight = Vector3.right;
    public Vector3 NowForward = Vector3.forward;
    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        AllLines = this.transform.GetComponentsInChildren<LineRenderer>();
        IsCreatable = Minecraft.Instance.JugeCreatable();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void GoLeft()
    {
        this.transform.position -= NowRight;
        AfterMove();
    }
    public void GoRight()
    {
        this.transform.position += NowRight;
        AfterMove();
    }
    public void GoUp()
    {
        this.transform.position += Vector3.up;
        AfterMove();
    }
    public void GoDown()
    {
        this.transform.position -= Vector3.up;
        AfterMove();
    }
    public void GoForward()
    {
        this.transform.position += NowForward;
        AfterMove();
    }
    public void GoBack()
    {
        this.transform.position -= NowForward;
        AfterMove();
    }
    public void AfterMove()
    {
        // Runs after every step. JugeCreatable also records any cube already in the new cell as
        // Minecraft's selected cube.
        IsCreatable = Minecraft.Instance.JugeCreatable();
    }
}
