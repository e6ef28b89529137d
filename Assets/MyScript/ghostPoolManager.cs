/*
 * Creates 26 ghosts at Start, named by index and scaled by 2, and uses showCount as the top of a
 * stack. showGhost activates upward from showCount and hideGhost deactivates downward from
 * showCount minus one.
 */
using UnityEngine;
using UnityEngine.UI;
public  class ghostPoolManager :MonoBehaviour
{
    public GameObject ghostPrefabs;
   public GameObject[] ghostArry1;
    private static ghostPoolManager _instance;
    public int showCount;
    public GameObject ghostPos;
    public static ghostPoolManager getInstance()
    {
        return _instance;
    }
    private void Start()
    {
        _instance = this;


        ghostArry1 = new GameObject[26];
        for(int i = 0; i < 26; ++i)
        {
            GameObject ghost =
           GameObject.Instantiate(ghostPrefabs);
            ghostArry1[i] = ghost;
          ghost.gameObject.name = i.ToString();
           int thSize = 2;
            ghost.transform.localScale = new Vector3(thSize, thSize, thSize);
            
        }
    }

    public void showGhost(int count)
    {
        if (showCount < 26)
        {
            // The bound is checked only before the loop: with showCount 2 and count 3, slots 2, 3
            // and 4 are activated and showCount becomes 5.
            for(int i = showCount; i < (showCount + count); ++i)
            {
                ghostArry1[i].transform.gameObject.SetActive(true);
                Debug.Log("上线一个：" + ghostArry1[i].name);
            }
          
            // Only a single arrival gets the showGhostOnCamera message, sent to the slot that was
            // just activated.
            if (count == 1)
            {
                ghostArry1[showCount].SendMessage("showGhostOnCamera");
                Debug.Log("新生成的移动到视野中");
            }
            showCount = showCount + count;
        }
    }

    public void hideGhost(int count)
    {

        // With showCount 5 and count 2, slots 4 and 3 are deactivated and showCount becomes 3.
        for (int i = showCount - 1; i > (showCount - 1 - count); --i)
        {
            ghostArry1[i].gameObject.SetActive(false);
            Debug.Log("下线一个：" + ghostArry1[i].name);
        }
      
        showCount = showCount - count;
    }

    public void hideGhostByName(string name)
    {
        // GameObject.Find searches only active objects, and showCount is left unchanged.
        GameObject go = GameObject.Find(name);
        go.gameObject.SetActive(false);
    }
}
