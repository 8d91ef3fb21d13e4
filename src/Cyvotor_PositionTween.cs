using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves transform.position from fromVector to toVector over animationTime seconds of scaled time,
/// then calls the finish callbacks.
/// </summary>
public class Cyvotor_PositionTween : MonoBehaviour
{
    public Vector3 fromVector;
    public Vector3 toVector;
    public float animationTime = 1;

    private float m_time;
    private bool m_isPlaying;
    private List<Action> m_onFinished = new List<Action>();

    public void AddOnFinished(Action onFinished)
    {
        m_onFinished.Add(onFinished);
    }

    public void Play()
    {
        m_time = 0;
        m_isPlaying = true;
        transform.position = fromVector;
    }

    void Update()
    {
        if (!m_isPlaying)
        {
            return;
        }

        m_time += Time.deltaTime;
        float progress = animationTime > 0 ? Mathf.Clamp01(m_time / animationTime) : 1f;
        transform.position = Vector3.Lerp(fromVector, toVector, progress);

        if (progress >= 1f)
        {
            // Cleared first and run over a copy, because a callback may Play the next leg or add
            // callbacks.
            m_isPlaying = false;
            var callbacks = new List<Action>(m_onFinished);
            for (int i = 0; i < callbacks.Count; i++)
            {
                callbacks[i]();
            }
        }
    }
}
