using UnityEngine;

/// <summary>
/// Draws a ring target as a flat disc in the local XY plane, facing -z: one band for each ring from
/// the centre out, coloured with the ring's color.
/// </summary>
public class RoundTargetRenderer : MonoBehaviour
{
    private Mesh m_mesh;

    public void RestMesh(ShootingTarget target)
    {
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        if (meshFilter == null)
        {
            meshFilter = gameObject.AddComponent<MeshFilter>();
        }
        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        if (meshRenderer == null)
        {
            meshRenderer = gameObject.AddComponent<MeshRenderer>();
        }
        meshRenderer.material = target.roundMaterial;

        int ringCount = target.ringCount;
        int sampling = target.sampling;
        float radius = target.targetRadius;
        float ringWidth = radius / ringCount;

        // Each band has its own inner and outer vertex pair per segment, so colours do not blend
        // across band edges.
        Vector3[] vertices = new Vector3[ringCount * sampling * 2];
        Vector2[] uv = new Vector2[vertices.Length];
        Color[] colors = new Color[vertices.Length];
        int[] triangles = new int[ringCount * sampling * 6];

        for (int ring = 0; ring < ringCount; ring++)
        {
            float innerRadius = ring * ringWidth;
            float outerRadius = innerRadius + ringWidth;
            Color color = target.GetRingData(ring).color;
            int bandStart = ring * sampling * 2;

            for (int i = 0; i < sampling; i++)
            {
                float angle = i * Mathf.PI * 2f / sampling;
                Vector3 direction = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0);
                int inner = bandStart + i * 2;
                int outer = inner + 1;
                vertices[inner] = direction * innerRadius;
                vertices[outer] = direction * outerRadius;
                uv[inner] = new Vector2(vertices[inner].x / (2f * radius) + 0.5f, vertices[inner].y / (2f * radius) + 0.5f);
                uv[outer] = new Vector2(vertices[outer].x / (2f * radius) + 0.5f, vertices[outer].y / (2f * radius) + 0.5f);
                colors[inner] = color;
                colors[outer] = color;

                // Wound clockwise as seen from -z, so the front faces the shooter.
                int nextInner = bandStart + (i + 1) % sampling * 2;
                int nextOuter = nextInner + 1;
                int t = (ring * sampling + i) * 6;
                triangles[t] = inner;
                triangles[t + 1] = nextInner;
                triangles[t + 2] = outer;
                triangles[t + 3] = nextInner;
                triangles[t + 4] = nextOuter;
                triangles[t + 5] = outer;
            }
        }

        if (m_mesh == null)
        {
            m_mesh = new Mesh();
        }
        m_mesh.Clear();
        m_mesh.vertices = vertices;
        m_mesh.uv = uv;
        m_mesh.colors = colors;
        m_mesh.triangles = triangles;
        meshFilter.mesh = m_mesh;
    }
}
