/*
 * Plays a bounce sound on every collision with falling volume, counts a goal on any trigger entry,
 * and on first floor contact destroys the ball after one second and reopens shooting through
 * PlayerController's static ready flag.
 */
using UnityEngine;

public class BallDestroyer : MonoBehaviour
{
    bool isdestroyed=false;

	void Start () {

        isdestroyed = false;
        bounceIndex = 0;
	
	}
    int bounceIndex;

    void OnTriggerEnter(Collider col)
    {
        SoundController.Instance.Play_HoopGoal();
        PlayerController.Instance._Score = PlayerController.Instance._Score + 1;
        PlayerController.Instance.ps_Goal.Play();
    }

    float[] volumes = { 1, 0.7f, 0.5f, 0.2f, 0.1f };

    void OnCollisionEnter(Collision col)
    {
        // Clamps the index so bounces one to five play at 1, 0.7, 0.5, 0.2 and 0.1, and every
        // later bounce stays at 0.1.
        if (bounceIndex == volumes.Length)
            bounceIndex = volumes.Length - 1;
        SoundController.Instance.Play_BallBounce(volumes[bounceIndex++]);

        if (col.gameObject.name.Equals("Floor") && !isdestroyed)
        {
            isdestroyed = true;
            Destroy(this.gameObject, 1);
            PlayerController.isplayerReady = true;
        }
    }
}
