// The host's part: builds in code the scenes that the scripts name, with every field that the
// scripts read wired as the scene files would wire it.
using System.Reflection;
using TMPro;
using UnityEngine;

public static class Scenes
{
    public static Player Left, Right;
    public static Bossai Boss;
    public static GameObject Camera;
    public static Bloodui LeftBar, RightBar;
    public static TMP_Dropdown WithoutPlaceholder, WithPlaceholder;

    /// <summary>Lets SceneManager.LoadScene build the scenes by name.</summary>
    public static void Register()
    {
        // These keys are the names that scene loads must use.
        Engine.Scenes["SampleScene"] = Title;
        Engine.Scenes["Cave"] = Cave;
        Engine.Scenes["DropdownSample"] = Dropdowns;
    }

    static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        var g = new GameObject(name);
        // Parent first, so the position set next is in world space even under a parent.
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    static RectTransform Rect(string name, float x, float y)
    {
        RectTransform r = new GameObject(name).AddComponent<RectTransform>();
        r.position = new Vector3(x, y, 0);
        return r;
    }

    static T Box<T>(GameObject g, float width, float height, bool trigger) where T : Collider2D, new()
    {
        var c = g.AddComponent<T>();
        c.size = new Vector2(width, height);
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>A template that stays out of the scene until it is instantiated.</summary>
    static GameObject Prefab(string name)
    {
        var g = new GameObject(name);
        // Taking it out of Engine.Roots keeps the template itself out of the scene; only instances
        // made from it take part.
        Engine.Roots.Remove(g);
        return g;
    }

    static void Title()
    {
        var ui = Make("startui", 0, 0).AddComponent<Startui>();
        ui.button = Make("button", 0, 0);
        // From -300 at speed 2 with timeset 300, the intro is at -298 after one frame, at 298
        // after 299, and Cave loads on the 300th.
        ui.rect = Rect("intro", 0, -300);
        ui.fuck = ui.rect.gameObject;
        ui.fuck.SetActive(false);
        ui.timeset = 300;
        ui.speed = 2;
    }

    static void Dropdowns()
    {
        var sample = Make("dropdownsample", 0, 0).AddComponent<DropdownSample>();
        WithoutPlaceholder = Make("dropdown", 0, 0).AddComponent<TMP_Dropdown>();
        WithPlaceholder = Make("dropdown with placeholder", 0, 0).AddComponent<TMP_Dropdown>();
        // -1 means no pick, which makes the button show the error text.
        WithPlaceholder.value = -1;
        foreach ((string field, object value) in new (string, object)[] { ("text", Make("text", 0, 0).AddComponent<TextMeshProUGUI>()),
            ("dropdownWithoutPlaceholder", WithoutPlaceholder), ("dropdownWithPlaceholder", WithPlaceholder) })
            typeof(DropdownSample).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sample, value);
    }

    static Player Gladiator(string name, float x, bool right)
    {
        // A 1-unit body at y 0.5 rests its bottom on y 0, the top of the ground built in Cave.
        GameObject g = Make(name, x, 0.5f);
        g.tag = "Player";
        g.AddComponent<Rigidbody2D>().gravityScale = 5;
        var p = g.AddComponent<Player>();
        p.cpbox = Box<CapsuleCollider2D>(g, 1, 1, false);
        // The feet sit at world ±0.45 from the centre at y 0, the ground's top.
        p.groundpoint = Make("foot", x - 0.45f, 0, g.transform).transform;
        p.groundpoint2 = Make("foot2", x + 0.45f, 0, g.transform).transform;
        // Bit 8 must match ground.layer in Cave.
        p.ground = new LayerMask { value = 1 << 8 };
        // Camera must already exist, so Cave builds it before the players.
        p.cm = Camera;
        // The tests expect this size once one player is dead and the camera follows the survivor.
        p.cmsize = 5;
        p.life = 50;
        p.speed = 5;
        p.jumppush = 10;
        p.jumpforce = 25;
        p.jumpforce2 = 25;
        p.jumpstopup = 20;
        p.jumpstopup2 = 28;
        // 20 units per second for 10 frames; the tests see 9 frames of dash, 9 × 20 × 0.02 = 3.6
        // units.
        p.dashspeed = 20;
        p.dashduration = 10;
        p.dashcdset = 60;
        p.rightplayer = right;
        // The right player starts facing left and mirrored by the -1 scale.
        p.isleft = right;
        g.transform.localScale = new Vector3(right ? -1 : 1, 1, 1);
        return p;
    }

    static Bloodui Bar(Player player, float x)
    {
        var bar = Make("bar", x, 8).AddComponent<Bloodui>();
        bar.ts = Rect("bar fill", x, 8);
        bar.player = player;
        return bar;
    }

    static T Weapon<T>(string name, Bossai boss, int uses) where T : Weapenprime, new()
    {
        GameObject g = Prefab(name);
        g.tag = "Weapen";
        g.AddComponent<Getmark>();
        Box<BoxCollider2D>(g, 0.8f, 0.3f, true);
        var w = g.AddComponent<T>();
        w.bossai = boss;
        // The bow counts shots with this (5); the knives count held frames (100).
        w.weapentime = uses;
        // A held weapon sits this far from the player's centre, toward the facing side.
        w.weapenlong = 0.5f;
        return w;
    }

