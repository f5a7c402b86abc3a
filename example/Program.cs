// The start: does the host's part for the scripts. It loads a scene, reads typed commands, steps
// the frames and prints one status line after each command.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main(string[] args)
    {
        // Invariant culture keeps the status numbers printed with a dot and makes int.Parse read
        // the same digits whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        // UTF-8 so the boss's non-ASCII captions print as they are.
        Console.OutputEncoding = Encoding.UTF8;
        Scenes.Register();
        // The first argument names the scene to start in; without one the title scene loads.
        Engine.Load(args.Length > 0 ? args[0] : "SampleScene");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Repeated spaces make no empty words, and a blank line is skipped without a status
            // line.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "click")
            {
                // Both handlers are tried, but only objects of the loaded scene exist, so "click"
                // works on the title and on the dropdown sample alike, and does nothing in Cave.
                foreach (Startui title in Object.FindObjectsOfType<Startui>()) title.Startgame();
                foreach (DropdownSample sample in Object.FindObjectsOfType<DropdownSample>()) sample.OnButtonClick();
            }
            else if (words[0] == "pick" && words.Length == 3 && Engine.Scene == "DropdownSample")
            {
                // int.Parse throws on a non-number, which ends the program; a "pick" in any other
                // form or scene falls through to the help line.
                Scenes.WithoutPlaceholder.value = int.Parse(words[1]);
                Scenes.WithPlaceholder.value = int.Parse(words[2]);
            }
            else if (int.TryParse(words[0], out int frames))
            {
                // A leading number holds the listed keys for each of that many frames; 0 or a
                // negative count only changes the held keys.
                Input.Hold(words.Skip(1));
                for (int i = 0; i < frames; i++) Engine.Step();
            }
            else
            {
                Console.WriteLine("commands: N KEY... | click | pick A B");
                // Help prints no status line.
                continue;
            }
            Console.WriteLine(Status());
        }
    }

    /// <summary>
    /// Two decimals, x and y only; z is dropped.
    /// </summary>
    static string At(Vector3 p) => $"({p.x:0.00},{p.y:0.00})";

    static string Status()
    {
        if (Engine.Scene == "SampleScene")
        {
            // Indexing [0] throws if the scene has no Startui.
            Startui ui = Object.FindObjectsOfType<Startui>()[0];
            return $"SampleScene | button {(ui.button.activeSelf ? "shown" : "hidden")} | intro {(ui.fuck.activeSelf ? "shown" : "hidden")} at height {ui.rect.position.y:0}";
        }
        if (Engine.Scene == "DropdownSample")
            return "DropdownSample | text: " + Object.FindObjectsOfType<TMPro.TextMeshProUGUI>()[0].text?.Replace("\n", " / ");
        string Gladiator(Player p, Bloodui bar)
        {
            // Only a weapon parented directly to the player counts as held.
            Weapenprime held = Object.FindObjectsOfType<Weapenprime>().FirstOrDefault(w => w.transform.parent == p.transform);
            return $"{p.gameObject.name} {At(p.transform.position)} life {p.life} bar {bar.ts.localScale.x:0.00} facing {(p.isleft ? "left" : "right")}"
                + $" holds {(held ? held.gameObject.name : "nothing")}{(p.gethit ? " stunned" : "")}{(p.invincible ? " invincible" : "")}{(p.isdead ? " dead" : "")}";
        }
        Bossai boss = Scenes.Boss;
        Transform view = Scenes.Camera.transform;
        string lying = string.Join(" ", Object.FindObjectsOfType<Weapenprime>().Where(w => !w.onplayer).Select(w => w.gameObject.name + At(w.transform.position)));
        // Only type 1 arrows, the bow's, are listed; blades carry types 2 and 3. Until its colour
        // is set on the next frame an arrow shows as "new".
        string arrows = string.Join(" ", Object.FindObjectsOfType<Arrow>().Where(a => a.type == 1).Select(a => (a.spr.color == Color.blue ? "blue" : a.spr.color == Color.red ? "red" : "new") + At(a.transform.position)));
        string particles = string.Join(" ", Object.FindObjectsOfType<Temppart>().Select(t => At(t.transform.position)));
        return $"Cave | {Gladiator(Scenes.Left, Scenes.LeftBar)} | {Gladiator(Scenes.Right, Scenes.RightBar)}"
            + $" | camera {At(view.position)} size {Scenes.Camera.GetComponent<Camera>().orthographicSize:0.00} follows {(view.parent ? view.parent.name : "both")}"
            + $" | boss {At(boss.transform.position)} face {boss.now.sprite.name} says \"{boss.text1.text}\" weapons {boss.weaponnumber} ending {boss.endtime}/{boss.bossdie.endtime}{(boss.bossdie.isFalling ? " falling" : "")}"
            + $" | black {(boss.black.activeSelf ? "shown" : "hidden")} | lying {lying} | arrows {arrows} | particles {particles}";
    }
}
