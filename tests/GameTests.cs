/*
 * Drives the registered scenes without the console. Each test builds the level or menu through
 * Program.Scenes and Player.Load, steps frames with chosen keys, and checks score, fire, enemies
 * and spawned clones by name. Player.Load destroys every live object first, so each test begins
 * with a freshly built scene, though Time.time keeps rising from one test to the next. Play resets
 * gm, which the level tests then read.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job through the scenes as the program registers them.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Same order as the program's keys. KeyOf indexes it by "RGBY", so red is Q, green W, blue E
    /// and yellow R.
    /// </summary>
    static readonly KeyCode[] keys = { KeyCode.Q, KeyCode.W, KeyCode.E, KeyCode.R };
    GameManager gm;

    void Play()
    {
        Program.Scenes();
        Player.Load("1");
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    /// <summary>
    /// Runs frames until the front ghost stands, ten seconds at the most.
    /// </summary>
    GameObject FrontGhost()
    {
        // 500 frames of 0.02 s make the ten seconds; if no ghost came, First throws and fails the
        // test.
        for (int i = 0; gm.enemies.Count == 0 && i < 500; i++)
        {
            Player.Frame();
        }
        return gm.enemies.First();
    }

    /// <summary>
    /// Reads the first letter of the material name, so "B (Instance)" gives B and therefore
    /// KeyCode.E.
    /// </summary>
    static KeyCode KeyOf(GameObject ghost) => keys["RGBY".IndexOf(ghost.GetComponent<Renderer>().material.name[0])];

    /// <summary>
    /// Counts live objects by exact name. Clones carry the (Clone) suffix, so Count("Miss(Clone)")
    /// counts spawned miss sounds and never the prefab, which is not live.
    /// </summary>
    static int Count(string name) => Player.objects.Count(o => o.name == name);

    static bool Facing(Transform t, Vector3 target)
    {
        // Scales the facing direction to the target's distance and checks that the end point lands
        // within 0.1 of the target. From the origin facing +z, a target at (0, 0, 5) gives (0, 0,
        // 5) and passes.
        Vector3 forward = t.rotation * Vector3.forward * Vector3.Distance(t.position, target);
        return Vector3.Distance(t.position + forward, target) < 0.1f;
    }

    [Fact]
    public void MenuStartLoadsTheFireAndQuitAsksToQuit()
    {
        Program.Scenes();
        Player.Load("Menu");
        GameObject.Find("StartScreen").GetComponent<StartScreen>().StartGame();
        // The requested load runs only at the end of a frame, so the scene is still Menu here.
        Assert.Equal("Menu", Player.scene);
        Player.Frame();
        Assert.Equal("1", Player.scene);

        Player.Load("Menu");
        GameObject.Find("StartScreen").GetComponent<StartScreen>().Quit();
        Assert.True(Player.quit);
    }

    [Fact]
    public void TheKeyOfTheFrontGhostsColourKillsIt()
    {
        Play();
        GameObject ghost = FrontGhost();
        char colour = ghost.GetComponent<Renderer>().material.name[0];
        int fire = gm.fireHp;
        // One frame with the matching key destroys the ghost and adds a fire point. It also gives
        // the first rune's renderer its own copy of the lit material and spawns one kill sound of
        // that colour.
        Player.Frame(KeyOf(ghost));
        Assert.True(ghost == null);
        Assert.DoesNotContain(ghost, gm.enemies);
        Assert.Equal(fire + 1, gm.fireHp);
        Assert.Equal(1, gm.score);
        Assert.Equal("RuneLit (Instance)", gm.runes[0].GetComponent<Renderer>().material.name);
        Assert.Equal(1, Count("Kill " + colour + "(Clone)"));

        // A pick that equals the ghost's colour is made anew, not tried again as it is.
        Ghost next = FrontGhost().GetComponent<Ghost>();
        // A fresh list is assigned, so the colours list shared through the prefabs is untouched.
        // For one frame it holds only the ghost's current material, and then G is added.
        next.materials = new List<Material> { next.GetComponent<Renderer>().material };
        Player.Frame();
        next.materials.Add(new Material { name = "G" });
        next.ChangeColor();
        Assert.Equal("G (Instance)", next.GetComponent<Renderer>().material.name);
    }

    [Fact]
    public void AWrongKeyCostsAFirePointAndPaysHalfTheCombo()
    {
        Play();
        // Five correct kills come first. The wrong key then costs one point and pays 2, half of
        // five in whole numbers.
        for (int kills = 0; kills < 5; kills++)
        {
            Player.Frame(KeyOf(FrontGhost()));
        }
        GameObject ghost = FrontGhost();
        int fire = gm.fireHp;
        // This is Q, unless the ghost is red, in which case it is W.
        Player.Frame(keys.First(k => k != KeyOf(ghost)));
        Assert.Equal(fire - 1 + 2, gm.fireHp);
        Assert.True(ghost != null);
        Assert.Equal(1, Count("Miss(Clone)"));
    }

    [Fact]
    public void GhostsComeUnderTheCapBurnTheFireAndLeave()
    {
        Play();
        // With a cap of one the front ghost stays the only enemy, so each fire loss comes from it:
        // none by 4.9 s, one by 5.1 s and two by 10.1 s.
        GameObject.Find("GhostManager").GetComponent<GhostManager>().cap = 1;
        GameObject ghost = FrontGhost();
        int fire = gm.fireHp;
        Program.Wait(4.9f);
        Assert.Equal(fire, gm.fireHp);
        Program.Wait(0.2f);
        Assert.Equal(fire - 1, gm.fireHp);
        Program.Wait(5);
        Assert.Equal(fire - 2, gm.fireHp);
        Assert.Single(gm.enemies);
        // At 39.9 s the ghost still stands. Once the score is set to 30 it is gone within 0.2 s,
        // and the ghost after it has 2 hp.
        Program.Wait(29.8f);
        Assert.True(ghost != null);
        gm.score = 30;
        Program.Wait(0.2f);
        Assert.True(ghost == null);
        Assert.Equal(2, FrontGhost().GetComponent<Ghost>().hp);
    }

    [Fact]
    public void EachGapBetweenGhostsIsRolledOnce()
    {
        Play();
        float last = Time.time, longest = 0;
        // 2000 frames cover 40 seconds. The first gap is timed from the load and later ones
        // between appearances, and at least one must exceed 4.5 s.
        for (int i = 0; i < 2000; i++)
        {
            int ghosts = Count("Ghost(Clone)");
            Player.Frame();
            if (Count("Ghost(Clone)") > ghosts)
            {
                longest = System.Math.Max(longest, Time.time - last);
                last = Time.time;
            }
        }
        Assert.True(longest > 4.5f);
    }

    [Fact]
    public void TheKillThatMakesScore15RaisesTheStageOnce()
    {
        Play();
        GhostManager ghosts = GameObject.Find("GhostManager").GetComponent<GhostManager>();
        // Score 14 plus one kill reaches 15 exactly once. The cap, set to 1 here, must then read
        // 10, with spawn bounds 3 and 6.
        ghosts.cap = 1;
        gm.score = 14;
        Player.Frame(KeyOf(FrontGhost()));
        Assert.Equal(15, gm.score);
        Assert.Equal((10, 3, 6), (ghosts.cap, ghosts.minSpawn, ghosts.maxSpawn));
        Program.Wait(1);
        Assert.Equal(1, Count("Boom(Clone)"));
        Assert.Equal(1, Count("Stage(Clone)"));
    }

    [Fact]
    public void TheFireAtZeroLosesAndMenuGoesBack()
    {
        Play();
        gm.fireHp = 0;
        Player.Frame();
        Assert.Equal("LoseLevel", Player.scene);
        GameObject.Find("LoseScreen").GetComponent<LoseScreen>().MainMenu();
        Player.Frame();
        Assert.Equal("Menu", Player.scene);
    }

    [Fact]
    public void TheFlameClimbsWithTheScoreAndZoomReachesTheFire()
    {
        Play();
        // Score 40 must bring the flame to checkpoint 1, (0, 1, 0), within a second; == allows a
        // difference of 1e-5.
        gm.score = 40;
        Program.Wait(1);
        Assert.True(GameObject.Find("Flame").transform.position == GameObject.Find("CheckPoint 1").transform.position);

        GameObject cam = GameObject.Find("Main Camera");
        cam.GetComponent<CamManager>().ZoomIn();
        // Eleven seconds let the camera travel from its start to the origin, where the fire log
        // stands.
        Program.Wait(11);
        Assert.True(cam.transform.position == Vector3.zero);
    }

    [Fact]
    public void LookAtFacesTheFrontGhostOrTheOrigin()
    {
        Play();
        Transform look = GameObject.Find("LookAt").transform;
        // Before any ghost stands, the point must face the origin.
        Player.Frame();
        Assert.True(Facing(look, Vector3.zero));
        GameObject ghost = FrontGhost();
        Assert.True(Facing(look, ghost.transform.position));
    }

    [Fact]
    public void Score30UnmutesTheSecondLayerOnly()
    {
        Play();
        gm.score = 30;
        // At score 30 only layer 1 is unmuted and layer 2 stays muted; one Transition 1 clone must
        // appear within a second.
        Player.Frame();
        Assert.False(GameObject.Find("SoundManager 1").GetComponent<AudioSource>().mute);
        Assert.True(GameObject.Find("SoundManager 2").GetComponent<AudioSource>().mute);
        Program.Wait(1);
        Assert.Equal(1, Count("Transition 1(Clone)"));
    }

    [Fact]
    public void AtScore90OneBossComesOnAClearFieldAndNoKeyHitsIt()
    {
        Play();
        GameObject ghost = FrontGhost();
        // At 90 no new ghost comes, so the one already standing stays alone. Only after it is
        // killed does the boss appear, with 10 hp.
        gm.score = 90;
        Program.Wait(1);
        Assert.Same(ghost, Assert.Single(gm.enemies));
        Player.Frame(KeyOf(ghost));
        Program.Wait(1);
        Ghost boss = Assert.Single(gm.enemies).GetComponent<Ghost>();
        Assert.True(boss.isBoss && gm.boss);
        Assert.Equal(10, boss.hp);

        boss.transform.position = new Vector3(5, 0, 0);
        int fire = gm.fireHp;
        // All four keys go down in one frame. The camera must turn to the boss, yet neither its hp
        // nor the fire may change.
        Player.Frame(keys);
        Assert.True(Facing(GameObject.Find("Main Camera").transform, boss.transform.position));
        Assert.Equal(10, boss.hp);
        Assert.Equal(fire, gm.fireHp);

        // A destroyed boss leaves the enemies list as a normal ghost does.
        Object.Destroy(boss.gameObject);
        Player.Frame();
        Assert.Empty(gm.enemies);
    }

    [Fact]
    public void AKillSoundIsGoneThreeSecondsAfterItAppears()
    {
        Play();
        // Cloned by hand at the current time, the sound must still stand at 2.92 s and be gone by
        // 3.12 s.
        GameObject sound = Object.Instantiate(gm.sounds[0], Vector3.zero, Quaternion.identity);
        Player.Frame();
        Program.Wait(2.9f);
        Assert.True(sound != null);
        Program.Wait(0.2f);
        Assert.True(sound == null);
    }
}
