using UnityEngine;

/// <summary>
/// Shrinks a health bar horizontally in proportion to the player's life.
/// </summary>
public class Bloodui : MonoBehaviour
{
    public RectTransform ts;
    public Player player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // A life of 50 gives full width (50 × 0.02 = 1). Negative life is clamped to zero width.
        float scale = player.life * 0.02f;

        if(scale<0)
        {
            scale = 0;
        }

        ts.localScale = new Vector3(scale, 1, 1);
    }
}
