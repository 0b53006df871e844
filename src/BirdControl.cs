/*
 * Moves a bird. SetTransform places it one unit above a point, facing one unit above another, and
 * FlyToTarget launches a flight from rest to one unit above a target. While flying, Update turns
 * toward the target, accelerates, brakes near it and stops within one unit. A gentle height bob
 * runs every frame, flying or not.
 */
using UnityEngine;

public class BirdControl : MonoBehaviour {

    GameControl game;
    CatControl cat;

    Vector3 lookAtTarget;
    Quaternion rotTarget;

    float speed;

    bool flying;

	// Use this for initialization
	public void Awake() 
    {
        game = (GameControl)FindObjectOfType(typeof(GameControl));
        cat = (CatControl)FindObjectOfType(typeof(CatControl));
        flying = false;
        speed = 0;
	}
	
    public void Start()
    {
    }

	// Update is called once per frame
	public void Update() 
    {

        if( flying )
        {
            Vector3 relativePos = (lookAtTarget - transform.position).normalized;
            rotTarget = Quaternion.LookRotation(relativePos,Vector3.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, rotTarget, Time.deltaTime * 5);
            transform.Translate( 0, 0, Time.deltaTime * speed );

            // Gains 30 units per second while under 15, so speed can end slightly above 15 by one
            // frame's gain.
            if( speed < 15 )
                speed += Time.deltaTime * 30;

            float distance = Vector3.Distance( transform.position, lookAtTarget );
            if(distance < 1)
                flying = false;
            else if( distance < 3 && speed > 5 )
                speed *= 0.9f;
        }
        
        // The sine is scaled by deltaTime, so it nudges height each frame; summed over time the
        // bird drifts about 0.05 units either side of its base height.
        float yPos = transform.position.y + Mathf.Sin(Time.time * 2.1f) * 0.1f * Time.deltaTime;

        transform.position = new Vector3 (transform.position.x, yPos, transform.position.z );

	}

    public void SetTransform( Vector3 pos, Vector3 lookAt )
    {
        transform.position = pos + Vector3.up;
        transform.LookAt( lookAt + Vector3.up  );
    }

    public void FlyToTarget( Vector3 pos )
    {
        lookAtTarget = pos + Vector3.up;
        speed = 0;
        flying = true;
    }
}
