/*
 * Lets UI objects be shown, hidden, resized, moved or rescaled by text commands that name them.
 * Each instance caches its RectTransform once and registers itself under its GameObject name in a
 * shared static dictionary when Init runs. DoMethod then receives a command type and the full
 * '*'-separated command string, reads its arguments from index 2 onward, and applies them to the
 * transform. Visibility is held only in localScale, so a zero scale means hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkControl_UI : MonoBehaviour
{
    /// <summary>
    /// 进行一切对象的static描述，方便进行Reflection
    /// </summary>

    public const string 是否激活 = "IsInvoke";
    /// <summary>
    /// These values are compared against the type argument of DoMethod; any other type is logged as
    /// an invalid command.
    /// </summary>
    public const string 重设尺寸 = "Resize";
    public const string 重设位置 = "Reput";
    public const string 重设缩放 = "SetScale";

    /// <summary>
    /// Keyed by GameObject name, so registering a second object with the same name replaces the
    /// first entry.
    /// </summary>
    public static Dictionary<string, NetworkControl_UI> DicAllNetworkUI = new Dictionary<string, NetworkControl_UI>();


    public bool IsInvoke
    {
        get
        {
            // Any non-zero scale counts as shown, so after a scale command such as '2*2*2' the
            // object still reads as invoked; setting true resets the scale to one and drops that
            // custom scale.
            return transform.localScale != Vector3.zero;
        }
        set
        {
            transform.localScale = (value == true ? Vector3.one : Vector3.zero);
        }
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }


    /// <summary>
    /// Must run before Resize or the two-value Reput, since both use the cached rectTransform.
    /// Start calls it, and code that adds the component at run time calls it directly so the object
    /// is in the dictionary at once.
    /// </summary>
    public void Init()
    {
        GetAllComponents();
        DicAllNetworkUI[name] = this;
   }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 重新设置该UI的尺寸大小
    /// </summary>
    /// <param name="x">尺寸左右值</param>
    /// <param name="y">尺寸上下值</param>
    public void Resize(int x, int y)
    {
        rectTransform.sizeDelta = new Vector2(x, y);
    }

    /// <summary>
    /// 重新放置该UI位置
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public void Reput(int x, int y)
    {
        rectTransform.localPosition = new Vector3(x, y, 0);
    }

    /// <summary>
    /// 重新放置该UI位置
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public void Reput(float x, float y, float z)
    {
        // Unlike the integer overload, this one moves the plain Transform and sets z as well.
        transform.localPosition = new Vector3(x, y, z);
    }

    /// <summary>
    /// 子类传递指令方法
    /// </summary>
    /// <param name="type">指令类型</param>
    /// <param name="result">指定信息</param>
    public void DoMethod(string type, string result)
    {
        // The result string is the whole command, e.g. 'Panel*Resize*300*200', so index 0 is the
        // object name, 1 the type, and arguments start at 2. Too few fields or a bad number
        // throws, and nothing here catches it.
        string[] Values = result.Split('*');
        if (type == 是否激活)
        {
            // Only the exact text '1' shows the object; any other value hides it.
            IsInvoke = Values[2] == "1";
            Debug.Log(name + "执行了开/关" + IsInvoke);
        }
        else if (type == 重设尺寸)
        {
            int x = int.Parse(Values[2]);
            int y = int.Parse(Values[3]);
            Resize(x, y);
            Debug.Log(name + "执行了尺寸重设" + rectTransform.sizeDelta);
        }
        else if (type == 重设位置)
        {
            // Four fields give a 2D position on the RectTransform, e.g. 'Panel*Reput*10*20' moves
            // it to (10, 20, 0); five fields give a full local position including z.
            if (Values.Length == 4)
            {
                int x = int.Parse(Values[2]);
                int y = int.Parse(Values[3]);
                Reput(x, y);
                Debug.Log(name + "重设了UI位置：" + rectTransform.localPosition);
            }
            else if (Values.Length == 5)
            {
                float x = float.Parse(Values[2]);
                float y = float.Parse(Values[3]);
                float z = float.Parse(Values[4]);
                Reput(x, y, z);
                Debug.Log(name + "重设了本地位置：" + transform.localPosition);
            }
            else
            {
                Debug.Log(name + "收到了错误的指令：" + result);
            }
        }
        else if (type == 重设缩放)
        {
            float x = float.Parse(Values[2]);
            float y = float.Parse(Values[3]);
            float z = float.Parse(Values[4]);
            transform.localScale = new Vector3(x, y, z);
            Debug.Log(name + "执行了缩放重设：" + transform.lossyScale);
        }
        else
        {
            Debug.Log(name + "收到了错误的指令：" + result);
        }
    }

    bool IsGetAllComponents = false;
    RectTransform rectTransform;
    /// <summary>
    /// The flag keeps the component lookup to one time even when Init runs both by hand and from
    /// Start.
    /// </summary>
    void GetAllComponents()
    {
        if (IsGetAllComponents)
        {
            return;
        }
        IsGetAllComponents = true;
        rectTransform = GetComponent<RectTransform>();

    }
}
