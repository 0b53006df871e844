/*
 * Wraps the legacy Animation component: PlayAnim crossfades to a named clip at a given speed and
 * records the current and previous clip names. SetAnimRate retunes whichever clip PlayAnim last
 * started, since PlayAnimQueued does not record its clip.
 */
using UnityEngine;

public class AnimControl : MonoBehaviour
{
    public bool DEBUG;

    string animPlaying;
    string prevAnim;

    public void Awake()
    {
    }

    public void PlayAnim(string anim, float t, float sp)
    {
        
        prevAnim = animPlaying;
        animPlaying = anim;

        // Switching between Run and either alternate run copies the playback time across, so the
        // stride continues in phase instead of restarting.
        if( (anim == "RunAlt1"  || anim == "RunAlt2") && prevAnim == "Run" ||
            (prevAnim == "RunAlt1"  || prevAnim == "RunAlt2") && anim == "Run" )
                animation[anim].time = animation[prevAnim].time;

        if( anim == "Jump" || anim == "JumpBall" || anim == "Startlejump" )
            animation[anim].time = 0;

        animation.CrossFade(anim, t);
        animation[anim].speed = sp;
    }

    public void PlayAnimQueued(string anim)
    {
        animation.Play(anim);
    }

    public void SetAnimRate(float sp)
    {
        animation[animPlaying].speed = sp;
    }
}
