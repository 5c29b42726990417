/*
 * Plays the game's scenes on the Host engine frame by frame and checks what the scripts did:
 * positions, flags, components and the pixels a texture shows. Host's state is static and shared,
 * so each test begins with Load, directly or through Upstairs, which resets the frame time and the
 * four movement axes before building its scene. Input goes in as Host presses, which last one
 * Step, and as axes, which stay until set again. Walk and Until run frames until a condition
 * holds, with a cap of 2000. Button calls are passed to Step so they run after Update, as a click
 * would.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of ../shared/jobs.md, played on the example's scenes through the Unity
/// stand-in as the host plays them; then the rules those jobs rest on.</summary>
public class JobTests
{
    /// <summary>
    /// Scenes are registered once, before the first test touches Host.
    /// </summary>
    static JobTests() => Scenes.Register();

    static void Load(int scene)
    {
        // One test runs at 0.01 s a frame, and axes left held by an earlier test would keep
        // players walking.
        Host.FrameTime = 0.02;
        foreach (var axis in new[] { "Horizontal1", "Vertical1", "Horizontal2", "Vertical2" }) Host.SetAxis(axis, 0);
        SceneManager.LoadSceneAsync(scene);
        // This Step builds the scene at its end; the next one runs the new scripts' Start and a
        // first Update.
        Host.Step();
        Host.Step();
    }

    /// <summary>
    /// Searches every object in the scene, active or not; gives null when no object has the name.
    /// </summary>
    static GameObject Find(string name) => Host.Objects.FirstOrDefault(g => g.name == name);
    static T Find<T>(string name) => Find(name).GetComponent<T>();

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) Host.Step();
    }

    static void Press(params KeyCode[] keys)
    {
        foreach (var key in keys) Host.Press(key);
        Host.Step();
    }

    /// <summary>Runs frames until done, at most 2000.</summary>
    static bool Until(Func<bool> done)
    {
        // 2000 frames are 40 s of game time at 0.02 s a frame; the cap makes a job that never
        // happens fail instead of hang, and the check after the loop lets a condition met on the
        // last frame pass.
        for (int i = 0; i < 2000 && !done(); i++) Host.Step();
        return done();
    }

    /// <summary>Holds player 1's Horizontal axis until done.</summary>
    static void Walk(float axis, Func<bool> done)
    {
        Host.SetAxis("Horizontal1", axis);
        Assert.True(Until(done));
        // Released so that later steps start with the player standing.
        Host.SetAxis("Horizontal1", 0);
    }

    static Transform Player1 => Find("Player1").transform;

    static void Upstairs()
    {
        Load(1);
        var p = Player1;
        // The stairs up stand at x 1.4; 31 frames of holding down carry player 1 to floor 1, and
        // the stairs test shows that 25 frames are too few.
        Walk(1, () => p.position.x >= 1.4f);
        Host.SetAxis("Vertical1", -1);
        Run(31);
        Host.SetAxis("Vertical1", 0);
    }

    /// <summary>Player 1 sings that many waves and waits until all are in the enemy's stun trigger.</summary>
    static void Sing(EnemyScript stun, int waves)
    {
        // Each press takes its own Step, because a key is down only in the Step after it is
        // pressed.
        for (int i = 0; i < waves; i++) Press(KeyCode.S);
        Assert.True(Until(() => stun.qtdWave == waves));
        // One more Step before the caller checks the enemy's count.
        Host.Step();
    }

    /// <summary>
    /// Counts what the screen shows, so SetPixel writes not yet applied are left out.
    /// </summary>
    static int Cleared(Texture2D t) =>
        Enumerable.Range(0, t.width).Sum(x => Enumerable.Range(0, t.height).Count(y => Host.Shown(t, x, y).a == 0));

    [Fact]
    public void MenuButtonsLoadTheirScenesAndQuitEndsThePlay()
    {
        Load(0);
        // StartGame runs after Update, and the scene it loads is built at the end of that same
        // Step, so Host.Scene is already 1.
        Host.Step(Find<ControllerScript>("Menu").StartGame);
        Assert.Equal(1, Host.Scene);
        Load(0);
        Host.Step(Find<ControllerScript>("Menu").GoToCredits);
        Assert.Equal(2, Host.Scene);
        Host.Step(Find<ControllerScript>("Menu").GoBack);
        Assert.Equal(0, Host.Scene);
        Host.Step(Find<ControllerScript>("Menu").Quit);
        Assert.True(Host.Quit);
        // Quit is shared static state; left true, it would carry into later runs.
        Host.Quit = false;
    }

    [Fact]
    public void BothPlayersWalkPastTheDeadZoneTurnAndJumpBackToTheGround()
    {
        Load(1);
        var p1 = Player1;
        var p2 = Find("Player2").transform;
        Host.SetAxis("Horizontal1", -1);
        Host.SetAxis("Horizontal2", 0.5f);
        Run(10);
        // Ten frames at axis -1 move player 1 by 0.1 and turn it to face left; player 2 at 0.5
        // stays put and moves 0.1 only once its axis is 1.
        Assert.Equal(-1.9f, p1.position.x, 3);
        Assert.True(Find<SpriteRenderer>("Player1").flipX);
        Assert.Equal(-1.4f, p2.position.x, 3);
        Host.SetAxis("Horizontal2", 1);
        Run(10);
        Assert.Equal(-1.3f, p2.position.x, 3);
        Assert.False(Find<SpriteRenderer>("Player2").flipX);

        Host.SetAxis("Horizontal1", 0);
        Host.SetAxis("Horizontal2", 0);
        // A for player 1 and Joystick2Button0 for player 2, pressed in the same Step.
        Press(KeyCode.A, KeyCode.Joystick2Button0);
        Run(10);
        Assert.True(p1.position.y > -1.1f && p2.position.y > -1.1f);
        Assert.True(Find<Animator>("Player2").GetBool("Jumping"));
        Run(60);
        // 60 frames later both are back near the ground height of -1.25, and player 1's Jumping is
        // off.
        Assert.InRange(p1.position.y, -1.26f, -1.2f);
        Assert.InRange(p2.position.y, -1.26f, -1.2f);
        Assert.False(Find<Animator>("Player1").GetBool("Jumping"));

        // At 0.01 s a frame a fixed step runs only every other frame; shift 0 and 1 put the jump
        // press on each phase, and either way player 1 must rise more than 0.02 within three
        // frames.
        Host.FrameTime = 0.01;
        for (int shift = 0; shift < 2; shift++)
        {
            Run(shift);
            var y = p1.position.y;
            Press(KeyCode.A);
            Run(3);
            Assert.True(p1.position.y > y + 0.02f);
            // Time to land before the next press.
            Run(200);
        }
    }

    [Fact]
    public void SingingSpawnsAWaveOnTheSideFacedThatTravelsGrowsAndDestroysItself()
    {
        Load(1);
        // Player 1 starts facing right, so the right wave appears at its x of -1.8.
        Press(KeyCode.S);
        var wave = Find("SoundWaveObjectR");
        Assert.Equal(-1.8f, wave.transform.position.x, 3);
        Assert.True(Find<Animator>("Player1").GetBool("Singing"));
        Assert.True(Find<AudioSource>("Player1").isPlaying);
        Run(8);
        // Still singing 9 Steps after the press, and stopped, with its sound paused, by 13.
        Assert.True(Find<Animator>("Player1").GetBool("Singing"));
        Run(4);
        Assert.False(Find<Animator>("Player1").GetBool("Singing"));
        Assert.False(Find<AudioSource>("Player1").isPlaying);

        Host.SetAxis("Horizontal2", -1);
        // One Step with Horizontal2 at -1 turns player 2 left, so its Joystick2Button2 wave is the
        // left one, 0.2 to its left.
        Host.Step();
        Press(KeyCode.Joystick2Button2);
        Assert.Equal(Find("Player2").transform.position.x - 0.2f, Find("SoundWaveObjectL").transform.position.x, 3);

        Run(240);
        // The wave is 254 Steps old here; at 1/80 a Step it has moved 3.175, to about x 1.375.
        Assert.Equal(-1.8f + 254 / 80f, wave.transform.position.x, 2);
        Assert.InRange(wave.GetComponent<WaveShot>().sprite.transform.localScale.x, 1.2f, 1.64f);
        Run(260);
        // By Unity-style ==, the destroyed wave counts as null within 260 more Steps.
        Assert.True(wave == null);
    }

    [Fact]
    public void EnemyPatrolsTurnsAndChasesAPlayerInItsPatrolTrigger()
    {
        Load(1);
        var enemy = Find<EnemyScript>("EnemyStun");
        // The enemy's sound plays from the start, and the enemy sets off at patrol speed.
        Assert.True(Find<AudioSource>("EnemyStun").isPlaying);
        Assert.Equal(enemy.patrolVelocity, enemy.velocityX);
        // Over 6000 frames, 120 s, every change of speed must be an exact reversal that comes 149
        // to 451 frames, about 3 to 9 s, after the one before.
        for (int frame = 0, turned = 0; frame < 6000; frame++)
        {
            float before = enemy.velocityX;
            Host.Step();
            if (enemy.velocityX == before) continue;
            Assert.Equal(-before, enemy.velocityX);
            Assert.InRange(frame - turned, 149, 451);
            turned = frame;
        }

        Upstairs();
        enemy = Find<EnemyScript>("EnemyStun");
        var p = Player1;
        // Reaching stalker speed means player 1 is inside the 2-wide patrol trigger; once the
        // player is within 0.8 of the enemy, the enemy must head left towards it at full stalker
        // speed.
        Walk(1, () => Math.Abs(enemy.velocityX) == enemy.stalkerVelocity);
        Walk(1, () => p.position.x >= enemy.enemy.transform.position.x - 0.8f);
        Assert.True(Until(() => enemy.velocityX == -enemy.stalkerVelocity));
    }

    [Fact]
    public void LeavingThePatrolTriggerReturnsTheEnemyToPatrolSpeed()
    {
        Upstairs();
        var enemy = Find<EnemyScript>("EnemyStun");
        Walk(1, () => Math.Abs(enemy.velocityX) == enemy.stalkerVelocity);
        // Walking back left out of the trigger must restore exactly the starting patrol speed,
        // sign included.
        Walk(-1, () => enemy.velocityX == enemy.patrolVelocity);
    }

    [Fact]
    public void ExactlyDeathFrequencyWavesKillTheEnemyWhenTheLastLeaves()
    {
        Upstairs();
        var enemy = Find("Enemy");
        var stun = Find<EnemyScript>("EnemyStun");
        // The Text starts at deathFrequency, 2, and two waves inside bring it to 0; the enemy
        // survives while one wave is still inside and dies once the last has left.
        Assert.Equal("2", Find<Text>("EnemyStun").text);
        Sing(stun, 2);
        Assert.Equal("0", Find<Text>("EnemyStun").text);
        Assert.True(Until(() => stun.qtdWave == 1));
        Assert.True(enemy != null);
        Assert.True(Until(() => enemy == null));
    }

    [Fact]
    public void TooManyWavesLeaveTheEnemyAliveUntilAllHaveLeftThenItIsMortalAgain()
    {
        Upstairs();
        var enemy = Find("Enemy");
        var stun = Find<EnemyScript>("EnemyStun");
        // Three waves overshoot the count to -1. Two Steps after all have left, the enemy is alive
        // with its count back at 2, and two fresh waves then kill it.
        Sing(stun, 3);
        Assert.Equal("-1", Find<Text>("EnemyStun").text);
        Assert.True(Until(() => stun.qtdWave == 0));
        Run(2);
        Assert.True(enemy != null);
        Assert.Equal("2", Find<Text>("EnemyStun").text);

        Sing(stun, 2);
        Assert.True(Until(() => enemy == null));
    }

    [Fact]
    public void NoWaveWhileInTheAir()
    {
        Load(1);
        // Three frames after a jump player 1 is in the air, so S brings no wave and no singing.
        Press(KeyCode.A);
        Run(3);
        Press(KeyCode.S);
        Assert.Null(Find("SoundWaveObjectR"));
        Assert.False(Find<Animator>("Player1").GetBool("Singing"));
    }

    [Fact]
    public void APickedKeyOpensTheDoorOfItsNumber()
    {
        Load(1);
        var key = Find("Key1");
        var p = Player1;
        // The walk to the door at x 0.2 passes the key at -0.8; the key ends up inactive and in
        // charControl's array, and the door opens.
        Walk(1, () => p.position.x >= 0.2f);
        Assert.False(key.activeInHierarchy);
        Assert.Contains(key, Find<charControl>("Player1").array.Cast<GameObject>());
        Assert.False(Find<BoxCollider2D>("Door1").enabled);
        Assert.Equal("door-open", Find<SpriteRenderer>("Door1").sprite.name);
    }

    [Fact]
    public void ADoorStaysShutWithoutTheKeyOfItsNumber()
    {
        Load(1);
        var key = Find("Key1");
        // Set after Load, so door 1 now asks for key 2 and key 1 does not match.
        Find<DoorDisable>("DoorTrigger1").doorNumber = 2;
        var p = Player1;
        Walk(1, () => p.position.x >= 0.2f);
        Assert.False(key.activeInHierarchy);
        Assert.True(Find<BoxCollider2D>("Door1").enabled);
        Assert.Equal("door-closed", Find<SpriteRenderer>("Door1").sprite.name);
    }

    [Fact]
    public void HoldingDownOnStairsMovesThePlayerAndTheCameraAFloorAfterAWait()
    {
        Load(1);
        var p = Player1;
        var cam = Find("Main Camera").transform;
        var p2 = Find("Player2").transform;
        Host.SetAxis("Horizontal2", 1);
        Walk(1, () => p.position.x >= 1.4f);
        var x = p.position.x;
        Host.SetAxis("Vertical1", -1);
        Host.SetAxis("Horizontal2", -1);
        // After 25 frames of holding down, player 1 is where it stood. By 31 it is at (1.0, 2.01)
        // on floor 1, the camera has moved up 3.26, the spacing of one floor, and player 2 stays
        // on floor 0.
        Run(25);
        Assert.Equal(x, p.position.x);
        Host.SetAxis("Horizontal2", 0);
        Run(6);
        Assert.Equal(1.0f, p.position.x, 3);
        Assert.Equal(2.01f, p.position.y, 3);
        Assert.Equal(3.26f, cam.position.y, 3);
        Assert.Equal(-1.25f, p2.position.y, 2);

        Host.SetAxis("Vertical1", 0);
        // Walking left to the stairs down at 0.4 and holding down for 31 frames brings player 1 to
        // (-0.5, -1.25) and the camera back to 0.
        Walk(-1, () => p.position.x <= 0.4f);
        Host.SetAxis("Vertical1", -1);
        Run(31);
        Assert.Equal(-0.5f, p.position.x, 3);
        Assert.Equal(-1.25f, p.position.y, 3);
        Assert.Equal(0, cam.position.y, 3);
    }

    [Fact]
    public void TouchingTheScreenEdgeMovesTheCameraAndNudgesThePlayerAcross()
    {
        Load(1);
        var p = Player1;
        var cam = Find("Main Camera").transform;
        // Walking right until the camera moves: the camera jumps 4.7 and player 1 ends near 2.6.
        // Walking back moves the camera to 0 and leaves the player near 2.1.
        Walk(1, () => cam.position.x != 0);
        Assert.Equal(4.7f, cam.position.x, 3);
        Assert.InRange(p.position.x, 2.59f, 2.62f);
        Walk(-1, () => cam.position.x != 4.7f);
        Assert.Equal(0, cam.position.x, 3);
        Assert.InRange(p.position.x, 2.08f, 2.11f);
    }

    [Fact]
    public void TouchingTheEnemyKillsThePlayerAndTheGameReloadsTwoSecondsLater()
    {
        Upstairs();
        var p = Find("Player1");
        // Walking into the enemy destroys Player1. It is still gone 98 Steps later, and 3 Steps
        // after that the reloaded scene has it back at -1.8, about 2 s at 0.02 s a frame.
        Walk(1, () => p == null);
        Run(98);
        Assert.Null(Find("Player1"));
        Run(3);
        Assert.Equal(-1.8f, Player1.position.x, 3);
    }

    [Fact]
    public void TheVictoryZonePlaysItsMusicThenQEndsThePlayAndTheGameReloads()
    {
        Upstairs();
        // The enemy is switched off so player 1 can reach the victory zone, whose sound plays
        // while the camera's sound stops.
        Find("Enemy").SetActive(false);
        var victory = Find<AudioSource>("Victory");
        Walk(1, () => victory.isPlaying);
        Assert.False(Find<AudioSource>("Main Camera").isPlaying);
        var p = Find("Player1");
        Press(KeyCode.Q);
        // Q removes the player within the same Step; the reload follows some 100 Steps later.
        Assert.True(p == null);
        Run(101);
        Assert.Equal(-1.8f, Player1.position.x, 3);
    }

    [Fact]
    public void EscapeLeavesTheGameForTheMenu()
    {
        Load(1);
        Press(KeyCode.Escape);
        // The menu is built at the end of the same Step that read Escape.
        Assert.Equal(0, Host.Scene);
    }

    [Fact]
    public void RandomFadeClearsOneRandomPixelACallAndCanPickTheLastListed()
    {
        bool lastPicked = false;
        // Each credits play clears 15 of its 16 pixels at random. Pixel (3,3), the last listed, is
        // missed with odds of 1 in 16, so 20 plays that all miss it come about once in 16^20.
        for (int play = 0; play < 20 && !lastPicked; play++)
        {
            Load(2);
            var fade = Find<FadeScript>("Fade");
            Assert.Equal(0, Cleared(fade.myTexture));
            for (int i = 0; i < 15; i++) Host.Step(fade.RandomFade);
            Assert.Equal(15, Cleared(fade.myTexture));
            lastPicked = fade.myTexture.GetPixel(3, 3).a == 0;
        }
        Assert.True(lastPicked);
        var f = Find<FadeScript>("Fade");
        // The 16th call clears the one pixel left.
        Host.Step(f.RandomFade);
        Assert.Equal(16, Cleared(f.myTexture));
    }

    [Fact]
    public void FadeFromCornerClearsAtMostOnePixelAStepInOrderThenEnds()
    {
        Load(2);
        var fade = Find<FadeScript>("Fade");
        // Two calls in one Step still clear just one pixel, (0,0).
        Host.Step(() => { fade.FadefromCorner(); fade.FadefromCorner(); });
        Assert.Equal(1, Cleared(fade.myTexture));
        Assert.Equal(0, fade.myTexture.GetPixel(0, 0).a);
        // Called once a Step until fadeEnd, by which point all 16 pixels are clear.
        Assert.True(Until(() =>
        {
            Host.Step(fade.FadefromCorner);
            return fade.fadeEnd;
        }));
        Assert.Equal(16, Cleared(fade.myTexture));
    }
}
