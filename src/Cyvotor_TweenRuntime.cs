using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays all its tweens together on its own object over animationTime seconds of scaled time, then
/// disables itself. Disabling it stops it where it is.
/// </summary>
public class Cyvotor_TweenRuntime : MonoBehaviour
{
    public enum TweenType
    {
        FieldOfView,
        LocalEulerAngles,
        LocalPosition,
        LocalScale
    }

    [Serializable]
    public class Tween
    {
        public TweenType type;
        public Vector3 fromVector;
        public Vector3 toVector;
        public float fromValue;
        public float toValue;
    }

    public float animationTime = 1;
    public List<Tween> tweens = new List<Tween>();

    private float m_time;
    private Camera m_camera;

    public Tween firstTween
    {
        get
        {
            return tweens[0];
        }
    }

    public void SetFirstTweenValue(float fromValue, float toValue)
    {
        tweens[0].fromValue = fromValue;
        tweens[0].toValue = toValue;
    }

    public void Play()
    {
        enabled = true;
        PlayAtTime(0);
    }

    /// <summary>
    /// Applies the pose at time seconds from the start, without starting or stopping the tween.
    /// </summary>
    public void PlayAtTime(float time)
    {
        m_time = time;
        // A zero or negative animationTime (the hit zoom can compute one) jumps to the end pose.
        float progress = animationTime > 0 ? Mathf.Clamp01(time / animationTime) : 1f;

        for (int i = 0; i < tweens.Count; i++)
        {
            Tween tween = tweens[i];
            switch (tween.type)
            {
                case TweenType.FieldOfView:
                    if (m_camera == null)
                    {
                        m_camera = GetComponent<Camera>();
                    }
                    m_camera.fieldOfView = Mathf.Lerp(tween.fromValue, tween.toValue, progress);
                    break;
                case TweenType.LocalEulerAngles:
                    transform.localEulerAngles = Vector3.Lerp(tween.fromVector, tween.toVector, progress);
                    break;
                case TweenType.LocalPosition:
                    transform.localPosition = Vector3.Lerp(tween.fromVector, tween.toVector, progress);
                    break;
                case TweenType.LocalScale:
                    transform.localScale = Vector3.Lerp(tween.fromVector, tween.toVector, progress);
                    break;
            }
        }
    }

    void Update()
    {
        PlayAtTime(m_time + Time.deltaTime);
        if (m_time >= animationTime)
        {
            enabled = false;
        }
    }
}
