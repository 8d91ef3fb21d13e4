using UnityEngine;

/// <summary>
/// Brings the gun up to the aim pose: the red-dot lens centred lensDistance ahead of the camera, the
/// gun turned as the camera. The player's gun is tweened under the camera in local space so it turns
/// with the view; the AI's gun stays where it is and is tweened in world space.
/// </summary>
public class GunToAimTween : MonoBehaviour
{
    private const float lensDistance = 0.25f;

    private Vector3 m_restLocalPosition;
    private Quaternion m_restLocalRotation;

    private bool m_isPlaying;
    private bool m_isLocal;
    private float m_time;
    private float m_animationTime;
    private Vector3 m_fromPosition;
    private Vector3 m_toPosition;
    private Quaternion m_fromRotation;
    private Quaternion m_toRotation;

    void Awake()
    {
        m_restLocalPosition = transform.localPosition;
        m_restLocalRotation = transform.localRotation;
    }

    public void Play(float time, Camera camera, Transform lens, bool isAI)
    {
        Transform cameraTran = camera.transform;
        m_isLocal = !isAI;
        m_time = 0;
        m_animationTime = time;

        if (m_isLocal)
        {
            transform.parent = cameraTran;
            m_fromPosition = transform.localPosition;
            m_fromRotation = transform.localRotation;
            m_toRotation = Quaternion.identity;

            // Turn the gun to the aim rotation for a moment to find how far the lens must move.
            transform.localRotation = m_toRotation;
            Vector3 lensInCamera = cameraTran.InverseTransformPoint(lens.position);
            m_toPosition = m_fromPosition + (new Vector3(0, 0, lensDistance) - lensInCamera);
            transform.localRotation = m_fromRotation;
        }
        else
        {
            m_fromPosition = transform.position;
            m_fromRotation = transform.rotation;
            m_toRotation = cameraTran.rotation;

            transform.rotation = m_toRotation;
            Vector3 lensTarget = cameraTran.position + cameraTran.forward * lensDistance;
            m_toPosition = m_fromPosition + (lensTarget - lens.position);
            transform.rotation = m_fromRotation;
        }

        m_isPlaying = true;
    }

    void Update()
    {
        if (!m_isPlaying)
        {
            return;
        }

        m_time += Time.deltaTime;
        float progress = Mathf.Clamp01(m_time / m_animationTime);
        Vector3 position = Vector3.Lerp(m_fromPosition, m_toPosition, progress);
        Quaternion rotation = Quaternion.Slerp(m_fromRotation, m_toRotation, progress);

        if (m_isLocal)
        {
            transform.localPosition = position;
            transform.localRotation = rotation;
        }
        else
        {
            transform.position = position;
            transform.rotation = rotation;
        }

        if (progress >= 1f)
        {
            m_isPlaying = false;
        }
    }

    /// <summary>
    /// Stops the tween and puts the gun back to its resting local pose; the caller re-parents it
    /// first.
    /// </summary>
    public void ResetPoses()
    {
        m_isPlaying = false;
        transform.localPosition = m_restLocalPosition;
        transform.localRotation = m_restLocalRotation;
    }
}
