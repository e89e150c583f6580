using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the camera's transform back and forth for a short time, then puts it back where it was.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public struct Properties
    {
        public float angle;
        public float strength;
        public float speed;
        public float duration;
        public float noisePercent;
        public float dampingPercent;
        public float rotationPercent;

        /// <param name="angle">Direction of the shake in degrees, in the camera's XY plane.</param>
        /// <param name="strength">Largest offset from the rest position.</param>
        /// <param name="speed">Rate of the swing, in radians per second.</param>
        /// <param name="duration">Seconds the shake lasts.</param>
        /// <param name="noisePercent">How far each swing's direction strays at random, as a share of a half turn.</param>
        /// <param name="dampingPercent">How much of the strength has died away by the end.</param>
        /// <param name="rotationPercent">How much the camera also rolls, as a share of the offset in degrees.</param>
        public Properties(float angle, float strength, float speed, float duration, float noisePercent, float dampingPercent, float rotationPercent)
        {
            this.angle = angle;
            this.strength = strength;
            this.speed = speed;
            this.duration = duration;
            this.noisePercent = noisePercent;
            this.dampingPercent = dampingPercent;
            this.rotationPercent = rotationPercent;
        }
    }

    private Properties current;
    private float elapsed;
    private bool shaking = false;
    private Vector3 restPosition;
    private Quaternion restRotation;

    public void StartShake(Properties _properties)
    {
        // A new shake takes over a running one, which keeps the rest position it started from.
        current = _properties;
        elapsed = 0;
        if (!shaking)
        {
            restPosition = transform.localPosition;
            restRotation = transform.localRotation;
            StartCoroutine(Shake());
        }
    }

    IEnumerator Shake()
    {
        shaking = true;
        while (elapsed < current.duration)
        {
            elapsed += Time.deltaTime;
            float progress = Mathf.Clamp(elapsed / current.duration, 0f, 1f);
            float offset = Mathf.Sin(elapsed * current.speed) * current.strength * (1 - current.dampingPercent * progress);
            float angle = (current.angle + Random.Range(-180f, 180f) * current.noisePercent) * Mathf.Deg2Rad;

            transform.localPosition = restPosition + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * offset;
            transform.localRotation = restRotation * Quaternion.AngleAxis(offset * current.rotationPercent, Vector3.forward);
            yield return null;
        }

        transform.localPosition = restPosition;
        transform.localRotation = restRotation;
        shaking = false;
    }
}
