/*
 * Runs a series of separate scenarios. Each one resets the engine loop, builds its objects between
 * EngineLoop.BeginLoad and EndLoad, runs fixed frames of 0.1 s, then prints the positions, flags
 * or times that show what the attached components did. Run advances a set span of game time.
 * RunUntil advances until a condition holds or a limit passes, and returns the game time reached.
 * Logged wraps every load and frame, so anything the components write to the console is printed
 * again with the current game time. Scenarios that draw random values seed the generator with 7
 * first, so their output repeats from run to run.
 */
using System;
using System.IO;
using PathologicalGames;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// The host for the component scripts that scenes put on their objects: builds each one's objects as a
/// scene holds them, runs frames on the engine stand-in and prints what the scripts did.
/// </summary>
public class Program
{
    /// <summary>
    /// Game seconds per frame for every Run and RunUntil here and for the single steps; at 0.1, one
    /// second of game time is ten frames.
    /// </summary>
    private const float STEP = 0.1f;

    public static void Main()
    {
        Console.WriteLine("== CFX_AutoDestructShuriken: particles end");
        EngineLoop.Reset();
        EngineLoop.BeginLoad();
        GameObject explosion = MakeParticles("Explosion", null, 1f);
        explosion.AddComponent<CFX_AutoDestructShuriken>();
        GameObject smoke = MakeParticles("Smoke", null, 2f);
        smoke.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        // EndLoad runs inside Logged, so anything the components print while the load finishes
        // shows up stamped with the game time.
        Logged(EngineLoop.EndLoad);
        // Both objects carry a non-looping particle system. Each report gives the game time at
        // which its condition first held, or about 5 s if it never did. The check explosion ==
        // null goes through UnityEngine.Object's equality, which reports a destroyed object as
        // null.
        Report("Explosion (1 s of particles) destroyed", RunUntil(() => explosion == null, 5f));
        Report("Smoke (2 s, OnlyDeactivate) deactivated", RunUntil(() => !smoke.activeSelf, 5f));
        // Tells deactivation apart from destruction: a deactivated object still compares unequal
        // to null.
        Console.WriteLine("  Smoke still exists: " + (smoke != null));

        Console.WriteLine("== CFX_AutodestructWhenNoChildren: children gone");
        EngineLoop.Reset();
        EngineLoop.BeginLoad();
        GameObject burst = new GameObject("Burst");
        burst.AddComponent<CFX_AutodestructWhenNoChildren>();
        // The two children of Burst carry 0.5 s and 1.5 s systems, so they can end at different
        // times and the two checks below can see first one child left and then none.
        MakeParticles("Spark A", burst.transform, 0.5f).AddComponent<CFX_AutoDestructShuriken>();
        MakeParticles("Spark B", burst.transform, 1.5f).AddComponent<CFX_AutoDestructShuriken>();
        Logged(EngineLoop.EndLoad);
        Report("Burst has 1 child left", RunUntil(() => burst.transform.childCount == 1, 5f));
        Report("Burst (no children left) destroyed", RunUntil(() => burst == null, 5f));

        Console.WriteLine("== CFX_AutoRotate, CFX_Demo_RandomDir, CFX_Demo_RandomDirectionTranslate");
        EngineLoop.Reset();
        // Seeding before the load fixes the random values the components draw, so the printed
        // angles and position repeat between runs.
        Random.InitState(7);
        EngineLoop.BeginLoad();
        GameObject wheel = new GameObject("Wheel");
        wheel.AddComponent<CFX_AutoRotate>().rotation = new Vector3(0f, 0f, 90f);
        GameObject debris = new GameObject("Debris");
        debris.AddComponent<CFX_Demo_RandomDir>();
        GameObject shard = new GameObject("Shard");
        shard.AddComponent<CFX_Demo_RandomDirectionTranslate>().gravity = true;
        Logged(EngineLoop.EndLoad);
        // Ten frames of 0.1 s; see Run.
        Run(1f);
        Console.WriteLine("  Wheel (90 deg/s about z) after 1 s: eulerAngles " + wheel.transform.eulerAngles);
        Console.WriteLine("  Debris random direction: eulerAngles " + debris.transform.eulerAngles);
        Console.WriteLine("  Shard (speed 30, forward axis, gravity) after 1 s: position " + shard.transform.position);

        Console.WriteLine("== CFX_Demo_RotateCamera");
        EngineLoop.Reset();
        EngineLoop.BeginLoad();
        GameObject center = new GameObject("Center");
        GameObject cam = new GameObject("Main Camera");
        cam.transform.position = new Vector3(0f, 0f, -10f);
        CFX_Demo_RotateCamera rotator = cam.AddComponent<CFX_Demo_RotateCamera>();
        rotator.rotationCenter = center.transform;
        Logged(EngineLoop.EndLoad);
        Run(3f);
        Console.WriteLine("  Camera (30 deg/s about Center) after 3 s: position " + cam.transform.position
            + ", eulerAngles " + cam.transform.eulerAngles);
        // rotating is static, so it is switched back on right after the check instead of staying
        // off for the rest of the process.
        CFX_Demo_RotateCamera.rotating = false;
        Run(1f);
        Console.WriteLine("  rotating = false, 1 s later: position " + cam.transform.position);
        CFX_Demo_RotateCamera.rotating = true;

        Console.WriteLine("== CFX_ShurikenThreadFix");
        EngineLoop.Reset();
        EngineLoop.BeginLoad();
        GameObject fireworks = new GameObject("Fireworks");
        // The parent starts inactive and is switched on only after EndLoad, so Trail's emission
        // and playing flags can be printed right after the activation and again one frame later.
        fireworks.SetActive(false);
        fireworks.AddComponent<CFX_ShurikenThreadFix>();
        ParticleSystem trail = MakeParticles("Trail", fireworks.transform, 2f).GetComponent<ParticleSystem>();
        trail.playOnAwake = false;
        Logged(EngineLoop.EndLoad);
        fireworks.SetActive(true);
        Console.WriteLine("  enabled: Trail emission " + trail.enableEmission + ", playing " + trail.isPlaying);
        Run(STEP);
        Console.WriteLine("  next frame: Trail emission " + trail.enableEmission + ", playing " + trail.isPlaying);

        Console.WriteLine("== OnCreatedDelegateExample, ReallySimpleAudioSpawner, OnSpawnedExample");
        EngineLoop.Reset();
        Random.InitState(7);
        EngineLoop.BeginLoad();
        new GameObject("Listener").AddComponent<OnCreatedDelegateExample>();
        GameObject blip = new GameObject("Blip");
        // The pool prefab is kept inactive. The pool registers blip's transform, and the spawner
        // refers to its AudioSource.
        blip.SetActive(false);
        AudioSource blipSource = blip.AddComponent<AudioSource>();
        // 44100 samples on one channel at 44100 Hz make a one-second clip.
        blipSource.clip = AudioClip.Create("blip", 44100, 1, 44100, false);
        blipSource.playOnAwake = false;
        blip.AddComponent<OnSpawnedExample>();
        GameObject audio = new GameObject("Audio");
        SpawnPool audioPool = audio.AddComponent<SpawnPool>();
        audioPool.poolName = "Audio";
        audioPool.AddPrefab(blip.transform);
        audio.AddComponent<ReallySimpleAudioSpawner>().prefab = blipSource;
        Logged(EngineLoop.EndLoad);
        // Run(4.05f) makes 41 frames, since t takes the values 0, 0.1, …, 4.0, all below 4.049.
        Run(4.05f);
        // The true argument includes inactive children, so instances the pool has deactivated are
        // printed too.
        foreach (AudioSource source in audio.GetComponentsInChildren<AudioSource>(true))
        {
            Console.WriteLine("  " + source.name + ": " + string.Join(", ", source.history) + "; pitch now " + source.pitch.ToString("0.00"));
        }

        Console.WriteLine("== ReallySimpleParticleSpawner, ParticleWaitTest, OnSpawnedExample");
        EngineLoop.Reset();
        EngineLoop.BeginLoad();
        GameObject spark = MakeParticles("Spark", null, 0.5f);
        spark.SetActive(false);
        spark.AddComponent<OnSpawnedExample>();
        GameObject puff = MakeParticles("Puff", null, 2.5f);
        puff.SetActive(false);
        puff.AddComponent<OnSpawnedExample>();
        GameObject particles = new GameObject("Particles");
        SpawnPool particlePool = particles.AddComponent<SpawnPool>();
        particlePool.poolName = "Particles";
        particlePool.AddPrefab(spark.transform);
        particlePool.AddPrefab(puff.transform);
        // Spawner gets the Particles pool, the Spark system and a 2 s interval, at (2, 1, 0);
        // WaitTest gets the same pool and the Puff system.
        ReallySimpleParticleSpawner spawner = new GameObject("Spawner").AddComponent<ReallySimpleParticleSpawner>();
        spawner.poolName = "Particles";
        spawner.prefab = spark.GetComponent<ParticleSystem>();
        spawner.spawnInterval = 2f;
        spawner.transform.position = new Vector3(2f, 1f, 0f);
        ParticleWaitTest waitTest = new GameObject("WaitTest").AddComponent<ParticleWaitTest>();
        waitTest.particlesPoolName = "Particles";
        waitTest.particleSystemPrefab = puff.GetComponent<ParticleSystem>();
        Logged(EngineLoop.EndLoad);
        // 55 frames. childCount counts every instance under the pool object, while CountActive
        // counts only those whose own active flag is set.
        Run(5.5f);
        Console.WriteLine("  at 5.5 s: " + particles.transform.childCount + " instances in the pool, "
            + CountActive(particles.transform) + " active");

        Console.WriteLine("== TMPro.Examples.VertexShakeB");
        EngineLoop.Reset();
        Random.InitState(7);
        EngineLoop.BeginLoad();
        GameObject title = new GameObject("Title");
        TextMeshPro text = title.AddComponent<TextMeshPro>();
        text.text = "Hi";
        title.AddComponent<VertexShakeB>();
        Logged(EngineLoop.EndLoad);
        // Captured after the load, once the text is laid out; vertices 0 and 2 are opposite
        // corners of the first character's quad.
        TMP_MeshInfo mesh = text.textInfo.meshInfo[0];
        Console.WriteLine("  'H' laid out: corners " + mesh.vertices[0] + " and " + mesh.vertices[2]);
        for (int pass = 1; pass <= 2; pass++)
        {
            Run(STEP);
            // Reads the vertices back from the Mesh after each frame, to compare with the laid-out
            // positions printed before the loop.
            Vector3[] shaken = mesh.mesh.vertices;
            Console.WriteLine("  pass " + pass + ", 'H' shaken: corners " + shaken[0] + " and " + shaken[2]);
        }

        Console.WriteLine("== DebugButton");
        // No BeginLoad or EndLoad here: the objects are built directly and the button is driven by
        // hand.
        EngineLoop.Reset();
        GameObject debug = new GameObject("Debug");
        DebugButton debugButton = debug.AddComponent<DebugButton>();
        Button button = debug.AddComponent<Button>();
        // Wires the button to the handler the way a scene's click event would, so the Invoke below
        // goes through that path.
        button.onClick.AddListener(debugButton.ClickEvent);
        debugButton.OnPressed += () => Console.WriteLine("  OnPressed raised");
        button.onClick.Invoke();
        // Calls the handler directly with an object and a button type, with its console output
        // stamped.
        Logged(() => debugButton.OnPressedEvent(debug, DebugManager.DebugButtonType.INCREASE_BUTTON));
    }

