using UnityEngine;

/// <summary>
/// Player's shot. It flies ahead along +z and is removed past the spawn distance or on game over.
/// </summary>
public class Bullet : MonoBehaviour 
{
	public float speed = 30.0f;

	// Update is called once per frame
	void Update () 
	{
		if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME)
		{
			transform.position += new Vector3(0.0f, 0.0f, speed * Time.deltaTime);
			if(transform.position.z > LevelManager.Instance.spawndistance)
			{
				Destroy(this.gameObject);
			}
		}
		else if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAMEOVER)
		{
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// The zombie's tagged collider is a child. The PowerUp sits on its parent.
	/// </summary>
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "ZombieCoin")
		{
			collider.transform.parent.GetComponent<PowerUp>().ZombieHit();
			Destroy(this.gameObject);
		}
	}
}
