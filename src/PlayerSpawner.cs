/*
 * Spawns the player prefab here on Awake. On each reset event it destroys the current player
 * before creating a new one, since deletion is subscribed first.
 */
using UnityEngine;

public class PlayerSpawner : MonoBehaviour
{
    public Transform SpawnTransform { get; private set; }

    public GameObject player;
    GameObject newPlayer;

    private void Awake()
    {
        GameManager.instance.OnReFreeKick += DeletePlayer;
        GameManager.instance.OnReFreeKick += SpawnPlayer;
        SpawnPlayer();
    }

    void SpawnPlayer()
    {
        newPlayer = GameObject.Instantiate(player, transform.position, Quaternion.identity);
    }

    void DeletePlayer()
    {
        if (newPlayer != null)
        {
            Destroy(newPlayer);
        }
    }
}