    /// <summary>
    /// Builds a named object, parented only when parent is given, with a non-looping particle
    /// system of the given duration; MakeParticles("Spark", null, 0.5f) gives a 0.5 s system at the
    /// root.
    /// </summary>
    private static GameObject MakeParticles(string name, Transform parent, float duration)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        ParticleSystem system = go.AddComponent<ParticleSystem>();
        system.duration = duration;
        system.loop = false;
        return go;
    }

    private static void Run(float seconds)
    {
        // The 0.001 margin absorbs float drift in t. For Run(1f), t after ten steps may land just
        // under 1.0, and without the margin an eleventh frame could run; with it, exactly ten
        // frames run.
        for (float t = 0f; t < seconds - 0.001f; t += STEP)
        {
            Logged(Frame);
        }
    }

    private static float RunUntil(Func<bool> done, float maxSeconds)
    {
        // done is tested before each frame, so a condition that already holds returns the current
        // time without running a frame; with maxSeconds 5, at most 50 frames run.
        for (float t = 0f; t < maxSeconds && !done(); t += STEP)
        {
            Logged(Frame);
        }
        // Time.time is the engine's game clock after the last frame, which is what Report prints.
        return Time.time;
    }

    private static void Frame()
    {
        EngineLoop.RunFrame(STEP);
    }

    // Prints what the scripts log during the call, stamped with the game time.
    private static void Logged(Action call)
    {
        // Console.Out is swapped for a StringWriter only for the duration of the call, and
        // restored before printing so the stamped lines reach the real console.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        call();
        Console.SetOut(console);
        // Empty entries are dropped, and TrimEnd strips a carriage return left by a "\r\n" line
        // ending.
        foreach (string line in log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries))
        {
            Console.WriteLine("  " + Time.time.ToString("0.00") + " s  " + line.TrimEnd());
        }
    }

    private static void Report(string what, float time)
    {
        // Shows one decimal, as in "1.0 s".
        Console.WriteLine("  " + what + " at " + time.ToString("0.0") + " s");
    }

    /// <summary>
    /// Counts only direct children whose own active flag is set; a child that is active itself
    /// under an inactive parent still counts.
    /// </summary>
    private static int CountActive(Transform parent)
    {
        int count = 0;
        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).gameObject.activeSelf)
            {
                count++;
            }
        }
        return count;
    }
}
