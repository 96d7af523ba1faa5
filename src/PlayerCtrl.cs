/*
 * Runs the kicker's input sequence: hold and release Space to charge power, hold Space again to
 * charge spin, then press Z to kick. The kick starts the animation, raises OnKicked and moves the
 * player toward the ball spawner. When its trigger touches the ball, power and spin are passed to
 * the ball through CollisionReaction.
 */
using UnityEngine;

public interface CollisionReaction
{
    /// <summary>
    /// The ball implements this, and the player calls it from its trigger with the charged values.
    /// </summary>
    void IKicked(Vector3 footPosition, float ballPower,float ballRotate);
}



public class PlayerCtrl : MonoBehaviour
{
    public enum SHOOTSTATE {NORMAL,INFRONT,KNUCKLE }
    public SHOOTSTATE shootState { get; private set; }

    Animator playerAnim;
    BallSpawner ballSpawner;
    Rigidbody rd;

    int maxBallPower = 100;
    int maxBallRotate = 100;

    public float ballPower { get; private set; }
    public float ballRotate { get; private set; }

    bool isFreeKick;
    bool isPowerDone;
    bool isRotateDone;

    public delegate void Kicked();
    public event Kicked OnKicked;

    Transform vCameraTransform;

    void Start()
    {
        shootState = SHOOTSTATE.NORMAL;
        isPowerDone = false;
        isRotateDone = false;
        playerAnim = GetComponent<Animator>();
        rd = GetComponent<Rigidbody>();
       vCameraTransform = GameObject.Find("CM vcam1").transform;
        ballPower = 0;
        ballSpawner = GameObject.Find("Ball Spawner").GetComponent<BallSpawner>();
        LookAtBall(ballSpawner.transform);
    }

    void LookAtBall(Transform _lookTransform)
    {
        // Turns only around the vertical axis, toward a point 0.7 units to the +x side of the
        // spawner.
        transform.LookAt(new Vector3(_lookTransform.position.x + 0.7f, transform.position.y, _lookTransform.position.z));
    }
    void Update()
    {
        if (GameManager.instance.isFreeKick)
        {
          
            // This check comes before the charging blocks, so Z does nothing until Space has been
            // released once.
            if (isPowerDone)
            {
                if (Input.GetKeyDown(KeyCode.Z))
                {
                   
      
                    shootState = SHOOTSTATE.NORMAL;
                    playerAnim.SetTrigger("FreeKick");
                    isFreeKick = true;
                    if (OnKicked != null)
                    {
                        OnKicked();
                    }
                }
                
            }

            if (!isPowerDone)
            {
                if (Input.GetKey(KeyCode.Space))
                {

                    // The check comes before the add, so power can pass 100 by one frame's step,
                    // e.g. 99.5 plus 50 × 0.02 = 100.5.
                    if (ballPower <= maxBallPower)
                    {
                        ballPower += 50f * Time.deltaTime;
                    }
                }
                else if (Input.GetKeyUp(KeyCode.Space))
                {
                    
                    isPowerDone = true;
                }
            }

            if (isPowerDone)
            {
               
                // Spin stays 0 if Space is never held a second time, which sends the ball down its
                // knuckle path.
                if (Input.GetKey(KeyCode.Space))
                {
                    if (ballRotate <= maxBallRotate)
                    {
                        ballRotate += 50f * Time.deltaTime;
                    }

                    isRotateDone = true;
                }
            }

            // Power 50 fills half the gauge, and any nonzero fill stops camera aiming in
            // CameraCtrl.
            GameManager.instance.powerGauge.fillAmount = Mathf.Lerp(0, 1, ballPower * 0.01f); //Lerp함수를 이용해 0~1사이를 파워에따라 변환
            GameManager.instance.rotateGauge.fillAmount = Mathf.Lerp(0, 1, ballRotate * 0.01f);
        }



    }


    void FixedUpdate()
    {
        if (isFreeKick)
        {
           // Moving at 3.5 units per second, the run-up ends once the player is within 0.001 of
           // the spawner.
           float speed = 3.5f * Time.deltaTime;
          transform.position = Vector3.MoveTowards(transform.position, ballSpawner.transform.position, speed);

            if (Vector3.Distance(transform.position, ballSpawner.transform.position) < 0.001f)
            {
                isFreeKick = false;
            }
        }
    }

    
    private void OnTriggerEnter(Collider other) 
    {
        if (other.CompareTag("Ball"))
        {
            Vector3 footPosition = vCameraTransform.position;
            other.GetComponent<CollisionReaction>().IKicked(footPosition,ballPower,ballRotate);
        }
    }
}
