using UnityEngine;
using FishNet.Object;
using FishNet.Object.Prediction;
using FishNet.Object.Synchronizing;
using FishNet.Transporting;


/// <summary>
/// Server copies the Rigidbody state into the SyncVars. Clients both snap to each change and ease
/// toward the latest values every physics step.
/// </summary>
public class NetworkPhysicsSync : NetworkBehaviour
{
    private Rigidbody _rigidbody;

    // Store the synchronized position and velocity
    public readonly SyncVar<Vector3> _syncedPosition = new SyncVar<Vector3>();
    public readonly SyncVar<Vector3> _syncedVelocity = new SyncVar<Vector3>();

    // Initialize components on Awake
    public override void Awake()
    {
        base.Awake();
        _rigidbody = GetComponent<Rigidbody>();

        if (_rigidbody == null)
        {
            Debug.LogError("Rigidbody component is missing from the object!");
        }
    }

    // Called on the server to set force on the Rigidbody
    [ServerRpc]
    public void ApplyForceServer(Vector3 forceDirection, float forceMagnitude)
    {
        if (_rigidbody != null)
        {
            // Impulse mode applies the whole force in one call, changing velocity by force / mass.
            _rigidbody.AddForce(forceDirection * forceMagnitude, ForceMode.Impulse);
        }

        // Update server-synchronized variables
        UpdateSyncedState();
    }

    // Update synchronized state variables based on the current Rigidbody state
    private void UpdateSyncedState()
    {
        if (_rigidbody != null)
        {
            _syncedPosition.Value = _rigidbody.position;
            _syncedVelocity.Value = _rigidbody.velocity;
        }
    }

    // Physics update to handle predictions
    void FixedUpdate()
    {
        // Only handle physics updates on the server and for the local client
        if (IsServerInitialized)
        {
            UpdateSyncedState();
        }
        else if (IsClientInitialized)
        {
            // Smoothly interpolate between local prediction and server state
            transform.position = Vector3.Lerp(transform.position, _syncedPosition.Value, Time.fixedDeltaTime * 10f);
            // Same blend factor as the position above, fixedDeltaTime * 10. A 0.02 s step gives
            // 0.2, closing a fifth of the gap each step.
            if (_rigidbody != null)
            {
                _rigidbody.velocity = Vector3.Lerp(_rigidbody.velocity, _syncedVelocity.Value, Time.fixedDeltaTime * 10f);
            }
        }
    }

    // Subscribe to synchronization changes
    private void OnEnable()
    {
        _syncedPosition.OnChange += OnPositionChanged;
        _syncedVelocity.OnChange += OnVelocityChanged;
    }

    private void OnDisable()
    {
        _syncedPosition.OnChange -= OnPositionChanged;
        _syncedVelocity.OnChange -= OnVelocityChanged;
    }

    // Handle changes to the synchronized position
    private void OnPositionChanged(Vector3 oldValue, Vector3 newValue, bool asServer)
    {
        // The change callbacks also run on the server side. This guard keeps a server or host from
        // overwriting the body it is simulating.
        if (!IsServerInitialized && _rigidbody != null)
        {
            // On clients, update the position to match the server's state
            _rigidbody.position = newValue;
        }
    }

    // Handle changes to the synchronized velocity
    private void OnVelocityChanged(Vector3 oldValue, Vector3 newValue, bool asServer)
    {
        if (!IsServerInitialized && _rigidbody != null)
        {
            // On clients, update the velocity to match the server's state
            _rigidbody.velocity = newValue;
        }
    }
}
