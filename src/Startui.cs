using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The title screen. Startgame scrolls the intro upward, and the Cave scene loads when it ends or
/// when either attack key is held.
/// </summary>
public class Startui : MonoBehaviour
{
    public int time;
    public int timeset;
    public float speed;
    public GameObject button;
    public GameObject fuck;
    public RectTransform rect;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKey("j")|| Input.GetKey(KeyCode.Keypad1))
        {
            SceneManager.LoadScene("Cave");
        }
    }

    private void FixedUpdate()
    {
        Moveup();    
    }

    /// <summary>
    /// Hides the start button, shows the intro and starts the scroll timer.
    /// </summary>
    public void Startgame()
    {
        time = timeset;
        button.SetActive(false);
        fuck.SetActive(true);
    }

    public void Moveup()
    {
        // The intro rises speed units per fixed step for timeset steps.
        if (time > 0)
        {
            time--;
            rect.transform.position = new Vector3(rect.transform.position.x, rect.transform.position.y+speed, rect.transform.position.z);
            // The load happens when time reaches 0, after the last step of the scroll.
            if(time ==0)
            {
                SceneManager.LoadScene("Cave");
            }
        }
    }
}
