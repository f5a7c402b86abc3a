using UnityEngine;

/// <summary>
/// Keeps both players in view by centring the camera between them and zooming with their distance.
/// </summary>
public class Cameracontrol : MonoBehaviour
{
    public Transform ts1;
    public Transform ts2;
    public Camera cm;
    public float size;
    public float smallsize;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // z = -10 keeps the camera in front of the 2D scene.
        transform.position = new Vector3((ts1.position.x + ts2.position.x) / 2f, (ts1.position.y + ts2.position.y) / 2f,-10);
        Vector2 offset = new Vector2(ts1.position.x - ts2.position.x, ts1.position.y - ts2.position.y);
        float distance = offset.magnitude;
        // The size grows linearly with distance. For example, with size = 0.5, smallsize = 5 and
        // the players 6 apart, the result is 8.
        cm.orthographicSize = Mathf.Abs(distance) * size + smallsize;
    }
}
