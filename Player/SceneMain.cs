// 主场景（AR 游戏）
using UnityEngine;

public static partial class Scenes
{
    static void BuildMain()
    {
        Camera("Main Camera");
    }
}
