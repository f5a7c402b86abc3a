using UnityEngine;

/// <summary>
/// A holder for the isgeted flag. It has no behaviour.
/// </summary>
public class Getmark : MonoBehaviour
{
    public bool isgeted = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
