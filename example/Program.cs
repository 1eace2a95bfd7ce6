// Plays the engine's part: loads the first scene, presses keys, reports physics contacts and runs frames.
//   dotnet run --project example              menu, then the online arena as host and a match
//   dotnet run --project example -- client    menu, then the online arena as a client
//   dotnet run --project example -- local     the local arena with four players on one keyboard
using System;
using System.Linq;
using FishNet.Connection;
using FishNet.Managing;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Scene builders must be registered before the first LoadScene, which looks the name up in
    /// SceneManager.scenes. Only the first argument counts: "local" runs the local arena, "client"
    /// the online one as a client, and anything else or nothing the online one as host.
    /// </summary>
    public static void Main(string[] args)
    {
        Scenes.Register();
        if (args.FirstOrDefault() == "local") Local();
        else Online(args.FirstOrDefault() == "client");
    }

    /// <summary>
    /// Only objects active in the hierarchy are searched. With a tag, the first component whose
    /// object carries it is returned, and First throws when nothing matches, so a missing object
    /// stops the run at once.
    /// </summary>
    public static T Find<T>(string tag = null) where T : Component => Object.FindObjectsOfType<T>().First(c => tag == null || c.CompareTag(tag));

    /// <summary>
    /// Pressing performs every enabled action bound to the key at once, so a jump fires here. The
    /// key is up again before any frame runs, so a read of held keys never sees it; the two frames
    /// (0.04 s) let the scripts act on the press.
    /// </summary>
    public static void Tap(string key)
    {
        InputSystem.Press("<Keyboard>/" + key);
        InputSystem.Release("<Keyboard>/" + key);
        Engine.Run(0.04f);
    }

    /// <summary>
    /// The key stays down through every frame, so held reads such as the 2D move see it the whole
    /// time: one second is 50 frames.
    /// </summary>
    public static void Hold(string key, float seconds)
    {
        InputSystem.Press("<Keyboard>/" + key);
        Engine.Run(seconds);
        InputSystem.Release("<Keyboard>/" + key);
    }

    // The physics engine's contact report: the player's body touches the other's bubble with that impulse.
    public static void Touch(Player player, Player other, Vector3 impulse) =>
        player.transform.GetChild(0).gameObject.SendMessage("OnCollisionEnter",
            new Collision(other.transform.GetChild(0).GetComponent<Collider>(), new ContactPoint { impulse = impulse }));

    // The player's body enters the water trigger.
    public static void Water(Player player) =>
        player.transform.GetChild(0).gameObject.SendMessage("OnTriggerEnter", GameObject.Find("water").GetComponent<Collider>());

    // The stand-in solves no contacts: the host sets a player back on the ground, at rest.
    public static void Land(Rigidbody rb)
    {
        // The engine adds no gravity and stops no body, so zero velocity and height 0.5, half a
        // unit above the ground's top face at 0, put the player back on its feet.
        rb.velocity = Vector3.zero;
        rb.position = new Vector3(rb.position.x, 0.5f, rb.position.z);
    }

    static void Online(bool client)
    {
        SceneManager.LoadScene("Menu");
        var anim = Find<UIAnim>();
        var settings = GameObject.Find("Canvas/Settings").transform;
        var backdrop = GameObject.Find("Canvas/FondoNegro").GetComponent<Image>();
        anim.AbrirCaja();
        Engine.Run(1.1f);
        Console.WriteLine($"Settings open: scale {settings.localScale}, backdrop alpha {backdrop.color.a:F2}");
        anim.CerrarCaja();
        Engine.Run(0.6f);
        Console.WriteLine($"Settings closed: scale {settings.localScale}, backdrop alpha {backdrop.color.a:F2}");

        var menu = Find<MenuPrincipal>();
        if (client) menu.Client(); else menu.Host();
        Console.WriteLine($"{(client ? "Client" : "Host")}: map picker open {menu.maps.activeSelf}, host {MenuPrincipal._isHost}");
        menu.Play("Arena");
        // Only the Arena scene builds a NetworkManager, so Find throws here unless the arena was
        // loaded.
        var network = Find<NetworkManager>();
        Console.WriteLine($"Arena: server started {network.ServerManager.Started}, client started {network.ClientManager.Started}");

        if (client)
        {
            var prop = Find<NetworkPhysicsSync>();
            // The SyncVar starts at (0, 0, 0), so (3, 2, 6) counts as a change and OnChange runs,
            // with asServer true only if the server has started.
            prop._syncedPosition.Value = new Vector3(3, 2, 6); // the server's state, as the transport delivers it
            Engine.Run(0.5f);
            Console.WriteLine($"Floating prop at the server's position: {prop.transform.position}");
            // The client run ends here, and nothing is spawned on this side.
            return;
        }

        Player shark = Find<Player>("Shark"), axol = Find<Player>("Axol");
        // The local client's own connection makes IsOwner true for the shark's network scripts
        // once the client has started, since IsOwner compares the owner with
        // ClientManager.Connection.
        network.ServerManager.Spawn(shark.gameObject, network.ClientManager.Connection);
        // A fresh connection never equals the local one, so Axol's scripts see IsOwner false, as
        // another client's player would.
        network.ServerManager.Spawn(axol.gameObject, new NetworkConnection());
        Console.WriteLine($"Spawned: Shark owned here {shark.IsOwner}, Axol (another client's) enabled here {axol.enabled}");
        Rigidbody rb = shark.GetComponent<Rigidbody>(), axolRb = axol.GetComponent<Rigidbody>();
        var joint = shark.GetComponent<ConfigurableJoint>();
        Engine.Run(0.1f);

        Hold("d", 1f);
        Engine.Run(0.1f);
        Console.WriteLine($"Move: velocity {rb.velocity}, main joint turned to {joint.targetRotation}");
        Land(rb);

        Tap("space");
        Console.WriteLine($"Jump: velocity {rb.velocity}, height {rb.position.y:F2}");
        Engine.Run(2.2f);
        // A copy is named after its original with "(Clone)" added; ?. prints nothing when no
        // active marker exists.
        Console.WriteLine($"Falling: landing marker at {GameObject.Find("LandingMarker(Clone)")?.transform.position}");
        Land(rb);
        Engine.Run(0.1f);
        Console.WriteLine($"Landed: landing marker shown {GameObject.Find("LandingMarker(Clone)") != null}");

        Tap("leftShift");
        Touch(shark, axol, Vector3.zero);
        Console.WriteLine($"Dash: velocity {rb.velocity}, invulnerable {shark.IsInvulnerable}, reforged bubble {shark.bubbleReforge.activeSelf}; Axol pushed to {axolRb.velocity}");
        Engine.Run(1.2f);
        Land(rb);
        Land(axolRb);

        Touch(shark, axol, new Vector3(0, 0, -3));
        Console.WriteLine($"Hit hard: standing {shark.IsActiveRagdoll}, main spring {joint.slerpDrive.positionSpring}");
        int taps = 0;
        // The 50-tap cap (100 frames) ends the loop even if the shark never stands again.
        while (!shark.IsActiveRagdoll && taps < 50) { Tap("space"); taps++; }
        Console.WriteLine($"Revived after {taps} taps: standing {shark.IsActiveRagdoll}, main spring {joint.slerpDrive.positionSpring}");

        // Each pass drops the shark in the water, waits 55 frames and lands it; the loop ends once
        // its object is deactivated.
        while (shark.gameObject.activeSelf)
        {
            Water(shark);
            Engine.Run(1.1f);
            Land(rb);
        }
        var winner = GameObject.Find("Canvas/Winner").transform;
        // Child 0 of the panel is the title, so children 1 to 4 are the portraits, named where
        // shown.
        Console.WriteLine($"Winner panel: scale {winner.localScale}, portraits shown: "
            + string.Join(", ", Enumerable.Range(1, 4).Select(winner.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.name)));

        SceneManager.LoadScene("Menu");
        Find<MenuPrincipal>().Exit();
        Console.WriteLine($"Back in the menu; quit asked {Application.quitRequested}");
    }

    static void Local()
    {
        SceneManager.LoadScene("Local");
        Engine.Run(0.1f);
        (string tag, string right, string jump)[] players = { ("Shark", "d", "space"), ("Axol", "h", "r"), ("Shrimp", "l", "u"), ("Goose", "rightArrow", "rightCtrl") };
        foreach (var (tag, right, jump) in players)
        {
            var player = Find<PlayerOffline>(tag);
            var rb = player.GetComponent<Rigidbody>();
            // Half a second held is 25 frames moving right, then a 2-frame jump tap.
            Hold(right, 0.5f);
            Tap(jump);
            Console.WriteLine($"{tag}: velocity {rb.velocity}, main joint turned to {player.GetComponent<ConfigurableJoint>().targetRotation}; still at rest: "
                + string.Join(", ", Object.FindObjectsOfType<PlayerOffline>().Where(p => p.GetComponent<Rigidbody>().velocity.magnitude == 0f).Select(p => p.tag)));
        }
    }
}