    static Arrow Hit(GameObject g, int type, int life)
    {
        g.AddComponent<SpriteRenderer>();
        var a = g.AddComponent<Arrow>();
        a.type = type;
        // Hits a blade can still land; the tests see 3 drop to 2 after one hit.
        a.arrowlife = life;
        a.power = 5;
        a.damage = 20;
        a.blood = 5;
        a.ads = g.AddComponent<AudioSource>();
        return a;
    }

    /// <summary>A Knife whose blade child carries box2 and the Arrow that does the damage.</summary>
    static GameObject Blade(Knife knife, int type)
    {
        knife.box = knife.GetComponent<BoxCollider2D>();
        GameObject blade = Make("blade", 0, 0, knife.transform);
        // The 0.5 offset puts the 1-unit box from the hilt outward; it stays disabled until a
        // swing enables it.
        knife.box2 = Box<BoxCollider2D>(blade, 1, 0.3f, true);
        knife.box2.offset = new Vector2(0.5f, 0);
        knife.box2.enabled = false;
        // The tests see type 2 hit only the opponent and type 3 hit whichever player it touches.
        knife.ar = Hit(blade, type, 3);
        knife.daosu = 10;
        return knife.gameObject;
    }

    static void Cave()
    {
        GameObject ground = Make("ground", 0, -0.5f);
        // Matches the players' ground mask 1 << 8.
        ground.layer = 8;
        Box<BoxCollider2D>(ground, 30, 1, false);

        Camera = Make("camera", 0, 0.5f);
        // z -10 keeps the camera in front; the follow keeps this z.
        Camera.transform.position = new Vector3(0, 0.5f, -10);
        var view = Camera.AddComponent<Camera>();
        view.orthographicSize = 7;
        Left = Gladiator("left", -4, false);
        Right = Gladiator("right", 4, true);
        Left.otherplayer = Right.gameObject;
        Right.otherplayer = Left.gameObject;
        var follow = Camera.AddComponent<Cameracontrol>();
        (follow.ts1, follow.ts2, follow.cm, follow.size, follow.smallsize) = (Left.transform, Right.transform, view, 0.5f, 3);
        LeftBar = Bar(Left, -6);
        RightBar = Bar(Right, 6);

        GameObject boss = Make("boss", 0, 5);
        boss.tag = "Boss";
        var face = boss.AddComponent<SpriteRenderer>();
        var body = Box<PolygonCollider2D>(boss, 2, 2, true);
        // Enabled only in the ending, when the boss can be hit.
        body.enabled = false;
        Boss = boss.AddComponent<Bossai>();
        var die = boss.AddComponent<Bossdie>();
        var drift = boss.AddComponent<Randommove>();
        drift.moveRange = new Vector3(2, 0.5f, 0);
        drift.speed = 1;
        AudioSource Sound()
        {
            var s = boss.AddComponent<AudioSource>();
            s.enabled = false;
            return s;
        }
        SpriteRenderer Face(string name)
        {
            var s = Make(name, 0, 0).AddComponent<SpriteRenderer>();
            // A named sprite lets the status print which face shows.
            s.sprite = new Sprite { name = name };
            s.gameObject.SetActive(false);
            return s;
        }
        (Boss.happy, Boss.nom, Boss.mad, Boss.now) = (Face("happy"), Face("nom"), Face("mad"), face);
        // The boss starts with the neutral face.
        face.sprite = Boss.nom.sprite;
        var caption = Make("caption", 0, 0).AddComponent<TextMeshProUGUI>();
        GameObject black = Make("black", 0, 0);
        black.SetActive(false);
        (Boss.p1, Boss.p2, Boss.temp, Boss.times, Boss.text1, Boss.boss, Boss.black, Boss.bossdie) = (Left, Right, 100, 3, caption, boss, black, die);
        (Boss.ac1, Boss.acangry, Boss.aclaugh2, Boss.aclaugh3, Boss.vic) = (Sound(), Sound(), Sound(), Sound(), Sound());
        (Boss.t1, Boss.t2, Boss.t3) = (Make("t1", -2, 0.5f).transform, Make("t2", 0, 0.5f).transform, Make("t3", 2, 0.5f).transform);
        (die.text1, die.boai, die.pl, die.black, die.vl, die.vic) = (caption, Boss, body, black, Sound(), Sound());

        GameObject particle = Prefab("particle");
        // The tests see a particle gone 10 frames after it appears.
        particle.AddComponent<Temppart>().starttime = 10;
        GameObject arrow = Prefab("arrow");
        arrow.AddComponent<Rigidbody2D>();
        Box<BoxCollider2D>(arrow, 0.4f, 0.2f, true);
        Hit(arrow, 1, 1).particle = particle;
        var bow = Weapon<Bow>("bow", Boss, 5);
        (bow.arrow, bow.velocityofarrowx, bow.velocityofarrowy, bow.gravityofarrow) = (arrow, 10, 0, 0);
        Boss.bow = bow.gameObject;
        Boss.sword = Blade(Weapon<Knife>("sword", Boss, 100), 2);
        Boss.bang = Blade(Weapon<Knife>("bang", Boss, 100), 3);
    }
}
