/*
 * Handles a projectile or hitbox that hurts one of the two players, or brings the boss down, on
 * trigger contact. OnTriggerEnter2D matches a Player's rightplayer flag against attackrightplayer.
 * It then calls Player.Gethit with this object's power, damage and blood. Depending on type, the
 * object is then either destroyed or spends one of its arrowlife charges, and Update removes it
 * once the charges reach zero. Contact with the boss calls Bossdie.StartFalling.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    /// <summary>
    /// True means only a Player with rightplayer set can be hit, and false means only the other
    /// player can. Type 3 ignores this flag.
    /// </summary>
    public bool attackrightplayer = false;
    public SpriteRenderer spr;
    public int power;
    public int damage;
    public int blood;
    public GameObject particle; 
    public int type;
    /// <summary>
    /// Charges for types 2 and 3, which survive hits. Each hit spends one, and Update destroys the
    /// object when the count is exactly zero.
    /// </summary>
    public int arrowlife;
    public AudioSource ads; 
    private void Awake()
    {
        spr = GetComponent<SpriteRenderer>();
    }
    // Update is called once per frame
    void Update()
    {
        if(arrowlife == 0)
        {
            Destroy(this.gameObject);
        }
        // Type 1 is recoloured every frame by side: blue when it targets the right player, red
        // when it targets the left.
        if(type == 1)
        {
            if(attackrightplayer)
            {
                spr.color = Color.blue;
            }
            else
            {
                spr.color = Color.red;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // A dashing player has invincible set by Player.Dash, so the whole player branch is
        // skipped for them.
        if (collision.CompareTag("Player")&&collision.gameObject.GetComponent<Player>().invincible == false)
        {
            // Type 3 hits whichever player it touches, with no side check, and is never destroyed
            // here, only losing a charge.
            if (type == 3)
            {
                // Zeroing velocity first makes the knockback impulse applied in Gethit start from
                // rest.
                collision.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                collision.gameObject.GetComponent<Player>().Gethit(this.transform.position, power, damage, blood);

                // Switching the AudioSource off and on again restarts it, which replays its clip
                // when the source is set to play on awake.
                ads.enabled = false;
                ads.enabled = true;

                arrowlife--;
            }
            else if (attackrightplayer && collision.gameObject.GetComponent<Player>().rightplayer)
            {
                collision.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                collision.gameObject.GetComponent<Player>().Gethit(this.transform.position, power, damage, blood);

                ads.enabled = false;
                ads.enabled = true;




                if (type == 1)
                {
                    GameObject effect = Instantiate(particle, transform.position, Quaternion.identity);
                    effect.SetActive(true);

                    ads.enabled = false;
                    ads.enabled = true;
                }


                // Types 2 and 3 stay alive and lose a charge, while every other type is consumed
                // by its first valid hit.
                if (type != 2 && type != 3)
                {
                    Destroy(this.gameObject);
                }
                else
                {
                    arrowlife--;
                }
            }
            else if(!attackrightplayer && !collision.gameObject.GetComponent<Player>().rightplayer)
            {
                collision.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                collision.gameObject.GetComponent<Player>().Gethit(this.transform.position, power, damage, blood);

                ads.enabled = false;
                ads.enabled = true;

                if (type == 1)
                {
                    GameObject effect = Instantiate(particle, transform.position, Quaternion.identity);
                    effect.SetActive(true);
                }

                if (type != 2 && type != 3)
                {
                    Destroy(this.gameObject);
                }
                else
                {
                    arrowlife--;
                }
            }
        }
        // Boss contact has no side check, so either player's shot can bring the boss down; a type
        // 1 shot also leaves its particle effect.
        if (collision.CompareTag("Boss"))
        {

            if (type == 1)
            {
                GameObject effect = Instantiate(particle, transform.position, Quaternion.identity);
                effect.SetActive(true);
                collision.GetComponent<Bossdie>().StartFalling();
            }
            else
            {
               
                collision.GetComponent<Bossdie>().StartFalling();
            }


            ads.enabled = false;
            ads.enabled = true;

            // On the boss, types 2 and 3 keep their charges, and only other types are destroyed.
            if (type != 2 && type != 3)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
