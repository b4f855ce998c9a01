using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test a job, through the scenes as the host builds them.
/// </summary>
public class jobTests : gameTest
{
    [Fact]
    public void startFadesToWhiteAndOpensMainWithReplay0()
    {
        PlayerPrefs.SetInt("REPLAY", 1);
        hostProgram.command("click start");
        frameLoop.run(2.9f);
        Assert.True(frameLoop.liveObjects.Last().GetComponent<CanvasGroup>().alpha > 0.9f);
        Assert.Null(GameObject.Find("boku"));
        frameLoop.run(0.2f);
        Assert.Equal(0, PlayerPrefs.GetInt("REPLAY", -1));
        Assert.NotNull(GameObject.Find("boku"));
        Assert.Null(GameObject.Find("start"));
    }

    [Fact]
    public void stagesFollowEachOtherAndSpawningStopsAtDeath()
    {
        bokuScript boku = main(0);
        frameLoop.run(4.1f);
        Assert.Equal((1, 0), (count("kogaiBuilding"), count("kojoBuilding")));
        survive(boku, 29.8f);
        Assert.Equal((0, 0), (count("kojoBuilding"), count("bomb")));
        survive(boku, 0.2f);
        Assert.Equal((1, 0), (count("kojoBuilding"), count("tokaiBuilding")));
        survive(boku, 30);
        Assert.Equal(1, count("tokaiBuilding"));
        survive(boku, 10);
        Assert.True(count("fighter") >= 5);
        boku.life = 0;
        frameLoop.run(5);
        HashSet<GameObject> before = frameLoop.liveObjects.ToHashSet();
        frameLoop.run(10);
        Assert.DoesNotContain(frameLoop.liveObjects, o => (o.tag == "fighter" || o.tag == "tank" || o.name == "tokaiBuilding") && !before.Contains(o));

        main(1);
        frameLoop.run(4.1f);
        Assert.Equal((0, 1), (count("kogaiBuilding"), count("tokaiBuilding")));
    }

    /// <summary>
    /// Keeps the monster alive, which no one defends here.
    /// </summary>
    static void survive(bokuScript boku, float seconds)
    {
        for (float t = 0; t < seconds - 0.01f; t += 0.1f)
        {
            frameLoop.run(0.1f);
            boku.life = 500;
        }
    }

    [Fact]
    public void buildingsExplodeOnReachingTheMonsterAndAddPeople()
    {
        bokuScript boku = main(1);
        frameLoop.run(19.2f);
        GameObject first = frameLoop.liveObjects.First(o => o.name == "tokaiBuilding");
        Assert.StartsWith("explosion", first.GetComponent<SpriteRenderer>().sprite.name);
        Assert.InRange(boku.human, 40, 149);
        Assert.Equal(boku.human + "人　ほろぼした", find<Text>("human").text);
    }

    [Fact]
    public void rightClickSavesNumberedScreenshots()
    {
        main(0);
        hostProgram.command("rclick");
        hostProgram.command("rclick");
        Assert.True(File.Exists(Path.Combine(data, "cap0")) && File.Exists(Path.Combine(data, "cap1")));
    }

    [Fact]
    public void eyeTurnsToThePointerAndFreezesAtDeath()
    {
        bokuScript boku = main(0);
        hostProgram.command("move 1000 600");
        frameLoop.step();
        Transform eye = GameObject.Find("eyeball13").transform;
        Vector3 look = eye.rotation * new Vector3(1, 0, 0), toPointer = new Vector3(5, 3.333f, 0) - eye.position;
        Assert.Equal(0, look.x * toPointer.y - look.y * toPointer.x, 3);
        Assert.True(look.x > 0);
        boku.life = 0;
        frameLoop.step();
        hostProgram.command("move 100 100");
        frameLoop.step();
        Assert.Equal(look.y, (eye.rotation * new Vector3(1, 0, 0)).y, 5);
    }

    static GameObject spawn(string enemy) => Object.Instantiate(Resources.Load<GameObject>("Prefabs/enemy/" + enemy));

    static void facing(Vector3 target, Transform emitter)
    {
        Vector3 forward = emitter.rotation * Vector3.forward, toTarget = target - emitter.position;
        Assert.Equal(0, forward.x * toTarget.y - forward.y * toTarget.x, 2);
        Assert.True(forward.x * toTarget.x + forward.y * toTarget.y > 0);
    }

    [Fact]
    public void chargeAndFire()
    {
        bokuScript boku = main(0);
        Vector3 aim = new Vector3(4, 3, 0);
        press(aim, 1.2f);
        Assert.Equal(180, boku.circle[0].transform.localEulerAngles.z, 2);
        frameLoop.run(0.1f);
        Assert.Equal(1500, boku.attack.maxParticles);
        Assert.Equal(0.3f, boku.attack.gravityModifier, 4);
        facing(aim, boku.attack.transform);
        Assert.True(boku.attack.particleCount > 0);

        press(new Vector3(4, -2, 0), 0.5f);
        frameLoop.run(2.5f);
        Assert.Equal(1500, boku.attack.maxParticles);
        facing(aim, boku.attack.transform);
        Assert.Equal(0, boku.circle[0].transform.localEulerAngles.z, 2);

        press(aim, 0);
        frameLoop.run(0.1f);
        Assert.Equal((300, 1.5f), (boku.attack.maxParticles, boku.attack.gravityModifier));
    }

