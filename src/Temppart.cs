using UnityEngine;

/// <summary>
/// Destroys its object after starttime physics steps. A starttime of 0 destroys it on the first
/// step.
/// </summary>
public class Temppart : MonoBehaviour
{
    public int starttime;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void FixedUpdate()
    {
        if(starttime>0)
        {
            starttime--;
        }
        if(starttime == 0)
        {
            Destroy(this.gameObject);
        }
    }
}
