/*
 * Applies a kick to the ball: an impulse along the main camera's forward direction, turned by a
 * fixed rotation, followed by a sideways force every frame. With spin above zero the force sweeps
 * into a curve. With zero spin the ball takes a knuckle path that flips side while its rotation is
 * held at zero. Any collision with something not tagged Player ends these forces.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ballSctrl : MonoBehaviour , CollisionReaction
{
    Rigidbody rd;
    float spinPower;
    private float spinAngle = -45;
    float ballSpeed;
    Quaternion ballRotation;
    private float knuckleTime;
    private bool isKnuckle;

    private void Start()
    {
        ballRotation = Quaternion.Euler(0,0,0);
        spinPower = 0;
        ballSpeed = 0;
        isKnuckle = false;
        knuckleTime = 0;
        rd = GetComponent<Rigidbody>();
        // Raises the physics limit on spin speed.
        rd.maxAngularVelocity = 10000;
        spinAngle = -45;
    }

    void FixedUpdate()
    {
        if (isKnuckle)
        {
            rd.angularVelocity = Vector3.zero;
        }
    }
   
    void DecideKick(float power)
    {
        if (power != 0)
        {
            // Kicks with power 10 or less get only the impulse.
            if (ballSpeed > 10)
            {
                StartCoroutine(StartAddForceAtAngle());
            }
        }
        else
        {
            if (ballSpeed > 10)
            {
                StartCoroutine(StartKnuckle());
            }
        }
    }
    public void IKicked(Vector3 footPosition, float ballPower,float ballRotate)
    {
        
        spinPower = ballRotate;
        ballSpeed = ballPower;
        ballRotation = Quaternion.Euler(0, 0, 0);

        if (spinPower != 0)
        {
            ballRotation = Quaternion.Euler(15, 20, 0);
        }
        else
        {
            isKnuckle = true;
            ballRotation = Quaternion.Euler(10, 0, 0);
        }

        Vector3 rotFoot = ballRotation * Camera.main.transform.forward;
        // The impulse is power / 1.5, e.g. power 100 gives 66.7.
        rd.AddForce(rotFoot * (ballPower / 1.5f), ForceMode.Impulse);
        DecideKick(spinPower);
    }

    void AddForceAtAngle()
    {
        // For example, angle -40 and spin 100 give x = 0.766 × 20 = 15.3 and z = -0.643 × 20 =
        // -12.9. z is passed as the world x force and x as the z force.
        float x = Mathf.Cos(spinAngle * Mathf.PI / 180) * (spinPower / 5);
        float z = Mathf.Sin(spinAngle * Mathf.PI / 180) * (spinPower / 5);
        rd.AddForce(z, 0, x);
    }

    IEnumerator StartKnuckle()
    {
        // A fixed spin of 40 gives a force of 8, so at ±25 degrees the force is (±3.4, 0, 7.3).
        spinPower = 40;
        float knuckleTime = 0f;
        int randomDirection = Random.Range(0, 2);

        if (randomDirection == 1)
        {
            // The starting side is random; the loop below switches to the other side each time.
            spinAngle = 25;
        }
        else
        {
            spinAngle = -25;
        }

        while (true)
        {
            // Switches to the other side about every 0.67 s.
            knuckleTime += 0.75f * Time.deltaTime;
            if (knuckleTime > 0.5f)
            {
                knuckleTime = 0;

                if (randomDirection == 1)
                {
                    spinAngle = -25;
                }
                else
                {
                    spinAngle = 25;
                }
                randomDirection = 1 - randomDirection;
            }
            AddForceAtAngle();

            yield return null;
        }

    }


    IEnumerator StartAddForceAtAngle()
    {
        spinAngle = -40;
        while (true)
        {
            if (spinAngle <= 0)
            {
                // Sweeps from -40 toward 0 at 50 degrees per second and stops just past 0 after
                // about 0.8 s.
                spinAngle += 50 * Time.deltaTime;
            }

            AddForceAtAngle();

            yield return null;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(!collision.gameObject.CompareTag("Player"))
        {
            StopAllCoroutines();

            if(isKnuckle == true)
            {
                isKnuckle = false;
            }
        }
    }
}
