/*
 * This single-instance script shows the first webcam device on a material drawn on a plane, and
 * scales the plane to the camera's aspect ratio. RestartCamera stops any running texture, then
 * CallCamera requests camera permission, creates a new WebCamTexture at Width by Heigh and starts
 * it. On success it sends "20" over the network. Three seconds later it sends "21" if the object
 * pool holds no in-game ghosts. The IsOpen setter plays or stops the texture. LateUpdate reports
 * the game start to Android once.
 */
using UnityEngine;
using System.Collections;

public class OpenCamera : MonoBehaviour
{
    WebCamTexture WCT;
    public static OpenCamera Instance;
    public Material Mat;
    public Transform CameraPlane;
    public int Width = 640; 
    public int Heigh = 480;
    bool _IsOpen=true;

    public bool IsOpen { get { return _IsOpen; } 
        set {
            // Until a texture exists, the setter returns early and leaves _IsOpen unchanged, so
            // the flag reads true before the camera starts.
            if (WCT == null)
            {
                return;
            }
            if (value)
            {
                if (!WCT.isPlaying)
                {
                    WCT.Play();
                }
            }
            else
            {
                if (WCT.isPlaying)
                {
                    WCT.Stop();
                }
            }
            _IsOpen = value;
        } }
    void Awake()
    {
        Instance = this;
    }
    public void RestartCamera() 
    {
        if (WCT != null)
        {
            IsOpen = false;
        }
        StartCoroutine(CallCamera());
    }


    void Start()
    {
        CameraPlane.transform.localEulerAngles = new Vector3(-180,90,-90);
        CameraPlane.gameObject.SetActive(true);
    }


    public void TwistPlane() 
    {
        if (CameraPlane.localRotation == Quaternion.Euler(-180, 90, -90))   //读回的欧拉角是等价的另一组值，所以比较旋转本身
        {
            CameraPlane.transform.localEulerAngles = new Vector3(-180, 270, -90);
        }
        else 
        {
            // Any orientation other than the Start pose is reset to that pose, so the plane
            // alternates between y 90 and y 270.
            CameraPlane.transform.localEulerAngles = new Vector3(-180, 90, -90);
        }
    }
    public void OpenOrCloseCamera() 
    {
        IsOpen = !IsOpen;
    }


    void Update()
    {

    }

    void LateUpdate() 
    {
        // The flag lives on GameData and is never cleared here, so the notification is sent once
        // per run.
        if (!GameData.Instance.IsStartedGame)
        {
            GameData.Instance.IsStartedGame = true;
            AndroidManager.getInstance().GameIsStart();
        }
    }

    public void SetScreenAndPlane(float W, float H)
    {
        Debug.Log("开始重设摄像头：【" + W + "," + H +"】");
        // Scale is the short side over the long side. For example, 640 by 480 gives 0.75, so the
        // plane becomes 24 by 18.
        float Scale = W > H ? H / W : W / H;
        CameraPlane.localScale = new Vector3(24,1,24*Scale);
        // The new size is used only when CallCamera next creates a texture, so it takes effect
        // after RestartCamera.
        Width = (int)W;
        Heigh = (int) H;
        Debug.Log("已经重设摄像头的宽高比为：" + Scale);
    }
    public void SetScreenAndPlane(int W, int H,int FPS)
    {
        Debug.Log("设置分辨率为：" + FPS);
        // WCT must already exist, or this throws NullReferenceException. CallCamera builds each
        // new texture with 30 FPS, so this request lasts only for the current texture.
        WCT.requestedFPS = FPS;
        SetScreenAndPlane(W, H);
    }

    IEnumerator CallCamera() 
    {
        Debug.Log("开始开摄像头");
        // Waits for the permission prompt to finish before checking the result.
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
      
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            if (WCT != null)
            {
                WCT.Stop();
            }

            WebCamDevice[] cameraDevices = WebCamTexture.devices;
            if (cameraDevices.Length > 0)
            {
                // Only the first listed device is used.
                string deviceName = cameraDevices[0].name;
                WCT = new WebCamTexture(deviceName, Width, Heigh,30);
                Mat.mainTexture = WCT;
                WCT.Play();
                _IsOpen = true;
                RentalixNetWork.Instance.Send1003("20");
            }
        }
        // This wait and the ghost check run even when permission was refused or no camera was
        // found.
        yield return new WaitForSeconds(3);
        if (ObjectPool.Instance.InGameGhost.Count==0)
        {
            RentalixNetWork.Instance.Send1003("21"); 
        }
    }
}
