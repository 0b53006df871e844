/*
 * Runs a second camera around the player cat, chosen by SetMode. Mode 0 orbits the cat at 50
 * degrees per second with a sine bob, pulling in and widening its FOV when geometry blocks the
 * view. Mode 1 keeps tracking a supplied transform from a fixed spot, and mode 2 aims at it once.
 * Modes 3 and 4 frame it from fixed offsets relative to its facing.
 */
using UnityEngine;

public class CatCamera : MonoBehaviour {

    CatControl player;
    Transform target;

    float rot;

    float fovDefault;
    float fovTarget;

    int mode;

    Transform catTarget;
    Transform weaponTarget;

	// Use this for initialization
	void Awake() {
        player = (CatControl)FindObjectOfType(typeof(CatControl));
        target = player.transform;

        rot = 0;

        fovDefault = camera.fieldOfView;
	}

    public void SetMode( int i, Vector3 pos, Transform ctg, Transform wtg ) {
        mode = i;

        if( mode > 0 ) {
            transform.position = pos;
            if( mode == 1 || mode == 3 )
                catTarget = ctg;
            else if( mode == 2 )
                transform.LookAt( ctg.position + Vector3.up * 0.2f );
            else if( mode == 4 ) {
                catTarget = ctg;
                weaponTarget = wtg;
            }
        }
    }
	
	// Update is called once per frame
	void LateUpdate() {
        if( mode == 0 )
        {
            rot += Time.deltaTime * 50;
            transform.position = target.position;
            transform.rotation = target.rotation;
            transform.Rotate( 0, rot, 0 );

            Vector3 targ = target.position + Vector3.up * 0.2f;

            float trans = Mathf.Sin( rot * 0.04f );
            // Moves 1 ± 0.4 up and 2 ± 0.2 along the rotated forward, so the orbit gently rises
            // and widens.
            transform.Translate( 0, 1 + trans * 0.4f, 2 + trans * 0.2f );

            transform.LookAt( targ );

            //bool stop after hitting an object:
            float dis = CastFromTarget( targ, transform.position );
            // After LookAt the camera faces the cat, so moving forward by the blocked length
            // brings it to the obstruction.
            if( dis > 0 )
                transform.Translate( 0, 0, dis );

            //fish eye appears near the object:
            fovTarget = fovDefault + dis * 20;
            camera.fieldOfView = Mathf.Lerp( camera.fieldOfView, fovTarget, Time.deltaTime * 5 );

        }
        else if( mode == 1 )
            transform.LookAt( catTarget.position );
        else if( mode == 3 ) {
            transform.position = catTarget.position + Vector3.up * 0.5f + catTarget.forward * 0.8f + catTarget.right * -0.1f;
            transform.LookAt( catTarget.position + Vector3.up * 0.5f );
        }
        else if( mode == 4 ) {
            transform.position = catTarget.position + Vector3.up * 0.4f + catTarget.forward * 1.3f + catTarget.right * 0.2f;
            transform.LookAt( catTarget.position + Vector3.up * 0.3f );
        }

    }

    //cast ray from target
    public float CastFromTarget( Vector3 tnSource, Vector3 tnTarget )
    {

        float distance = Vector3.Distance( tnSource, tnTarget );

        RaycastHit hit;
        hit = new RaycastHit();

        Vector3 dir = (tnTarget - tnSource).normalized;

        // Returns how far the first hit falls short of tnTarget; for example, a target 2 units
        // away with a hit at 1.5 gives 0.5. A clear path, or a hit beyond 100 units, gives 0.
        if( Physics.Raycast( tnSource, dir, out hit, 100 ) ) {
            if( hit.distance < distance )
                return distance - hit.distance;
        }
        return 0;
    }
}
