/*
 * Drives a physics player whose main rigidbody is held upright by a ConfigurableJoint while child
 * ragdoll parts follow an animation, with input from one of four action maps chosen by the
 * object's tag. Update reads the move stick and places a landing marker while airborne.
 * FixedUpdate checks the ground, turns and pushes the body, performs a jump queued by the Jump
 * callback, and syncs the ragdoll parts. A hit turns the body limp, and jump presses then count as
 * revive taps until they pass reviveGoal. Dash grants timed invulnerability, and
 * CanProcessCollision and StartCollisionCooldown expose a separate timed flag to callers.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;
using FishNet.Object;
public class PlayerOffline : MonoBehaviour
{
    
    [SerializeField] private Rigidbody rb;
    [SerializeField] private ConfigurableJoint mainJoint;
    [SerializeField] private Animator anim;
    /// <summary>
    /// Set by the Jump callback and cleared only in FixedUpdate when grounded and not ragdolled, so
    /// a press made in the air stays queued until landing.
    /// </summary>
    public bool isJumpButton;
    /// <summary>
    /// True while knocked down; it sends jump presses to the revive counter instead of jumping.
    /// </summary>
    public bool isRevivedButtonPress;
    public int reviveTaps;
    Vector2 move = Vector2.zero;
    /// <summary>
    /// Revive needs reviveTaps to exceed this value. After Respawn sets 8, a knockdown adds 2,
    /// giving 10, so 11 presses are needed. Without a respawn a second knockdown needs 13.
    /// </summary>
    public int reviveGoal = 8;

    private bool isGrounded;

    [HideInInspector] // para que no sea visible en el inspector
    public bool isDashing;

    #region public getters
    /// <summary>
    /// Lives is lowered by LoseLife, while vidas is lowered separately by SpawnArena; the two
    /// counters never touch each other.
    /// </summary>
    public int Lives {get; private set;} = 3;
    public int vidas = 3;
    #endregion

    /// <summary>
    /// Buffer for SphereCastNonAlloc, so at most 10 hits are examined per physics step.
    /// </summary>
    RaycastHit[] raycastHits = new RaycastHit[10];
    /// <summary>
    /// Forward speed above which movement force stops being added; jumps and dashes can still
    /// exceed it.
    /// </summary>
    float maxspeed = 5; 
    private bool isActiveRagdoll = true;
    public bool IsInvulnerable => isInvulnerable;
    private bool isInvulnerable;
    public GameObject bubbleOriginal;
    public GameObject bubbleReforge;

    [SerializeField] private float collisionCooldown = 1f; 
    private bool isCollisionCooldownActive;

    public float dashForce = 50f; // Fuerza del dash
    public float dashCooldown = 2f; // Tiempo de enfriamiento entre dashes
    /// <summary>
    /// Starting at -10 makes Time.time - lastDashTime at least 2 at startup, so the first dash
    /// passes the cooldown check.
    /// </summary>
    private float lastDashTime = -10f; // Permitir el primer dash al inicio
    /// <summary>
    /// Ragdoll parts that are not rigidbodies but need to sync with their animated counterparts.
    /// </summary>
    SyncPhysicsObjects[] syncphysicsObjects;
    /// <summary>
    /// Captured in Start and restored by MakeActiveRagdoll after MakeRagdoll zeroes the spring.
    /// </summary>
    float startSlerpPositionSpring;
    float lastTimeBecameRagdoll;
    public PlayerInput playerControls;

    private InputAction _move;
    private InputAction _jump;
    private InputAction _dash;

    /// <summary>
    /// Shared across all instances: Awake adds one and OnDestroy removes one.
    /// </summary>
    public static int TotalPlayers { get; private set; }

    [SerializeField] private GameObject landingMarkerPrefab;  // Prefab para el marcador
    private GameObject landingMarkerInstance;  // Instancia del marcador
    
    [HideInInspector] // para que no sea visible en el inspector
    public ParticleSystem PSbubble;
    [HideInInspector] // para que no sea visible en el inspector
    public ParticleSystem PSwater;
    private ParticleSystem PSstun;
    
    public AudioClip ACstun;
    public AudioClip ACwater;
    public AudioClip ACbubble;
    [HideInInspector] // para que no sea visible en el inspector
    public AudioSource _audio;

    /// <summary>
    /// If true, ragdoll parts will control thier animated counterparts.
    /// </summary>
    public bool IsActiveRagdoll => isActiveRagdoll;

    private void Awake()
    {   
        // Overwrites any inspector-assigned rb and mainJoint with the components on this object.
        rb = GetComponent<Rigidbody>();
        mainJoint = GetComponent<ConfigurableJoint>();
        //Instantiate InputActions
        playerControls = new PlayerInput();
        syncphysicsObjects = GetComponentsInChildren<SyncPhysicsObjects>();
        // Relies on child order: child 1 holds the Animator and children 2 to 4 the bubble, water
        // and stun particles; GetChild throws if there are too few children.
        anim = transform.GetChild(1).GetComponent<Animator>();
        PSbubble = transform.GetChild(2).GetComponent<ParticleSystem>();
        PSwater = transform.GetChild(3).GetComponent<ParticleSystem>();
        PSstun = transform.GetChild(4).GetComponent<ParticleSystem>();
        TotalPlayers++;

        // By default this finds only active objects, so a Bubble child that is already inactive
        // would not be found. If a name repeats, the last match wins.
        foreach (var item in GetComponentsInChildren<Transform>()) 
        {
           if(item.name == "Bubble1")
            {
                bubbleOriginal = item.gameObject;
            }
           if(item.name == "Bubble2")
            {
                bubbleReforge=item.gameObject;
                bubbleReforge.SetActive(false);
            }
        }
        _audio = GetComponent<AudioSource>();
        // SpawnManager.Instance must already exist when this Awake runs.
        SpawnManager.Instance.RegisterPlayer(this.transform);
    }
 
    /// <summary>
    /// Enable the input devices.
    /// </summary>   
    private void OnEnable()
    {   
        // Any tag other than the three named ones falls through to the Player4 map.
        if(this.gameObject.tag == "Shark") // Tag del shark
        {
            _move = playerControls.Player1.Move;
            _jump = playerControls.Player1.Jump;
            _dash = playerControls.Player1.Fire;
        }else if(this.gameObject.tag == "Axol"){ // Tag del axol
            _move = playerControls.Player2.Move;
            _jump = playerControls.Player2.Jump;
            _dash = playerControls.Player2.Fire;
        }else if(this.gameObject.tag == "Shrimp"){ // Tag del shrimp
            _move = playerControls.Player3.Move;
            _jump = playerControls.Player3.Jump;
            _dash = playerControls.Player3.Fire;
        }else{ // Tag del azul
            _move = playerControls.Player4.Move;
            _jump = playerControls.Player4.Jump;
            _dash = playerControls.Player4.Fire;
        }
        _move.Enable();
        _jump.Enable();
        _dash.Enable();

        // OnDisable removes these handlers, so re-enabling does not subscribe them twice.
        _dash.performed += Dash;
        _jump.performed += Jump;
    }

    /// <summary>
    /// Diseable the input objects.
    /// </summary>
    void OnDisable()
    {
       _move.Disable();
       _jump.Disable();
        _dash.Disable();
        _dash.performed -= Dash;
        _jump.performed -= Jump;
    }
    void Start()
    {
        // Start runs after the joint is configured and before any ragdoll, so this reads the
        // upright spring value.
        startSlerpPositionSpring = mainJoint.slerpDrive.positionSpring;

        if (landingMarkerPrefab != null)
        {
            landingMarkerInstance = Instantiate(landingMarkerPrefab);
            landingMarkerInstance.SetActive(false);  // El marcador estará oculto al principio
        }
    }

    /// <summary>
    /// Reduce vidas del jugador
    /// </summary>
    public void LoseLife()
    {
       // No lower bound; repeated calls drive Lives below zero.
       Lives--;
       Debug.Log($"{name} lost a life! Remaining lives: {Lives}"); 
    }
    /// <summary>
    /// Reaparece en un punto aleatorio
    /// </summary>
    public void Respawn()
    {
        // If no spawn point is returned, the player stays where it is and keeps its ragdoll and
        // revive state.
        Transform spawnPoint = SpawnManager.Instance.GetRandomSpawnPoint();
        if(spawnPoint != null)
        {
            transform.position = spawnPoint.position;
            transform.rotation = spawnPoint.rotation;
            Debug.Log($"{name} is respawning at {spawnPoint.position}..."); 
            reviveGoal = 8; // sin la variable 'reviveGoal' habia un error en el cual los players que morian no respawneaban
            reviveTaps = 0;
            isRevivedButtonPress = false;
            MakeActiveRagdoll();
        }
    }

    void OnDestroy()
    {
        TotalPlayers--;
        SpawnManager.Instance.UnregisterPlayer(this.transform);
        if(landingMarkerInstance != null)
        {
            Destroy(landingMarkerInstance);
        }
    }
    /// <summary>
    /// Handle ragdoll timing and control main rigidbody.
    /// </summary>
    void FixedUpdate()
    {   
        // cuando anda gira hacia la direccion en que se mueve
        isGrounded = false;
        // Casts a 0.1 radius sphere 0.5 units along local down from the rigidbody. Hits whose root
        // is this player are skipped, so only other objects count as ground.
        var count = Physics.SphereCastNonAlloc(rb.position, .1f, transform.up * -1, raycastHits, .5f);
        for (int i = 0; i < count; i++)
        {
            if(raycastHits[i].transform.root != transform)
            {
                isGrounded = true;
                break;
            }
        }
        if(!isGrounded)
        {   
            // Extra downward push while airborne, applied every physics step.
            rb.AddForce(Vector3.down * 10f);
        }
        

        float moveMagnitude = move.magnitude;
        // Projects velocity onto the facing direction; velMag is its length, so moving backward
        // also counts as speed.
        Vector3 rbForwardVelocity = transform.forward * Vector3.Dot(transform.forward, rb.velocity);
        var velMag =rbForwardVelocity.magnitude;
        

        if(isActiveRagdoll)
        {
            if (moveMagnitude != 0)
            {
                Quaternion targetRotation;
            
                // Stick y is negated to map onto world z, so a stick pushed up (0,1) faces the
                // body toward -z.
                targetRotation = Quaternion.LookRotation(new Vector3(move.x, 0, move.y * -1), transform.up);             
                // Turns at most 300 * deltaTime degrees per step toward the stick direction.
                mainJoint.targetRotation = Quaternion.RotateTowards(mainJoint.targetRotation, targetRotation, Time.deltaTime * 300f);
            
                // Force is 30 times stick magnitude and is added only while forward speed is below
                // 5.
                if(velMag < maxspeed)
                {
                    // aplicar movimiento al player
                    rb.AddForce(transform.forward * moveMagnitude * 30f);
                }
            }
            

            
            if (isGrounded && isJumpButton) {
                // A normal jump is a 20 impulse. If the first ground hit that is not this player
                // is tagged Bounce, 90 more is added, 110 in total.
                rb.AddForce(Vector3.up * 20f, ForceMode.Impulse);
                for (int i = 0; i < count; i++)
                {
                    if(raycastHits[i].transform.root != transform)
                    {
                        if(raycastHits[i].transform.tag != "Bounce")
                        {
                            break;
                        }else{
                            rb.AddForce(Vector3.up * 90f, ForceMode.Impulse);
                            Debug.Log("BOUNCE");
                            break;
                        }
                    }
                }
                // This is the only place the queued press is cleared.
                isJumpButton = false;
            }
        }
        // The animator speed is scaled by 0.4, so a forward speed of 5 gives 2.
        anim.SetFloat("speed", velMag * 0.4f);

        for (int i = 0; i < syncphysicsObjects.Length; i++)
        {
            syncphysicsObjects[i].UpdateJointFromAnimation();
        }
        
    }
    
    public void SpawnArena()
    {
        // With vidas at 3, calls leave 2, 1 and 0, and the fourth call destroys the object. The
        // decrement still runs, because Destroy takes effect later in the frame.
        if(vidas <= 0)
        {
            Destroy(gameObject);
        }
        vidas--;
    }

    /// <summary>
    /// Swaps the bubble visuals and holds the invulnerable flag for duration seconds of scaled
    /// time.
    /// </summary>
    public IEnumerator GainInvulnerability(float duration)
    {
        isInvulnerable = true;
        bubbleOriginal.SetActive(false);
        bubbleReforge.SetActive(true);
        yield return new WaitForSeconds(duration);
        bubbleOriginal.SetActive(true);
        bubbleReforge.SetActive(false);
        isInvulnerable = false;
    }
    private void Dash(InputAction.CallbackContext context)
    {

        // Rejected during the cooldown, 2 seconds by default, or while ragdolled.
        if (Time.time - lastDashTime < dashCooldown || !isActiveRagdoll) return;
        isDashing = true;
        
        // Invulnerability lasts 1 second, while isDashing clears after 0.2 seconds in EndDash.
        StartCoroutine(GainInvulnerability(1f));
        Vector3 dashDirection = transform.forward; // Dirección hacia adelante del sprite
        lastDashTime = Time.time;
        rb.AddForce(dashDirection * dashForce, ForceMode.Impulse);
        StartCoroutine(EndDash());
        
    }

    private IEnumerator EndDash()
    {
        yield return new WaitForSeconds(0.2f); // Duración del dash
        isDashing = false;
    }

    /// <summary>
    /// Execute jump when performed.
    /// </summary>
    /// <param name="context"></param>
    private void Jump(InputAction.CallbackContext context)
    {
        // While knocked down, each press counts a revive tap instead of queuing a jump.
        if(isRevivedButtonPress){
            reviveTaps++;
            if(reviveGoal < reviveTaps)
            {
                reviveTaps = 0;
                isRevivedButtonPress = false;
                MakeActiveRagdoll();

            }
        }else{
            
            isJumpButton = true;
        }
    }
    
    public void OnPlayerBodyPartHit()
    {
        // Ignoring hits while already limp stops reviveGoal from growing on repeated hits.
        if (!IsActiveRagdoll) //If already ragdoll nothing should happen
            return;

        MakeRagdoll();
    }

    public void MakeRagdoll()
    {   
        StartCoroutine(SoundAndEffects(ACstun, PSstun));
        JointDrive jointDrive = mainJoint.slerpDrive;
        // A zero spring lets the main joint go limp so the body falls over.
        jointDrive.positionSpring =0;
        mainJoint.slerpDrive = jointDrive;

        for (int i = 0; i < syncphysicsObjects.Length; i++)
        {
            syncphysicsObjects[i].MakeRagdoll();
        }
        // Each knockdown raises the goal by 2 until Respawn resets it to 8.
        reviveGoal +=2;
        isRevivedButtonPress = true;
        isActiveRagdoll = false;
    }
    public void MakeActiveRagdoll()
    {   
        isActiveRagdoll = true;
        JointDrive jointDrive = mainJoint.slerpDrive;
        jointDrive.positionSpring = startSlerpPositionSpring;
        mainJoint.slerpDrive = jointDrive;

        for (int i = 0; i < syncphysicsObjects.Length; i++)
        {
            syncphysicsObjects[i].MakeActiveRagdoll();
        }
        isActiveRagdoll = true;
    }
    void Update()
    { 
        // Read every frame; FixedUpdate uses the latest value.
        move = _move.ReadValue<Vector2>();
        // isGrounded comes from the most recent FixedUpdate.
        if(!isGrounded)
        {
            UpdateLandingMarker();
        }
        else
        {
            if(landingMarkerInstance != null && landingMarkerInstance.activeSelf)
            {
                landingMarkerInstance.SetActive(false);
            }
        }
        
    }

    private void UpdateLandingMarker()
    {
        // Realiza un raycast en la dirección de la velocidad del jugador
        if(landingMarkerInstance != null)
        {

            // Casts up to 100 units along the current velocity direction; the marker shows where
            // that ray hits.
            if (Physics.Raycast(transform.position, rb.velocity.normalized, out RaycastHit hit, 100f))
            {
                // Activa el marcador y coloca en el punto donde el raycast impacta
                landingMarkerInstance.SetActive(true);
                landingMarkerInstance.transform.position = hit.point;
            }
            else
            {
                // Si no impacta nada, oculta el marcador
                landingMarkerInstance.SetActive(false);
            }
        }
    }
    public IEnumerator SoundAndEffects(AudioClip clip, ParticleSystem particle)
    {
        // Plays the clip once and stops the particles after 0.3 seconds.
        _audio.PlayOneShot(clip);
        particle.Play();
        yield return new WaitForSeconds(0.3f);
        particle.Stop();
    }
    /// <summary>
    /// False while a CollisionCooldown coroutine is running.
    /// </summary>
    public bool CanProcessCollision()  //COOLDDOWN DE COLISIONES
    {
        return !isCollisionCooldownActive;
    }

    // Activa el cooldown en el método de colisión
    public void StartCollisionCooldown()
    {
        StartCoroutine(CollisionCooldown());
    }
    
    private IEnumerator CollisionCooldown()
    {
        isCollisionCooldownActive = true;
        // Holds the flag for collisionCooldown seconds, 1 by default.
        yield return new WaitForSeconds(collisionCooldown);
        isCollisionCooldownActive = false;
    }
}
