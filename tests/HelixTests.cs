/*
 * Drives the Helix scene, where dragging a finger turns the tower so the ball drops ring by ring.
 * Open writes the saved level and starts the scene, and Rings shortens the tower. Round steers the
 * ball frame by frame, using Start, Len, Clear, Gap and Death to find where each ring's parts,
 * gaps and death parts lie. The tests check winning and its rewards, the ring count and reward per
 * level, the ring layout, losing on a death part with the video second chance, and the music and
 * ball-select screens. The static x carries the finger's screen position from one frame of a Round
 * to the next.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static System.FormattableString;

public class HelixTests
{
    static HelixGame G { get { return HelixGame.Instance; } }
    /// <summary>
    /// Screen x of the dragging finger, kept in (0, 720] by Round.
    /// </summary>
    static float x;

    static HelixGame Open(int level)
    {
        // The startup scene gives fresh data first. The level preference is then written and Helix
        // restarted with keepData, so the level is read at start.
        Play.Start(Scenes.Startup, 0);
        PlayerPrefs.SetInt("HelixGame_CurrentLevel", level);
        Play.Start("Helix", 2, keepData: true);
        return G;
    }

    /// <summary>A short level: the same rules with fewer rings (through the scene's base ring count).</summary>
    static void Rings(int n) { G.basicCountBlocks -= G.maxBlockInTower - n; G.BtnReset(); }

    /// <summary>
    /// Unity's y rotation turns the opposite way to atan2(z, x), so the angle is negated to get the
    /// part's start in world degrees.
    /// </summary>
    static float Start(HelixPart p) { return -p.transform.eulerAngles.y; }
    /// <summary>
    /// Each 18 mesh vertices count as one 10-degree unit, and integer division drops a partial
    /// unit: 54 vertices give 3 units, or 30 degrees.
    /// </summary>
    static float Len(HelixPart p) { return p.mc.sharedMesh.vertexCount / 18 * 10f; }
    /// <summary>
    /// A full ring of 360 degrees is 36 units.
    /// </summary>
    static int Units(HelixBlock b) { return (int)b.parts.Sum(Len) / 10; }

    /// <summary>Degrees from the world angle phi (atan2 of z, x) to the ring's nearest part; 0 on a part.</summary>
    static float Clear(HelixBlock b, float phi)
    {
        float d = 360;
        foreach (HelixPart p in b.parts)
        {
            // phi measured from the part's start, wrapped to [0, 360): phi 10 with a start of 350
            // gives 20, which lies on any part at least 20 degrees long.
            float rel = Mathf.Repeat(phi - Start(p), 360);
            if (rel <= Len(p)) return 0;
            // The distance is the smaller of the way past the part's end and the way back to its
            // start. A ring with no parts keeps 360.
            d = Mathf.Min(d, Mathf.Min(rel - Len(p), 360 - rel));
        }
        return d;
    }

    /// <summary>
    /// Returns the whole-degree angle farthest from every part, the middle of the widest opening.
    /// OrderByDescending keeps ties in order, so a ring with no opening gives 0.
    /// </summary>
    static float Gap(HelixBlock b) { return Enumerable.Range(0, 360).OrderByDescending(a => Clear(b, a)).First(); }

    static float? Death(HelixBlock b)
    {
        HelixPart p = b.parts.FirstOrDefault(q => q.isDeath);
        // Midpoint of the first death part, or null when the ring has none.
        return p ? Start(p) + Len(p) / 2 : (float?)null;
    }

    /// <summary>
    /// One finger on the screen turns the ring below the ball until the aimed angle is under it (the ball is at 270 degrees),
    /// until the round ends: gaps, or death parts once deathAfter rings have passed.
    /// </summary>
    static void Round(int deathAfter = 999, int frames = 900)
    {
        x = 360;
        // The finger goes down at mid-screen and stays down for the whole round.
        Play.Do("down 360 100");
        Transform ball = G.ball.transform;
        for (int f = 0; f < frames && G.isStarted; f++)
        {
            // The first ring not yet thrown is the one the ball meets next; it is null once all
            // are gone.
            HelixBlock b = G.blocks.FirstOrDefault(k => !k.isThrown);
            // After deathAfter passed rings, the aim is a death part if the ring has one;
            // otherwise it is the widest gap. With no ring left, the aim is 270, so nothing is
            // dragged.
            float phi = b == null ? 270 : (G.blocksWasPassed >= deathAfter ? Death(b) : null) ?? Gap(b);
            float d = Mathf.DeltaAngle(270, phi);
            // No drag is made when the aim is within a degree of the ball, or while the ball is
            // less than 0.26 above the ring, so the ring is not turned that close to the ball.
            if (b == null || Mathf.Abs(d) < 1 || ball.position.y < b.transform.position.y + 0.26f) { Engine.Step(); continue; }
            // Treats rotateSpeed / Screen.width times the frame time as degrees turned per pixel,
            // so d divided by it is the pixel move this frame.
            x += d / (G.rotateSpeed / Screen.width * Engine.FrameTime);
            // Adds or removes 720 to keep x in (0, 720].
            x = x <= 0 ? x + 720 : x > 720 ? x - 720 : x;
            Play.Do(Invariant($"drag {x} 100"));
        }
        Play.Do(Invariant($"up {x} 100"));
        // The loop stops at the frame limit or when the game stops; a Round must end the game, by
        // winning or losing.
        Assert.False(G.isStarted);
    }

    [Fact]
    public void DraggingTheTowerDropsTheBallRingByRingToAWin()
    {
        Open(1);
        Assert.Equal(10, G.blocks.Count);
        Engine.Frames(10);
        Assert.True(G.ball.verticalSpeed > 0);
        Assert.Single(G.blocks[0].parts.SelectMany(p => p.blots));
        Round();
        Assert.True(Play.Find("UI Root/Win").activeSelf);
        Assert.Equal("Level 1 Passed", Play.Get<UILabel>("UI Root/Win/Label").text);
        Assert.Equal(2, PlayerPrefs.GetInt("HelixGame_CurrentLevel"));
        // 14 rings are paid at level 1's 6 per ring.
        Assert.Equal(14 * 6, PlayerPrefs.GetInt("shopcurrency"));
        Assert.Equal(1f, Play.Get<UI2DSprite>("UI Root/Game/Progress").fillAmount);
        Assert.Equal("+ 6", Play.Get<UILabel>("UI Root/Game/Rewards/Reward(Clone)/Label").text);
        Assert.False(Play.Find("UI Root/Game/Select").activeSelf);
        Assert.True(G.fireworksParticles.All(p => p.isPlaying));
        Assert.NotEqual(0f, G.rotateObject.eulerAngles.y);
        Assert.True(Camera.main.transform.position.y < -30f);
        int ads = AdMob.InterstitialsShown;

        // Next starts level 2. Rings(3) makes it short, and finishing it shows one interstitial.
        Play.Do("click UI Root/Win/Next");
        Assert.False(Play.Find("UI Root/Win").activeSelf);
        Assert.Equal("2", Play.Get<UILabel>("UI Root/Game/CurLevel/Label").text);
        Assert.True(G.ball.transform.position.y > 1.1f && Camera.main.transform.position.y > 2.9f);
        Assert.True(Play.Find("UI Root/Game/Select").activeSelf);
        Rings(3);
        Round();
        Assert.Equal(ads + 1, AdMob.InterstitialsShown);
        Assert.Equal(3, PlayerPrefs.GetInt("HelixGame_CurrentLevel"));
        Play.NoErrors();
    }

    [Theory]
    [InlineData(1, 15, 6)]
    [InlineData(12, 21, 8)]
    [InlineData(60, 42, 18)]
    [InlineData(250, 62, 56)]
    public void RingCountAndRewardPerRingGrowWithTheLevel(int level, int rings, int reward)
    {
        Open(level);
        Assert.Equal(rings, G.maxBlockInTower);
        Assert.Equal(reward, G.rewardPerBlock);
        Assert.Equal((level + 1).ToString(), Play.Get<UILabel>("UI Root/Game/NextLevel/Label").text);
    }

    [Fact]
    public void FirstAndLastRingsAreSafeAndOnlyTheLastHasNoGap()
    {
        Open(200);
        Rings(7);
        var rings = G.blocks;
        // In a tower of 7 rings, index 3 is a center ring.
        Assert.Equal(new[] { PositionInfo.First, PositionInfo.Center, PositionInfo.Last }, new[] { rings[0], rings[3], rings[6] }.Select(b => b.posInfo));
        Assert.DoesNotContain(rings[0].parts.Concat(rings[6].parts), p => p.isDeath);
        Assert.All(rings.Skip(1).Take(5), b => Assert.Contains(b.parts, p => p.isDeath));
        // In 10-degree units, the six upper rings cover at most 320 degrees and so leave a gap,
        // while the last covers all 36.
        Assert.All(rings.Take(6), b => Assert.True(Units(b) <= 32));
        Assert.Equal(36, Units(rings[6]));
        Play.NoErrors();
    }

    [Fact]
    public void ADeathPartLosesAndTheVideoSecondChanceGoesOnOnceARound()
    {
        Open(30);
        // Round(10) steers onto a death part once 10 rings have passed.
        Round(10);
        int passed = G.blocksWasPassed;
        Assert.True(Play.Find("UI Root/Lose").activeSelf);
        // The percent truncates passed / 29 * 100: 10 passed rings give 34.48, shown as 34.
        Assert.Equal((int)(passed / 29f * 100) + "% Completed", Play.Get<UILabel>("UI Root/Lose/Percent").text);
        Assert.True(Play.Find("UI Root/SecondChance").activeSelf);
        HelixBlock lost = G.loseBlock;

        // The video second chance restarts play, removes the death parts from the losing ring,
        // stores a time stamp and sends the ball upward.
        Play.Do("click UI Root/SecondChance/Video");
        Assert.True(G.isStarted);
        Assert.False(Play.Find("UI Root/Lose").activeSelf || Play.Find("UI Root/SecondChance").activeSelf);
        Assert.DoesNotContain(lost.parts, p => p.isDeath);
        Assert.True(PlayerPrefs.HasKey("timebaseditem_1_last_time"));
        Assert.True(G.ball.verticalSpeed > 5);

        // Round(0) aims at death parts at once, and the second loss offers no second chance.
        Round(0);
        Assert.True(Play.Find("UI Root/Lose").activeSelf);
        Assert.False(Play.Find("UI Root/SecondChance").activeSelf);
        Play.NoErrors();
    }

    [Theory]
    [InlineData(2, 6)]
    [InlineData(3, 0)]
    public void NoSecondChanceUpToLevelTwoOrFiveRings(int level, int after)
    {
        Open(level);
        // Level 2 dies after 6 rings and level 3 at once; neither case may offer a second chance.
        Round(after);
        Assert.True(Play.Find("UI Root/Lose").activeSelf);
        Assert.True(G.blocksWasPassed <= 5 || level <= 2);
        Assert.False(Play.Find("UI Root/SecondChance").activeSelf);
        // Retry starts again with no rings passed.
        Play.Do("click UI Root/Lose/Retry");
        Assert.True(G.isStarted);
        Assert.Equal(0, G.blocksWasPassed);
    }

    [Fact]
    public void MusicToggleIsSavedAndBallSelectPausesTheGame()
    {
        Open(1);
        // Music off is saved as 0, hides the music object and switches the sprite; a restart keeps
        // it off.
        Play.Do("click UI Root/Game/Music");
        Assert.Equal(0, PlayerPrefs.GetInt("HelixGame_IsMusicOn"));
        Assert.False(Play.Find("Helix/Music").activeSelf);
        Assert.Equal("music_off", Play.Get<UI2DSprite>("UI Root/Game/Music").sprite2D.name);
        Play.Start("Helix", 2, keepData: true);
        Assert.False(Play.Find("Helix/Music").activeSelf);
        Play.Do("click UI Root/Game/Music");
        Assert.True(Play.Get<AudioSource>("Helix/Music").isPlaying);

        // Ball select pauses by setting timeScale to 0, so the ball stays still over 5 frames.
        Play.Do("click UI Root/Game/Select");
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Play.Find("UI Root/Game").activeSelf || Play.Find("UI Root/Back").activeSelf);
        Vector3 at = G.ball.transform.position;
        Engine.Frames(5);
        Assert.Equal(at, G.ball.transform.position);
        Play.Do("click UI Root/Select/Scroll/Grid/Ball 2");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.Find("UI Root/Select").activeSelf);
        // Passing true includes inactive renderers, so the list shows that only the third ball
        // mesh is active.
        Assert.Equal(new[] { false, false, true, false }, G.ball.GetComponentsInChildren<MeshRenderer>(true).Select(r => r.gameObject.activeSelf));
        Play.NoErrors();
    }
}
