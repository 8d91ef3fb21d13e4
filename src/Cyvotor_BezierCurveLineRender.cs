/*
 * Samples the assigned curve at evenly spaced parameter values into the LineRenderer, also while
 * in edit mode. It redraws when the component is enabled, when inspector values change, and when
 * the transform has moved since the last redraw.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
[ExecuteInEditMode]
public class Cyvotor_BezierCurveLineRender : MonoBehaviour
{
    public Cyvotor_BezierCurve bezierCurve;

    private LineRenderer lineRender;

    private Vector3 pos;

    [Range(0.01f, 2f)]
    public float pointDistance = 0.1f;

    void Awake()
    {
        lineRender = GetComponent<LineRenderer>();
        pos = transform.position;
    }

    void OnEnable()
    {
        DrawLine();
    }

    void Update () 
    {
        if (transform.position != pos)
        {
            DrawLine();
            pos = transform.position;
        }
    }

    void DrawLine()
    {
        if (bezierCurve == null)
            return;

        // OnValidate can run before Awake, so the cached renderer may not be set yet.
        if (lineRender == null)
            lineRender = GetComponent<LineRenderer>();

        if (lineRender == null)
            return;

        // The segment count is the curve length divided by the spacing. For example, a length of 5
        // with a spacing of 0.1 gives 50 segments and 51 points. A count of 0 leaves the line as
        // it was.
        int count = (int)(bezierCurve.curveLenght / pointDistance);

        if (count > 0)
        {
            lineRender.positionCount = count+1;

            for (int i = 0; i < count+1; i++)
            {
                float n = i * 1f / count;
                // Keeps the sample parameter from going past 1.
                n = n > 1f ? 1f : n;
                Vector3 p = bezierCurve.GetPointInCurve(n);
                lineRender.SetPosition(i, p);
            }
        }
    }

    void OnValidate()
    {
        DrawLine();
    }
}
