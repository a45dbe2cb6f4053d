/*
 * Removes a knocked-back body once it passes z -13 during play, or when the game ends; SetVelocity
 * launches it.
 */
using UnityEngine;

public class RagDestruction : MonoBehaviour 
{
	static float force = 10.0f;

	// Update is called once per frame
	void Update () 
	{
		if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME)
		{
            if (transform.position.z < -13)
            {
				Destroy(this.gameObject);
                return;
            }
		}
		else if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAMEOVER)
		{
			Destroy(this.gameObject);
		}
	}

	public void SetVelocity(float rforce, float angular)
	{
		// Sideways speed comes from rforce, backward speed is the shared static force of 10, and
		// angular sets the spin around y.
		this.rigidbody.velocity = new Vector3(rforce,0.0f,-force);
		this.rigidbody.angularVelocity = new Vector3(0,angular,0);
	}
}
