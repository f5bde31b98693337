/*
 * A static Instance assigned in Awake lets other classes play one-shot clips: click and bounce
 * sounds go through audiobounce, and goal and shoot sounds through audiosfx.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

    public static SoundController Instance;
    public AudioSource audiosfx;
    public AudioSource audiobounce;
    public AudioClip clip_ballbounce;
    public AudioClip clip_HoopGoal;
    public AudioClip clip_ShootBall;
    public AudioClip clip_click;

    void Awake () {
        Instance = this;
	}


    public void play_Clicksound()
    {
        audiobounce.PlayOneShot(clip_click);
    }
	/// <summary>
	/// The volume argument scales only this one-shot, not the source's own volume.
	/// </summary>
	public void Play_BallBounce(float volume)
    {
        audiobounce.PlayOneShot(clip_ballbounce,volume);


    }

    public void Play_HoopGoal()
    {

        audiosfx.PlayOneShot(clip_HoopGoal);
    }

    public void PlayShootBall()
    {
        audiosfx.PlayOneShot(clip_ShootBall);
    }
}
