/*
 * Scoring target hit by bullets: a ring target scores by distance from its center and a mesh
 * target is worth a fixed score. BulletHit spawns a hole and a hit effect, plays audio, hides the
 * target when it is set to be destroyed, and fires the serialized OnHit event. A child
 * RoundTargetRenderer draws the rings and is rebuilt on inspector edits outside play mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[ExecuteInEditMode]
public class ShootingTarget : MonoBehaviour
{
    [Serializable]
    public class OnHit:UnityEvent{}
    [SerializeField] private OnHit m_onHit;

    public ShootingTargetType targetType;
    public int score;
    public bool isHitDestroy;
    public bool isPuncture;
    public Cyvotor_AudioSetting destroyAudio;
    public Cyvotor_AudioSetting hitAudio;
    public GameObject bulletHoles;
    [HideInInspector][SerializeField]private GameObject m_hitEffect;
    [HideInInspector][SerializeField] private RoundTargetRenderer m_roundTargetRenderer;
    public Material roundMaterial;
    [Serializable]
    public class RingData
    {
        public Color color=Color.white;
        public Color fontColor=Color.black;
        [Range(1,20)]public int ring=1;
        public bool showRing=true;
    }

    /// <summary>
    /// Ordered from the center outward: entry 0 is the innermost band, and each band is
    /// targetRadius / ringCount wide.
    /// </summary>
    [HideInInspector][SerializeField] private List<RingData> ringDatas = new List<RingData>();

    public int ringCount
    {
        get
        {
            return ringDatas.Count;
        }
    }
    public RoundTargetRenderer roundTargetRenderer
    {
        get
        {
            return m_roundTargetRenderer;
        }
    }
    public RingData GetRingData(int index)
    {
        if (index<ringCount)
        {
            return ringDatas[index];
        }

        return null;
    }
    public float targetRadius = 1;
    [Range(0, 1)] public float roundValue = 1;
    [Range(36,90)]public int sampling = 36;
    [Range(0,1)]public float fontSize=1;
    public int GetRing(Vector3 position)
    {
        switch (targetType)
        {
            case ShootingTargetType.Ring:
                var distance = Vector3.Distance(position, transform.position);
                // Example: radius 1 with 5 rings makes each band 0.2 wide, so a hit 0.45 from the
                // center floors to band 2 and scores that entry's ring value; a hit beyond the
                // radius runs past the list and scores 0.
                var ringScale = (targetRadius * 1) / (ringCount);
                var getringindex = Mathf.FloorToInt(distance / ringScale);
                if (getringindex<ringDatas.Count)
                {
                    return ringDatas[getringindex].ring;
                }
                break;
            case ShootingTargetType.Mesh:
                return score;
        }

        return 0;
    }

    public Vector3 GetRingPosition(int thisRing)
    {
        var ringScale = (targetRadius * 1) / (ringCount);
        for (int i = 0; i < ringDatas.Count; i++)
        {
            var ringdata = ringDatas[i];
            if (ringdata.ring == thisRing)
            {
                // Picks a random point inside the first band whose ring value matches, in a random
                // direction in the world x-y plane; if no band matches, Vector3.zero is returned.
                var distance = UnityEngine.Random.Range(ringScale * i, ringScale * i + ringScale);
                var randVector = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0);
                var position = transform.position + (randVector.normalized * distance);
                return position;
            }
        }

        return Vector3.zero;
    }

    public void HighlightRing(int ring)
    {
        
    }

    public void BulletHit(Vector3 hitPosition)
    {
        if (bulletHoles!=null)
        {
            // Holes are parented to the target, so hiding the target hides them too.
            var tmpBullet = GameObject.Instantiate(bulletHoles, transform);
            // Placed 0.002 along negative world z from the hit point, with world-axis rotation and
            // unit local scale.
            tmpBullet.transform.position = hitPosition+new Vector3(0,0,-0.002f);
            tmpBullet.transform.eulerAngles=Vector3.zero;
            tmpBullet.transform.localScale = Vector3.one;
        }

        if (isHitDestroy)
        {
            gameObject.SetActive(false);
            Cyvotor_AudioManager.inter.Play(destroyAudio);
        }
        else
        {
            Cyvotor_AudioManager.inter.Play(hitAudio);
        }
        if (m_hitEffect!=null)
        {
            // The effect is unparented so it outlives a hidden target, and it is removed after 1.3
            // seconds.
            var hitef = GameObject.Instantiate(m_hitEffect,null);
            hitef.transform.position = hitPosition;
            Destroy(hitef,1.3f);
        }
        // Listeners run even when the target was just deactivated.
        m_onHit.Invoke();
    }

    public void AddRoundTargetRenderer()
    {
        // Reuses the known renderer, then any renderer already among the children, and only then
        // builds a new child aligned with this transform.
        if (m_roundTargetRenderer!=null)
        {
            return;
        }

        if (GetComponentInChildren<RoundTargetRenderer>()!=null)
        {
            m_roundTargetRenderer = GetComponentInChildren<RoundTargetRenderer>();
            return;
        }


        GameObject newGameObject = new GameObject();
        newGameObject.transform.parent = transform;
        newGameObject.transform.localEulerAngles=Vector3.zero;
        newGameObject.transform.localPosition=Vector3.zero;
        newGameObject.transform.localScale = Vector3.one;
        m_roundTargetRenderer = newGameObject.AddComponent<RoundTargetRenderer>();
        newGameObject.name = "RoundTargetRenderer";
        m_roundTargetRenderer.RestMesh(this);
    }

    public void RemoveTargetRenderer()
    {
        if (m_roundTargetRenderer!=null)
        {
            // Removes the renderer's whole child object immediately, which also works in edit
            // mode.
            DestroyImmediate(m_roundTargetRenderer.gameObject);
        }
    }
    void OnValidate()
    {
        // Keeps the ring mesh in step with inspector edits outside play mode.
        if (m_roundTargetRenderer!=null && !Application.isPlaying)
        {
            m_roundTargetRenderer.RestMesh(this);
        }
    }
}
