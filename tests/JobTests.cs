/*
 * Plays each job through Scene.Run on a scene that is rebuilt before every test, because xUnit
 * makes a new JobTests for each test and its constructor calls Scene.Build. The helpers look up
 * the active player, ball, camera rig and goal text on every use instead of keeping them. Each
 * held-key command also adds one frame with the key released. StepUntil and Engine.Step advance
 * single frames where a test has to watch a change as it happens. The engine has no gravity or
 * bounce, so a velocity that stays equal across frames shows that no script added force.
 */
using System;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of shared/DESIGN.md, played on the scene that example/ builds.</summary>
public class JobTests
{
    public JobTests() => Scene.Build();

    /// <summary>
    /// Each command's Status string is discarded, because the tests read state directly.
    /// </summary>
    static void Play(params string[] lines) => Array.ForEach(lines, line => Scene.Run(line));
    static PlayerCtrl Player => GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
    static Rigidbody Ball => GameObject.FindWithTag("Ball").GetComponent<Rigidbody>();
    static CameraCtrl Rig => GameObject.Find("Camera Rig").GetComponent<CameraCtrl>();
    static float Offset => Rig.vcam.GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset.x;
    static GameObject GoalText => GameObject.Find("Canvas").transform.Find("GoalText").gameObject;
    static Vector3 Spot(string spawner) => GameObject.Find(spawner).transform.position;

    static void StepUntil(Func<bool> done)
    {
        // The condition gets at most 100 frames, or 2 s, to come true before the assertion fails.
        for (int i = 0; i < 100 && !done(); i++) Engine.Step();
        Assert.True(done());
    }

    [Fact]
    public void PowerRisesPastTheCheckAndLocksOnRelease()
    {
        // "Space 3" is 150 held frames plus one released frame. The second charge must leave the
        // locked power unchanged.
        Play("Space 3");
        Assert.Equal(101, Player.ballPower, 3);
        Assert.Equal(1, GameManager.instance.powerGauge.fillAmount, 3);
        Play("Space 0.5");
        Assert.Equal(101, Player.ballPower, 3);
    }

    [Fact]
    public void SpinRisesOnceThePowerIsLocked()
    {
        // "Space 0.2" holds the key for ten frames, and the 50-frame "Space 1" that follows acts
        // only on spin.
        Play("Space 0.2", "Space 1");
        Assert.Equal(50, Player.ballRotate, 3);
        Assert.Equal(0.5f, GameManager.instance.rotateGauge.fillAmount, 3);
        Assert.Equal(0.1f, GameManager.instance.powerGauge.fillAmount, 3);
    }

    [Fact]
    public void AimTurnsAt10ASecondWithinItsClampUntilPowerIsCharged()
    {
        float cameraX = Camera.main.transform.position.x;
        Play("RightArrow 0.1");
        // Five frames of RightArrow move the offset from -2 to -1, which is 10 per second. The
        // camera's x follows because the virtual camera puts it at the kick spot plus this offset.
        Assert.Equal(-1, Offset, 3);
        Assert.Equal(cameraX + 1, Camera.main.transform.position.x, 3);
        Play("RightArrow 1");
        // Another second would give 9, so the clamp holds it at 1.6. One second left from 1.6
        // would give -8.4, and the clamp holds that at -5.
        Assert.Equal(1.6f, Offset, 3);
        Play("LeftArrow 1");
        Assert.Equal(-5, Offset, 3);
        Play("Space 0.1", "RightArrow 1");
        Assert.Equal(-5, Offset, 3);
    }

    [Fact]
    public void KickWalksToTheBallThenSwitchesToVcam2OnlyOncePowerIsLocked()
    {
        // Pressing Z before any power is charged must not start the kick animation.
        Play("Z", "wait 0.5");
        Assert.Null(GameObject.FindWithTag("Player").GetComponent<Animator>().trigger);
        Play("Space 1", "Z");
        Assert.Equal("FreeKick", GameObject.FindWithTag("Player").GetComponent<Animator>().trigger);
        // Once Z and its released frame have run, the player is 0.73 from the ball spot, down from
        // the spawner's 0.8.
        Assert.Equal(0.8f - 0.07f, Vector3.Distance(Player.transform.position, Spot("Ball Spawner")), 3);
        Play("wait 0.1");
        Assert.True(Ball.velocity.z > 0);
        Assert.False(Rig.vcam2.gameObject.activeSelf);
        Play("wait 0.1");
        Assert.True(Rig.vcam2.gameObject.activeSelf && !Rig.vcam.gameObject.activeSelf);
        Assert.Same(GameObject.Find("FollowPos").transform, Rig.vcam2.Follow);
        Assert.Same(Ball.transform, Rig.vcam2.LookAt);
        Play("wait 1");
        Assert.Equal(Spot("Ball Spawner"), Player.transform.position);
    }

