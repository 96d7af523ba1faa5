/*
 * Turns this obstacle red when the ball hits it and white again on each reset, using its own
 * material instance.
 */
using UnityEngine;

public class obsCtrl : MonoBehaviour
{
    Material myMaterial;
    void Start()
    {
        myMaterial = GetComponent<MeshRenderer>().material;
        GameManager.instance.OnReFreeKick += Init;
    }

   private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.CompareTag("Ball"))
        {
            myMaterial.color = Color.red;
        }
    }

    void Init()
    {
        myMaterial.color = Color.white;
    }
}
