/*
 * Swings a held blade for the player carrying it. While onplayer, each fixed step runs the attack
 * method for that player's side. It also keeps the attached Arrow's attackrightplayer pointed at
 * the opponent, so its hits reach only the other player. Holding the key spends weapentime every
 * step, enables the box2 hitbox and rotates the blade clockwise by daosu degrees. Releasing the
 * key disables box2.
 */
using UnityEngine;

public class Knife : Weapenprime
{

    public BoxCollider2D box;
    public BoxCollider2D box2;
    public float daosu;
    public Arrow ar; 

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(onplayer)
        {
            Testplayer();
        }

    }

    private void FixedUpdate()
    {
        Fixedtime();
        if (onplayer)
        {
            if (!isrightplayer)

            {
                Arrowattack();
                // Reset every step, so the hit side follows whoever currently holds the knife.
                ar.attackrightplayer = true;
            }
            else
            {
                Arrowattack2();
                ar.attackrightplayer = false;
            }
        }

    }

    public void Arrowattack()
    {
        //j
        if (Input.GetKey("j")  )
        {
            weapentime--;
            if (box2 != null)
            {
                box2.enabled = true;
            }
            else
            {
                // A missing box2 empties weapentime.
                weapentime = 0;
            }
            // Negative z rotation turns clockwise; with daosu 10, nine held steps turn the blade
            // 90 degrees.
            this.transform.Rotate(0, 0, -daosu);
        }
        else
        {
            if (box2 != null)
            {
                box2.enabled = false;
            }
            else
            {
                weapentime = 0;
            }
        }
    }
    public void Arrowattack2()
    {
        //keypad1
        if (Input.GetKey(KeyCode.Keypad1) )
        {
            weapentime--;
            if (box2 != null)
            {
                box2.enabled = true;
            }
            else
            {
                weapentime = 0;
            }
            this.transform.Rotate(0, 0, -daosu);
        }
        else
        {
            if (box2 != null)
            {
                box2.enabled = false;
            }
            else
            {
                weapentime = 0;
            }
        }
    }
    }
