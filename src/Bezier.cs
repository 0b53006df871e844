/*
 * Moves this object along a quadratic Bezier curve in the XZ plane, with the Y fields used as
 * world Z. Each pass takes five seconds (0.2 per second) and then jumps back to the start.
 */
using UnityEngine;

public class Bezier : MonoBehaviour {

	public float StartPointX;
	public float StartPointY;
	public float ControlPointX = 20;
	public float ControlPointY = 50;
	public float EndPointX = 50;
	public float EndPointY;
	public float CurveX;
	public float CurveY;

	public float BezierTime;

    public Transform mySphere;
	
	void Update () {


		BezierTime+= Time.deltaTime*0.2f;
		
		if(BezierTime >=1)
			BezierTime=0;
		
		
		
		// CurveX and CurveY hold the same curve point in the Y-as-Y fields; the position below is
		// computed separately through GetCurve.
		CurveX = (1-BezierTime)*(1-BezierTime)*StartPointX +2*BezierTime*(1-BezierTime)*ControlPointX+BezierTime*BezierTime*EndPointX;  
		CurveY = (1-BezierTime)*(1-BezierTime)*StartPointY +2*BezierTime*(1-BezierTime)*ControlPointY+BezierTime*BezierTime*EndPointY;
		
		
		
		transform.position=GetCurve(new Vector3(StartPointX,0,StartPointY),new Vector3(ControlPointX,0,ControlPointY),new Vector3(EndPointX,0,EndPointY), BezierTime);
	}

    public Vector3 GetCurve( Vector3 p0, Vector3 p1, Vector3 p2, float t )
    {
        // With the default points at t = 0.5: 0.25*(0,0,0) + 0.5*(20,0,50) + 0.25*(50,0,0) =
        // (22.5, 0, 25).
        return (1-t)*(1-t)*p0 +2*t*(1-t)*p1 + t*t *p2;
    }
}
