/*
 * Handles a weapon that attaches to a player on contact, faces the player's direction, and counts
 * down a cooldown. When weapentime is zero, or when this held weapon touches a weapon nobody
 * holds, it lowers bossai's weaponnumber and destroys itself.
 */
using UnityEngine;

public class Weapenprime : MonoBehaviour
{
    public Bossai bossai;
    public bool onplayer;
    public bool isrightplayer;

    public bool left;

    public int attackcd;

    public float weapenlong;
    
    public int weapentime;

    /// <summary>
    /// Copies the parent Player's rightplayer and isleft flags, so the weapon must already be
    /// parented to an object with a Player component.
    /// </summary>
    public void Testplayer()
    {
        if(transform.parent.GetComponent<Player>().rightplayer)
        {
            isrightplayer = true;           
        }
        else
        {
            isrightplayer = false;            
        }
        if (transform.parent.GetComponent<Player>().isleft)
        {           
            left = true;          
        }
        else 
        {
            left = false; 
        }
       
    }

    /// <summary>
    /// weapentime is not changed here, so destruction needs it set to exactly zero elsewhere.
    /// attackcd drops by one per call and stops at zero.
    /// </summary>
    public void Fixedtime()
    {
        if(weapentime == 0)
        {
            bossai.weaponnumber--;
            Destroy(gameObject);
        }
        if(attackcd > 0)
        {
            attackcd--;
        }
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {

        // The onplayer flag allows only one pickup, and an invincible player cannot take the
        // weapon.
        if (collision.CompareTag("Player") && !onplayer && !collision.GetComponent<Player>().invincible)
        {
            onplayer = true;
            GetComponent<Getmark>().isgeted = true;
            int side;
            if (collision.GetComponent<Player>().isleft)
            {
                // For a left-facing player the Y scale is mirrored and the weapon sits weapenlong
                // to the left: weapenlong 1.5 with the player at x 10 gives x 8.5.
                transform.localScale = new Vector3(transform.localScale.x, -transform.localScale.y, transform.localScale.z);
                side = -1;
            }
            else
            {
                transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
                side = 1;
            }
            
            transform.position = new Vector3(collision.transform.position.x + weapenlong * side, collision.transform.position.y, collision.transform.position.z);
            // Parenting makes the weapon follow the player, and the second check reads its Player
            // through this parent.
            transform.parent = collision.transform;

            collision.GetComponent<Player>().getweapen = true;


        }

        if(collision.CompareTag("Weapen") && onplayer && !collision.GetComponent<Getmark>().isgeted && !transform.parent.GetComponent<Player>().invincible)
        {
            bossai.weaponnumber--;
            Destroy(gameObject);
        }
    }
}
