/*
 * Keeps the list of placed cubes and creates or deletes a cube at the CubeBulider cursor cell.
 * JugeCreatable reports whether that cell is empty, and it stores any cube found there as
 * SelectedCube, which DeleteOneCube then removes.
 */
using System.Collections.Generic;
using UnityEngine;


public class Minecraft : MonoBehaviour
{
    public static Minecraft Instance;
    public GameObject CubePrefab;
    CubeControler SelectedCube;
    List<CubeControler> ListNowCubes = new List<CubeControler>();
    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
    public bool JugeCreatable()
    {
        SelectedCube = null;
        for (int i = 0; i < ListNowCubes.Count; i++)
        {
            // Unity's Vector3 == allows tiny float differences, so cells still match after many
            // whole-unit steps.
            if (ListNowCubes[i].BuildPosition == CubeBulider.Instance.transform.position)
            {
                SelectedCube = ListNowCubes[i];
                return false;
            }
        }
        return true;
    }

    public void CreateOneCube()
    {
        if (CubeBulider.Instance.IsCreatable)
        {
            GameObject cube = GameObject.Instantiate(CubePrefab);
            CubeControler cubeC = cube.GetComponent<CubeControler>();
            cubeC.BuildPosition = CubeBulider.Instance.transform.position;
            ListNowCubes.Add(cubeC);
            // Marks the cell as taken and selects the new cube, so a delete right away removes it
            // again.
            CubeBulider.Instance.IsCreatable = false;
            SelectedCube = cubeC;
        }
    }
    public void DeleteOneCube()
    {
        if (SelectedCube != null)
        {
            ListNowCubes.Remove(SelectedCube);
            GameObject.Destroy(SelectedCube.gameObject);
            CubeBulider.Instance.IsCreatable = true;
        }
    }
}
