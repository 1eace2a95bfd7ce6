// Stand-in for FishNet: one process that is server and observer at once. No transport: RPCs are plain calls,
// a SyncVar is a plain value that reports its changes, and the host spawns players as FishNet's spawner would.
using System;
using FishNet.Connection;
using FishNet.Managing;
using UnityEngine;

namespace FishNet.Connection
{
    public class NetworkConnection { }
}

namespace FishNet.Managing
{
    public class NetworkManager : MonoBehaviour
    {
        internal static NetworkManager Current;
        public Server.ServerManager ServerManager { get; } = new Server.ServerManager();
        public Client.ClientManager ClientManager { get; } = new Client.ClientManager();
        void Awake() => Current = this;
    }
}

namespace FishNet.Managing.Server
{
    public class ServerManager
    {
        public bool Started { get; private set; }
        /// <summary>
        /// No transport is started and the flag is set at once, while FishNet's server reports
        /// started only when its transport does.
        /// </summary>
        public bool StartConnection() => Started = true;

        // Gives the object's network scripts their owner; this process's client then initializes them.
        public void Spawn(GameObject go, NetworkConnection ownerConnection = null)
        {
            foreach (var nb in go.GetComponentsInChildren<FishNet.Object.NetworkBehaviour>())
            {
                nb.Owner = ownerConnection;
                if (nb.IsClientInitialized) nb.OnStartClient();
            }
        }
    }
}

namespace FishNet.Managing.Client
{
    public class ClientManager
    {
        public bool Started { get; private set; }
        public NetworkConnection Connection { get; private set; }

        public bool StartConnection()
        {
            Connection = new NetworkConnection();
            return Started = true;
        }
    }
}

namespace FishNet.Object
{
    public class NetworkBehaviour : MonoBehaviour
    {
        internal NetworkConnection Owner;
        static NetworkManager Manager => NetworkManager.Current;
        public bool IsServerInitialized => Manager != null && Manager.ServerManager.Started;
        public bool IsClientInitialized => Manager != null && Manager.ClientManager.Started;
        public bool IsOwner => Owner != null && IsClientInitialized && Owner == Manager.ClientManager.Connection;
        public bool HasAuthority => IsOwner;
        public virtual void Awake() { }
        public virtual void OnStartClient() { }
    }

    [AttributeUsage(AttributeTargets.Method)] public class ServerRpcAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ObserversRpcAttribute : Attribute { }
}

namespace FishNet.Object.Synchronizing
{
    public class SyncVar<T>
    {
        public delegate void OnChanged(T prev, T next, bool asServer);
        public event OnChanged OnChange;
        T value;

        public T Value
        {
            get => value;
            set
            {
                if (Equals(this.value, value)) return;
                T prev = this.value;
                this.value = value;
                // The change is reported once; on a FishNet host OnChange can run twice, as server
                // and as client.
                OnChange?.Invoke(prev, value, NetworkManager.Current != null && NetworkManager.Current.ServerManager.Started);
            }
        }
    }
}

namespace FishNet.Object.Prediction { }
namespace FishNet.Transporting { }
