/*
 * Lets a held bow fire arcing arrows for whichever player carries it. Each frame while onplayer,
 * it calls Testplayer from Weapenprime and picks the shot method for that player's side: the left
 * player fires with j, the right with keypad 1. A shot spends one weapentime and sets a 30-step
 * attackcd. It then spawns an Arrow clone launched toward the facing side with its own gravity.
 * FixedUpdate hands the timing to Fixedtime.
 */
using UnityEngine;

public class Bow:Weapenprime 
{
    public GameObject arrow;
    public float velocityofarrowx;
    public float velocityofarrowy;
    public float gravityofarrow;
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

            if(!isrightplayer)
            {
                Arrowattack();
            }
            else
            {
                Arrowattack2();
            }
            
        
        }

    }

    private void FixedUpdate()
    {
        Fixedtime();
    }

    public void Arrowattack()
    {
        //j
        if (Input.GetKeyDown("j")&&attackcd == 0)
        {
            weapentime--;
            attackcd = 30;

            // The flag is set on the prefab before Instantiate so the clone copies it; the left
            // player's arrows target only the right player.
            arrow.GetComponent<Arrow>().attackrightplayer = true;
            GameObject shot = Instantiate(arrow, this.transform.position, Quaternion.identity);

            int side;
            // side flips the horizontal launch speed to match the facing.
            if (left)
            {
                side = -1;
            }
            else
            {
                side = 1;
            }

            // For example, velocityofarrowx 8 while facing left launches at (-8,
            // velocityofarrowy).
            shot.GetComponent<Rigidbody2D>().velocity = new Vector2(side * velocityofarrowx, velocityofarrowy);
            shot.GetComponent<Rigidbody2D>().gravityScale = gravityofarrow;

        }
    }
    public void Arrowattack2()
    {
        //keypad1
        if (Input.GetKeyDown(KeyCode.Keypad1)&&attackcd == 0)
        {
            weapentime--;
            attackcd = 30;

            // The right player's arrows target only the left player.
            arrow.GetComponent<Arrow>().attackrightplayer = false;
            GameObject shot = Instantiate(arrow, this.transform.position, Quaternion.identity);

            int side;
            if (left)
            {
                side = -1;
            }
            else
            {
                side = 1;
            }

            shot.GetComponent<Rigidbody2D>().velocity = new Vector2(side * velocityofarrowx, velocityofarrowy);
            shot.GetComponent<Rigidbody2D>().gravityScale = gravityofarrow;

        }
    }
    }
