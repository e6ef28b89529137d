/*
 * Fades a mesh in or out by animating the "_Cutoff" float of its first material. Setting Appear
 * starts the cutoff at 1.1. Update then drops it to MaxValue and lowers it by 0.5 per second until
 * it reaches MinValue, ends at 0, and calls AfterAppear. DisAppear runs the other way, from
 * MinValue up to MaxValue, and ends at 1.1 before calling AfterDisAppear. With the defaults 0.3
 * and 0.2, each ramp lasts about 0.2 seconds.
 */
using UnityEngine;

public class NewSurSaderControl : MonoBehaviour
{
    bool IsFoundComps = false;
    bool _Appear = false;
    public bool Appear
    {
        set
        {
            if (value)
            {
                CutoffValue = 1.1f;
                // Clearing the opposite flag only takes its false branch, so the two setters never
                // call each other back and forth.
                DisAppear = false;
            }
            else
            {
                CutoffValue = 0;
            }
            _Appear = value;
        }
        get { return _Appear; }
    }
    bool _DisAppear = false;
    public bool DisAppear
    {
        set
        {
            if (value)
            {
                CutoffValue = 0;
                Appear = false;
            }
            else
            {
                CutoffValue = 1.1f;
            }
            _DisAppear = value;
        }
        get { return _DisAppear; }
    }
    /// <summary>
    /// Both accessors call FindComps, so the cutoff can be read or set before Start has run.
    /// </summary>
    public float CutoffValue
    {
        set
        {
            FindComps();
            meshRenderer.materials[0].SetFloat("_Cutoff", value);
        }
        get
        {
            FindComps();
            return meshRenderer.materials[0].GetFloat("_Cutoff");
        }
    }
    public CallBack AfterAppear;
    public CallBack AfterDisAppear;
    float _MinValue = 0.2f;
    public float MinValue
    {
        set
        {
            _MinValue = value;
        }
        get
        {
            return _MinValue;
        }
    }
    float _MaxValue = 0.3f;
    public float MaxValue
    {
        set
        {
            _MaxValue = value;
        }
        get { return _MaxValue; }
    }
    MeshRenderer meshRenderer;
    // Use this for initialization
    void Start()
    {
        FindComps();
    }
    void FindComps()
    {
        if (IsFoundComps)
        {
            return;
        }
        meshRenderer = this.GetComponent<MeshRenderer>();
        IsFoundComps = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (Appear)
        {
            AppearMethod();
        }
        else if (DisAppear)
        {
            DisAppearMethod();
        }
    }
    void AppearMethod()
    {
        if (CutoffValue > MaxValue)
        {
            CutoffValue = MaxValue;
        }
        else if (CutoffValue > MinValue)
        {
            CutoffValue -= Time.deltaTime * 0.5f;
        }
        else
        {
            // Clearing Appear writes a cutoff of 0, so the mesh is left fully shown after the
            // ramp.
            Appear = false;
            if (AfterAppear != null)
            {
                AfterAppear();
            }
        }
    }
    void DisAppearMethod()
    {
        if (CutoffValue < MinValue)
        {
            CutoffValue = MinValue;
        }
        else if (CutoffValue < MaxValue)
        {
            CutoffValue += Time.deltaTime * 0.5f;
        }
        else
        {
            // Clearing DisAppear writes 1.1, which is above any alpha, so the mesh is left hidden.
            DisAppear = false;
            if (AfterDisAppear != null)
            {
                AfterDisAppear();
            }
        }
    }
}
