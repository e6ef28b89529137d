using UnityEngine;

/// <summary>
/// Unity component whose Start hook runs once and does nothing.
/// </summary>
public class Pray : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
}
