/*
 * Loads another scene every five seconds of unscaled time, alternating between main02 and main01
 * and starting with main02.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 测试短信跳转场景
/// </summary>
public class SceneController : MonoBehaviour
{
    public float timer = 0;
    private bool isShow = true;
    void Start() {        
        // Without this, the first LoadScene would destroy the object and the switching would stop.
        DontDestroyOnLoad(this);  //这一句不能少
    }

    void Update()
    {
        // Unscaled time keeps the timer running even when Time.timeScale is 0.
        timer += Time.unscaledDeltaTime;

        if (timer >= 5f)
        {
            timer = 0;
            if (isShow)
            {
                isShow = false;
                CloseUnityScene();
            }
            else
            {
                isShow = true;
                ShowUnityScene();
            }
        }
    }

    public void openScene(string name)
    {
        SceneManager.LoadScene(name);
    }

    //关闭Unity场景
    public void CloseUnityScene()
    {
        openScene("main02");
    }

    //打开Unity场景
    public void ShowUnityScene()
    {
        openScene("main01");
    }
}
