/*
 * Tests that drive component scripts frame by frame and check what they do. Each test resets the
 * EngineLoop, builds GameObjects carrying the script under test, and advances time with Run or
 * RunLogged in whole STEP frames. It then asserts on transforms, particle and audio state, pool
 * children or logged text. Captured redirects Console.Out and turns on Debug.writeToConsole only
 * for the duration of one call, so Debug.Log output can be read back as a string. RunLogged wraps
 * every frame in Captured and stamps each line with Time.time, which lets tests check when
 * something was logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PathologicalGames;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

// The component scripts that scenes put on their objects (JOBS.md J15), each run through its own code on the
// engine stand-in.
public class ComponentScriptTests
{
    /// <summary>
    /// Length of one frame in seconds; every duration passed to Run or RunLogged is counted in
    /// these steps.
    /// </summary>
    private const float STEP = 0.1f;

    #region Helpers
    /// <summary>
    /// Runs whole 0.1 s frames until the requested time is covered. The 0.001 slack stops float
    /// drift in t from adding an extra frame: Run(0.5f) runs 5 frames, and Run(1.55f) runs frames
    /// at t = 0 through 1.5, which is 16 frames or 1.6 s.
    /// </summary>
    private static void Run(float seconds)
    {
        for (float t = 0f; t < seconds - 0.001f; t += STEP)
        {
            EngineLoop.RunFrame(STEP);
        }
    }

    // What the scripts log (Debug.Log) during the call.
    private static string Captured(Action call)
    {
        // Both the console writer and the writeToConsole flag are saved before being changed, so
        // the finally block can put back exactly what was there.
        TextWriter console = Console.Out;
        bool writes = UnityEngine.Debug.writeToConsole;
        StringWriter log = new StringWriter();
        // Debug.Log only reaches the StringWriter while writeToConsole is true and Console.Out
        // points at the log.
        UnityEngine.Debug.writeToConsole = true;
        Console.SetOut(log);
        try
        {
            call();
        }
        finally
        {
            // Restored in finally, so an exception thrown by call does not leave later tests
            // writing into this StringWriter.
            Console.SetOut(console);
            UnityEngine.Debug.writeToConsole = writes;
        }
        return log.ToString();
    }

    // Runs frames and returns what was logged, each line stamped "time message".
    private static List<string> RunLogged(float seconds)
    {
        List<string> lines = new List<string>();
        for (float t = 0f; t < seconds - 0.001f; t += STEP)
        {
            // Each frame is captured on its own so every line can carry the time of the frame that
            // produced it. Blank entries from trailing newlines are dropped.
            foreach (string line in Captured(() => EngineLoop.RunFrame(STEP)).Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                // Time.time is read after the frame has run, giving lines such as "0.4 OnSpawned
                // running ..." with one decimal place.
                lines.Add(Time.time.ToString("0.0") + " " + line.TrimEnd());
            }
        }
        return lines;
    }

    /// <summary>
    /// Builds a non-looping particle system, so it stops on its own once duration seconds have
    /// passed.
    /// </summary>
    private static GameObject MakeParticles(string name, float duration)
    {
        GameObject go = new GameObject(name);
        ParticleSystem system = go.AddComponent<ParticleSystem>();
        system.duration = duration;
        system.loop = false;
        return go;
    }

    /// <summary>
    /// Creates a SpawnPool on a new GameObject and registers each prefab's transform with it; each
    /// prefab object is set inactive before it is added.
    /// </summary>
    private static SpawnPool MakePool(string name, params GameObject[] prefabs)
    {
        SpawnPool pool = new GameObject(name).AddComponent<SpawnPool>();
        foreach (GameObject prefab in prefabs)
        {
            prefab.SetActive(false);
            pool.AddPrefab(prefab.transform);
        }
        return pool;
    }
    #endregion

    /// <summary>
    /// Both effects last 1 s. After 0.8 s both still exist and Smoke is active; after 1.3 s in
    /// total, Explosion is destroyed and Smoke only deactivated.
    /// </summary>
    [Fact]
    public void AutoDestructShuriken_DestroysWhenParticlesEnd_OrOnlyDeactivates()
    {
        EngineLoop.Reset();
        EngineLoop.BeginLoad();
        GameObject explosion = MakeParticles("Explosion", 1f);
        explosion.AddComponent<CFX_AutoDestructShuriken>();
        GameObject smoke = MakeParticles("Smoke", 1f);
        smoke.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        EngineLoop.EndLoad();

        Run(0.8f);
        Assert.True(explosion != null && smoke.activeSelf);
        Run(0.5f);
        Assert.True(explosion == null);
        Assert.True(smoke != null);
        Assert.False(smoke.activeSelf);
    }

    /// <summary>
    /// Burst stays alive while it has a child. Destroying the child and running one more frame is
    /// enough for Burst to be destroyed.
    /// </summary>
    [Fact]
    public void AutodestructWhenNoChildren_DestroysObjectOnceChildrenAreGone()
    {
        EngineLoop.Reset();
        GameObject burst = new GameObject("Burst");
        GameObject spark = new GameObject("Spark");
        spark.transform.SetParent(burst.transform);
        burst.AddComponent<CFX_AutodestructWhenNoChildren>();

        Run(0.5f);
        Assert.True(burst != null);
        UnityEngine.Object.Destroy(spark);
        Run(STEP);
        Assert.True(burst == null);
    }

    /// <summary>
    /// At 90 degrees per second on z, 5 frames of 0.1 s give 45 degrees.
    /// </summary>
    [Fact]
    public void AutoRotate_TurnsByDegreesPerSecond()
    {
        EngineLoop.Reset();
        GameObject wheel = new GameObject("Wheel");
        wheel.AddComponent<CFX_AutoRotate>().rotation = new Vector3(0f, 0f, 90f);

        Run(0.5f);
        Assert.Equal(45f, wheel.transform.eulerAngles.z, 2);
    }

    /// <summary>
    /// Seeding makes the random draws repeatable. The min/max range is nonzero only on y, so y must
    /// land in [20, 40] while x and z stay 0.
    /// </summary>
    [Fact]
    public void Demo_RandomDir_DrawsEachAxisInItsRange()
    {
        EngineLoop.Reset();
        Random.InitState(3);
        CFX_Demo_RandomDir dir = new GameObject("Debris").AddComponent<CFX_Demo_RandomDir>();
        dir.max = new Vector3(0f, 40f, 0f);
        dir.min = new Vector3(0f, 20f, 0f);

        Run(STEP);
        Vector3 euler = dir.transform.eulerAngles;
        Assert.InRange(euler.y, 20f, 40f);
        Assert.Equal(0f, euler.x, 3);
        Assert.Equal(0f, euler.z, 3);
    }

    /// <summary>
    /// After 1 s the plain shard has moved only along z, by a positive amount under 30. The falling
    /// one has a y equal to Physics.gravity.y.
    /// </summary>
    [Fact]
    public void Demo_RandomDirectionTranslate_MovesAlongItsAxis_AndFallsWithGravity()
    {
        EngineLoop.Reset();
        Random.InitState(5);
        GameObject shard = new GameObject("Shard");
        shard.AddComponent<CFX_Demo_RandomDirectionTranslate>();
        GameObject falling = new GameObject("Falling");
        falling.AddComponent<CFX_Demo_RandomDirectionTranslate>().gravity = true;

        Run(1f);
        Vector3 p = shard.transform.position;
        Assert.Equal(0f, p.x, 3);
        Assert.Equal(0f, p.y, 3);
        Assert.InRange(p.z, 0.1f, 30f);
        Assert.Equal(Physics.gravity.y, falling.transform.position.y, 2);
    }

    /// <summary>
    /// The camera starts 10 units behind a centre at the origin. After 3 s it sits at x = -10, z =
    /// 0, and once the static rotating flag is cleared it stays there for another second.
    /// </summary>
    [Fact]
    public void Demo_RotateCamera_OrbitsItsCenterWhileRotating()
    {
        EngineLoop.Reset();
        GameObject cam = new GameObject("Main Camera");
        cam.transform.position = new Vector3(0f, 0f, -10f);
        CFX_Demo_RotateCamera rotator = cam.AddComponent<CFX_Demo_RotateCamera>();
        rotator.rotationCenter = new GameObject("Center").transform;
        try
        {
            Run(3f);
            Assert.Equal(-10f, cam.transform.position.x, 2);
            Assert.Equal(0f, cam.transform.position.z, 2);
            CFX_Demo_RotateCamera.rotating = false;
            Run(1f);
            Assert.Equal(-10f, cam.transform.position.x, 2);
        }
        finally
        {
            // rotating is static and shared by every instance, so it is set back to true even if
            // an assert fails.
            CFX_Demo_RotateCamera.rotating = true;
        }
    }

    /// <summary>
    /// Fireworks starts inactive with a child system that does not play on awake. On activation the
    /// script turns emission off; after one frame emission is back on and the system is playing.
    /// </summary>
    [Fact]
    public void ShurikenThreadFix_HoldsEmissionOneFrameThenPlaysAll()
    {
        EngineLoop.Reset();
        GameObject fireworks = new GameObject("Fireworks");
        fireworks.SetActive(false);
        GameObject trail = MakeParticles("Trail", 2f);
        trail.transform.SetParent(fireworks.transform);
        ParticleSystem system = trail.GetComponent<ParticleSystem>();
        system.playOnAwake = false;
        fireworks.AddComponent<CFX_ShurikenThreadFix>();

        fireworks.SetActive(true);
        Assert.False(system.enableEmission);
        Run(STEP);
        Assert.True(system.enableEmission);
        Assert.True(system.isPlaying);
    }

    /// <summary>
    /// A Coin prefab carrying OnSpawnedExample is spawned and despawned inside Captured; the
    /// asserts match the instance's name and the pool name in the logged text.
    /// </summary>
    [Fact]
    public void OnSpawnedExample_LogsSpawnAndDespawn()
    {
        EngineLoop.Reset();
        GameObject coin = new GameObject("Coin");
        coin.AddComponent<OnSpawnedExample>();
        SpawnPool pool = MakePool("Pool", coin);
        Transform inst = null;
        string log = Captured(() => {
            inst = pool.Spawn("Coin");
            pool.Despawn(inst);
        });

        Assert.Contains("OnSpawned running for '" + inst.name + "' in pool 'Pool'", log);
        Assert.Contains("OnDespawned unning for '" + inst.name + "' in pool 'Pool'", log);
    }

    /// <summary>
    /// Neither the listener nor a pool named "Effects" logs anything. Only creating a pool named
    /// "Audio" runs the delegate, which logs one line.
    /// </summary>
    [Fact]
    public void OnCreatedDelegateExample_RunsWhenTheAudioPoolIsCreated()
    {
        EngineLoop.Reset();
        string log = Captured(() => {
            new GameObject("Listener").AddComponent<OnCreatedDelegateExample>();
            new GameObject("Effects").AddComponent<SpawnPool>();
        });
        Assert.Equal("", log);

        log = Captured(() => new GameObject("Audio").AddComponent<SpawnPool>());
        Assert.Equal("Delegate ran for pool Audio", log.Trim());
    }

    /// <summary>
    /// 16 frames (1.6 s) give exactly two pooled instances. Both are active, playing, and placed at
    /// the spawner's position (2, 1, 0).
    /// </summary>
    [Fact]
    public void ReallySimpleParticleSpawner_SpawnsAtItsPositionEveryInterval()
    {
        EngineLoop.Reset();
        GameObject spark = MakeParticles("Spark", 5f);
        SpawnPool pool = MakePool("Particles", spark);
        ReallySimpleParticleSpawner spawner = new GameObject("Spawner").AddComponent<ReallySimpleParticleSpawner>();
        spawner.poolName = "Particles";
        spawner.prefab = spark.GetComponent<ParticleSystem>();
        spawner.transform.position = new Vector3(2f, 1f, 0f);

        Run(1.55f);
        Assert.Equal(2, pool.transform.childCount);
        for (int i = 0; i < 2; i++)
        {
            Transform inst = pool.transform.GetChild(i);
            Assert.True(inst.gameObject.activeSelf);
            Assert.True(inst.GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(new Vector3(2f, 1f, 0f), inst.position);
        }
    }

    /// <summary>
    /// Run(2.55f) is 26 frames. The pool ends with two instances, each played once with a pitch in
    /// [0.7, 1.4], and the seeded draws give them different pitches.
    /// </summary>
    [Fact]
    public void ReallySimpleAudioSpawner_SpawnsFromItsPoolWithARandomPitch()
    {
        EngineLoop.Reset();
        Random.InitState(11);
        GameObject blip = new GameObject("Blip");
        AudioSource source = blip.AddComponent<AudioSource>();
        // 441000 samples at 44100 Hz on one channel make a 10 s clip.
        source.clip = AudioClip.Create("blip", 441000, 1, 44100, false);
        source.playOnAwake = false;
        SpawnPool pool = MakePool("Audio", blip);
        pool.gameObject.AddComponent<ReallySimpleAudioSpawner>().prefab = source;

        Run(2.55f);
        AudioSource[] spawned = pool.GetComponentsInChildren<AudioSource>();
        Assert.Equal(2, spawned.Length);
        foreach (AudioSource inst in spawned)
        {
            Assert.Equal(new List<string> { "Play blip" }, inst.history);
            Assert.InRange(inst.pitch, 0.7f, 1.4f);
        }
        Assert.NotEqual(spawned[0].pitch, spawned[1].pitch);
    }

    /// <summary>
    /// Puff lasts 4 s and logs its own spawns and despawns through OnSpawnedExample.
    /// RunLogged(8.5f) runs 85 frames, so log stamps reach 8.4.
    /// </summary>
    [Fact]
    public void ParticleWaitTest_WaitsForParticlesThenDespawnsAnInstanceAfterTwoSeconds()
    {
        EngineLoop.Reset();
        GameObject puff = MakeParticles("Puff", 4f);
        puff.AddComponent<OnSpawnedExample>();
        MakePool("Particles", puff);
        ParticleWaitTest test = new GameObject("WaitTest").AddComponent<ParticleWaitTest>();
        test.particlesPoolName = "Particles";
        test.particleSystemPrefab = puff.GetComponent<ParticleSystem>();

        List<string> log = RunLogged(8.5f);
        List<string> spawns = log.FindAll(l => l.Contains("OnSpawned running"));
        List<string> despawns = log.FindAll(l => l.Contains("OnDespawned"));
        // Spawned at 0.4; alive at the 3.4 check, gone at 6.4: then one spawned and despawned 2 s later, and one more.
        Assert.Equal(3, spawns.Count);
        Assert.StartsWith("0.4 ", spawns[0]);
        Assert.StartsWith("6.4 ", spawns[1]);
        Assert.StartsWith("8.4 ", spawns[2]);
        Assert.StartsWith("8.4 ", despawns[despawns.Count - 1]);
    }

    /// <summary>
    /// "AB\nC" lays out three characters with 4 vertices each, giving 12. After one frame, every
    /// shaken vertex differs from its laid-out position.
    /// </summary>
    [Fact]
    public void VertexShakeB_ShakesTheTextsVerticesAndFollowsTextChanges()
    {
        EngineLoop.Reset();
        Random.InitState(2);
        GameObject title = new GameObject("Title");
        TextMeshPro text = title.AddComponent<TextMeshPro>();
        text.text = "AB\nC";
        title.AddComponent<VertexShakeB>();

        Run(STEP);
        Vector3[] laidOut = text.textInfo.meshInfo[0].vertices;
        Vector3[] shaken = text.textInfo.meshInfo[0].mesh.vertices;
        Assert.Equal(12, shaken.Length);
        for (int i = 0; i < shaken.Length; i++)
        {
            Assert.NotEqual(laidOut[i], shaken[i]);
        }
        // The x span from vertex 0 to vertex 3 of the first character must stay within 0.06 of 1
        // after shaking.
        float width = shaken[3].x - shaken[0].x;
        Assert.InRange(width, 0.94f, 1.06f);

        // Changing the text to four characters grows the shaken mesh to 16 vertices on the next
        // frame.
        text.text = "ABCD";
        Run(STEP);
        Assert.Equal(16, text.textInfo.meshInfo[0].mesh.vertices.Length);
    }

    /// <summary>
    /// With no subscriber, ClickEvent throws NullReferenceException. After one handler is added, a
    /// single click raises OnPressed exactly once.
    /// </summary>
    [Fact]
    public void DebugButton_ClickEventRaisesOnPressed()
    {
        EngineLoop.Reset();
        DebugButton button = new GameObject("Debug").AddComponent<DebugButton>();
        Assert.Throws<NullReferenceException>(() => button.ClickEvent());
        int pressed = 0;
        button.OnPressed += () => pressed++;

        button.ClickEvent();
        Assert.Equal(1, pressed);
    }
}
