/*
 * Registers three scene builders with Player, loads the menu and then turns each typed line into
 * engine calls. The letters q, w, e and r press keys for one frame, "wait N" runs N seconds of
 * frames, and single words call a screen's or the camera's method. After every command the state
 * of the current scene is printed. The level builder creates the live objects and prefabs the game
 * scripts expect and links them through public fields. Input ends when the stream closes or
 * Player.quit is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: makes the objects of the scenes that the scripts load, since no scene files are
/// written, and runs the player loop from typed commands, printing what the screen would show.
/// </summary>
public class Program
{
    /// <summary>
    /// Each index matches the letter's place in "qwer", so the command qe presses Q and E together
    /// in one frame.
    /// </summary>
    static readonly KeyCode[] keys = { KeyCode.Q, KeyCode.W, KeyCode.E, KeyCode.R };

    static void Main()
    {
        Scenes();
        Player.Load("Menu");
        Show();
        string line;
        // Quit is checked before the next line is read, so after a quit command the state is shown
        // once more and the loop ends without waiting for input. A null line means the input
        // stream has closed.
        while (!Player.quit && (line = Console.ReadLine()) != null)
        {
            Command(line.Trim());
            Show();
        }
    }

    /// <summary>
    /// Registers the scenes under the names that the scripts load.
    /// </summary>
    public static void Scenes()
    {
        // Each builder runs inside Player.Load after every live object is destroyed, so every load
        // of a name builds its objects afresh.
        Player.Scene("Menu", () => new GameObject("StartScreen").AddComponent<StartScreen>());
        Player.Scene("1", Fire);
        Player.Scene("LoseLevel", () => new GameObject("LoseScreen").AddComponent<LoseScreen>());
    }

    static void Fire()
    {
        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        gm.marker = new GameObject("Marker");
        // The burst is a prefab, kept out of the live scene, and only its ParticleSystem is handed
        // to the manager.
        gm.boom = Player.Prefab("Boom").AddComponent<ParticleSystem>();
        gm.runeMat = new Material { name = "RuneLit" };
        // The names become prefabs in this order, each carrying a Destroy component, so the four
        // kill sounds sit at indexes 0 to 3.
        gm.sounds = new[] { "Kill R", "Kill G", "Kill B", "Kill Y", "Miss", "Stage" }.Select(Sound).ToArray();
        // One rune for each kill a game can reach: score 90 plus the 15 ghosts the field holds then.
        for (int i = 0; i < 105; i++)
        {
            new GameObject("Rune") { tag = "Rune" }.AddComponent<Renderer>();
        }

        List<Material> colours = new[] { "R", "G", "B", "Y" }.Select(n => new Material { name = n }).ToList();
        GhostManager ghosts = new GameObject("GhostManager").AddComponent<GhostManager>();
        // The ghost and boss prefabs are given one and the same colours list, not copies.
        ghosts.ghostPrefab = GhostPrefab("Ghost", colours);
        // Only the normal ghost gets an Animator and a GhostMover; the boss prefab has neither,
        // and its anim field stays unset.
        ghosts.ghostPrefab.GetComponent<Ghost>().anim = ghosts.ghostPrefab.AddComponent<Animator>();
        ghosts.ghostPrefab.AddComponent<GhostMover>();
        ghosts.bossPrefab = GhostPrefab("Boss", colours);
        ghosts.bossPrefab.GetComponent<Ghost>().isBoss = true;

        // The camera starts at (0, 3, -10). The three checkpoints stand on the y axis at heights
        // 0, 1 and 2, and the flame begins at checkpoint 0, the origin, where the fire log also
        // sits.
        CamManager cam = At("Main Camera", new Vector3(0, 3, -10)).AddComponent<CamManager>();
        cam.GayMen = gm.gameObject;
        cam.fireLog = At("FireLog", Vector3.zero);
        cam.checkPoints = Enumerable.Range(0, 3).Select(i => At("CheckPoint " + i, new Vector3(0, i, 0))).ToList();
        cam.flameBright = At("Flame", cam.checkPoints[0].transform.position);

        At("LookAt", new Vector3(0, 2, -5)).AddComponent<LookAt>().gm = gm.gameObject;

        // Both transition prefabs are shared by all four music layers.
        GameObject[] trans = { Sound("Transition 1"), Sound("Transition 2") };
        for (int i = 0; i < 4; i++)
        {
            // Layer 0 is named SoundManager and starts audible. Layers 1 to 3 are SoundManager 1
            // to 3, start muted and are marked as spawners.
            GameObject layer = new GameObject(i == 0 ? "SoundManager" : "SoundManager " + i);
            layer.AddComponent<AudioSource>().mute = i > 0;
            SoundManager music = layer.AddComponent<SoundManager>();
            music.gameMan = gm.gameObject;
            music.spawner = i > 0;
            music.trans = trans;
        }
    }

    static GameObject At(string name, Vector3 position)
    {
        GameObject g = new GameObject(name);
        g.transform.position = position;
        return g;
    }

    static GameObject Sound(string name)
    {
        GameObject g = Player.Prefab(name);
        g.AddComponent<Destroy>();
        return g;
    }

    /// <summary>
    /// Tags the prefab Enemy and gives it a Renderer with no material yet; the Ghost script
    /// receives the colour list.
    /// </summary>
    static GameObject GhostPrefab(string name, List<Material> colours)
    {
        GameObject g = Player.Prefab(name);
        g.tag = "Enemy";
        g.AddComponent<Renderer>();
        g.AddComponent<Ghost>().materials = colours;
        return g;
    }

    /// <summary>
    /// Runs whole frames of Player.step seconds. Wait(4.9) rounds to 245 frames and Wait(0.2) to
    /// 10, while a time below half a step, or a negative one, runs none.
    /// </summary>
    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Player.step); i++)
        {
            Player.Frame();
        }
    }

    static void Command(string line)
    {
        // The split words serve only the wait form, which needs exactly two; "wait 2.5" runs 125
        // frames.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The lookup gives null in level 1, where neither screen exists, but every branch that
        // uses it also requires the Menu or LoseLevel scene.
        GameObject screen = GameObject.Find(Player.scene == "Menu" ? "StartScreen" : "LoseScreen");
        // Only lowercase q, w, e and r count. Repeated letters such as qq pass duplicate keys, and
        // uppercase falls through to unknown command.
        if (line.Length > 0 && line.All(c => "qwer".Contains(c)))
        {
            Player.Frame(line.Select(c => keys["qwer".IndexOf(c)]).ToArray());
        }
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out float seconds))
        {
            Wait(seconds);
        }
        else if (line == "zoom" && Player.scene == "1")
        {
            GameObject.Find("Main Camera").GetComponent<CamManager>().ZoomIn();
        }
        else if (line == "start" && Player.scene == "Menu")
        {
            // StartGame does not change the scene until a frame ends, so one frame is run for Show
            // to print the new scene.
            screen.GetComponent<StartScreen>().StartGame();
            Player.Frame();
        }
        else if (line == "quit" && Player.scene == "Menu")
        {
            // No frame follows; the main loop sees Player.quit on its next check.
            screen.GetComponent<StartScreen>().Quit();
        }
        else if (line == "menu" && Player.scene == "LoseLevel")
        {
            // As with start, the menu scene appears only once a frame has run.
            screen.GetComponent<LoseScreen>().MainMenu();
            Player.Frame();
        }
        else
        {
            Console.WriteLine("unknown command: " + line);
        }
    }

    static void Show()
    {
        if (Player.scene == "Menu")
        {
            Console.WriteLine("Menu: start | quit");
            return;
        }
        if (Player.scene == "LoseLevel")
        {
            Console.WriteLine("LoseLevel: the fire is out | menu");
            return;
        }
        // In the level, each enemy prints as its colour initial and hp, such as R1, or as boss 10.
        // Lit runes are those whose renderer has a material.
        GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        Ghost[] ghosts = gm.enemies.Select(e => e.GetComponent<Ghost>()).ToArray();
        // Player.objects holds only live scene objects, so the sound prefabs never appear in this
        // list.
        IEnumerable<string> music = Player.objects.Where(o => o.GetComponent<AudioSource>() && !o.GetComponent<AudioSource>().mute).Select(o => o.name);
        Console.WriteLine($"1: fire {gm.fireHp}  score {gm.score}  runes lit {gm.runes.Count(r => r.GetComponent<Renderer>().material)}  music: {string.Join(", ", music)}");
        Console.WriteLine($"   ghosts: {string.Join(" ", ghosts.Select(g => (g.isBoss ? "boss " : g.GetComponent<Renderer>().material.name.Substring(0, 1)) + g.hp))}  flame {GameObject.Find("Flame").transform.position}  camera {GameObject.Find("Main Camera").transform.position}");
    }
}
