/*
 * Tests the game's spawners on the stub engine. Each test builds one spawner as the Inspector
 * would and advances the clock in 0.02 s frames with RunUntil. At chosen times it checks the
 * clones that Instantiate made: how many there are, their names, positions and renderers. The
 * constructor clears the scene and the clock before each test, so every asserted time counts from
 * 0.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time on the global scene, each from an empty one.
public class JobTests
{
    /// <summary>
    /// At 50 frames a second a check can only land within one frame of an event, so the tests
    /// sample 0.1 s before and after an expected time rather than at it.
    /// </summary>
    private const float Frame = 0.02f;

    public JobTests()
    {
        Engine.Clear();
    }

    private static void RunUntil(float time)
    {
        // Stops at the first frame whose summed clock reaches the target. Float drift can leave it
        // a hair above or below a whole time, which is another reason the checks avoid exact
        // edges.
        while (Time.time < time)
        {
            Engine.Frame(Frame);
        }
    }

    private static GameObject[] Clones()
    {
        // Prefab originals sit in the scene too, but only Instantiate adds the "(Clone)" suffix,
        // so they are left out.
        return Engine.objects.Where(o => o.name.EndsWith("(Clone)")).ToArray();
    }

    // Saws and pickups stand at whole units, x from -9 to 8 and y from -5 to 4.
    private static void AssertWholeUnits(Vector3 p)
    {
        Assert.Equal(MathF.Round(p.x), p.x);
        Assert.Equal(MathF.Round(p.y), p.y);
        Assert.InRange(p.x, -9, 8);
        Assert.InRange(p.y, -5, 4);
    }

    private static SpawnBolaEspinho Balls()
    {
        SpawnBolaEspinho balls = new GameObject("Spawner").AddComponent<SpawnBolaEspinho>();
        balls.original = new GameObject("Left");
        balls.originalDiretia = new GameObject("Right");
        balls.player = new GameObject("Player");
        balls.telaRestart = new GameObject("Restart");
        balls.telaRestart.SetActive(false);
        balls.spawn = 1;
        balls.tempoSpawn1 = 4;
        balls.tempoSpawn2 = 8;
        balls.tempoSpawn3 = 12;
        return balls;
    }

    [Fact]
    public void SpikeBallsAlternateSidesAndTheCycleStartsOver()
    {
        Balls();
        RunUntil(0.9f);
        Assert.Empty(Clones());
        // At 17 s the last ball goes and the clock starts over.
        foreach ((float time, string name, float x) in new[] { (2f, "Left", -14.32f), (6f, "Right", 14.32f), (10f, "Left", -14.32f), (14f, "Right", 14.32f), (17.5f, null, 0f), (18.5f, "Left", -14.32f) })
        {
            RunUntil(time);
            if (name == null)
            {
                Assert.Empty(Clones());
                continue;
            }
            // Single also proves the previous ball was gone before the next one was sampled.
            GameObject ball = Assert.Single(Clones());
            Assert.Equal(name + "(Clone)", ball.name);
            Assert.Equal(x, ball.transform.position.x);
            Assert.InRange(ball.transform.position.y, -6.37f, 0f);
        }
    }

    [Fact]
    public void RestartScreenComesOnOneAndAHalfSecondsAfterThePlayerDies()
    {
        SpawnBolaEspinho balls = Balls();
        // The player dies at 3 s, so the screen is expected between 4.4 and 4.6 s, 1.5 s later
        // give or take a frame.
        RunUntil(3);
        Assert.False(balls.telaRestart.activeSelf);
        UnityEngine.Object.Destroy(balls.player);
        RunUntil(4.4f);
        Assert.False(balls.telaRestart.activeSelf);
        RunUntil(4.6f);
        Assert.True(balls.telaRestart.activeSelf);
    }

    [Fact]
    public void EachWallSpikeSlidesInHoldsAndSlidesBackWithTwoSounds()
    {
        const float d = 0.5f;
        // For the right spike, rest is 11.96 and stop 10.81, a travel of 1.15. For the bottom
        // spike, rest is -7.69 and stop -6.61, a travel of 1.08.
        float[] rest = { 12.46f - d, -12.46f + d, -7.69f, 7.69f };
        float[] stop = { 11.31f - d, -11.31f + d, -6.61f, 6.61f };
        SpawnEspinhos spawner = new GameObject("Espinhos").AddComponent<SpawnEspinhos>();
        spawner.diferencaTelas = d;
        spawner.tempoSpawn = 3;
        spawner.somSpikes = new AudioClip { name = "somSpikes" };
        spawner.spikes = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            spawner.spikes[i] = new GameObject("Spike" + i);
            spawner.spikes[i].transform.position = i < 2 ? new Vector3(rest[i], 0, 0) : new Vector3(0, rest[i], 0);
        }
        // How far spike i stands in from its rest, along the way it slides in.
        Func<int, float> depth = i =>
        {
            Vector3 p = spawner.spikes[i].transform.position;
            // The sign makes inward movement positive on every side. For the right spike at x 11.5
            // the depth is (11.5 - 11.96) * -1 = 0.46.
            return ((i < 2 ? p.x : p.y) - rest[i]) * Math.Sign(stop[i] - rest[i]);
        };
        StringWriter console = new StringWriter();
        Console.SetOut(console);
        // Counts sounds through the console, since the stub's PlayClipAtPoint prints one line per
        // clip.
        Func<int> sounds = () => console.ToString().Split('\n').Count(line => line.Contains("somSpikes"));

        bool[] seen = new bool[4];
        // The next spike comes tempoSpawn after the last one starts back, the first one after the start.
        float retreat = 0;
        // The spike is picked at random, so the loop runs until all four have been seen. The cap
        // of 60 cycles bounds the test.
        for (int cycle = 0; cycle < 60 && seen.Contains(false); cycle++)
        {
            int soundsBefore = sounds();
            int moving = -1;
            // A 30 s limit keeps the wait finite. If no spike moves by then, moving stays -1 and
            // the assertion below fails.
            float limit = Time.time + 30;
            while (moving < 0 && Time.time < limit)
            {
                Engine.Frame(Frame);
                // The 0.001 threshold ignores float noise at rest. -1 is returned when no spike
                // has moved in.
                moving = Enumerable.Range(0, 4).FirstOrDefault(i => depth(i) > 0.001f, -1);
            }
            Assert.NotEqual(-1, moving);
            float start = Time.time;
            // retreat starts at 0, so the first spike is expected about 3 s after the start.
            Assert.InRange(start - retreat, spawner.tempoSpawn - 0.1f, spawner.tempoSpawn + 0.1f);
            float deepest = 0;
            while (depth(moving) > 0.001f && Time.time < start + 30)
            {
                deepest = Math.Max(deepest, depth(moving));
                Engine.Frame(Frame);
            }
            float travel = Math.Abs(stop[moving] - rest[moving]);
            // The spike may overshoot its stop by up to 0.03, about one frame's movement.
            Assert.InRange(deepest, travel - 0.001f, travel + 0.03f);
            // Example: the right spike's excursion should last 2 * 1.15 + 5 = 7.3 s. That is a
            // slide each way taking as many seconds as the travel in units, plus a 5 s hold.
            Assert.InRange(Time.time - start, 2 * travel + 5 - 0.1f, 2 * travel + 5 + 0.1f);
            // This is the moment the spike starts back, after sliding in for travel seconds and
            // holding 5 s.
            retreat = start + travel + 5;
            Assert.Equal(2, sounds() - soundsBefore);
            RunUntil(Time.time + 1);
            // One second later the spike must be back at rest within 0.03.
            Assert.InRange(depth(moving), -0.03f, 0.001f);
            seen[moving] = true;
        }
        Assert.DoesNotContain(false, seen);
    }

    [Fact]
    public void SawsComeAndGoAndTheSecondWaitsForItsRelease()
    {
        SpawnSaw saws = new GameObject("Saws").AddComponent<SpawnSaw>();
        saws.saw = new GameObject("Saw");
        saws.saw.AddComponent<SpriteRenderer>();
        saws.tempoDeSpawn = 2;
        RunUntil(1.9f);
        Assert.Empty(Clones());
        RunUntil(2.1f);
        GameObject saw = Assert.Single(Clones());
        AssertWholeUnits(saw.transform.position);
        Assert.Equal(1, saw.GetComponent<SpriteRenderer>().sortingOrder);
        // Exactly one saw from 2.1 s through 10.4 s, none at 10.6 s and one again by 12.6 s.
        RunUntil(10.4f);
        Assert.Single(Clones());
        RunUntil(10.6f);
        Assert.Empty(Clones());
        RunUntil(12.6f);
        Assert.Single(Clones());
        // The release comes at 12.6 s, yet the second saw is only expected between 19.5 and 19.7
        // s.
        saws.liberarSerra2 = true;
        RunUntil(19.5f);
        Assert.Single(Clones());
        RunUntil(19.7f);
        Assert.Equal(2, Clones().Length);
    }

    [Fact]
    public void TimePickupsShowASpriteAndGoAtFiveSecondsOrWhenTaken()
    {
        SpawnTempos tempos = new GameObject("Tempos").AddComponent<SpawnTempos>();
        tempos.tempo = new GameObject("Tempo");
        tempos.tempo.AddComponent<SpriteRenderer>();
        // Three distinct instances let IndexOf tell which sprite the pickup shows. tempoPego must
        // be that index plus one.
        tempos.varivelImgTempo = new[] { new Sprite(), new Sprite(), new Sprite() };
        RunUntil(1.9f);
        Assert.Empty(Clones());
        RunUntil(2.1f);
        GameObject pickup = Assert.Single(Clones());
        AssertWholeUnits(pickup.transform.position);
        SpriteRenderer renderer = pickup.GetComponent<SpriteRenderer>();
        int index = Array.IndexOf(tempos.varivelImgTempo, renderer.sprite);
        Assert.InRange(index, 0, 2);
        Assert.Equal(index + 1, tempos.tempoPego);
        Assert.Equal(1, renderer.sortingOrder);
        RunUntil(4.9f);
        Assert.Single(Clones());
        RunUntil(5.1f);
        Assert.Empty(Clones());
        RunUntil(7.1f);
        Assert.Single(Clones());
        // Once taken, the pickup must go within 0.1 s and pegou must be reset. The next pickup
        // comes between 9.0 and 9.3 s, about 2 s after the take rather than after a 5 s timeout.
        tempos.pegou = true;
        RunUntil(7.2f);
        Assert.Empty(Clones());
        Assert.False(tempos.pegou);
        RunUntil(9.0f);
        Assert.Empty(Clones());
        RunUntil(9.3f);
        Assert.Single(Clones());
    }

    [Fact]
    public void RopeRunsFromThePlayerToTheAnchorAndFollowsBoth()
    {
        GameObject player = new GameObject("Player");
        TerraRender rope = player.AddComponent<TerraRender>();
        rope.lineRender = player.AddComponent<LineRenderer>();
        rope.terra = new GameObject("Terra").AddComponent<Rigidbody2D>();
        // Two pairs of ends, one frame each, check that both line ends follow their sources every
        // frame.
        foreach ((Vector3 end0, Vector2 end1) in new[] { (new Vector3(-2, 0, 0), new Vector2(1, 5)), (new Vector3(3, -1, 0), new Vector2(4, 2)) })
        {
            player.transform.position = end0;
            rope.terra.position = end1;
            Engine.Frame(Frame);
            Assert.Equal(end0, rope.lineRender.GetPosition(0));
            // The cast uses the implicit conversion, which sets z to 0.
            Assert.Equal((Vector3)end1, rope.lineRender.GetPosition(1));
        }
        Assert.Equal("Foreground", rope.lineRender.sortingLayerName);
        Assert.Equal(1, rope.lineRender.sortingOrder);
    }
}
