/*
 * Loads scenes by name with an optional callback. Start indexes every scene in the build settings
 * by file name. LoadScene(name, callback) stores the callback and assigns NowScene, whose private
 * setter checks the index and starts an async load. The callback runs and is cleared when that
 * load completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ScenceControlers : MonoBehaviour {

    public static ScenceControlers Instance;

    /// <summary>
    /// 得到现在的场景的名字
    /// </summary>
    public string NowScene
    {
        get { return SceneManager.GetActiveScene().name; }
        // Assigning the property starts a load. Reading it gives the active scene, which changes
        // only once the load finishes.
        private set { LoadScene(value); }
    }

    private CallBack AfterLoad;
    /// <summary>
    /// 所用的场景
    /// </summary>
    private Dictionary<string, Scene> DicAllScene = new Dictionary<string, Scene>();

    private void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start () {
        GetAllScene();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 获取所有的场景
    /// </summary>
    private void GetAllScene()
    {
        DicAllScene.Clear();
        for (int i = 0; i < SceneManager.sceneCountInBuildSettings; i++)    //打包进来的所有场景，不只是已加载的
        {
            string SceneName = System.IO.Path.GetFileNameWithoutExtension(SceneUtility.GetScenePathByBuildIndex(i));
            // Only the keys are read later. Add throws if two build scenes in different folders
            // share a file name.
            DicAllScene.Add(SceneName, SceneManager.GetSceneByBuildIndex(i));
        }
        Debug.Log("总共加载场景数量：" + DicAllScene.Count);
    }

    /// <summary>
    /// 加载某个场景
    /// </summary>
    /// <param name="SceneName"></param>
    private void LoadScene(string SceneName)
    {
        if (DicAllScene.ContainsKey(SceneName))
        {
            StartCoroutine(ForLoadScene(SceneName));
        }
        else {
            // A callback stored by the public overload stays in place here and runs after the next
            // successful load.
            Debug.Log("无此场景：" + SceneName);
        }
    }

    /// <summary>
    /// 带回调的加载场景
    /// </summary>
    /// <param name="SceneName"></param>
    /// <param name="afterLoad"></param>
    public void LoadScene(string SceneName,CallBack afterLoad)
    {
        AfterLoad = afterLoad;
        NowScene = SceneName;
    }

    /// <summary>
    /// 等待加载场景
    /// </summary>
    /// <param name="SceneName"></param>
    /// <returns></returns>
    private IEnumerator ForLoadScene(string SceneName)
    {
        AsyncOperation Loading = SceneManager.LoadSceneAsync(SceneName);
        yield return Loading;      //等场景加载完成再回调
        if(AfterLoad !=null)
        AfterLoad();
        AfterLoad = null;
    }
}
