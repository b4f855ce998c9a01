using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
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
        program.command("click start");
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
        program.command("rclick");
        program.command("rclick");
        Assert.True(File.Exists(Path.Combine(data, "cap0")) && File.Exists(Path.Combine(data, "cap1")));
    }

    [Fact]
    public void eyeTurnsToThePointerAndFreezesAtDeath()
    {
        bokuScript boku = main(0);
        program.command("move 1000 600");
        frameLoop.step();
        Transform eye = GameObject.Find("eyeball13").transform;
        Vector3 look = eye.rotation * new Vector3(1, 0, 0), toPointer = new Vector3(5, 3.333f, 0) - eye.position;
        Assert.Equal(0, look.x * toPointer.y - look.y * toPointer.x, 3);
        Assert.True(look.x > 0);
        boku.life = 0;
        frameLoop.step();
        program.command("move 100 100");
        frameLoop.step();
        Assert.Equal(look.y, (eye.rotation * new Vector3(1, 0, 0)).y, 5);
    }
}
