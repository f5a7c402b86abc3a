/*
 * Runs the boss's side of the duel: taunting the two players, handing out weapons and staging the
 * ending when one of them dies. Awake spawns one random weapon at each of three stands. Each fixed
 * step while both players live, Getchange compares their combined life with the last total to
 * reset or advance an idle counter and to fire three one-time lines. Changetalk then reacts to
 * that idle counter. Once either player is dead, endtime drives a timed ending that reloads
 * SampleScene.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class Bossai : MonoBehaviour
{
    /// <summary>
    /// Counts weapons spawned by Randomweapen; Changetalk spawns a new set only while this is below
    /// 2.
    /// </summary>
    public int weaponnumber;

    public Player p1;
    public Player p2;
    /// <summary>
    /// Last seen combined life of both players, compared each fixed step by Getchange.
    /// </summary>
    public int temp;
    /// <summary>
    /// Fixed steps since the combined life last changed.
    /// </summary>
    public int nochangetime;
    public TextMeshProUGUI text1;

    public GameObject bang;
    public GameObject bow;
    public GameObject sword;
    public SpriteRenderer happy;
    public SpriteRenderer nom;
    public SpriteRenderer mad;
    public SpriteRenderer now;
    /// <summary>
    /// Counts down 3, 2, 1, 0 so the three life milestone lines in Getchange play once each and in
    /// order.
    /// </summary>
    public int times;
    public GameObject boss;
    public GameObject black;
    /// <summary>
    /// Fixed steps since a player died. Under 300 the boss gloats, from 300 the ending screen
    /// shows, and at 550 the scene reloads.
    /// </summary>
    public int endtime;
    public Transform t1;
    public Transform t2;
    public Transform t3;
    public Bossdie bossdie;

    public AudioSource ac1;
    public AudioSource acangry;
    public AudioSource aclaugh2;
    public AudioSource aclaugh3;
    public bool ischangeed;
    public AudioSource vic; 
    void Awake()
    {
        Randomweapen();
        text1.text = "你们两个,快点杀了对方！";
        acangry.enabled = false;
        acangry.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (bossdie.isFalling)
        {
            now.sprite = mad.sprite;
        }
    }

    private void FixedUpdate()
    {
        if(!p1.isdead && !p2.isdead)
        {
            Getchange();

            Changetalk();
        }
        else if(endtime < 300)
        {
            now.sprite = happy.sprite;

            text1.text = "很好,很好,看来你是更强的那个,成为我的副手,一起统治这个帝国,来到上边的";
            // The boss stops wandering, sits at a fixed spot and gets its PolygonCollider2D back,
            // so trigger contacts can reach it there.
            boss.GetComponent<Randommove>().enabled = false;
            boss.GetComponent<PolygonCollider2D>().enabled = true;
            boss.transform.localScale = new Vector3(1, 1, 1);
            boss.transform.position = new Vector2(1.05f, 3.77f);

            endtime++;
        }

        // At endtime 299 the block above raises it to 300, so this ending starts on that same
        // fixed step.
        if(endtime >= 300)
        {
            black.SetActive(true);
            // ischangeed limits the 400-unit upward text shift to one time, though this block runs
            // every step.
            if(!ischangeed)
            {
                text1.gameObject.transform.position = new Vector2(text1.gameObject.transform.position.x, text1.gameObject.transform.position.y + 400);
                ischangeed = true;
            }
            text1.text = "获胜的角斗士成为了邪恶法师的副手,一起在图形王国肆虐";
            vic.enabled = true;
            endtime++;
        }

        // Reached 250 fixed steps after the ending screen appears.
        if(endtime == 550)
        {
            SceneManager.LoadScene("SampleScene");
        }
    }

    public void Randomweapen()
    {
        // Random.Range with int arguments excludes the top bound, so wp, wp2 and wp3 are each 1, 2
        // or 3. Every stand therefore gets exactly one weapon, and each call adds 3 to
        // weaponnumber.
        int wp = Random.Range(1, 4);
        if (wp == 1)
        {
            weaponnumber++;
            Instantiate(bang, t1.position, Quaternion.identity);
        }
        if (wp == 2)
        {
            weaponnumber++;
            Instantiate(bow, t1.position, Quaternion.identity);
        }
        if (wp == 3)
        {
            weaponnumber++;
            Instantiate(sword, t1.position, Quaternion.identity);
        }
        int wp2 = Random.Range(1, 4);
        if (wp2 == 1)
        {
            weaponnumber++;
            Instantiate(bang, t2.position, Quaternion.identity);
        }
        if (wp2 == 2)
        {
            weaponnumber++;
            Instantiate(bow, t2.position, Quaternion.identity);
        }
        if (wp2 == 3)
        {
            weaponnumber++;
            Instantiate(sword, t2.position, Quaternion.identity);
        }
        int wp3 = Random.Range(1, 4);
        if (wp3 == 1)
        {
            weaponnumber++;
            Instantiate(bang, t3.position, Quaternion.identity);
        }
        if (wp3 == 2)
        {
            weaponnumber++;
            Instantiate(bow, t3.position, Quaternion.identity);
        }
        if (wp3 == 3)
        {
            weaponnumber++;
            Instantiate(sword, t3.position, Quaternion.identity);
        }

    }

    public void Getchange()
    {
        if(p1.life+p2.life == temp)
        {
            nochangetime++;
        }
        else if(p1.life + p2.life != temp)
        {
            // A changed total means someone took damage: the idle count restarts and a mad face
            // softens to happy.
            temp = p1.life + p2.life;
            nochangetime = 0;

            if(now.sprite == mad.sprite)
            {
                now.sprite = happy.sprite;
            }
        }

        // Each milestone needs the exact total and the previous milestone's times value. For
        // example, total 95 with times 3 moves times to 2. A total that jumps past 95 leaves times
        // at 3, so the 60 and 30 lines also stay unplayed.
        if(temp == 95 && times == 3)
        {
            times--;
            nochangetime = 0;
            text1.text = "很好,就是这样,互相厮杀...";
            ac1.enabled = true;

            now.sprite = happy.sprite;

        }
        if(temp == 60 && times == 2)
        {
            times--;
            nochangetime = 0;
            text1.text = "哈哈哈哈哈哈哈哈";
            aclaugh2.enabled = true;
            now.sprite = happy.sprite;
        }
        if(temp == 30 && times == 1)
        {
            times--;
            nochangetime = 0;
            text1.text = "好久没看过这么精彩的打斗了";
            aclaugh3.enabled = true;
            now.sprite = nom.sprite;
        }

    }

    public void Changetalk()
    {
        // At 200 idle steps the face goes neutral and the speech clears. Past 400 the boss scolds
        // and the count restarts, so with no damage the scolding repeats every 401 steps.
        if (nochangetime == 200)
        {
            now.sprite = nom.sprite;
            text1.text = "";
        }
        if(nochangetime>400)
        {
            nochangetime = 0;
            // Weapons respawn only while fewer than 2 have been counted.
            if(weaponnumber<2)
            {
               Randomweapen();
            }
            text1.text = "还不快点杀掉对方!!!武器放在台子上了";
            acangry.enabled = false;
            acangry.enabled = true;
            now.sprite = mad.sprite;
        }
    }

}
