/*
 * Moves this object back and forth along the assigned curve. It advances the curve parameter t at
 * 0.1 per second and reverses direction once t reaches 1 or 0.
 */
using UnityEngine;

public class BezierTest : MonoBehaviour 
{
	public Cyvotor_BezierCurve curve;

    private float t;

    private float speed = 1f;

	void Start ()
	{
	
	}
	
	void Update () 
	{
        t += Time.deltaTime * 0.1f * speed;

        if (t >= 1f)
        {
            speed = -1f;
        }

        if (t <= 0)
        {
            speed = 1f;
        }

        transform.position = curve.GetPointInCurve(t);
	}
}
