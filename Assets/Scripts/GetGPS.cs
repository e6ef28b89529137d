/*
 * Keeps the player's current longitude and latitude, taken from Unity's location service when
 * IsGetGPSByUnity is true or otherwise from ReciveLocation. Each frame it moves this object to the
 * matching flat position and keeps its height. The first fix from either source becomes the
 * origin, and positions are metres east (x) and north (z) of it, using an equirectangular
 * approximation scaled at the origin's latitude. Other scripts reach it through the static
 * Instance set in Awake.
 */
using System;
using UnityEngine;

//玩家在地图上的位置：接收经纬度，并把经纬度换算成Unity世界坐标(米)
public class GetGPS : MonoBehaviour {

    public static GetGPS Instance;
    const double EarthRadius = 6378137.0;        //地球半径(米)，取WGS84赤道半径

    public bool IsGetGPS = true;                 //是否接收经纬度
    public bool NeedGPS = true;                  //是否需要经纬度
    public bool NeedMoveByGPS = true;            //角色是否跟随当前位置移动

    public double Longitude;                     //当前经度
    public double Latitude;                      //当前纬度
    public double WebLongtitude;                 //客户端发来的经度
    public double WebLatitude;                   //客户端发来的纬度

    private bool HasLocation;                    //是否已经有当前位置
    private bool HasOrigin;                      //是否已经有原点(第一次收到的位置)
    private double OriginLongitude, OriginLatitude;

    private bool _IsGetGPSByUnity;
    public bool IsGetGPSByUnity                  //是否由Unity自己读取手机GPS
    {
        get { return _IsGetGPSByUnity; }
        set
        {
            // Starting the service does not make data available at once: Update reads lastData
            // only after the status reports Running.
            if (value) Input.location.Start();       //打开定位服务
            else Input.location.Stop();
            _IsGetGPSByUnity = value;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        //由Unity读取GPS时，从定位服务取得当前经纬度
        if (IsGetGPSByUnity && Input.location.status == LocationServiceStatus.Running)
        {
            // Until the service is Running, or if it stops, the last stored position stays in use.
            Longitude = Input.location.lastData.longitude;
            Latitude = Input.location.lastData.latitude;
            HasLocation = true;
            // SetOrigin ignores every call after the first, so later fixes only move the player.
            SetOrigin(Longitude, Latitude);
        }
        //角色跟随当前位置移动(高度不变)
        if (NeedMoveByGPS && HasLocation)
        {
            Vector3 p = GetUnityWorldPositionByTrapeze(Longitude, Latitude);
            transform.position = new Vector3(p.x, transform.position.y, p.z);
        }
    }

    //接收客户端发来的经纬度
    public void ReciveLocation(double longitude, double latitude)
    {
        WebLongtitude = longitude;
        WebLatitude = latitude;
        // The received fix is always stored in the Web fields. Even when Unity reads the GPS, it
        // can still become the origin if nothing has set one yet.
        if (!IsGetGPSByUnity)                    //Unity不自己读GPS时，这也是当前位置
        {
            Longitude = longitude;
            Latitude = latitude;
            HasLocation = true;
        }
        SetOrigin(longitude, latitude);
    }

    //经纬度转Unity世界坐标(等距矩形/梯形近似)：x向东，z向北，y为0，单位米，原点为第一次收到的位置
    public Vector3 GetUnityWorldPositionByTrapeze(double longitude, double latitude)
    {
        // Converting before any fix makes the queried point itself the origin, so it maps to
        // (0,0,0).
        if (!HasOrigin)
        {
            Debug.LogWarning("还没有收到经纬度，以此点为原点：【" + longitude + "," + latitude + "】");
            SetOrigin(longitude, latitude);
        }
        // At an origin latitude of 60°, cos is 0.5. One thousandth of a degree east then gives
        // about 0.001 × 0.5 × 111319 ≈ 55.7 m in x, while one thousandth of a degree north gives
        // about 111.3 m in z.
        double x = (longitude - OriginLongitude) * Math.Cos(OriginLatitude * Math.PI / 180.0) * EarthRadius * Math.PI / 180.0;
        double z = (latitude - OriginLatitude) * EarthRadius * Math.PI / 180.0;
        // The origin is subtracted in double before the cast to float, so small offsets keep their
        // precision.
        return new Vector3((float)x, 0, (float)z);
    }

    void SetOrigin(double longitude, double latitude)
    {
        if (!HasOrigin)
        {
            OriginLongitude = longitude;
            OriginLatitude = latitude;
            HasOrigin = true;
        }
    }
}
