using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in keeps its scene, keys and frame in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static void Load(string scene)
    {
        Scenes.Register();
        // Keys are released before loading so none from an earlier test are held on the first
        // frame.
        Input.Hold(new string[0]);
        Engine.Load(scene);
        // One frame so the scene has run once before a test looks at it.
        Run(1);
    }

    static void Run(int frames, params string[] keys)
    {
        // Each call replaces the held keys; an empty list releases them all.
        Input.Hold(keys);
        for (int i = 0; i < frames; i++) Engine.Step();
    }

    /// <summary>Cave with its randomly placed weapons taken away, so that a test hands out its own.</summary>
    static void Cave()
    {
        Load("Cave");
        // Destroy takes effect at the end of a frame, hence the extra frame before the test hands
        // out its own weapon.
        foreach (Weapenprime w in Object.FindObjectsOfType<Weapenprime>()) Object.Destroy(w.gameObject);
        Run(1);
    }

    /// <summary>Instantiates one of Bossai's prefabs at the player, as Randomweapen does at a slot, and lets the player pick it up.</summary>
    static T Give<T>(Player player, GameObject prefab) where T : Weapenprime
    {
        T weapon = Object.Instantiate(prefab, player.transform.position, Quaternion.identity).GetComponent<T>();
        // One frame for the touch that puts the weapon in hand.
        Run(1);
        return weapon;
    }

    /// <summary>The left player's highest point over 60 frames of which the first hold frames hold K.</summary>
    static float Peak(int hold)
    {
        float top = 0;
        for (int i = 0; i < 60; i++)
        {
            Run(1, i < hold ? new[] { "k" } : new string[0]);
            top = System.Math.Max(top, Scenes.Left.transform.position.y);
        }
        return top;
    }

    /// <summary>The weapon is destroyed and the boss counts one weapon fewer than count.</summary>
    static void AssertGone(Weapenprime weapon, int count)
    {
        // Unity's == is true for a destroyed object, which Assert.Null would not see.
        Assert.True(weapon == null);
        Assert.Equal(count - 1, Scenes.Boss.weaponnumber);
    }

    static void TitleLoadsAfter(int frames)
    {
        // The title must load on exactly the frames-th frame, not one earlier.
        Run(frames - 1);
        Assert.Equal("Cave", Engine.Scene);
        Run(1);
        Assert.Equal("SampleScene", Engine.Scene);
    }

    [Fact]
    public void StartButtonScrollsTheIntroUntilCaveLoads()
    {
        Load("SampleScene");
        Startui title = Object.FindObjectsOfType<Startui>()[0];
        title.Startgame();
        Assert.False(title.button.activeSelf);
        Assert.True(title.fuck.activeSelf);
        Run(1);
        Assert.Equal(-298, title.rect.position.y);
        Run(298);
        Assert.Equal("SampleScene", Engine.Scene);
        // 299 frames at 2 per frame from -300 give 298; the 300th frame loads Cave.
        Assert.Equal(298, title.rect.position.y);
        Run(1);
        Assert.Equal("Cave", Engine.Scene);
    }

    [Fact]
    public void HoldingAttackOnTheTitleLoadsCaveAtOnce()
    {
        Load("SampleScene");
        Run(1, "j");
        Assert.Equal("Cave", Engine.Scene);
    }

    [Theory]
    [InlineData(false, "a", "d")]
    [InlineData(true, "LeftArrow", "RightArrow")]
    public void DirectionKeysMoveAndMirrorEachPlayer(bool right, string leftKey, string rightKey)
    {
        Cave();
        Player player = right ? Scenes.Right : Scenes.Left;
        float x = player.transform.position.x;
        Run(10, rightKey);
        // 0.9 is nine steps of 5 × 0.02.
        Assert.Equal(x + 0.9f, player.transform.position.x, 3);
        Assert.Equal(1, player.transform.localScale.x);
        Run(10, leftKey);
        Assert.Equal(x + 0.1f, player.transform.position.x, 3);
        Assert.Equal(-1, player.transform.localScale.x);
        Assert.True(player.isleft);
        // One frame with both keys settles the player, then holding both moves nothing.
        Run(1, leftKey, rightKey);
        x = player.transform.position.x;
        Run(10, leftKey, rightKey);
        Assert.Equal(x, player.transform.position.x);
    }

    [Theory]
    [InlineData(false, "k")]
    [InlineData(true, "Keypad2")]
    public void JumpKeyJumpsFromTheGround(bool right, string key)
    {
        Cave();
        Player player = right ? Scenes.Right : Scenes.Left;
        Run(5, key);
        Assert.True(player.transform.position.y > 1);
        Assert.True(player.rb.velocity.y > 0);
    }

    [Fact]
    public void LongerHoldJumpsHigherAndNoJumpStartsInMidAir()
    {
        Cave();
        float tap = Peak(1);
        Assert.True(Peak(20) > tap + 1);
        // Pressing again in mid-air, nine frames into a jump, must not push upward.
        Run(1, "k");
        Run(8);
        float before = Scenes.Left.rb.velocity.y;
        Run(1, "k");
        Assert.True(Scenes.Left.rb.velocity.y < before);
    }

    [Fact]
    public void JumpPressedWhileFallingFiresOnLanding()
    {
        Cave();
        Run(15, "k");
        Run(15);
        Assert.True(Scenes.Left.rb.velocity.y < 0);
        Run(1, "k");
        Assert.True(Scenes.Left.prejump);
        Run(40);
        Assert.False(Scenes.Left.prejump);
        Assert.True(Scenes.Left.jumptime > 0);
    }

    [Fact]
    public void DashGoesTheFacingWayInvincibleThenStopsAndCoolsDown()
    {
        Cave();
        Player player = Scenes.Left;
        Run(1, "l");
        Run(1);
        // The dash speed, with gravity off for its length.
        Assert.Equal(20, player.rb.velocity.x);
        Assert.Equal(0, player.rb.velocity.y);
        Assert.Equal(0, player.rb.gravityScale);
        Assert.True(player.invincible);
        Run(9);
        Assert.Equal(new Vector2(0, 0), player.rb.velocity);
        Assert.Equal(5, player.rb.gravityScale);
        Assert.False(player.invincible);
        // 9 frames × 20 × 0.02 = 3.6, so -4 ends at -0.4.
        Assert.Equal(-4 + 9 * 20 * 0.02f, player.transform.position.x, 3);
        Run(1, "l");
        // Pressed again at once, the cooldown keeps the dash from starting.
        Assert.Equal(0, player.dashtime);
    }

    [Fact]
    public void TouchingAWeaponPutsItInHandTowardTheFacingSide()
    {
        Cave();
        Player player = Scenes.Left;
        // Face left first, so the bow lands on the left side.
        Run(2, "a");
        Bow bow = Give<Bow>(player, Scenes.Boss.bow);
        Assert.True(bow.onplayer);
        Assert.Same(player.transform, bow.transform.parent);
        Assert.Equal(player.transform.position.x - 0.5f, bow.transform.position.x, 3);
        Run(10, "d");
        Assert.Equal(player.transform.position.x + 0.5f, bow.transform.position.x, 3);
        Assert.Equal(player.transform.position.y, bow.transform.position.y, 3);
    }

    [Fact]
    public void DashingPlayerPassesAWeaponBy()
    {
        Cave();
        Run(1, "l");
        Run(1);
        Bow bow = Give<Bow>(Scenes.Left, Scenes.Boss.bow);
        Run(20);
        Assert.False(bow.onplayer);
        Assert.Null(bow.transform.parent);
    }

    [Fact]
    public void HeldWeaponTouchingALyingOneIsDestroyed()
    {
        Cave();
        Bow bow = Give<Bow>(Scenes.Left, Scenes.Boss.bow);
        int count = Scenes.Boss.weaponnumber;
        // The bow is held 0.5 to the right, spanning 0.1 to 0.9; the sword at 1.2 spans 0.8 to
        // 1.6, so they overlap.
        Object.Instantiate(Scenes.Boss.sword, Scenes.Left.transform.position + new Vector3(1.2f, 0, 0), Quaternion.identity);
        Run(1);
        AssertGone(bow, count);
    }

    [Fact]
    public void BowShootsATeamColouredArrowThatHitsOnlyTheOpponent()
    {
        Cave();
        Player foe = Scenes.Right;
        Give<Bow>(Scenes.Left, Scenes.Boss.bow);
        Run(1, "j");
        Arrow arrow = Object.FindObjectsOfType<Arrow>().Single();
        Assert.Equal(new Vector2(10, 0), arrow.GetComponent<Rigidbody2D>().velocity);
        Run(1);
        Assert.Equal(Color.blue, arrow.spr.color);
        // Up to 60 frames for the arrow to reach the opponent.
        for (int i = 0; i < 60 && foe.life == 50; i++) Run(1);
        Assert.Equal(45, foe.life);
        Assert.Equal(50, Scenes.Left.life);
        Assert.True(foe.gethit);
        Assert.True(foe.rb.velocity.x > 0);
        Assert.True(arrow == null);
        Temppart particle = Object.FindObjectsOfType<Temppart>().Single();
        Run(10);
        Assert.True(particle == null);
        // By now the stun has ended and the opponent walks left again.
        Run(25, "LeftArrow");
        Assert.False(foe.gethit);
        Assert.True(foe.rb.velocity.x < 0);
    }

    [Fact]
    public void BowCoolsDownAndGoesWhenItsUsesRunOut()
    {
        Cave();
        Bow bow = Give<Bow>(Scenes.Left, Scenes.Boss.bow);
        int count = Scenes.Boss.weaponnumber;
        Run(1, "j");
        Run(1);
        Run(1, "j");
        // The press one frame after the first shot falls in the cooldown, so only one use is gone;
        // the four spaced shots below use up the rest.
        Assert.Equal(4, bow.weapentime);
        for (int shot = 0; shot < 4; shot++)
        {
            Run(30);
            Run(1, "j");
        }
        Run(1);
        AssertGone(bow, count);
    }

    [Fact]
    public void RightPlayersArrowIsRedAndHitsTheLeftPlayer()
    {
        Cave();
        Give<Bow>(Scenes.Right, Scenes.Boss.bow);
        Run(1, "Keypad1");
        Run(1);
        Assert.Equal(Color.red, Object.FindObjectsOfType<Arrow>().Single().spr.color);
        Run(60);
        Assert.Equal(45, Scenes.Left.life);
        Assert.Equal(50, Scenes.Right.life);
    }

    [Fact]
    public void HoldingAttackSpinsTheSwordAndUsesItUp()
    {
        Cave();
        Knife sword = Give<Knife>(Scenes.Left, Scenes.Boss.sword);
        Run(10, "j");
        // Ten frames of spin at -10 degrees each, and ten of the 100 uses.
        Assert.Equal(-100, sword.transform.eulerAngles.z, 3);
        Assert.Equal(90, sword.weapentime);
    }

    [Fact]
    public void SwordBladeHitsTheOpponentUntilItWearsOutThenTheSwordGoes()
    {
        Cave();
        Knife sword = Give<Knife>(Scenes.Left, Scenes.Boss.sword);
        int count = Scenes.Boss.weaponnumber;
        // Walking together without attacking costs no life.
        Run(65, "LeftArrow");
        Assert.Equal(50, Scenes.Right.life);
        Run(185, "LeftArrow", "j");
        // Three blade hits of 5 each, 50 down to 35.
        Assert.Equal(35, Scenes.Right.life);
        Assert.Equal(50, Scenes.Left.life);
        AssertGone(sword, count);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BangBladeHitsWhicheverPlayerItTouches(bool rightHolds)
    {
        Cave();
        Player holder = rightHolds ? Scenes.Right : Scenes.Left, victim = rightHolds ? Scenes.Left : Scenes.Right;
        Knife bang = Give<Knife>(holder, Scenes.Boss.bang);
        string walk = rightHolds ? "d" : "LeftArrow";
        Run(65, walk);
        Assert.Equal(50, victim.life);
        Run(1, walk, rightHolds ? "Keypad1" : "j");
        Assert.Equal(45, victim.life);
        Assert.Equal(2, bang.ar.arrowlife);
        Assert.Equal(50, holder.life);
    }

    [Fact]
    public void CameraStaysBetweenThePlayersAndWidensWithTheirDistance()
    {
        Cave();
        Run(10, "a");
        Vector3 left = Scenes.Left.transform.position, right = Scenes.Right.transform.position;
        Assert.Equal(new Vector3((left.x + right.x) / 2, (left.y + right.y) / 2, -10), Scenes.Camera.transform.position);
        Assert.Equal(Vector3.Distance(left, right) * 0.5f + 3, Scenes.Camera.GetComponent<Camera>().orthographicSize, 3);
    }

    [Fact]
    public void BarWidthFollowsLifeAndNeverGoesBelowZero()
    {
        Cave();
        Scenes.Left.life = 25;
        Scenes.Right.life = -10;
        Run(1);
        // 25 of 50 gives half width; a negative life clamps to 0.
        Assert.Equal(0.5f, Scenes.LeftBar.ts.localScale.x, 3);
        Assert.Equal(0, Scenes.RightBar.ts.localScale.x);
    }

    [Fact]
    public void DeadPlayerStopsTheCameraFollowsTheSurvivorAndHitsNoLongerLand()
    {
        Cave();
        Player dead = Scenes.Right;
        Give<Bow>(Scenes.Left, Scenes.Boss.bow);
        dead.life = 0;
        Run(1, "LeftArrow");
        Assert.True(dead.isdead);
        Assert.Equal(new Vector2(0, 0), dead.rb.velocity);
        Assert.Same(Scenes.Left.transform, Scenes.Camera.transform.parent);
        // The survivor's cmsize.
        Assert.Equal(5, Scenes.Camera.GetComponent<Camera>().orthographicSize);
        Run(1, "j");
        Run(60, "a");
        Assert.Equal(Scenes.Left.transform.position.x, Scenes.Camera.transform.position.x, 3);
        Assert.Equal(0, dead.life);
        Assert.False(dead.gethit);
    }

    [Fact]
    public void BossHandsOutThreeWeaponsAndTauntsAtNinetyFiveSixtyAndThirtyInOrder()
    {
        Load("Cave");
        Bossai boss = Scenes.Boss;
        Assert.Equal(3, boss.weaponnumber);
        Assert.Equal(3, Object.FindObjectsOfType<Weapenprime>().Length);
        // Each frame below crosses the next mark of the test's name, so the taunts are checked one
        // per frame in order.
        Scenes.Left.life = 10;
        Run(1);
        Assert.Equal(3, boss.times);
        Assert.Equal("你们两个,快点杀了对方！", boss.text1.text);
        foreach ((int left, int right, string text, Sprite face) in new[] {
            (45, 50, "很好,就是这样,互相厮杀...", boss.happy.sprite),
            (10, 50, "哈哈哈哈哈哈哈哈", boss.happy.sprite),
            (10, 20, "好久没看过这么精彩的打斗了", boss.nom.sprite) })
        {
            (Scenes.Left.life, Scenes.Right.life) = (left, right);
            Run(1);
            Assert.Equal(text, boss.text1.text);
            Assert.Same(face, boss.now.sprite);
        }
        Assert.Equal(0, boss.times);
    }

    [Fact]
    public void IdleBossGoesQuietThenAngryAndRestocks()
    {
        Load("Cave");
        Bossai boss = Scenes.Boss;
        Run(199);
        Assert.Equal("", boss.text1.text);
        Assert.Same(boss.nom.sprite, boss.now.sprite);
        boss.weaponnumber = 1;
        Run(201);
        Assert.Equal("还不快点杀掉对方!!!武器放在台子上了", boss.text1.text);
        Assert.Same(boss.mad.sprite, boss.now.sprite);
        // 1 + 3 restocked weapons.
        Assert.Equal(4, boss.weaponnumber);
    }

    [Fact]
    public void AfterADeathTheBossTakesTheSurvivorAsDeputyThenReloadsTheTitle()
    {
        Cave();
        Bossai boss = Scenes.Boss;
        Scenes.Right.life = 0;
        Run(2);
        // The boss moves to a fixed spot to face the survivor.
        Assert.Equal(new Vector3(1.05f, 3.77f, 0), boss.transform.position);
        Assert.Same(boss.happy.sprite, boss.now.sprite);
        Assert.StartsWith("很好,很好,看来你是更强的那个", boss.text1.text);
        Assert.True(boss.GetComponent<PolygonCollider2D>().enabled);
        Assert.False(boss.GetComponent<Randommove>().enabled);
        // 2 + 298 frames after the death the screen goes black on the next.
        Run(298);
        Assert.False(boss.black.activeSelf);
        Run(1);
        Assert.True(boss.black.activeSelf);
        Assert.Equal("获胜的角斗士成为了邪恶法师的副手,一起在图形王国肆虐", boss.text1.text);
        Assert.Equal(400, boss.text1.transform.position.y);
        TitleLoadsAfter(249);
    }

    [Fact]
    public void ArrowShotFromAJumpKillsTheBossInTheEnding()
    {
        Cave();
        Bossai boss = Scenes.Boss;
        Scenes.Right.life = 0;
        Give<Bow>(Scenes.Left, Scenes.Boss.bow);
        Run(15, "k");
        Run(1, "k", "j");
        Run(30);
        Bossdie die = boss.GetComponent<Bossdie>();
        Assert.True(die.isFalling);
        Assert.False(boss.enabled);
        Assert.Equal("不!!!!!!!!!!!", boss.text1.text);
        Assert.True(boss.transform.position.y < 3.77f);
        // Up to 400 frames for the ending to black out.
        for (int i = 0; i < 400 && !boss.black.activeSelf; i++) Run(1);
        Assert.Equal(150, die.endtime);
        TitleLoadsAfter(250);
    }

    [Fact]
    public void WeaponTouchingTheBossFellsItOnlyWithTheAttackKeyHeld()
    {
        Cave();
        Bossdie die = Scenes.Boss.GetComponent<Bossdie>();
        Scenes.Right.life = 0;
        Give<Bow>(Scenes.Left, Scenes.Boss.bow);
        Run(46, "d");
        Run(60, "k");
        Assert.False(die.isFalling);
        // Keys released for a frame so the next jump starts again from the ground.
        Run(1);
        Run(60, "k", "Keypad1");
        Assert.True(die.isFalling);
    }

    [Fact]
    public void BossDriftsWithinItsMoveRange()
    {
        Load("Cave");
        Vector3 start = Scenes.Boss.transform.position;
        for (int i = 0; i < 300; i++)
        {
            Run(1);
            Vector3 p = Scenes.Boss.transform.position;
            // A small margin over moveRange 2 and 0.5 for float rounding.
            Assert.True(System.Math.Abs(p.x - start.x) <= 2.01f && System.Math.Abs(p.y - start.y) <= 0.51f);
        }
        Assert.NotEqual(start, Scenes.Boss.transform.position);
    }

    [Fact]
    public void DropdownButtonShowsBothPicksOrTheErrorWithoutAPick()
    {
        Load("DropdownSample");
        DropdownSample sample = Object.FindObjectsOfType<DropdownSample>()[0];
        TMPro.TextMeshProUGUI text = Object.FindObjectsOfType<TMPro.TextMeshProUGUI>()[0];
        sample.OnButtonClick();
        Assert.Equal("Error: Please make a selection", text.text);
        Scenes.WithoutPlaceholder.value = 1;
        Scenes.WithPlaceholder.value = 2;
        sample.OnButtonClick();
        Assert.Equal("Selected values:\n1 - 2", text.text);
    }
}
