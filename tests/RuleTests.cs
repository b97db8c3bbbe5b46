/*
 * Checks the rules the job tests lean on, straight against scene components instead of through
 * commands: the spawner's colour picks, how wheel angles map to colours and baskets, the unsigned
 * modulo helper and how the spawn interval follows the score.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: colour picks, the wheel's segments and the difficulty.</summary>
public class RuleTests : SceneTests
{
    [Fact]
    public void ColourPicksBumpTheFourthRepeatAndFoldBackToRed()
    {
        SpawnManager spawner = Find("TurretSpawner").GetComponent<SpawnManager>();
        // pickBulletColor is not public, so it is fetched by reflection and called 100000 times;
        // no pick may be a gap, and no colour may come four times running.
        MethodInfo pick = typeof(SpawnManager).GetMethod("pickBulletColor", BindingFlags.Instance | BindingFlags.NonPublic);
        BulletType[] picks = Enumerable.Range(0, 100000).Select(_ => (BulletType)pick.Invoke(spawner, null)).ToArray();
        Assert.DoesNotContain(BulletType.GAP, picks);
        for (int i = 3; i < picks.Length; i++)
        {
            Assert.False(picks[i] == picks[i - 1] && picks[i] == picks[i - 2] && picks[i] == picks[i - 3], "four in a row at " + i);
        }
    }

    [Fact]
    public void WheelSegmentsAndGapsWrapAround()
    {
        WheelController wheel = Find("TurretWheel").GetComponent<WheelController>();
        // Each pair is a wheel yaw and the colour it must report: red holds to 21.5, 22 is a gap,
        // yellow starts at 22.5, -10 wraps to blue and 359.5 is a gap.
        foreach ((float angle, BulletType colour) in new[] { (0f, BulletType.RED), (21.5f, BulletType.RED), (22f, BulletType.GAP), (22.5f, BulletType.YELLOW), (-10f, BulletType.BLUE), (359.5f, BulletType.GAP) })
        {
            wheel.transform.localEulerAngles = new Vector3(0f, angle, 0f);
            Assert.Equal(colour, wheel.GetWheelColor());
        }
        // With the wheel at 350, angle 40 must give basket 1, -10 basket 15 and 32 no basket.
        wheel.transform.localEulerAngles = new Vector3(0f, 350f, 0f);
        Assert.Same(wheel.baskets[1], wheel.GetBasketAt(40f));
        Assert.Same(wheel.baskets[15], wheel.GetBasketAt(-10f));
        Assert.Null(wheel.GetBasketAt(32f));
        // Expected results are never negative: -30 gives 330, a tiny negative gives 0 instead of
        // 360, and -7 mod 3 gives 2.
        Assert.Equal(330f, MathUtils.UnsignedModulo(-30f, 360f));
        Assert.Equal(0f, MathUtils.UnsignedModulo(-0.0005f, 360f));
        Assert.Equal(2, MathUtils.UnsignedModulo(-7, 3));
    }

    [Fact]
    public void TheSpawnIntervalShrinksEveryThreePointsDownToItsFloor()
    {
        Run("call GameState GameState.NewGame", "set GameState GameState.score 2");
        // At score 2 the interval is still 3 seconds, and at 3 it has been divided once by 1.1.
        Assert.Equal(3f, State.spawnFrequency);
        Run("set GameState GameState.score 3");
        Assert.Equal(3f / 1.1f, State.spawnFrequency, 0.0001f);
        // The score is set to each value up to 100 in turn, and the interval must end held at 0.2;
        // 3 divided by 1.1 twenty-nine times is the first result below 0.2.
        for (int score = 4; score <= 100; score++)
        {
            State.score = score;
        }
        Assert.Equal(0.2f, State.spawnFrequency);
    }
}
