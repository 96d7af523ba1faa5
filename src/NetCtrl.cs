/*
 * Makes the net cloth collide with the current ball and reports a goal when the ball enters its
 * trigger. After each reset it waits half a second so the respawned ball is found.
 */
using UnityEngine;

public class NetCtrl : MonoBehaviour
{
    SphereCollider ballCollider;
    Cloth netClo;

    void Start()
    {
        // The large bounds keep the deforming cloth mesh from being culled.
        GetComponent<MeshFilter>().mesh.bounds = new Bounds(Vector3.zero, Vector3.one * 2000f);
        GameManager.instance.OnReFreeKick += InvokeFindBall;
        netClo = GetComponent<Cloth>();
        InvokeFindBall();
    }

    void InvokeFindBall()
    {
        Invoke("FindBall", 0.5f);
    }

    void FindBall()
    {
        ballCollider = GameObject.FindWithTag("Ball").GetComponent<SphereCollider>();
        netClo.sphereColliders = new ClothSphereColliderPair[] { new ClothSphereColliderPair(ballCollider) };
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Ball"))
        {
            GameManager.instance.StartGoalText();
        }
    }
}
