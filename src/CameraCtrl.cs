/*
 * Drives two Cinemachine cameras for the free kick. Before power is charged, the Horizontal axis
 * slides the aiming camera's follow offset. Shortly after each kick, control passes to a second
 * camera that tracks the ball. A reset reactivates the aiming camera and, after a delay, finds the
 * respawned player so its kick event is subscribed again.
 */
using Cinemachine;
using UnityEngine;

public class CameraCtrl : MonoBehaviour
{
    private string rotateAxisName = "Horizontal";
    private float rotate;
    private float rotateSpeed = 10f;

    public CinemachineVirtualCamera vcam;
    public CinemachineVirtualCamera vcam2;

    GameObject ball;
    PlayerCtrl player;


    void Start()
    {
        rotateSpeed = 10;
        GameManager.instance.OnReFreeKick += ResetOffset;
        GameManager.instance.OnReFreeKick += InvokeFindPlayer;

         ball = GameObject.FindWithTag("Ball");
         player = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
        player.OnKicked += InvokeFollowBall;
    }

    void FixedUpdate()
    {
        // Aiming works only while the power gauge is empty, that is, before Space is first held.
        if (GameManager.instance.powerGauge.fillAmount == 0)
        {
            rotate = Input.GetAxis(rotateAxisName);
            Rotate();
        }
    }

    void Rotate()
    {
        float rotateValue = rotate * rotateSpeed * Time.deltaTime;
        var modCam = vcam.GetCinemachineComponent<CinemachineTransposer>();
        modCam.m_FollowOffset.x += rotateValue;
        // The offset is clamped to [-5, 1.6], and at full axis input it moves 10 units per second.
        modCam.m_FollowOffset.x = Mathf.Clamp(modCam.m_FollowOffset.x, -5.0f, 1.6f);

    }

    void InvokeFindPlayer()
    {
        // The delay lets the replaced player object go before the search. Invoke looks up the
        // method by its name string, so renaming FindPlayer breaks the call.
        Invoke("FindPlayer", 0.5f);
    }

    void FindPlayer()
    {
        player = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
        player.OnKicked += InvokeFollowBall;
    }

    void InvokeFollowBall()
    {
        Invoke("FollowBall", 0.2f);
    }

   

    void FollowBall()
    {
        ball = GameObject.FindWithTag("Ball");

        vcam2.Follow = GameObject.Find("FollowPos").transform;
        vcam2.LookAt = ball.transform;

        vcam2.gameObject.SetActive(true);
        vcam.gameObject.SetActive(false);
    }

    void ResetOffset()
    {
        var modCam = vcam.GetCinemachineComponent<CinemachineTransposer>();

        vcam.gameObject.SetActive(true);
        vcam2.gameObject.SetActive(false);

        modCam.m_FollowOffset.x = -2;
    }
}
