using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as the host does, from a clean engine, a seeded Random and a data folder of
/// the test's own.
/// </summary>
public abstract class gameTest : IDisposable
{
    protected readonly string data = Directory.CreateTempSubdirectory().FullName;

    protected gameTest()
    {
        frameLoop.reset();
        UnityEngine.Random.InitState(1);
        Application.persistentDataPath = data;
        Advertisement.result = ShowResult.Finished;
        hostProgram.start(false);
    }

    public void Dispose() => Directory.Delete(data, true);

    /// <summary>
    /// Opens Main as the title and result screens do.
    /// </summary>
    protected static bokuScript main(int replay)
    {
        PlayerPrefs.SetInt("REPLAY", replay);
        SceneManager.LoadScene("Main");
        frameLoop.step();
        return find<bokuScript>("boku");
    }

    protected static T find<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();

    protected static int count(string name) => frameLoop.liveObjects.Count(o => o.name == name);

    protected static void press(Vector3 world, float seconds)
    {
        hostProgram.command(FormattableString.Invariant($"press {world.x * 72 + 640} {world.y * 72 + 360}"));
        frameLoop.run(seconds);
        hostProgram.command("release");
    }
}
