/*
 * Spawns the ball prefab here on Awake. On each reset event the delete handler runs first, because
 * it is subscribed first, so the current ball is removed before a new one is made.
 */
using UnityEngine;

public class BallSpawner : MonoBehaviour
{
    public GameObject ball;
    GameObject newBall;

    private void Awake()
    {
        GameManager.instance.OnReFreeKick += DeleteBall;
        GameManager.instance.OnReFreeKick += SpawnBall;
        SpawnBall();
    }

    void SpawnBall()
    {
        newBall = GameObject.Instantiate(ball, transform.position, Quaternion.identity);
    }

    void DeleteBall()
    {
        if (newBall != null)
        {
            Destroy(newBall);
        }
    }
}