    [Fact]
    public void KnuckleKickLeavesTiltedFromTheCameraAndSwitchesSideEachTime()
    {
        var forward = Camera.main.transform.forward;
        Play("Space 1.2", "Z");
        StepUntil(() => Ball.velocity.z > 0);
        // The expected velocity is 40 along the camera's forward, tilted 10 degrees about x.
        Assert.True(Vector3.Distance(Quaternion.Euler(10, 0, 0) * forward * 40, Ball.velocity) < 0.2f);
        // A non-zero spin is set here so the test can see the knuckle kick clear it.
        Ball.angularVelocity = Vector3.one;
        int switches = 0, side = 0;
        // Over 150 frames, or 3 s, this counts how often the sign of the frame-to-frame change in
        // x velocity flips.
        for (float i = 0, x = Ball.velocity.x; i < 150; i++, x = Ball.velocity.x)
        {
            Engine.Step();
            int push = Math.Sign(Ball.velocity.x - x);
            switches += side != 0 && push != side ? 1 : 0;
            side = push;
        }
        Assert.Equal(Vector3.zero, Ball.angularVelocity);
        Assert.True(switches >= 3, $"{switches} switches");
    }

    [Fact]
    public void SpunKickLeavesTurnedAndCurvesBack()
    {
        var forward = Camera.main.transform.forward;
        Play("Space 1.2", "Space 0.5", "Z");
        StepUntil(() => Ball.velocity.z > 0);
        // Here the tilt is 15 degrees about x and 20 degrees about y, and the later frames must
        // bend x down while z grows.
        Assert.True(Vector3.Distance(Quaternion.Euler(15, 20, 0) * forward * 40, Ball.velocity) < 0.2f);
        var before = Ball.velocity;
        Play("wait 0.1");
        Assert.True(Ball.velocity.x < before.x && Ball.velocity.z > before.z);
    }

    [Theory]
    [InlineData("wait 0")]
    [InlineData("Space 0.5")]
    public void KickOfPowerTenOrLessGetsNoExtraForce(string spin)
    {
        Play("Space 0.2", spin, "Z");
        StepUntil(() => Ball.velocity.z > 0);
        var velocity = Ball.velocity;
        Play("wait 0.5");
        // Without gravity, an unchanged velocity after 25 frames means no script added force.
        Assert.Equal(velocity, Ball.velocity);
    }

    [Fact]
    public void GoalTextGrowsTo51AndHidesAfterOneAndAHalfSecondsOncePerFreeKick()
    {
        Play("Space 1.2", "Z");
        StepUntil(() => GoalText.activeSelf);
        Play("wait 1");
        Assert.True(GoalText.activeSelf);
        Assert.Equal(51, GoalText.GetComponent<Text>().fontSize);
        Play("wait 0.6");
        Assert.False(GoalText.activeSelf);
        Assert.Equal(1, GoalText.GetComponent<Text>().fontSize);
        // Putting the ball short of the mouth, which spans z 20 to 22, removes the touching pair,
        // so a later entry would be a fresh OnTriggerEnter. The text must still stay hidden.
        Ball.transform.position = new Vector3(0, 1.22f, 17);
        Play("wait 0.3");
        Assert.False(GoalText.activeSelf);
    }

    [Fact]
    public void WallHitTurnsItRedEndsTheForcesAndResetMakesItWhite()
    {
        var wall = GameObject.Find("Wall").GetComponent<MeshRenderer>().material;
        // Fifteen frames of LeftArrow take the offset from -2 to -5, and from there the kick heads
        // toward the wall at x 2.2.
        Play("LeftArrow 0.3", "Space 1.2", "Z", "wait 1");
        Assert.Equal(Color.red, wall.color);
        Assert.False(GoalText.activeSelf);
        var velocity = Ball.velocity;
        Play("wait 0.2");
        Assert.Equal(velocity, Ball.velocity);
        Play("R");
        Assert.Equal(Color.white, wall.color);
    }

    [Fact]
    public void ResetSpawnsANewBallAndPlayerBringsVcam1BackAndArmsTheGoal()
    {
        Play("RightArrow 0.1", "Space 1.2", "Z", "wait 2", "R");
        Assert.Equal(Spot("Ball Spawner"), Ball.transform.position);
        Assert.Equal(Spot("Player Spawner"), Player.transform.position);
        Assert.Equal(0, Player.ballPower);
        Assert.True(Rig.vcam.gameObject.activeSelf && !Rig.vcam2.gameObject.activeSelf);
        // The offset returns to -2 even though RightArrow had moved it to -1.
        Assert.Equal(-2, Offset);
        Play("wait 0.5");
        // After 0.5 s, the net's cloth must hold the collider of the ball found now.
        Assert.Same(Ball.GetComponent<SphereCollider>(), GameObject.Find("Net").GetComponent<Cloth>().sphereColliders[0].first);
        Play("Space 1.2", "Z");
        StepUntil(() => GoalText.activeSelf);
        Assert.True(Rig.vcam2.gameObject.activeSelf);
    }

    [Fact]
    public void HelpButtonShowsAndHidesThePanel()
    {
        var panel = GameObject.Find("Canvas").transform.Find("Panel").gameObject;
        Play("help");
        Assert.True(panel.activeSelf);
        Play("help");
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void FollowPosKeepsItsOffsetFromTheBallAndFindsTheNewOne()
    {
        var follow = GameObject.Find("FollowPos").GetComponent<FollowBall>();
        Play("Space 1.2", "Z", "wait 0.5");
        // FollowPos moves in FixedUpdate, before the physics step moves the ball.
        var before = Ball.transform.position - Ball.velocity * Time.deltaTime;
        Assert.True(Vector3.Distance(before + follow.offset, follow.transform.position) < 0.01f);
        Play("R", "wait 0.1");
        // After a reset, FollowPos must sit exactly at the offset from the ball found now.
        Assert.Equal(Ball.transform.position + follow.offset, follow.transform.position);
    }
}
