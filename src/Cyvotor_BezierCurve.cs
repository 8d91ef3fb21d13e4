using UnityEngine;

/// <summary>
/// Bezier curve through its control points: 2 points give a first order curve, 3 a second order
/// and 4 a third order one.
/// </summary>
public class Cyvotor_BezierCurve : MonoBehaviour
{
    public Transform[] points;

    // Segments summed for curveLenght.
    private const int lengthSampling = 100;

    public float curveLenght
    {
        get
        {
            float length = 0;
            Vector3 lastPoint = GetPointInCurve(0);
            for (int i = 1; i <= lengthSampling; i++)
            {
                Vector3 point = GetPointInCurve(i * 1f / lengthSampling);
                length += Vector3.Distance(lastPoint, point);
                lastPoint = point;
            }
            return length;
        }
    }

    public Vector3 GetPointInCurve(float t)
    {
        switch (points.Length)
        {
            case 2:
                return Cyvotor_BezierCurveTools.GetBezierCurvePoint(points[0].position, points[1].position, t);
            case 3:
                return Cyvotor_BezierCurveTools.GetBezierCurvePoint(points[0].position, points[1].position, points[2].position, t);
            default:
                return Cyvotor_BezierCurveTools.GetBezierCurvePoint(points[0].position, points[1].position, points[2].position, points[3].position, t);
        }
    }
}
