/*
 * Tells ChooseAndDrag which tool the dragged object overlaps: entering a 2D trigger stores that
 * collider's name, and leaving one stores "None".
 */
using UnityEngine;

/// <summary>
/// 拖动物体的碰撞识别器
/// </summary>
public class ColliderJuge2D : MonoBehaviour {
    void Start () {
	
	}
	
	void Update () {
	
	}

    void OnTriggerEnter2D(Collider2D collision) {
        ChooseAndDrag.Instance.NowChooseTool = collision.name;
    }

    void OnTriggerExit2D(Collider2D collision) {
        ChooseAndDrag.Instance.NowChooseTool ="None";
    }
}
