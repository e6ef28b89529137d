/*
 * Pools ghosts, bananas and arrows. Each Get property takes the first idle object from its list
 * and instantiates a prefab when the list is empty; each setter puts an object back on the idle
 * list. A new instance is not added directly: GetNew* calls the object's ReturnThisGhost or sets
 * its IsInvoke to false, and the getter then reads index 0. The pool also holds texture lists and
 * lists of objects in play. It culls objects far from the camera and, one second after Start,
 * preloads 12 ghost-and-banana pairs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public static ObjectPool Instance;
    public GameObject GhostPrefab;
    public GameObject BananaPrefab;
    public GameObject ArrowPrefab;
    List<GhostControl> ListGhost = new List<GhostControl>();
    List<BananaControl> ListBanana = new List<BananaControl>();
    List<ArrowControl> ListArrow = new List<ArrowControl>();
    public List<Texture> GhostTexture = new List<Texture>();
    public List<Texture> GhostAnimiTexture = new List<Texture>();
    public List<Texture> BananaTexture = new List<Texture>();
    public Dictionary<string, Texture> DicAllDownloadTextures = new Dictionary<string, Texture>();
    public List<BananaControl> InGameBanana = new List<BananaControl>();
    public List<BananaControl> BananThrow = new List<BananaControl>();
    public List<GhostControl> InGameGhost = new List<GhostControl>();

    public GhostControl GetAGhost
    {
        get
        {
            // With 26 or more ghosts in play, no new ghost is made. The oldest one is reused and
            // moved to the end, so with ghosts A to Z a call returns A and leaves B to Z, A.
            if (InGameGhost.Count >= 26)
            {
                GhostControl GC = InGameGhost[0];
                InGameGhost.RemoveAt(0);
                InGameGhost.Add(GC);                //仍在游戏中：放到最后，下次先复用更早的
                return GC;
            }
            if (ListGhost.Count == 0)
            {
                // The next line reads ListGhost[0], so the new ghost's ReturnThisGhost must have
                // placed it into ListGhost.
                GetNewGhost();
            }
            GhostControl Ghost = ListGhost[0];
            ListGhost.RemoveAt(0);
            return Ghost;
        }
        set
        {
            if (value!=null)
            {
                ListGhost.Add(value);
            }
        }
    }
    public BananaControl GetABanana
    {
        get
        {
            if (ListBanana.Count == 0)
            {
                GetNewBanana();
            }
            BananaControl Banana = ListBanana[0];
            ListBanana.RemoveAt(0);
            return Banana;
        }
        set
        {
            if (value != null)
            {
                ListBanana.Add(value);
            }
        }
    }

    /// <summary>
    /// Returns the first texture whose name contains TextureName, or a random one if none matches.
    /// The list needs at least one texture.
    /// </summary>
    public Texture GetGhostTexture(string TextureName)
    {
        for (int i = 0; i < GhostTexture.Count; i++)
        {
            if (GhostTexture[i].name.Contains(TextureName))
            {
                return GhostTexture[i];
            }
        }
        return GhostTexture[Random.Range(0, GhostTexture.Count)];
    }

    public Texture GetBananaTexture(string TextureName)
    {
        for (int i = 0; i < BananaTexture.Count; i++)
        {
            if (BananaTexture[i].name.Contains(TextureName))
            {
                return BananaTexture[i];
            }
        }
        return BananaTexture[Random.Range(0, BananaTexture.Count)];
    }

    public ArrowControl GetAArrow
    {
        get
        {
            if (ListArrow.Count == 0)
            {
                GetNewArrow();
            }
            ArrowControl arrow = ListArrow[0];
            ListArrow.RemoveAt(0);
            return arrow;
        }
        set
        {
            if (value != null)
            {
                ListArrow.Add(value);
            }
        }
    }

    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // Delays the preload by one second.
        Invoke("CreateObjects", 1);
    }
    void CreateObjects()
    {
        StartCoroutine(CreateBanana(12));
    }
    // Update is called once per frame
    void Update()
    {

    }   
    /// <summary>
    /// Objects more than 25 units from the camera are handled differently. Bananas, both placed and
    /// thrown, are switched off. Ghosts are instead moved to a new random spot around the camera.
    /// </summary>
    public void JugePositionInvoke()
    {
        for (int i = 0; i < InGameBanana.Count; i++)
        {
            if (Vector3.Distance(InGameBanana[i].transform.position, Camera.main.transform.position) > 25)
            {
                InGameBanana[i].IsInvoke = false;
            }
        }
        for (int i = 0; i < BananThrow.Count; i++)
        {
            if (Vector3.Distance(BananThrow[i].transform.position, Camera.main.transform.position) > 25)
            {
                BananThrow[i].IsInvoke = false;
            }
        }
        for (int i = 0; i < InGameGhost.Count; i++)
        {
            if (Vector3.Distance(InGameGhost[i].transform.position, Camera.main.transform.position) > 25)
            {
                InGameGhost[i].StartPosition = Camera.main.transform.position;
                InGameGhost[i].RandomAPosition();
            }
        }
    }
    public void DownGhostByInt(int n)
    {
        List<GhostControl> Ghosts = new List<GhostControl>(InGameGhost);    //回收时会从列表中移除，所以遍历副本
        // Switches off the first n ghosts in list order but skips the one ClickGhost currently
        // has; each skip raises n so the count stays the same. For example, with n 2 and ghost 0
        // skipped, n becomes 3 and ghosts 1 and 2 are switched off. The loop also stops when the
        // copy runs out.
        for (int i = 0; i < Ghosts.Count && i < n; i++)
        {
            if (Ghosts[i].ThisMomentID == ClickGhost.Instance.ThisMomentID)
            {
                n++;
            }
            else
            {
                Ghosts[i].IsInvoke = false;
            }
        }
    }

    void GetNewGhost()
    {
        GameObject newGhostObj = GameObject.Instantiate(GhostPrefab);
        GhostControl GC = newGhostObj.GetComponent<GhostControl>();
        GC.ReturnThisGhost();
    }

    void GetNewBanana()
    {
        GameObject newB = GameObject.Instantiate(BananaPrefab);
        BananaControl BC = newB.GetComponent<BananaControl>();
        BC.IsInvoke = false;
    }
    void GetNewArrow()
    {
        GameObject newB = GameObject.Instantiate(ArrowPrefab);
        ArrowControl a = newB.GetComponent<ArrowControl>();
        a.IsInvoke = false;
    }

    /// <summary>
    /// All k pairs are created in one frame, before the single yield, and each one is parked idle
    /// in the same way as GetNewGhost and GetNewBanana.
    /// </summary>
    IEnumerator CreateBanana(int k)
    {
        while (k > 0)
        {
            GameObject newGhostObj = GameObject.Instantiate(GhostPrefab);
            GhostControl GC = newGhostObj.GetComponent<GhostControl>();
            GC.ReturnThisGhost();
            GameObject newB = GameObject.Instantiate(BananaPrefab);
            BananaControl BC = newB.GetComponent<BananaControl>();
            BC.IsInvoke = false;
            k--;
        }
        yield return k;
    }
}
