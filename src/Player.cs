/*
 * Controls one of the two fighters, chosen by rightplayer: the left one uses a, d, k and l, and
 * the right one uses the arrow keys and keypad 2 and 3. Update reads movement, jump and dash input
 * only while the player is not stunned, dashing or dead. FixedUpdate applies held-jump force, runs
 * the dash, and counts down jumptime, dashtime, dashcd and gethittime. Gethit, called by Arrow,
 * applies knockback, a stun and life loss, and dying hands the camera to the other player.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public CapsuleCollider2D cpbox;
    public float cmsize;
    public GameObject otherplayer;

    public GameObject cm;

    public Rigidbody2D rb;
    /// <summary>
    /// At 0 or below the player is marked dead on the next Update; Bossai reads it through isdead.
    /// </summary>
    public int life;
    public float speed;
    public float jumppush;
    public float jumpforce;
    public float jumpforce2;
    public float dashspeed;
    public int dashduration;
    public int dashcdset;
    public Transform groundpoint;
    public Transform groundpoint2;
    public LayerMask ground;

    public bool isground = false;
    public bool isground2 = false;
    public bool prejump = false;
    public bool gethit = false;
    /// <summary>
    /// True only during a dash; Arrow skips all hits while it is set.
    /// </summary>
    public bool invincible = false;
    public int scale = 1;
    public bool isleft;

    public int dashtime;
    public int dashcd;
    public int jumptime;
    public int jumpstopup;
    public int jumpstopup2;
    public int gethittime;
    /// <summary>
    /// Selects the control set, and is the side flag that Arrow's attackrightplayer is matched
    /// against.
    /// </summary>
    public bool rightplayer = false;
    public bool getweapen = false;
    public bool changeweapen = false;
    public bool isdead = false;
    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }
    // Update is called once per frame
    void Update()
    {
        // Dead runs again every frame while life stays at 0 or below, moving the camera onto the
        // other player each time.
        if(life<=0)
        {
            isdead = true;
            Dead();
        }

        // Input is ignored while stunned, dashing or dead, so Movement does not overwrite
        // knockback or dash velocity.
        if (gethit == false && dashtime == 0&&isdead == false)
        {


            if (!rightplayer)

            {
                Movement();
                Jumpstart();
                Dashstart();
            }
            else
            {
                Movement2();
                Jumpstart2();
                Dashstart2();
            }

        }
    }


    private void FixedUpdate()
    {
        if (gethit == false&&dashtime == 0 && isdead == false)
        {
            if (!rightplayer)
            {
                Jumpmore();
            }
            else
            {
                Jumpmore2();
            }

        }
       
        // Dash runs before Fixedtime, so its first call still sees dashtime equal to dashduration.
        Dash();
        Fixedtime();
        Hitrecover();
    }

    public void Dead()
    {
        rb.velocity = new Vector2(0, 0);
        cm.GetComponent<Cameracontrol>().enabled = false;
        // The camera is moved onto the survivor and parented to it, so it follows that player
        // without Cameracontrol.
        cm.transform.position = new Vector3(otherplayer.transform.position.x, otherplayer.transform.position.y, -10);
        cm.transform.parent = otherplayer.transform;
        cm.GetComponent<Camera>().orthographicSize = cmsize;
        cpbox.enabled = false;
    }

    public void Fixedtime()
    {
        if(jumptime>0)
        {
            jumptime--;
        }
        if(dashtime>0)
        {
            dashtime--;
        }
        if(dashcd>0)
        {
            dashcd--;
        }
    }

    public void Movement()
    {
        // Holding both directions cancels horizontal movement rather than favouring one of them.
        if (Input.GetKey("a")&&Input.GetKey("d"))
        {
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
        else if (Input.GetKey("a"))
        {
            // isleft sets the direction Dash will use.
            transform.localScale = new Vector3(-scale, scale, 1);
            rb.velocity = new Vector2(-speed, rb.velocity.y);
            isleft = true;
        }
        else if (Input.GetKey("d"))
        {
            transform.localScale = new Vector3(scale, scale, 1);
            rb.velocity = new Vector2(speed, rb.velocity.y);
            isleft = false;
        }
        else
        {
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
    }
    public void Movement2()
    {
        if (Input.GetKey(KeyCode.LeftArrow) && Input.GetKey(KeyCode.RightArrow))
        {
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
        else if (Input.GetKey(KeyCode.LeftArrow))
        {
            transform.localScale = new Vector3(-scale, scale, 1);
            rb.velocity = new Vector2(-speed, rb.velocity.y);
            isleft = true;
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            transform.localScale = new Vector3(scale, scale, 1);
            rb.velocity = new Vector2(speed, rb.velocity.y);
            isleft = false;
        }
        else
        {
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
    }

    public void Jumpstart()
    {
        // The player counts as grounded if either of the two tiny probe circles overlaps the
        // ground layer.
        isground = Physics2D.OverlapCircle(groundpoint.position, 0.002f, ground);
        isground2 = Physics2D.OverlapCircle(groundpoint2.position, 0.002f, ground);
        bool grounded = isground | isground2;

        // jumptime is set to 35 and counts down once per fixed step, so jumptime < 30 blocks a new
        // ground jump for the first 6 steps after one.
        if (Input.GetKeyDown("k")&grounded & jumptime < 30)
        {
            // Vertical speed is zeroed so each jump gets the same lift regardless of current fall
            // speed.
            rb.velocity = new Vector2(rb.velocity.x, 0);
            jumptime = 35;
            rb.AddForce(new Vector2(0, jumppush), ForceMode2D.Impulse);
        }
        // A press while falling, at least 16 fixed steps after the last jump, is buffered in
        // prejump and fired on landing.
        if (Input.GetKeyDown("k") & !grounded && jumptime < 20 && rb.velocity.y < 0)
        {
            prejump = true;
        }
        if (grounded & prejump && jumptime < 30)
        {
            rb.velocity = new Vector2(rb.velocity.x, 0);
            jumptime = 35;
            rb.AddForce(new Vector2(0, jumppush), ForceMode2D.Impulse);
            prejump = false;
        }

    }
    public void Jumpstart2()
    {
        isground = Physics2D.OverlapCircle(groundpoint.position, 0.002f, ground);
        isground2 = Physics2D.OverlapCircle(groundpoint2.position, 0.002f, ground);
        bool grounded = isground | isground2;
        if (Input.GetKeyDown(KeyCode.Keypad2) & grounded & jumptime < 30)
        {
            rb.velocity = new Vector2(rb.velocity.x, 0);
            jumptime = 35;
            rb.AddForce(new Vector2(0, jumppush), ForceMode2D.Impulse);
        }
        if (Input.GetKeyDown(KeyCode.Keypad2) & !grounded & jumptime < 20 & rb.velocity.y < 0)
        {
            prejump = true;
        }
        if (grounded & prejump & jumptime < 30)
        {
            rb.velocity = new Vector2(rb.velocity.x, 0);
            jumptime = 35;
            rb.AddForce(new Vector2(0, jumppush), ForceMode2D.Impulse);
            prejump = false;
        }

    }
    public void Jumpmore()
    {
        // Holding the key adds jumpforce while jumptime > jumpstopup, and also jumpforce2 while
        // jumptime > jumpstopup2. For example, with 20 and 28, a held jump gets both forces for 7
        // steps (35 to 29) and then jumpforce alone for 8 more.
        if (Input.GetKey("k") & jumptime > jumpstopup)
        {
            if (jumptime > jumpstopup2)
            {
                rb.AddForce(new Vector2(0, jumpforce2), ForceMode2D.Force);
            }
            rb.AddForce(new Vector2(0, jumpforce), ForceMode2D.Force);
        }
    }
    public void Jumpmore2()
    {
        if (Input.GetKey(KeyCode.Keypad2) & jumptime > jumpstopup)
        {
            if (jumptime > jumpstopup2)
            {
                rb.AddForce(new Vector2(0, jumpforce2), ForceMode2D.Force);
            }
            rb.AddForce(new Vector2(0, jumpforce), ForceMode2D.Force);
        }
    }

    public void Gethit(Vector2 pos, float power, int damage, int blood)
    {

        Vector2 away = new Vector2(this.transform.position.x, this.transform.position.y) - pos;
        // Unit vector from the hit position to the player, so knockback pushes away from the
        // source.
        Vector2 direction = away / away.magnitude;
        rb.AddForce(direction * power, ForceMode2D.Impulse);
        gethit = true;
        // damage sets the stun length in fixed steps, and blood sets the life lost.
        gethittime = damage;
        life -= blood;
    }

    public void Hitrecover()
    {
        // The check comes before the decrement, so damage 3 clears gethit on the fourth fixed step
        // after the hit.
        if (gethittime == 0 && gethit)
        {
            gethit = false;
        }
        if (gethittime > 0)
        {
            gethittime--;
        }
    }

    public void Dashstart()
    {
        if (Input.GetKeyDown("l") & dashcd == 0)
        {

            // The cooldown starts with the dash, so dashcdset counts from the press, dash
            // included.
            dashcd = dashcdset;
            dashtime = dashduration;
        }
    }

    public void Dashstart2()
    {
        if (Input.GetKeyDown(KeyCode.Keypad3) & dashcd == 0)
        {
            dashcd = dashcdset;
            dashtime = dashduration;
        }
    }

    public void Dash()
    {
        // First dash step: gravity off, invincible on, and a constant horizontal speed toward the
        // facing side.
        if (dashtime == dashduration)
        {
            rb.gravityScale = 0;
            invincible = true;
            if (isleft)
            {
                rb.velocity = new Vector2(-dashspeed, 0);
            }
            else
            {
                rb.velocity = new Vector2(dashspeed, 0);
            }
        }
        // The last dash step stops the player and sets gravity scale to 5, before dashtime falls
        // to 0 and input resumes.
        if (dashtime == 1)
        {
            rb.velocity = new Vector2(0, 0);
            rb.gravityScale = 5;
            invincible = false;
        }
    }
}