    /// <summary>
    /// Spawns the enemy, and after delay seconds holds a full charge aimed at it; it must die.
    /// </summary>
    static GameObject shoot(string enemy, float delay, float after)
    {
        GameObject target = spawn(enemy);
        frameLoop.run(delay);
        press(target.transform.position, 1.2f);
        frameLoop.run(after);
        Assert.Equal("dead", target.tag);
        return target;
    }

    [Fact]
    public void blastKillsEnemiesAndShootsDownMissiles()
    {
        bokuScript boku = main(0);
        press(new Vector3(6, 1.5f, 0), 1.2f);
        frameLoop.run(0.5f);
        GameObject missile = spawn("missile");
        missile.transform.position = new Vector3(0, 1.5f, 0);
        frameLoop.run(0.3f);
        Assert.Equal("smoke", missile.GetComponent<SpriteRenderer>().sprite.name);
        frameLoop.run(1);
        Assert.True(missile == null);
        Assert.Equal(500, boku.life);

        GameObject fighter = shoot("fighter", 2, 4);
        Assert.True(fighter.transform.position.y < -2.2f);
        Assert.Equal(1, boku.human);

        GameObject tank = shoot("tank", 3, 3);
        Assert.Equal(20, tank.transform.eulerAngles.z, 2);
        Assert.InRange(boku.human, 2, 3);
    }

    [Fact]
    public void missilesBombsAndRammingFightersHurtTheMonster()
    {
        bokuScript boku = main(0);
        spawn("missile").transform.position = new Vector3(5, 0, 0);
        frameLoop.run(1);
        Assert.Equal(499, boku.life);
        spawn("bomb");
        frameLoop.run(3.1f);
        Assert.Equal(474, boku.life);

        UnityEngine.Random.InitState(10);
        GameObject fighter = spawn("fighter");
        float before = boku.life;
        while (fighter != null)
        {
            before = boku.life;
            frameLoop.step();
        }
        Assert.Equal(50, before - boku.life);
    }

    [Fact]
    public void demoModeFiresAtTheEyesTargetWithoutInput()
    {
        hostProgram.start(true);
        bokuScript boku = main(0);
        GameObject tank = spawn("tank");
        eyeScript eye = find<eyeScript>("eyeball13");
        for (int frame = 0; frame < 180 && boku.attack.particleCount == 0; frame++) frameLoop.step();
        Assert.Same(tank, eye.target);
        facing(tank.transform.position + new Vector3(0, 4, 0), boku.attack.transform);
        Assert.Equal(1500, boku.attack.maxParticles);
        Assert.Equal(0, find<CanvasGroup>("lifeMeter").alpha);
        Vector3 look = eye.transform.rotation * new Vector3(1, 0, 0), toTank = tank.transform.position - eye.transform.position;
        Assert.Equal(0, look.x * toTank.y - look.y * toTank.x, 2);
    }

    static string text(string name) => find<Text>(name).text;

    static float y(string name) => GameObject.Find(name).transform.position.y;

    static void openTitle()
    {
        SceneManager.LoadScene("Title");
        frameLoop.step();
    }

    /// <summary>
    /// Kills the monster, lets the continue offer run out and the end panel come up.
    /// </summary>
    static void endRun(bokuScript boku)
    {
        boku.life = 0;
        frameLoop.run(16.2f);
    }

    [Fact]
    public void titleFadesInWithTheWorldTotalOrOffline()
    {
        Assert.Equal(1, frameLoop.liveObjects.Last().GetComponent<CanvasGroup>().alpha);
        Assert.Equal("みんな　で　0人　ほろぼした", text("worldScore"));
        Assert.Equal((-210, -1000), (y("start"), y("special")));
        hostProgram.command("click special");
        frameLoop.run(3.1f);
        Assert.Null(GameObject.Find("boku"));
        Assert.Null(frameLoop.liveObjects.Last().GetComponent<CanvasGroup>());

        hostProgram.command("offline");
        openTitle();
        Assert.Equal("おふらいん", text("worldScore"));
    }

    [Fact]
    public void specialStartNeedsAFinishedAd()
    {
        PlayerPrefs.SetInt("ONCE", 1);
        openTitle();
        Assert.Equal(-210, y("special"));
        hostProgram.command("offline");
        hostProgram.command("click special");
        frameLoop.run(3.1f);
        Assert.Equal(("おふらいん", 320f), (text("worldScore"), y("worldScore")));
        Assert.Null(GameObject.Find("boku"));

        hostProgram.command("online");
        hostProgram.command("click special");
        frameLoop.run(3.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("REPLAY", -1));
        Assert.NotNull(GameObject.Find("boku"));
    }

