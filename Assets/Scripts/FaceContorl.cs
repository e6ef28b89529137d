/*
 * Setting NowFace raises IsInvoke, and Update polls that flag to run one handler per face value.
 * Only NormalMethod clears the flag, so for any other face the handler is called again every
 * frame. GetTexture picks a texture from the inspector list by a part of its name.
 */
using UnityEngine;
using System.Collections.Generic;
public enum AllFaceName
{
    普通,说话, 开心, 愤怒, 悲伤
    
}
public class FaceContorl : MonoBehaviour
{
    
    AllFaceName _NowFace;  
    public AllFaceName NowFace { get { return _NowFace; }
        set
        {
            // The flag is raised even when the same face is assigned again.
            IsInvoke = true;
            _NowFace = value;
        }
    }

    public List<Texture> ListAllFaceTexture = new List<Texture>();
    public MeshRenderer meshRenderer;

    bool _IsInvoke;
    public bool IsInvoke { get { return _IsInvoke; } set { _IsInvoke = value; } }





    void Start()
    {
        
    }
    void Update()
    {
        if (IsInvoke)
        {
            // Faces with no case would keep IsInvoke set, since nothing in the default branch
            // clears it.
            switch (NowFace)
            {
                case AllFaceName.普通:

                    NormalMethod();

                    break;
                case AllFaceName.说话:
                    
                    SpeakMethod();
                    
                    break;
                case AllFaceName.开心:
 
                    HappyMethod();

                    break;
                case AllFaceName.悲伤:

                   
                    SadMethod();

                    break;
                case AllFaceName.愤怒:
                    
                    AngryMethod();
                    
                    break;
                default:
                    break;
            }



            
        }
    }

    void NormalMethod(){
        IsInvoke = false;
    }
    void SpeakMethod(){
    }
    void HappyMethod(){
    }
    void SadMethod(){
    }

    void CryMethod()
    {

    }
    void AngryMethod(){
    }
    /// <summary>
    /// 返回当前表情图片
    /// </summary>
    private Texture GetTexture(string TexName) 
    {
        // The first texture whose name contains TexName wins. If none matches, element 0 is
        // returned, and an empty list throws ArgumentOutOfRangeException.
        for (int i = 0; i < ListAllFaceTexture.Count; i++)
        {
            if (ListAllFaceTexture[i].name.Contains(TexName))
            {
                return ListAllFaceTexture[i];
            }
        }
        return ListAllFaceTexture[0];
        
    }
    /// <summary>
    /// 暂时作为代替委托处理的方法！
    /// </summary>
    public void SetNowFace(AllFaceName Face) 
    {
        // Goes through the property so that IsInvoke is raised as well.
        NowFace = Face;
    }
}
