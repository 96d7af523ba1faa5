/*
 * Detaches from its parent and keeps this object at the ball's position plus a fixed offset on
 * each physics step, finding the ball again after it is respawned.
 */
using UnityEngine;

public class FollowBall : MonoBehaviour
{
    private Transform target;
    public Vector3 offset;

    void Start()
    {
        transform.parent = null;
        target = GameObject.FindWithTag("Ball").transform;
    }

    void FixedUpdate()
    {
        if(target != null)
        {
            transform.position = target.position + offset;
        }
        else
        {
            target = GameObject.FindWithTag("Ball").transform;
        }
        
    }
   
}