    [Fact]
    public void deathOffersAContinueOnceWhileTheCountdownRuns()
    {
        bokuScript boku = main(0);
        boku.life = 0;
        frameLoop.run(6);
        Assert.Equal(-60, y("continue"));
        hostProgram.command("offline");
        hostProgram.command("click continue");
        frameLoop.run(0.5f);
        Assert.Equal("おふらいん", text("worldScore"));
        hostProgram.command("online");
        hostProgram.command("click continue");
        frameLoop.run(4.1f);
        Assert.Equal((true, 500f), (boku.alive, boku.life));
        Assert.Equal(1, count("tokaiBuilding"));
        Assert.Equal(0, PlayerPrefs.GetInt("ONCE", 0));

        boku.life = 0;
        frameLoop.run(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("ONCE", 0));

        boku = main(0);
        boku.life = 0;
        frameLoop.run(10.1f);
        hostProgram.command("click continue");
        frameLoop.run(5);
        Assert.False(boku.alive);

        boku = main(0);
        boku.life = 0;
        frameLoop.run(4);
        hostProgram.command("click continue");
        frameLoop.run(0.5f);
        hostProgram.command("click continue");
        frameLoop.run(4);
        Assert.Equal(1, count("tokaiBuilding"));
        frameLoop.run(8);
        Assert.Equal((true, -720f, -450f), (boku.alive, y("endGroup"), y("continueGroup")));

        Advertisement.result = ShowResult.Skipped;
        boku = main(0);
        boku.life = 0;
        frameLoop.run(6);
        hostProgram.command("click continue");
        frameLoop.run(6.1f);
        Assert.Equal(0, y("endGroup"));
    }

    [Fact]
    public void endOfRunAddsItsPeopleToTheWorldTotal()
    {
        bokuScript boku = main(0);
        boku.human = 7;
        endRun(boku);
        Assert.Equal(("みんな　で　7人　ほろぼした", 300f, 0f), (text("worldScore"), y("worldScore"), y("endGroup")));
        Assert.Equal(1, PlayerPrefs.GetInt("ONCE", 0));
        hostProgram.command("click title");
        frameLoop.run(3.1f);
        Assert.Equal("みんな　で　7人　ほろぼした", text("worldScore"));
        Assert.Equal(-210, y("special"));

        hostProgram.command("offline");
        boku = main(0);
        boku.human = 5;
        endRun(boku);
        Assert.Equal("おふらいん", text("worldScore"));
        hostProgram.command("online");
        openTitle();
        Assert.Equal("みんな　で　7人　ほろぼした", text("worldScore"));
    }

    [Fact]
    public void resultScreenReplaysOrReturnsToTitle()
    {
        endRun(main(1));
        hostProgram.command("click replay");
        frameLoop.run(3.1f);
        Assert.Equal(0, PlayerPrefs.GetInt("REPLAY", -1));

        endRun(find<bokuScript>("boku"));
        hostProgram.command("offline");
        hostProgram.command("click specialReplay");
        frameLoop.run(3.1f);
        Assert.Equal("おふらいん", text("worldScore"));
        hostProgram.command("online");
        hostProgram.command("click specialReplay");
        frameLoop.run(3.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("REPLAY", -1));
        Assert.Equal(500, find<bokuScript>("boku").life);

        endRun(find<bokuScript>("boku"));
        hostProgram.command("click title");
        frameLoop.run(3.1f);
        Assert.NotNull(GameObject.Find("start"));
    }

    [Fact]
    public void shareHandsTheCountLinksAndTotalToTheShareSheet()
    {
        bokuScript boku = main(0);
        boku.human = 3;
        endRun(boku);
        TextWriter console = System.Console.Out;
        StringWriter output = new StringWriter();
        System.Console.SetOut(output);
        hostProgram.command("click tweet");
        frameLoop.step();
        hostProgram.command("offline");
        hostProgram.command("click tweet");
        frameLoop.step();
        System.Console.SetOut(console);
        string screenshot = Path.Combine(data, "screenShot.png");
        Assert.Equal("[share] 3人　ほろぼした　#ひとほろぼし\n【あいほん】http://download.example/iphone\n【あんどろ】http://download.example/android\nみんな　で　3人　ほろぼした\n"
            + "[share] " + screenshot + " (69 bytes)\n"
            + "[share] 3人　ほろぼした　#ひとほろぼし\n【あいほん】http://download.example/app\n【あんどろ】http://download.example/app\nみんな　で　3人　ほろぼした\n"
            + "[share] " + screenshot + " (69 bytes)\n", output.ToString());
        Assert.False(File.Exists(screenshot));
    }
}
