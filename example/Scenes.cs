// The game's scenes, built in code as each scene holds them: objects built inactive, components added,
// serialized fields set (by reflection where they are private, as Unity's loader does), then activated.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cinemachine;
using FishNet.Managing;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Roots of the scene being built, kept off until Activate turns them on; the list is shared by
    /// all builders and emptied after each scene.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// LoadScene unloads every object, then calls the builder stored under the name.
    /// </summary>
    public static void Register()
    {
        SceneManager.scenes["Menu"] = Menu;
        SceneManager.scenes["Arena"] = Arena;
        SceneManager.scenes["Local"] = Local;
    }

    /// <summary>
    /// The field is looked up on the object's runtime type, public or not. A private field declared
    /// only on a base class is not found, and an unknown name makes GetField return null, so
    /// SetValue throws.
    /// </summary>
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    // A root is built inactive and activated with the scene; a child hangs under its parent.
    static GameObject New(string name, Transform parent = null, bool ui = false)
    {
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // A child stays active itself but wakes with its root, since activeInHierarchy follows the
        // parents. A root is switched off before anything is added, so its scripts do not Awake
        // until their fields are set.
        if (parent != null) go.transform.SetParent(parent);
        else { go.SetActive(false); roots.Add(go); }
        return go;
    }

    static void Activate()
    {
        // Roots come on in build order, so in the arena the NetworkManager wakes before the
        // scripts built after it.
        foreach (var go in roots) go.SetActive(true);
        roots.Clear();
    }

    static void Menu()
    {
        var canvas = New("Canvas", null, true);
        var menu = canvas.AddComponent<MenuPrincipal>();
        menu.maps = New("Maps", canvas.transform, true);
        // Its own activeSelf stays false when the canvas comes on, so the map picker starts hidden
        // and does not wake.
        menu.maps.SetActive(false);
        var anim = canvas.AddComponent<UIAnim>();
        var backdrop = New("FondoNegro", canvas.transform, true);
        backdrop.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        Set(anim, "FondoNegro", backdrop);
        foreach (var panel in new[] { "Settings", "SalirJuego", "Credits" })
        {
            var go = New(panel, canvas.transform, true);
            go.transform.localScale = Vector3.zero;
            // Each panel starts at scale zero and fills the UIAnim field named like it, so these
            // names must match its fields.
            Set(anim, panel, go);
        }
        Activate();
    }

    static void Arena()
    {
        var network = New("NetworkManager");
        network.AddComponent<NetworkManager>();
        // It is given the NetworkManager's object, not the component.
        New("NetworkStarting").AddComponent<NetworkStarting>()._networkmanager = network;
        var ground = World();

        var canvas = New("Canvas", null, true);
        for (int i = 1; i <= 4; i++)
        {
            var portrait = New("foto" + i, canvas.transform, true);
            portrait.AddComponent<Image>();
            // Four portraits, foto1 to foto4, each with three hearts.
            for (int h = 0; h < 3; h++) New("heart", portrait.transform, true).AddComponent<Image>();
        }
        var winner = New("Winner", canvas.transform, true);
        winner.transform.localScale = Vector3.zero;
        // Title is child 0 of the winner panel, so the players' portraits are children 1 to 4.
        foreach (var name in new[] { "Title", "Shark", "Axol", "Shrimp", "Goose" }) New(name, winner.transform, true).AddComponent<Image>();

        var rig = New("CameraRig");
        var virtualCamera = New("VirtualCamera", rig.transform);
        // The transposer sits on the virtual camera's own object, where GetCinemachineComponent
        // looks it up.
        virtualCamera.AddComponent<CinemachineTransposer>();
        var cameraManager = rig.AddComponent<CameraManager>();
        Set(cameraManager, "virtualCamera", virtualCamera.AddComponent<CinemachineVirtualCamera>());
        Set(cameraManager, "targetGroup", New("TargetGroup", rig.transform).AddComponent<CinemachineTargetGroup>());

        var bottle = New("BoteJabon");
        var bote = bottle.AddComponent<BoteJabon>();
        bote.Bote = bottle.AddComponent<Animator>();
        bote.Burbujas = bottle.AddComponent<ParticleSystem>();
        New("Prop").AddComponent<SelfRotation>().Speed = 90f;

        var floating = New("FloatingProp");
        floating.transform.localPosition = new Vector3(0, 1, 6);
        floating.AddComponent<Rigidbody>();
        var ignore = floating.AddComponent<IgnoreCollision>();
        Set(ignore, "thisCollider", floating.AddComponent<BoxCollider>());
        ignore.colliderToIgnore = new Collider[] { ground };
        floating.AddComponent<NetworkPhysicsSync>();

        Player("Shark", new Vector3(-2, 0.5f, 0), true);
        Player("Axol", new Vector3(2, 0.5f, 0), true);
        Activate();
    }

    static void Local()
    {
        World();
        string[] tags = { "Shark", "Axol", "Shrimp", "Goose" };
        // x = i * 3 - 4.5 puts the four players at -4.5, -1.5, 1.5 and 4.5, three apart, at height
        // 0.5.
        for (int i = 0; i < tags.Length; i++) Player(tags[i], new Vector3(i * 3 - 4.5f, 0.5f, 0), false);
        Activate();
    }

    // The spawn manager with its points, the ground and the water below it; returns the ground.
    static BoxCollider World()
    {
        var spawns = New("SpawnManager");
        // The spawn manager stays at the origin, so the children SpawnPoint0 to SpawnPoint2 have
        // world positions equal to their local ones.
        spawns.AddComponent<SpawnManager>().spawnPoints = new[] { new Vector3(-4, 0.5f, 4), new Vector3(4, 0.5f, 4), new Vector3(0, 0.5f, -4) }
            .Select((p, i) => { var t = New("SpawnPoint" + i, spawns.transform).transform; t.localPosition = p; return t; }).ToArray();
        var ground = New("Ground");
        ground.transform.localPosition = new Vector3(0, -0.5f, 0);
        var floor = ground.AddComponent<BoxCollider>();
        // At height -0.5 and 1 high, the ground's top face is at 0, and it spans -10 to 10 in x
        // and z.
        floor.size = new Vector3(20, 1, 20);
        var water = New("water");
        water.tag = "water";
        water.transform.localPosition = new Vector3(0, -3, 0);
        var trigger = water.AddComponent<BoxCollider>();
        trigger.size = new Vector3(100, 1, 100);
        // The water trigger spans heights -3.5 to -2.5 and is far wider than the ground, so a body
        // falling off any edge reaches it.
        trigger.isTrigger = true;
        return floor;
    }

    // Child 0 the ragdoll body in its bubble, child 1 the animated armature, children 2 to 4 the particles.
    static void Player(string tag, Vector3 position, bool online)
    {
        var root = New(tag);
        root.tag = tag;
        root.transform.localPosition = position;
        var rb = root.AddComponent<Rigidbody>();
        var mainJoint = root.AddComponent<ConfigurableJoint>();
        mainJoint.slerpDrive.positionSpring = 1000f;
        root.AddComponent<AudioSource>();

        var body = New("Body", root.transform);
        body.tag = "bubble";
        body.AddComponent<Rigidbody>();
        body.AddComponent<BoxCollider>();
        // SyncPhysicsObjects reads this 500 in Awake and restores it when the ragdoll stands
        // again.
        body.AddComponent<ConfigurableJoint>().slerpDrive.positionSpring = 500f;
        var bubble = New("Bubble1", body.transform);
        var reforge = New("Bubble2", body.transform);
        var armature = New("Armature", root.transform);
        armature.AddComponent<Animator>();
        Set(body.AddComponent<SyncPhysicsObjects>(), "animatedCounterpart", New("Hips", armature.transform).transform);
        foreach (var particles in new[] { "PSbubble", "PSwater", "PSstun" }) New(particles, root.transform).AddComponent<ParticleSystem>();

        // Built outside the scene's roots and turned off at once, so no script on it wakes and no
        // search finds it; as a root it is destroyed at the next load.
        var marker = new GameObject("LandingMarker"); // the prefab, never in play itself
        marker.SetActive(false);
        // Local players get only PlayerOffline: no collision script, no lives UI and no network
        // player.
        if (!online)
        {
            Set(root.AddComponent<PlayerOffline>(), "landingMarkerPrefab", marker);
            return;
        }
        body.AddComponent<DetectCollision>();
        reforge.SetActive(false);
        var ui = root.AddComponent<PlayerUI>();
        ui.normalFace = new Sprite();
        ui.painFace = new Sprite();
        // The Player comes last, and its fields are set while the root is still off, so its Awake
        // finds them in place.
        var player = root.AddComponent<Player>();
        Set(player, "rb", rb);
        Set(player, "mainJoint", mainJoint);
        Set(player, "landingMarkerPrefab", marker);
        player.bubbleOriginal = bubble;
        player.bubbleReforge = reforge;
    }
}
