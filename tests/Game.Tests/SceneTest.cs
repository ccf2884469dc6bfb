using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Base of the tests that play through the player's scene: a clean engine, a temporary save
/// folder and a fixed seed, then the scene as the player loads it.
/// </summary>
public abstract class SceneTest : IDisposable
{
    private readonly string mPath;

    protected SceneTest()
    {
        EngineLoop.Reset();
        Debug.writeToConsole = false;
        mPath = Path.Combine(Path.GetTempPath(), "scene-tests-" + Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = mPath;
        UnityEngine.Random.InitState(1);
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        Debug.writeToConsole = true;
        Directory.Delete(mPath, true);
    }

    /// <summary>Runs the player's commands, one a line, and returns what they printed.</summary>
    protected static string Run(params string[] lines)
    {
        string output = "";
        foreach (string line in lines)
        {
            output += Commands.Execute(line) + "\n";
        }
        return output;
    }
}
