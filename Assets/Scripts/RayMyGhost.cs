/*
 * On each left click, casts a ray from the camera through the cursor and logs the name of the
 * first collider hit, or a miss message.
 */
using UnityEngine;

public class RayMyGhost : MonoBehaviour {

    public GameObject MainPanel, NavigationPane;
    public Camera cam;
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetMouseButtonDown(0))
        {
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);  // 发射一条射线
            // The 10-unit line is drawn only in the Scene view, as a debug aid.
            Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);

            RaycastHit hitInfo;  // 碰撞
            if (Physics.Raycast(ray, out hitInfo))  // 如果射线击中物体
            {
                Debug.Log(hitInfo.collider.name);  // 因为有碰撞体，其实就是获取碰撞的这个物体是谁
                if(hitInfo.collider.name == "MyGhost")
                {
                }
            }
            else {
                Debug.Log("点击的不是幽灵");
            }
        }
    }
}
