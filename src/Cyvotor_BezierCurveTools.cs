/*
 * Static helpers that evaluate linear, quadratic and cubic Bezier curves at parameter t from their
 * control points, using Bernstein weights. A t of 0 returns P0, and a t of 1 returns the last
 * control point.
 */
using UnityEngine;

public class Cyvotor_BezierCurveTools 
{
    //一阶贝塞尔曲线
    public static Vector3 GetBezierCurvePoint(Vector3 P0, Vector3 P1, float t)
    {
        Vector3 result = Vector3.zero;
        float a = 1 - t;
        result = a * P0 + t * P1;
        return result;
    }

    //二阶贝塞尔曲线
    public static Vector3 GetBezierCurvePoint(Vector3 P0, Vector3 P1, Vector3 P2, float t)
    {
        Vector3 result = Vector3.zero;
        float a = (1 - t) * (1 - t);
        float b = t * (1 - t);
        float c = t * t;
        // The weights are (1-t)², 2t(1-t) and t². At t=0.5 they are 0.25, 0.5 and 0.25.
        result = P0 * a + 2 * b * P1 + c * P2;
        return result;
    }

    //三阶贝塞尔曲线
    public static Vector3 GetBezierCurvePoint(Vector3 P0, Vector3 P1, Vector3 P2, Vector3 P3, float t)
    {
        Vector3 result = Vector3.zero;
        float a = (1 - t) * (1 - t) * (1 - t);
        float b = (1 - t) * (1 - t) * t;
        float c = t * t * (1 - t);
        float d = t * t * t;
        // At t=0.5 the four weights are 0.125, 0.375, 0.375 and 0.125, and they always sum to 1.
        result = P0 * a + 3 * b * P1 + 3 * c * P2 + P3 * d;
        return result;
    }

}
