/*
 * Each frame this script subtracts the gyroscope's gravity from the accelerometer reading, takes
 * the change between consecutive readings, and averages every ten changes into a value rounded
 * down to hundredths. Each average is appended to a text log. From the second average on, it is
 * multiplied by the time since the previous average to set Xv/Yv/Zv, which GetMotion then adds
 * into Xmove/Ymove/Zmove every frame. In LateUpdate, when the device has a gyroscope, its attitude
 * is mirrored on x and y and applied as the object's rotation. Copy puts the log on the system
 * clipboard.
 */
using UnityEngine;

public class CameraRotate : MonoBehaviour
{
    public Transform AllTexts;
    private bool gyInfo;
    private Gyroscope gyro;
    AccelerationEvent ae;
    float[] TwoX = new float[2];
    float[] TwoY = new float[2];
    float[] TwoZ = new float[2];

    float[] AvgX = new float[10];
    float[] AvgY = new float[10];
    float[] AvgZ = new float[10];

    float GoTime;
    int TwoIndex;
    int NowIndex;
    float NowX, NowY, NowZ;
    float Xv, Yv, Zv;
    float Xmove;
    float Ymove;
    float Zmove;

    string ResultString = string.Empty;
    bool IsFirstGetPosition=true;
    /// <summary>
    /// Support is read once here, but the gyroscope is enabled whether or not it is supported.
    /// </summary>
    void Start()
    {
        //确认手机是否支持陀螺仪
        gyInfo = SystemInfo.supportsGyroscope;
        //打开指南针
        Input.compass.enabled = true;
        //初始化陀螺仪
        gyro = Input.gyro;
        //启动陀螺仪
        gyro.enabled = true;
    }

    void Update()
    {
        GetMotion();
    }
    private void GetMotion()
    {
        GoTime += Time.deltaTime;
       float X= Input.acceleration.x - gyro.gravity.x;
       float Y= Input.acceleration.y - gyro.gravity.y;
       float Z= Input.acceleration.z - gyro.gravity.z;
       // Xv stays zero until PositionCount has run past its first skipped block, so the move
       // totals do not change during the first two averaging blocks.
       Xmove += Xv * Time.deltaTime * 100;
       Ymove += Yv * Time.deltaTime * 100;
       Zmove += Zv * Time.deltaTime * 100;
       

       CompareTwoFloat(X,Y,Z);
    }

    /// <summary>
    /// 每两次读数比较，将变化值传入数组
    /// </summary>
    private void CompareTwoFloat(float x,float y,float z)
    {
        TwoX[TwoIndex] = x;
        TwoY[TwoIndex] = y;
        TwoZ[TwoIndex] = z;
        // The first call only fills slot 0 and switches TwoIndex to 1. After that, every call
        // writes slot 1, passes the change against slot 0 on, then copies the current reading into
        // slot 0 for the next comparison.
        if (TwoIndex==1)
        {
            GetAvgForV3(TwoX[1] - TwoX[0], TwoY[1] - TwoY[0], TwoZ[1] - TwoZ[0]);
            TwoX[0] = x;
            TwoY[0] = y;
            TwoZ[0] = z;
        }
        else
        {
            TwoIndex = 1;
        }
    }

    void FixedUpdate()
    {
    }

    void LateUpdate()
    {
        if (gyInfo)
        {
            Vector3 TempV = gyro.attitude.eulerAngles;
            TempV = new Vector3(-TempV.x, -TempV.y, TempV.z);
            transform.eulerAngles= TempV;
            // Applied after the mirrored attitude, so the extra 90 degrees about world right is
            // added on top of the gyroscope pose each frame.
            transform.Rotate(Vector3.right * 90, Space.World);
        }
    }
    ///<summary>
    ///获取一定量的Float平均值并置零
    ///</summary>
    private void GetAvgForV3(float x,float y,float z)
    {
        // The check runs before storing, so averaging happens on the eleventh call. That call
        // averages the ten filled slots, then its own value becomes slot 0 of the next block.
        if (NowIndex==10)
        {
            NowIndex = 0;
            NowX = GetAvg(AvgX);
            NowY = GetAvg(AvgY);
             NowZ= GetAvg(AvgZ);
             ResultString += NowX + "#" + NowY + "#" + NowZ + "\n";
            PositionCount();
            // Resetting here makes GoTime in the next PositionCount the time covered by one block
            // of ten changes.
            GoTime = 0;
        }
         AvgX[NowIndex] = x;
         AvgY[NowIndex] = y;
         AvgZ[NowIndex] = z;
        NowIndex++;
        
    }
    /// <summary>
    /// 由时间和加速度计算出位置信息
    /// </summary>
    private void PositionCount()
    {
        // The first block is skipped because GoTime then includes all time since startup rather
        // than one block.
        if (IsFirstGetPosition)
        {
            IsFirstGetPosition = false;
            return;
        }
         // Example: NowX 0.05 with GoTime 0.2 gives Xv = 0.05 * 0.2 * 100 = 1.
         Xv = NowX*GoTime*100;
         Yv = NowY*GoTime*100;
        Zv = NowZ*GoTime*100;
    }
    private float GetAvg(float[] ary)
    {
        if (ary.Length<=0)
        {
            return 0;
        }
        float avg = 0;
        for (int i = 0; i < ary.Length; i++)
        {
            avg += ary[i];
        }
       // The mean is truncated to hundredths. A mean of 0.025 gives va 2, which returns 0.02. A
       // mean of 0.0137 or -0.019 gives va 1 or -1, which is zeroed, so any mean below 0.02 in
       // size becomes 0.
       int va= (int)(avg / ary.Length * 100);
       if (Mathf.Abs(va)<=1)
       {
           va = 0;
       }
        return va * 0.01f;
    }

    public void Copy()
    {
        // TextEditor is used only to reach the system clipboard with the whole log.
        TextEditor te = new TextEditor();
        te.text = ResultString;
        te.OnFocus();
        te.Copy();
    }


}
