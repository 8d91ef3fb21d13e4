using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the camera's local position for a moment of scaled time, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float shakeTime = 0.3f;
    public float shakeAmount = 0.03f;

    public void ToShake()
    {
        StartCoroutine(Shake());
    }

    IEnumerator Shake()
    {
        Vector3 restPosition = transform.localPosition;
        float time = 0;
        while (time < shakeTime)
        {
            transform.localPosition = restPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * shakeAmount;
            time += Time.deltaTime;
            yield return null;
        }
        transform.localPosition = restPosition;
    }
}
