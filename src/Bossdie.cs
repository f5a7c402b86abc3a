/*
 * Makes the boss fall, spin and set off the victory ending once it is struck. StartFalling is
 * reached when an Arrow hits the boss, or when a weapon touches it while an attack key is held. It
 * stops Bossai and the boss collider and sets isFalling. From then on, Update accelerates and
 * rotates the boss, while FixedUpdate counts endtime to show the ending at 150 steps and reload
 * SampleScene at 400.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class Bossdie : MonoBehaviour
{
    public float fallSpeed;
    public TextMeshProUGUI text1;
    public bool isFalling; // 标记Boss是否开始下落
    public Bossai boai;
    public PolygonCollider2D pl;
    public int endtime;

    public float rotationalSpeed = 100f; // 旋转速度
    public GameObject black;
    public AudioSource vl;
    public bool ischangeed;
    public AudioSource vic;

    // 外部方法用来启动下落
    public void StartFalling()
    {
        // Bossai stops here, so its Update never gets to show the mad face.
        boai.now.sprite = boai.mad.sprite;
        boai.enabled = false;
        pl.enabled = false;
        vl.enabled = true;
        text1.text = "不!!!!!!!!!!!";
        isFalling = true;
    }

    void Update()
    {
        if (isFalling)
        {
            // Fall speed grows by 30 units per second every second, so the drop accelerates.
            // Translate works in local space, so the downward direction turns with the spin.
            fallSpeed += Time.deltaTime*30;
            transform.Translate(Vector2.down * fallSpeed * Time.deltaTime);
            // The % 360 keeps the z angle within 0 to under 360.
            float newRotation = (transform.eulerAngles.z + rotationalSpeed * Time.deltaTime) % 360;
            transform.eulerAngles = new Vector3(0, 0, newRotation);
        }
    }

    void FixedUpdate()
    {
        if (isFalling)
        {
            endtime++;
        }
        // endtime counts only while falling, so the ending shows 150 fixed steps after the boss is
        // struck.
        if (endtime == 150)
        {
            black.SetActive(true);
            if (!ischangeed)
            {
                text1.gameObject.transform.position = new Vector2(text1.gameObject.transform.position.x, text1.gameObject.transform.position.y + 400);
                ischangeed = true;
            }
            text1.text = "角斗士以互相残杀的方式获取了邪恶大师的信任,最终角斗士的一击终结了邪恶大师的性命";
            vic.enabled = true;
        }
        if(endtime == 400)
        {
            SceneManager.LoadScene("SampleScene");
        }
    }


    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Weapen"))
        {
            // Contact alone is not enough: j or keypad 1 must be held at the moment the weapon's
            // trigger enters.
            if (Input.GetKey("j")||Input.GetKey(KeyCode.Keypad1))
            {
                StartFalling();
            }
        }
    }
}
