/*
 * Spins the object each frame about rotationAxis at anglesPerSecond degrees.
 */
using UnityEngine;

public class rotateheart : MonoBehaviour
{
    public float anglesPerSecond;
    public Vector3 rotationAxis;

    private void Update()
    {
        transform.Rotate(rotationAxis, anglesPerSecond * Time.deltaTime);
    }
}
