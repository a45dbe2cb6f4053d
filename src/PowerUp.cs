/*
 * Moves a pickup toward the player along -z in each GAME frame and removes it once it passes z -13
 * or the game ends. Pickups tagged zombie, battery or coin1 are destroyed when deactivated.
 * Pickups with any other tag are parked at x -120 with isActive false until Activate places them
 * again, and Start parks them at once. ZombieHit and Battery are the exits taken when the player
 * hits the pickup.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour 
{
	public GameObject Shadow;
    public CharacterController controller;
	public float speedAcceleration;
	/// <summary>
	/// Speed taken in Awake; Activate restores it after ZombieHit has slowed the pickup.
	/// </summary>
	float baseSpeedAcceleration;
	Vector3 linearVector;
	
    /// <summary>
    /// Time of a zombie hit; 0 means no removal is scheduled.
    /// </summary>
    float startTime;
    public bool isActive;

    void Awake()
	{
		baseSpeedAcceleration = speedAcceleration;
	}
	
	// Use this for initialization
	void Start () 
	{
        startTime = 0.0f;
        if(this.gameObject.tag != "zombie" && this.gameObject.tag != "battery" && this.gameObject.tag != "coin1")
		    Desactive();
	}
	
	// Update is called once per frame
	void Update () 
	{
        // Destroys the object 3 s after ZombieHit.
        if (Time.time - startTime > 3.0f && startTime != 0.0f)
        {
            Destroy(this.gameObject);
        }
		if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME)
		{
            if (transform.position.z < -13)
            {
                Desactive();
                return;
            }
			linearVector = Vector3.zero;

			// The battery adds twice the base speed on top of the normal move, and firing halves
			// the normal part. For example, speed 20 with the battery on and the player firing
			// gives 40 + 10 = 50 units per second.
			if(LevelManager.Instance.battery)
			{
				linearVector.z -= speedAcceleration * 2.0f * Time.deltaTime; 
			}
			if(Player.Instance != null && Player.Instance.firing)
			{
				linearVector.z -= (speedAcceleration / 2.0f) * Time.deltaTime;
			}
			else
			{
	            linearVector.z -= speedAcceleration * Time.deltaTime;
			}
            linearVector.y += Physics.gravity.y * Time.deltaTime;
            controller.Move(linearVector);
		}
		else if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAMEOVER)
		{
			Desactive();
		}
	}

	public void Activate(Vector3 position)
	{
		this.transform.position = position;
		isActive = true;
		speedAcceleration = baseSpeedAcceleration;
	}
	
	public void Desactive()
	{
		if(this.gameObject.tag == "zombie" || this.gameObject.tag == "battery" || this.gameObject.tag == "coin1")
		{
			Destroy(this.gameObject);
		}
		isActive = false;
		this.transform.position = new Vector3(-120,0,0);
	}

	public void CallDestroy()
	{	
            Desactive();
	}

	public void Battery()
    {
        LevelManager.Instance.battery = true;
        Destroy(this.gameObject);
    }

	public void ZombieHit()
	{
		// Each hit divides the speed by 1.25, for example 20 to 16, and hides the shadow until the
		// object is removed.
		speedAcceleration /= 1.25f;
		Player.Instance.AddZombie();
		Shadow.SetActive(false);
        startTime = Time.time;
	}
}
