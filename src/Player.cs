/*
 * Drives one networked, physics-based ragdoll character. Only the owning client runs input and
 * motion: other copies disable this component as soon as they start as clients. Each physics step,
 * a downward sphere cast decides whether the character is grounded. That grounded flag gates
 * jumping, extra gravity and the landing marker. Being knocked down zeroes the main joint's spring
 * and puts the child body parts into ragdoll mode. Jump presses then count as revive taps until a
 * goal is passed, after which the spring cached in Start is restored. Dashes go from the owner to
 * the server, which relays them to every observer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.InputSystem;
using FishNet.Object;
using UnityEngine.UI;
using Cinemachine;


public class Player : NetworkBehaviour
{
    [SerializeField] Rigidbody rb;
    [SerializeField] ConfigurableJoint mainJoint;
    [SerializeField] Animator anim;

    public bool isJumpButton, isRevivedButtonPress;
    public int reviveTaps;
    bool isGrounded;
    [HideInInspector] public bool isDashing;
    bool isInvulnerable;

    public GameObject bubbleOriginal, bubbleReforge;

    /// <summary>
    /// Filled in Awake from every child body part. FixedUpdate, MakeRagdoll and MakeActiveRagdoll
    /// all iterate over it.
    /// </summary>
    SyncPhysicsObjects[] syncphysicsObjects;
    Vector2 move = Vector2.zero;
    public int Lives { get; private set; } = 3;
    /// <summary>
    /// Number of revive taps that must be exceeded to get back up. It grows by 2 on each knockdown
    /// and is reset to 8 by Respawn.
    /// </summary>
    public int reviveGoal = 8;
    /// <summary>
    /// Counter used only by SpawnArena, separate from Lives.
    /// </summary>
    public int vidas = 3;
    float startSlerpPositionSpring;
    /// <summary>
    /// Set by Update from the Move action and read by FixedUpdate for steering.
    /// </summary>
    float lastTimeBecameRagdoll;
    private float maxspeed = 5f;
    private bool isActiveRagdoll = true;

    public float dashForce = 50f;
    public float dashCooldown = 2f;
    /// <summary>
    /// Starts far in the past, so Time.time minus it already exceeds dashCooldown and the first
    /// dash is never blocked.
    /// </summary>
    private float lastDashTime = -10f;

    //INPUT
    public PlayerInput playerControls;
    private UnityEngine.InputSystem.InputAction _move;
    private UnityEngine.InputSystem.InputAction _jump;
    private UnityEngine.InputSystem.InputAction _dash;

    //PREDICCIÓN
    [SerializeField] private GameObject landingMarkerPrefab; // Prefab del círculo
    private GameObject landingMarkerInstance; // Instancia del círculo
    /// <summary>
    /// Reusable buffer for the non-allocating sphere cast. It holds at most 10 hits per step.
    /// </summary>
    RaycastHit[] raycastHits = new RaycastHit[10];

    //PARTÍCULAS
    [HideInInspector] public ParticleSystem PSbubble, PSwater;
    ParticleSystem PSstun;

    //SONIDOS
    public AudioClip ACstun, ACwater, ACbubble;
    [HideInInspector] public AudioSource _audio;

    private PlayerUI playerUI;
    [HideInInspector]
    public GameObject winneUI;

    public bool IsInvulnerable => isInvulnerable;
    /// <summary>
    /// Shared across all instances. It goes up in Awake and down in OnDestroy.
    /// </summary>
    public static int TotalPlayers { get; private set; } = 0;
    public bool IsActiveRagdoll => isActiveRagdoll;
    [SerializeField] private float collisionCooldown = 1f; // Duración del cooldown en segundos
    private bool isCollisionCooldownActive = false; // Estado del cooldown

    public override void Awake()
    {
        base.Awake();
        
        //COMBATE
        winneUI = GameObject.Find("Canvas/Winner");
        playerUI = GetComponent<PlayerUI>();
        //MOVIMIENTO
        playerControls = new PlayerInput();
        syncphysicsObjects = GetComponentsInChildren<SyncPhysicsObjects>();
        
        //ACCIONES
        anim = transform.GetChild(1).GetComponent<Animator>();
        PSbubble = transform.GetChild(2).GetComponent<ParticleSystem>();
        PSwater = transform.GetChild(3).GetComponent<ParticleSystem>();
        PSstun = transform.GetChild(4).GetComponent<ParticleSystem>();

        TotalPlayers++;
        
        PSbubble.Stop();
        PSstun.Stop();
        PSwater.Stop();
        _audio = GetComponent<AudioSource>();
        SpawnManager.Instance.RegisterPlayer(this.transform);
        GameObject portrait;
        // Picks the HUD portrait by tag and binds its first three children as heart images. A tag
        // outside the four listed leaves the PlayerUI references unset.
        if(this.gameObject.tag == "Shark")
        {
            Debug.Log("shark");
            portrait = GameObject.Find("Canvas/foto1").gameObject;

            playerUI.portrait = portrait.GetComponent<Image>();

            playerUI.lives[0] = portrait.transform.GetChild(0).GetComponent<Image>();
            playerUI.lives[1] = portrait.transform.GetChild(1).GetComponent<Image>(); 
            playerUI.lives[2] = portrait.transform.GetChild(2).GetComponent<Image>();
        }
        else if(this.gameObject.tag == "Axol")
        {
            portrait = GameObject.Find("foto2").gameObject;

            playerUI.portrait = portrait.GetComponent<Image>();

            playerUI.lives[0] = portrait.transform.GetChild(0).GetComponent<Image>();
            playerUI.lives[1] = portrait.transform.GetChild(1).GetComponent<Image>(); 
            playerUI.lives[2] = portrait.transform.GetChild(2).GetComponent<Image>();
        }
        else if(this.gameObject.tag == "Shrimp")
        {
            portrait = GameObject.Find("foto3").gameObject;

            playerUI.portrait = portrait.GetComponent<Image>();

            playerUI.lives[0] = portrait.transform.GetChild(0).GetComponent<Image>();
            playerUI.lives[1] = portrait.transform.GetChild(1).GetComponent<Image>(); 
            playerUI.lives[2] = portrait.transform.GetChild(2).GetComponent<Image>();
        }else if(this.gameObject.tag == "Goose")
        {
            portrait = GameObject.Find("foto4").gameObject;

            playerUI.portrait = portrait.GetComponent<Image>();

            playerUI.lives[0] = portrait.transform.GetChild(0).GetComponent<Image>();
            playerUI.lives[1] = portrait.transform.GetChild(1).GetComponent<Image>(); 
            playerUI.lives[2] = portrait.transform.GetChild(2).GetComponent<Image>();
        }
    }

    private void OnEnable()
    {
        _move = playerControls.Player.Move;
        _jump = playerControls.Player.Jump;
        _dash = playerControls.Player.Fire;
        _move.Enable();
        _jump.Enable();
        _dash.Enable();
        _dash.performed += Dash;
        _jump.performed += Jump;
    }

    private void OnDisable()
    {
        _move.Disable();
        _jump.Disable();
        _dash.Disable();
        _dash.performed -= Dash;
        _jump.performed -= Jump;
    }

    void Start()
    {
        // Cached so that MakeActiveRagdoll can restore the spring after MakeRagdoll sets it to
        // zero.
        startSlerpPositionSpring = mainJoint.slerpDrive.positionSpring;

        if (landingMarkerPrefab != null)
        {
            // The marker is created as a separate scene object, not as a child of the player. For
            // that reason OnDestroy destroys it explicitly.
            landingMarkerInstance = Instantiate(landingMarkerPrefab);
            landingMarkerInstance.SetActive(false); // Desactivar inicialmente
        }
    }

    public override void OnStartClient()
    {
        base.OnStartClient();

        if (!IsOwner)
        {
            // With the component disabled, remote copies do not read local input or run this
            // script's Update or FixedUpdate. OnDisable also releases their input bindings.
            gameObject.GetComponent<Player>().enabled = false;
            return;
        }
    }

    public void LoseLife()
    {
        // Not clamped, so further calls push Lives below zero.
        Lives--;
        playerUI.LoseLive(Lives); // Llama a LoseLive en PlayerUI para actualizar los corazones
        
        StartCoroutine(playerUI.ChangeEmotion());

        Debug.Log($"{name} lost a life! Remaining lives: {Lives}");
    }

    public void Respawn()
    {
        Transform spawnPoint = SpawnManager.Instance.GetRandomSpawnPoint();
        // If no spawn point is returned, nothing is reset, including the ragdoll state.
        if (spawnPoint != null)
        {
            transform.position = spawnPoint.position;
            transform.rotation = spawnPoint.rotation;
            Debug.Log($"{name} is respawning at {spawnPoint.position}...");
            reviveGoal = 8;
            reviveTaps = 0;
            isRevivedButtonPress = false;
            MakeActiveRagdoll();
            PSwater.Stop();
            PSbubble.Stop();
            PSstun.Stop();
        }
    }

    void OnDestroy()
    {
        TotalPlayers--;
        SpawnManager.Instance.UnregisterPlayer(this.transform);
        if (landingMarkerInstance != null)
        {
            Destroy(landingMarkerInstance);
        }
    }

    void FixedUpdate()
    {
        isGrounded = false;
        // The cast starts at the body's position, uses radius 0.1 and reaches 0.5 units along the
        // local down direction.
        int nHits = Physics.SphereCastNonAlloc(rb.position, 0.1f, transform.up * -1f, raycastHits, 0.5f);
        for (int i = 0; i < nHits; i++)
        {
            // Hits on the player's own body parts share this root and must not count as ground.
            if (raycastHits[i].transform.root == transform)
                continue;
            isGrounded = true;
            break;
        }

        if (!isGrounded)
        {
            // Extra downward force applied only while airborne.
            rb.AddForce(Vector3.down * 10f);
        }

        float moveMagnitude = move.magnitude;
        // Only velocity along the facing direction counts toward the speed cap. Sideways sliding
        // does not limit acceleration.
        Vector3 velForward = transform.forward * Vector3.Dot(transform.forward, rb.velocity);
        float velMag = velForward.magnitude;
    
        if (isActiveRagdoll)
        {
            if (moveMagnitude != 0)
            {
                // Stick input is turned into a horizontal facing, with the stick's y negated as
                // world z. The joint then turns toward it at up to 300 degrees per second.
                Quaternion targetRotation = Quaternion.LookRotation(new Vector3(move.x, 0, move.y * -1), transform.up);
                mainJoint.targetRotation = Quaternion.RotateTowards(mainJoint.targetRotation, targetRotation, Time.deltaTime * 300);

                // Push force is 30 times the stick magnitude and is only added below maxspeed. For
                // example, at forward speed 4 and a half-tilted stick, a force of 15 is applied.
                if (velMag < maxspeed)
                {
                    rb.AddForce(transform.forward * moveMagnitude * 30);
                }
            }

            // A press made while airborne stays pending and is consumed on the first grounded
            // step. If the player is ragdolled, the press stays pending until the player is active
            // again.
            if (isGrounded && isJumpButton)
            {
                rb.AddForce(Vector3.up * 20, ForceMode.Impulse);

                // Only the first hit that is not on the player is checked. A "Bounce" surface adds
                // 90 to the normal 20, for a total upward impulse of 110.
                for (int i = 0; i < nHits; i++)
                {
                    if (raycastHits[i].transform.root == transform)
                        continue;
                    if (raycastHits[i].transform.tag == "Bounce")
                    {
                        rb.AddForce(Vector3.up * 90, ForceMode.Impulse);
                        Debug.Log("BOUNCE");
                    }
                    break;
                }
                isJumpButton = false;
            }
        }
        
        // For example, a forward speed of 5 gives an animator speed of 2.
        anim.SetFloat("speed", velMag * 0.4f);

        for (int i = 0; i < syncphysicsObjects.Length; i++)
        {
            // Runs every physics step, even while ragdolled, so the body parts keep following the
            // animation.
            syncphysicsObjects[i].UpdateJointFromAnimation();
        }
    }

    public void SpawnArena()
    {
        // Destroy takes effect at the end of the frame, so the decrement below still runs.
        // Starting from 3, the fourth call destroys the player.
        if (vidas <= 0)
        {
            Destroy(this.gameObject);
        }
        vidas--;
    }

    /// <summary>
    /// Swaps the bubble visuals for the given duration. IsInvulnerable reports the flag.
    /// </summary>
    public IEnumerator GainInvulnerability(float duration)
    {
        isInvulnerable = true;

        // Activa la burbuja reforge y desactiva la burbuja original
        bubbleOriginal.SetActive(false);
        bubbleReforge.SetActive(true);

        yield return new WaitForSeconds(duration);

        // Restaura la burbuja original después del tiempo de invulnerabilidad
        bubbleOriginal.SetActive(true);
        bubbleReforge.SetActive(false);

        isInvulnerable = false;
    }

    [ServerRpc]
    public void DashServer(Vector3 direction)
    {
        // Ejecutar acción en clientes
        DashClient(direction);
    }

    [ObserversRpc]
    private void DashClient(Vector3 direction)
    {
        // Clearing velocity first makes every dash the same strength, whatever the current motion.
        rb.velocity = Vector3.zero;
        rb.AddForce(direction * dashForce, ForceMode.Impulse);
        StartCoroutine(GainInvulnerability(1f)); // Aplicar invulnerabilidad
    }

    private void Dash(InputAction.CallbackContext context)
    {
        // With a cooldown of 2, a dash at time 10 blocks further dashes until time 12. Ragdolled
        // players cannot dash.
        if (Time.time - lastDashTime < dashCooldown || !isActiveRagdoll)
        {
            return; // No permitir el dash si sigue el tiempo de recarga
        }

        // isDashing stays true for 0.2 seconds, until EndDash clears it.
        isDashing = true;

        Vector3 direction = this.transform.forward; // Dirección del impulso
        if (IsOwner) // Solo el jugador que ejecuta el dash debe invocar este método
        {
            DashServer(direction);
        }

        // The cooldown is stamped locally even when this copy is not the owner and sends no RPC.
        lastDashTime = Time.time; // Actualizar el tiempo del último dash

        StartCoroutine(EndDash());
    }

    private IEnumerator EndDash()
    {
        yield return new WaitForSeconds(0.2f);
        isDashing = false;
    }

    private void Jump(InputAction.CallbackContext context)
    {
        // While knocked down, presses count as revive taps instead of jumps. The taps must exceed
        // reviveGoal, so a goal of 10 needs 11 presses.
        if (isRevivedButtonPress)
        {
            reviveTaps++;
            if (reviveGoal < reviveTaps)
            {
                reviveTaps = 0;
                isRevivedButtonPress = false;
                MakeActiveRagdoll();
            }
            return;
        }
        isJumpButton = true;
    }

    public void OnPlayerBodyPartHit()
    {
        // Hits on an already ragdolled player are ignored, so reviveGoal is not raised twice for
        // one knockdown.
        if (!IsActiveRagdoll)
            return;
        MakeRagdoll();
    }

    public void MakeRagdoll()
    {
        // Only the owner changes its ragdoll state. Other copies leave the joints and flags
        // untouched.
        if (!base.IsOwner)
        {
            return;
        }

        //EMOTICONO (dolor)
        
        StartCoroutine(playerUI.ChangeEmotion());

        //SONIDO SE HA SUELTO
        StartCoroutine(SoundAndEffects(ACstun, PSstun));

        JointDrive jd = mainJoint.slerpDrive;
        // A zero position spring stops the main joint from holding its target pose, so the body
        // goes limp.
        jd.positionSpring = 0;
        mainJoint.slerpDrive = jd;

        for (int i = 0; i < syncphysicsObjects.Length; i++)
        {
            syncphysicsObjects[i].MakeRagdoll();
        }
        // Each knockdown makes the next revive cost two more taps, until Respawn resets the goal
        // to 8.
        reviveGoal += 2;
        isRevivedButtonPress = true;
        isActiveRagdoll = false;
    }

    public void MakeActiveRagdoll()
    {
        if (!base.IsOwner)
        {
            return;
        }


        isActiveRagdoll = true;
        JointDrive jd = mainJoint.slerpDrive;
        // Restores the spring value cached in Start.
        jd.positionSpring = startSlerpPositionSpring;
        mainJoint.slerpDrive = jd;

        for (int i = 0; i < syncphysicsObjects.Length; i++)
        {
            syncphysicsObjects[i].MakeActiveRagdoll();
        }
        isActiveRagdoll = true;
    }

    void Update()
    {
        // Read every frame and applied in the next FixedUpdate.
        move = _move.ReadValue<Vector2>();

        // The marker is shown only while airborne, using the grounded result from the most recent
        // physics step.
        if (!isGrounded)
        {
            UpdateLandingMarker();
        }
        else if (landingMarkerInstance != null && landingMarkerInstance.activeSelf)
        {
            landingMarkerInstance.SetActive(false);
        }
    }

    private void UpdateLandingMarker()
    {
        if (landingMarkerInstance != null)
        {
            // Dirección de la caída (velocidad actual del Rigidbody)
            Vector3 fallDirection = rb.velocity.normalized;

            // Lanza un Raycast en la dirección de la caída
            if (Physics.Raycast(transform.position, fallDirection, out RaycastHit hit, 100f))
            {
                landingMarkerInstance.SetActive(true); // Mostrar el círculo
                landingMarkerInstance.transform.position = hit.point; // Ajustar posición
            }
            else
            {
                landingMarkerInstance.SetActive(false); // Ocultar si no impacta nada
            }
        }
    }

    public IEnumerator SoundAndEffects(AudioClip clip, ParticleSystem particle)
    {
        _audio.PlayOneShot(clip);
        particle.Play();
        // The particle effect is played for only 0.3 seconds, while the clip plays to its end.
        yield return new WaitForSeconds(0.3f);
        particle.Stop();
    }

    public bool CanProcessCollision()
    {
        // Callers are expected to check this before handling a hit, then call
        // StartCollisionCooldown.
        return !isCollisionCooldownActive;
    }

    public void StartCollisionCooldown()
    {
        StartCoroutine(CollisionCooldown());
    }

    private IEnumerator CollisionCooldown()
    {
        isCollisionCooldownActive = true; // Activar cooldown
        // The flag stays set for collisionCooldown seconds, which is 1 by default.
        yield return new WaitForSeconds(collisionCooldown);
        isCollisionCooldownActive = false; // Desactivar cooldown
    }
}
