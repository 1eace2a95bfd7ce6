using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuPrincipal : MonoBehaviour
{
    // Empezar niveles no nuevos, con el uso de "Connection Manager
    public static bool _isHost;
    public GameObject maps;

    // Host/Server of game
    public void Host()
    {
        _isHost = true;
        // Host and client both open the map picker; only the flag differs.
        maps.SetActive(true);
    }

    // New player
    public void Client()
    {
        _isHost = false;
        maps.SetActive(true);
    }

    public void Back()
    {
        maps.SetActive(false);
    }

    public void Play(string scene)
    {
        // The scene must be listed in the build settings.
        SceneManager.LoadScene(scene);
    }

    public void Exit()
    {
        Debug.Log("Salir...");
        // Has no effect in the editor.
        Application.Quit();
    }

}
