/*
 * Gives the attached rigidbody one random spin and backward shove at start, then pushes it along
 * world +Z every physics step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AddRandomRotation : MonoBehaviour
{
    Rigidbody rb;

    // Use this for initialization
    void Awake ()
    {
        rb = GetComponent<Rigidbody>();
	}

    private void Start()
    {
        StartCoroutine(SpinRat());
    }

    private void FixedUpdate()
    {
        rb.AddForce(Vector3.forward * 50);
    }

    IEnumerator SpinRat()
    {
        // Y spin is 0.5 to 1 with a random sign, and X and Z are 0 to 0.4; normalizing makes the
        // torque magnitude always 200.
        rb.AddTorque((new Vector3(Random.Range(0f, 0.4f), Random.Range(0.5f, 1) * Mathf.Sign(Random.Range(-1f, 1f)), Random.Range(0f, 0.4f))).normalized * 200);
        rb.AddForce(new Vector3(Random.Range(-2f, 2f), 0, Random.Range(4f, 7f)) * -500);
        yield break;
    }
}
