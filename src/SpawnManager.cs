using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    public static SpawnManager Instance { get; private set; }

    public Transform[] spawnPoints;
    private readonly List<Transform> players = new List<Transform>(); // Jugadores en juego

    void Awake()
    {
        Instance = this;
    }

    public void RegisterPlayer(Transform player)
    {
        if (!players.Contains(player))
        {
            players.Add(player);
        }
    }

    public void UnregisterPlayer(Transform player)
    {
        players.Remove(player);
    }

    // A random point, one that no registered player stands on where there is such a point; null with none.
    public Transform GetRandomSpawnPoint()
    {
        if (spawnPoints == null || spawnPoints.Length == 0)
        {
            return null;
        }
        Transform[] free = spawnPoints.Where(p => !players.Any(player => Vector3.Distance(player.position, p.position) < 1f)).ToArray();
        Transform[] pool = free.Length > 0 ? free : spawnPoints;
        return pool[Random.Range(0, pool.Length)];
    }
}
