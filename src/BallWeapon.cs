/*
 * Runs a fired ball through a small state machine, where state -1 waits for Fire. Fire launches it
 * into state 0, where for up to six seconds the player grabs it within 0.8 units if catFirer is
 * non-negative. Otherwise the first other cat within 6 units that is not facing away and has a
 * clear line to it starts following (state 1). State 1 releases that cat after four seconds and
 * destroys the ball. State 2 means grabbed, and Update then does nothing.
 */
using UnityEngine;


public class BallWeapon : MonoBehaviour
{
    CatControl player;

    UnityScript.Lang.Array cats;
    int catFirer, catFollower;

    int state = -1;
    /// <summary>
    /// Lifetime in state 0; reused as the four-second follow time in state 1.
    /// </summary>
    float timer = 6;

	public void Awake()
    {
        player = (CatControl)FindObjectOfType( typeof( CatControl ) );
    }
	
	public void Update()
    {
        if( state == 0 )
        {
            timer -= Time.deltaTime;
            if( timer < 0 )
            {
                DestroyMe();
                return;
            }

            RaycastHit hit = new RaycastHit();
            float distance;

            if( catFirer >= 0 )
            {
                distance = (transform.position - player.transform.position).magnitude;
                if( distance < 0.8f )
                {
                    player.GrabBall( this );
                    state = 2;
                    return;
                }
            }
            // cats holds OpponentControl entries; catFirer and catFollower are indexes into it.
            for( int i = 0; i < cats.length; i++ )
            {
                OpponentControl other = (OpponentControl)cats[i];
                distance = (transform.position - other.transform.position).magnitude;
                // The firing cat is skipped so it cannot chase its own ball.
                if( (i != catFirer) && (distance < 6) && !Utility.isBehind( other.transform.position, other.transform.forward, transform.position ) )
                {
                    // Counts as seen only if the first collider hit from the cat toward the ball
                    // is tagged Ball; anything in between blocks it.
                    if(Physics.Raycast( other.transform.position, (transform.position - other.transform.position) , out hit, 50 ))
                    {
                        string tag = hit.collider.gameObject.tag;
                        if( tag == "Ball" )
                        {
                            catFollower = i;
                            other.Balled( true, this );

                            timer = 4;
                            state = 1;
                            return;
                        }
                    }
                }
            }
        }
        else if( state == 1 )
        {
            timer -= Time.deltaTime;
            if( timer < 0 )
            {
                if( catFollower >= 0 )
                {
                    OpponentControl catF = (OpponentControl)cats[catFollower];
                    catF.Balled( false, null );
                }
                DestroyMe();
            }
        }

        else if( state == 2 )
        {

        }
    }

    public void Fire(  Vector3 vec, Collider col, int cf, UnityScript.Lang.Array arr )
    {
        // Stops the ball from colliding with the launcher's collider as it leaves.
        Physics.IgnoreCollision( col, collider );
        rigidbody.AddForce( vec );

        catFirer = cf;

        cats = arr;
        state = 0;
    }

    public void Grabbed( Transform tx )
    {
        // The rigidbody is removed so physics no longer moves the ball once it rides on the
        // holder's transform.
        Destroy( rigidbody );

        transform.parent = tx;
        transform.localPosition = new Vector3(0,0,0);

        state = 2;
    }

    public void DestroyMe()
    {
        Destroy( gameObject );
    }

}
