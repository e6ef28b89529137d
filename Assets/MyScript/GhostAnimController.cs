/*
 * Plays a named Animator state on the ghost and places it DistanceToCamera metres along the main
 * camera's view direction, turned so it faces the camera.
 */
using UnityEngine;

/// <summary>
/// 我的小鬼的动画控制：播放动画状态，移动到摄像机前面
/// </summary>
public class GhostAnimController : MonoBehaviour
{
    public float DistanceToCamera = 3f;          //出现在摄像机前方的距离(米)

    /// <summary>
    /// 播放Animator上的对应状态
    /// </summary>
    public void playAnimation(string animName)
    {
        GetComponent<Animator>().Play(animName);
    }

    /// <summary>
    /// 把小鬼放到摄像机正前方，面向摄像机
    /// </summary>
    public void showGhostOnCamera()
    {
        Transform cam = Camera.main.transform;
        transform.position = cam.position + cam.forward * DistanceToCamera;
        transform.LookAt(cam.position);
    }
}
