/*
 * Starts networking when the scene loads: a host starts the server and then its own client, while
 * any other player starts only a client.
 */
using UnityEngine;

public class NetworkStarting : MonoBehaviour
{
    public GameObject _networkmanager;

    public void Awake()
    {
        if (_networkmanager != null)
        {
            if (MenuPrincipal._isHost)
            {
                _networkmanager.GetComponent<FishNet.Managing.NetworkManager>().ServerManager.StartConnection();
            }
            _networkmanager.GetComponent<FishNet.Managing.NetworkManager>().ClientManager.StartConnection();
        }

        Destroy(this);
    }
}
