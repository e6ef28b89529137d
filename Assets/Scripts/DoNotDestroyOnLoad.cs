/*
 * Marks its GameObject in Awake so it survives scene loads.
 */
using UnityEngine;

public class DoNotDestroyOnLoad : MonoBehaviour
{

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

	void Start () {
	
	}
	
	void Update () {
	
	}
}
