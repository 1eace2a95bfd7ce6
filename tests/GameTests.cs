/*
 * Tests that drive the game's menu, network startup, players, lives, spawning, camera, props and
 * an editor helper through a simulated engine. Each test loads a scene by name, finds components,
 * feeds keys and time through the statically imported Program helpers, then asserts on the
 * resulting state. MenuPrincipal._isHost is static and is read when a scene loads, so tests set it
 * before LoadScene. SpawnManager.Instance and the gizmo icon table are static too, which is why
 * tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using Cinemachine;
using FishNet.Connection;
using FishNet.Managing;
using UnityEditor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Program;
using Object = UnityEngine.Object;

// The engine stand-in and several scripts keep static state: one test at a time, each from a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit builds a new GameTests instance for every test, so the scenes are registered again
    /// before each one.
    /// </summary>
    public GameTests()
    {
        Scenes.Register();
    }

    // The online arena as host, both players spawned, the Axol owned here unless it belongs to another client.
    static (Player shark, Player axol) Arena(bool axolOwnedHere = true)
    {
        // Set before loading because the scene's NetworkStarting decides at load whether to start
        // a server, as the startup test shows.
        MenuPrincipal._isHost = true;
        SceneManager.LoadScene("Arena");
        var network = Find<NetworkManager>();
        Player shark = Find<Player>("Shark"), axol = Find<Player>("Axol");
        // Spawning with this client's own connection makes the Shark owned here.
        network.ServerManager.Spawn(shark.gameObject, network.ClientManager.Connection);
        // A fresh NetworkConnection stands for another client, so a non-owned Axol comes out
        // disabled.
        network.ServerManager.Spawn(axol.gameObject, axolOwnedHere ? network.ClientManager.Connection : new NetworkConnection());
        Engine.Run(0.1f);
        return (shark, axol);
    }

    [Fact]
    public void MenuModesOpenTheMapPickerBackClosesItPlayLoadsTheSceneAndExitAsksToQuit()
    {
        SceneManager.LoadScene("Menu");
        var menu = Find<MenuPrincipal>();
        menu.Client();
        Assert.False(MenuPrincipal._isHost);
        Assert.True(menu.maps.activeSelf);
        menu.Back();
        Assert.False(menu.maps.activeSelf);
        menu.Host();
        Assert.True(MenuPrincipal._isHost && menu.maps.activeSelf);
        // Exit only raises a quit request and the test goes on, so the Play call after it still
        // replaces the Menu scene with the Arena.
        menu.Exit();
        Assert.True(Application.quitRequested);
        menu.Play("Arena");
        Assert.Empty(Object.FindObjectsOfType<MenuPrincipal>());
        Assert.Single(Object.FindObjectsOfType<SpawnManager>());
    }

    [Fact]
    public void MenuPanelGrowsAfterItsDelayWithTheBackdropAndClosesBackToNothing()
    {
        SceneManager.LoadScene("Menu");
        var anim = Find<UIAnim>();
        var panel = GameObject.Find("Canvas/Settings").transform;
        var backdrop = GameObject.Find("Canvas/FondoNegro").GetComponent<Image>();
        anim.AbrirCaja();
        Engine.Run(0.4f);
        // At 0.4 s the scale is still zero, which shows the growth waits for a delay before
        // starting.
        Assert.Equal(0f, panel.localScale.x);
        Engine.Run(0.7f);
        // By 1.1 s in all, the panel has reached its full 11 by 14 and the backdrop its half
        // alpha.
        Assert.Equal((11f, 14f), (panel.localScale.x, panel.localScale.y));
        Assert.Equal(0.5f, backdrop.color.a, 0.001f);
        anim.CerrarCaja();
        Engine.Run(0.6f);
        Assert.Equal(0f, panel.localScale.x);
        Assert.Equal(0f, backdrop.color.a, 0.001f);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void NetworkStartingStartsTheServerOnlyAsHostTheClientAlwaysAndRemovesItself(bool host)
    {
        MenuPrincipal._isHost = host;
        SceneManager.LoadScene("Arena");
        var network = Find<NetworkManager>();
        Assert.Equal(host, network.ServerManager.Started);
        Assert.True(network.ClientManager.Started);
        // One fixed step is enough for NetworkStarting to remove its own component once it has
        // started the network.
        Engine.Run(Time.fixedDeltaTime);
        Assert.Empty(Object.FindObjectsOfType<NetworkStarting>());
    }

    [Fact]
    public void OwnedPlayerTurnsMovesJumpsAndDashesWhileAnotherClientsPlayerIsDisabled()
    {
        var (shark, axol) = Arena(axolOwnedHere: false);
        Assert.False(axol.enabled);
        var rb = shark.GetComponent<Rigidbody>();
        Hold("d", 0.1f);
        // Holding "d" both turns the main joint's target rotation more than 10 degrees and gives
        // forward z velocity.
        Assert.True(Quaternion.Angle(Quaternion.identity, shark.GetComponent<ConfigurableJoint>().targetRotation) > 10f);
        Assert.True(rb.velocity.z > 0f);
        Land(rb);
        Tap("space");
        Assert.True(rb.velocity.y > 15f);
        Land(rb);
        Tap("leftShift");
        // The dash sets z velocity to exactly 50 and swaps the reforged bubble in for the original
        // while invulnerability lasts, all of which is gone after one second.
        Assert.Equal(50f, rb.velocity.z, 0.01f);
        Assert.True(shark.IsInvulnerable && shark.bubbleReforge.activeSelf && !shark.bubbleOriginal.activeSelf);
        Engine.Run(1f);
        Assert.False(shark.IsInvulnerable || shark.bubbleReforge.activeSelf);
    }

    [Fact]
    public void KnockedDownPlayerStandsAgainAfterMoreJumpTapsThanItsGoal()
    {
        var (shark, _) = Arena();
        // The order matters for the last check: the main joint's spring returns to 1000 and the
        // body part's to 500.
        ConfigurableJoint[] joints = shark.GetComponentsInChildren<ConfigurableJoint>(); // the main joint, then the body part's
        shark.MakeRagdoll();
        // IsActiveRagdoll is true while standing, so false here means knocked down, with every
        // joint spring at zero.
        Assert.False(shark.IsActiveRagdoll);
        Assert.All(joints, j => Assert.Equal(0f, j.slerpDrive.positionSpring));
        // With a reviveGoal of 3, three taps still leave the player down and only the fourth
        // stands it up.
        for (int goal = shark.reviveGoal; goal > 0; goal--) Tap("space");
        Assert.False(shark.IsActiveRagdoll);
        Tap("space");
        Assert.True(shark.IsActiveRagdoll);
        Assert.Equal(new[] { 1000f, 500f }, joints.Select(j => j.slerpDrive.positionSpring));
    }

    [Fact]
    public void OnlyAContactAbove85NewtonsKnocksThePlayerDownAndPushesItsBody()
    {
        var (shark, axol) = Arena();
        var body = shark.transform.GetChild(0).GetComponent<Rigidbody>();
        // The two offsets give 80 N and 100 N, so force here scales at 50 N per unit of
        // displacement, on either side of the 85 N limit.
        Touch(shark, axol, new Vector3(0, 0, -1.6f)); // 80 N over the fixed step
        Assert.True(shark.IsActiveRagdoll);
        // Below the limit the body is not pushed at all.
        Assert.Equal(0f, body.velocity.magnitude);
        Touch(shark, axol, new Vector3(0, 0, -2f)); // 100 N
        Assert.False(shark.IsActiveRagdoll);
        Assert.True(body.velocity.z < 0f);
    }

    [Fact]
    public void WaterCostsALifeAndItsHeartAndRespawnsThePlayerAtASpawnPoint()
    {
        var (shark, _) = Arena();
        Water(shark);
        Assert.Equal(2, shark.Lives);
        // GetComponentsInChildren includes foto1's own Image first, so Skip(1) leaves the three
        // hearts, the last one hidden after one life is lost.
        Assert.Equal(new[] { true, true, false }, GameObject.Find("Canvas/foto1").GetComponentsInChildren<Image>().Skip(1).Select(i => i.enabled));
        Assert.Contains(SpawnManager.Instance.spawnPoints, p => Vector3.Distance(p.position, shark.transform.position) < 0.01f);

        shark.MakeRagdoll(); // water while knocked down: the respawned player jumps at the first press
        // Waiting 1.1 s lets the water cooldown pass so the second hit counts.
        Engine.Run(1.1f);
        Water(shark);
        Assert.True(shark.IsActiveRagdoll);
        Tap("space");
        Assert.True(shark.GetComponent<Rigidbody>().velocity.y > 15f);
    }

    [Fact]
    public void TheLastEliminationEndsTheGameWithOnlyTheWinnersPortraitInEachMatch()
    {
        // Two matches in a row check that the ending of the first game does not carry static state
        // into the second.
        for (int match = 0; match < 2; match++)
        {
            var (shark, _) = Arena();
            // Four hits with the cooldown waited out take Lives from 3 through 2, 1 and 0 to -1,
            // where the player is deactivated.
            for (int i = 0; i < 4; i++) { Water(shark); Engine.Run(1.1f); }
            Assert.Equal(-1, shark.Lives);
            Assert.False(shark.gameObject.activeSelf);
            var winner = GameObject.Find("Canvas/Winner").transform;
            Assert.Equal(1f, winner.localScale.x);
            // Of the Winner's first five children only the title and the surviving Axol's portrait
            // remain active.
            Assert.Equal(new[] { "Title", "Axol" }, Enumerable.Range(0, 5).Select(winner.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.name));
        }
    }

    [Fact]
    public void LocalPlayersFollowTheirOwnKeysLoseLivesRespawnAndLeaveOnTheFourthArenaSpawn()
    {
        SceneManager.LoadScene("Local");
        Engine.Run(0.1f);
        PlayerOffline shark = Find<PlayerOffline>("Shark"), axol = Find<PlayerOffline>("Axol");
        // "h" is one of the Axol's own keys in the local scene, so the Shark stays still.
        Hold("h", 0.1f);
        Assert.True(axol.GetComponent<Rigidbody>().velocity.z > 0f);
        Assert.Equal(0f, shark.GetComponent<Rigidbody>().velocity.magnitude);
        shark.LoseLife();
        Assert.Equal(2, shark.Lives);
        shark.MakeRagdoll();
        shark.Respawn();
        Assert.Contains(SpawnManager.Instance.spawnPoints, p => Vector3.Distance(p.position, shark.transform.position) < 0.01f);
        Tap("space");
        Assert.True(shark.GetComponent<Rigidbody>().velocity.y > 15f);
        // Three arena spawns keep the Shark in the scene; the fourth removes it within one fixed
        // step.
        for (int i = 0; i < 3; i++) shark.SpawnArena();
        Engine.Run(Time.fixedDeltaTime);
        Assert.Contains(shark, Object.FindObjectsOfType<PlayerOffline>());
        shark.SpawnArena();
        Engine.Run(Time.fixedDeltaTime);
        Assert.DoesNotContain(shark, Object.FindObjectsOfType<PlayerOffline>());
    }

    [Fact]
    public void PhysicsSyncPushesAndSyncsOnTheServerAndFollowsTheSyncedPositionOnAClient()
    {
        MenuPrincipal._isHost = true;
        SceneManager.LoadScene("Arena");
        var prop = Find<NetworkPhysicsSync>();
        var rb = prop.GetComponent<Rigidbody>();
        prop.ApplyForceServer(Vector3.up, 2f);
        // The server push shows as a y velocity of 2 and is copied into the synced velocity at
        // once.
        Assert.Equal(2f, rb.velocity.y, 0.001f);
        Assert.Equal(2f, prop._syncedVelocity.Value.y, 0.001f);
        Engine.Run(0.5f);
        // After half a second the synced position tracks the body within 0.05.
        Assert.Equal(rb.position.y, prop._syncedPosition.Value.y, 0.05f);

        // Reloaded as a client, the prop follows a written synced position instead of its own
        // physics.
        MenuPrincipal._isHost = false;
        SceneManager.LoadScene("Arena");
        prop = Find<NetworkPhysicsSync>();
        prop._syncedPosition.Value = new Vector3(3, 2, 6);
        Engine.Run(0.1f);
        Assert.Equal(0f, Vector3.Distance(new Vector3(3, 2, 6), prop.transform.position), 0.01f);
    }

    [Fact]
    public void CameraManagerSetsOffsetAndZoomOrWithoutItsReferencesOnlyLogsAnError()
    {
        MenuPrincipal._isHost = true;
        SceneManager.LoadScene("Arena");
        Engine.Run(Time.fixedDeltaTime);
        var camera = Find<CinemachineVirtualCamera>();
        Vector3 offset = camera.GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset;
        Assert.Equal((0f, 10f, -20f), (offset.x, offset.y, offset.z));
        Assert.Equal(10f, camera.GetComponent<CinemachineFollowZoom>().m_Width);

        var log = new StringWriter();
        // The error is checked as text, so console output is captured, and the finally block
        // restores it even when the run throws.
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            // A CameraManager with no virtual camera or target group assigned.
            new GameObject("Bare camera").AddComponent<CameraManager>();
            Engine.Run(Time.fixedDeltaTime);
        }
        finally { Console.SetOut(console); }
        Assert.Contains("Virtual Camera or Target Group is not assigned!", log.ToString());
    }

    [Fact]
    public void SoapBottleRaisesItsTimerFlagAfterFiveSecondsAndBubblesASecondLater()
    {
        MenuPrincipal._isHost = true;
        SceneManager.LoadScene("Arena");
        var bote = Find<BoteJabon>();
        int frames = 0;
        // Polled every fixed step because the flag is up for only one frame; the 300-step bound
        // keeps a missing flag from looping forever.
        for (; frames < 300 && !bote.Bote.GetBool("Timer"); frames++) Engine.Run(Time.fixedDeltaTime); // the flag is up for one frame
        // The flag must rise between 5 s and 5.05 s, allowing a few steps of lag.
        Assert.InRange(frames * Time.fixedDeltaTime, 5f, 5.05f);
        Assert.False(bote.Burbujas.isPlaying);
        Engine.Run(1f);
        Assert.True(bote.Burbujas.isPlaying);
    }

    [Fact]
    public void PropsTurnAtTheirSpeedAndIgnoreTheirListedColliders()
    {
        MenuPrincipal._isHost = true;
        SceneManager.LoadScene("Arena");
        var prop = Find<SelfRotation>();
        Engine.Run(1f);
        // A quarter turn after one second means a speed of 90 degrees per second.
        Assert.Equal(90f, Quaternion.Angle(Quaternion.identity, prop.transform.rotation), 0.5f);
        var ignore = Find<IgnoreCollision>();
        Assert.True(Physics.GetIgnoreCollision(ignore.GetComponent<Collider>(), ignore.colliderToIgnore[0]));
    }

    [Fact]
    public void JumpingOffABounceSurfaceAddsItsImpulse()
    {
        var (shark, _) = Arena();
        // Retagging the ground makes the jump exceed 100, against more than 15 on plain ground.
        GameObject.Find("Ground").tag = "Bounce";
        Tap("space");
        Assert.True(shark.GetComponent<Rigidbody>().velocity.y > 100f);
    }

    [Fact]
    public void NoDashWithinTwoSecondsOfTheLastNorWhileKnockedDown()
    {
        var (shark, _) = Arena();
        var rb = shark.GetComponent<Rigidbody>();
        Tap("leftShift");
        // Velocity is zeroed so any second dash would show up as motion.
        rb.velocity = Vector3.zero;
        Engine.Run(1.5f);
        // Only 1.5 s after the first dash, so the two-second cooldown still blocks it.
        Tap("leftShift");
        Assert.Equal(0f, rb.velocity.magnitude);
        Engine.Run(1f);
        shark.MakeRagdoll();
        // At 2.5 s the cooldown is over, so only being knocked down blocks this dash.
        Tap("leftShift");
        Assert.Equal(0f, rb.velocity.magnitude);
    }

    [Fact]
    public void LandingMarkerShowsWhereAFallingPlayerWillLandAndHidesOnTheGround()
    {
        var (shark, _) = Arena();
        var rb = shark.GetComponent<Rigidbody>();
        rb.position = new Vector3(-2, 5, 0);
        rb.velocity = Vector3.down;
        Engine.Run(0.04f);
        var marker = GameObject.Find("LandingMarker(Clone)");
        // Falling from (-2, 5, 0), the marker sits straight below at ground height, (-2, 0, 0).
        Assert.Equal(0f, Vector3.Distance(new Vector3(-2, 0, 0), marker.transform.position), 0.01f);
        Land(rb);
        Engine.Run(0.04f);
        Assert.False(marker.activeSelf);
    }

    [Fact]
    public void ASecondWaterHitWithinTheCooldownIsIgnored()
    {
        var (shark, _) = Arena();
        Water(shark);
        // The immediate second hit falls inside the cooldown and leaves Lives at 2.
        Water(shark);
        Assert.Equal(2, shark.Lives);
        Engine.Run(1.1f);
        Water(shark);
        Assert.Equal(1, shark.Lives);
    }

    [Fact]
    public void RespawnWithoutSpawnPointsLeavesThePlayerWhereItIs()
    {
        var (shark, _) = Arena();
        // An empty array still costs a life but gives no point to move to.
        SpawnManager.Instance.spawnPoints = new Transform[0];
        Vector3 before = shark.transform.position;
        Water(shark);
        Assert.Equal(2, shark.Lives);
        Assert.Equal(0f, Vector3.Distance(before, shark.transform.position));
    }

    [Fact]
    public void RandomSpawnPointSkipsThePointsWherePlayersStand()
    {
        var (shark, axol) = Arena();
        Transform[] points = SpawnManager.Instance.spawnPoints;
        // With the first two points occupied, twenty draws make it very unlikely that a pick
        // ignoring occupancy would pass.
        shark.transform.position = points[0].position;
        axol.transform.position = points[1].position;
        for (int i = 0; i < 20; i++) Assert.Same(points[2], SpawnManager.Instance.GetRandomSpawnPoint());
    }

    [Fact]
    public void PortraitHidesNoHeartBelowZeroLivesAndShowsPainForAMoment()
    {
        var (shark, _) = Arena();
        var ui = shark.GetComponent<PlayerUI>();
        // A negative count hides no heart.
        ui.LoseLive(-1);
        Assert.All(ui.lives, heart => Assert.True(heart.enabled));
        shark.MakeRagdoll();
        // Being knocked down swaps in the pain face, and the normal face is back after 1.1 s.
        Assert.Same(ui.painFace, ui.portrait.sprite);
        Engine.Run(1.1f);
        Assert.Same(ui.normalFace, ui.portrait.sprite);
    }

    [Fact]
    public void ADashKnocksDownTheOwnedPlayerItHitsUnlessThatOneIsInvulnerableFromItsOwnDash()
    {
        var (shark, axol) = Arena();
        axol.enabled = false; // both players read the same keys here: only the Shark dashes
        Tap("leftShift");
        // A zero offset gives no contact force, so any knockdown here comes from the dash alone.
        Touch(shark, axol, Vector3.zero);
        // The disabled Axol is not dashing and so not invulnerable: it goes down and is pushed
        // along +x.
        Assert.False(axol.IsActiveRagdoll);
        Assert.True(axol.GetComponent<Rigidbody>().velocity.x > 0f);

        (shark, axol) = Arena();
        Tap("leftShift"); // both dash
        Touch(shark, axol, Vector3.zero);
        Assert.True(axol.IsActiveRagdoll);
    }

    [Fact]
    public void GizmoIconSwitchReachesTheEditorSettingOfTheBehavioursType()
    {
        var behaviour = new GameObject("Icon").AddComponent<SelfRotation>();
        // The setting is stored per component type, keyed by the behaviour's type.
        FSceneIcons.SetGizmoIconEnabled(behaviour, false);
        Assert.False(GizmoUtility.iconEnabled[typeof(SelfRotation)]);
        FSceneIcons.SetGizmoIconEnabled(behaviour, true);
        Assert.True(GizmoUtility.iconEnabled[typeof(SelfRotation)]);
        // A null behaviour adds no key and leaves the stored value unchanged.
        FSceneIcons.SetGizmoIconEnabled((MonoBehaviour)null, false);
        Assert.Equal(new[] { typeof(SelfRotation) }, GizmoUtility.iconEnabled.Keys);
        Assert.True(GizmoUtility.iconEnabled[typeof(SelfRotation)]);
    }
}
