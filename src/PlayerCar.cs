/*
 * Car version of the player. In GAME state it drains the CheckTime fuel clock, steers sideways
 * through a CharacterController, spins the wheel objects and keeps the motor sound playing; at
 * GAMEOVER it stops the motor and destroys itself. Its fuel, damage, clock, coin and steering
 * rules match the Player class line for line, without the shooting and animation. Other scripts
 * reach it through the static Instance set in Awake.
 */
using UnityEngine;

public class PlayerCar : MonoBehaviour 
{
	static PlayerCar instance;
	public CharacterController controller;
	public AudioSource motor_sound;
	public float CheckTime;
	/// <summary>
	/// Every element must be assigned, because Update rotates each entry without a null check.
	/// </summary>
	public GameObject[] F_Wheels = new GameObject[4];

	int _coins;

	public float wheelAcceleration = 10.0f;
	public float torqueAcceleration = 32.0f;

    Vector3 linearVector;

	public float maxrotor = 10.0f;

	public static PlayerCar Instance
	{
			get
		{
			return instance;
		}
	}

	public int Coins
	{
			get
		{
			return _coins;
		}
		set
		{
			_coins = value;
		}
	}
        // Use this for initialization
	void Awake () 
	{
		instance = this;
	}
	
	void Start()
	{
		Coins = 0;
	}

	void TimeCheck()
	{
		// Same rate table as Player.TimeCheck. For example, playerIndex 4 drains at half speed, or
		// at a quarter speed with double gas.
		if(Preferences.Instance.doubleGas == 1)
		{
			if(Preferences.Instance.playerIndex == 1)
			{
				CheckTime -= Time.deltaTime/2.5f;
			}
			else if(Preferences.Instance.playerIndex == 2)
			{
				CheckTime -= Time.deltaTime/3.0f;
			}
			else if(Preferences.Instance.playerIndex == 3)
			{
				CheckTime -= Time.deltaTime/3.5f;
			}
			else if(Preferences.Instance.playerIndex == 4)
			{
				CheckTime -= Time.deltaTime/4.0f;
			}
			else 
			{
				CheckTime -= Time.deltaTime/2.0f;
			}
		}
		else if(Preferences.Instance.playerIndex == 1)
		{
			CheckTime -= Time.deltaTime/1.25f;
		}
		else if(Preferences.Instance.playerIndex == 2)
		{
			CheckTime -= Time.deltaTime/1.5f;
		}
		else if(Preferences.Instance.playerIndex == 3)
		{
			CheckTime -= Time.deltaTime/1.75f;
		}
		else if(Preferences.Instance.playerIndex == 4)
		{
			CheckTime -= Time.deltaTime/2.0f;
		}
		else 
		{
			CheckTime -= Time.deltaTime;
		}
	}
	// Update is called once per frame
	void Update () 
	{
		if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME)
		{
			PlayCarSound();
			TimeCheck();
			
            linearVector = Vector3.zero;
			
			// The accelerometer wins over the buttons; left gives +x and right gives -x.
			if(InputManager.Instance.GetAccelerometer() != 0.0f)
			{
         linearVector.x = torqueAcceleration * InputManager.Instance.GetAccelerometer() * Time.deltaTime;
			}
			else if(InputManager.Instance.GetLeftPressed())
			{
	      linearVector.x += torqueAcceleration * Time.deltaTime;
			}
			else if(InputManager.Instance.GetRightPressed())
			{
	      linearVector.x -= torqueAcceleration * Time.deltaTime;
			}
      linearVector.y += Physics.gravity.y * Time.deltaTime;

			// Yaw is the input value times maxrotor/2, so a full right press with maxrotor 10
			// gives -5 degrees.
			this.transform.localRotation = Quaternion.Euler(0.0f, maxrotor/2.0f*(linearVector.x/(torqueAcceleration*Time.deltaTime)), 0.0f); 

			foreach(GameObject wheel in F_Wheels)
			{
				// Each wheel turns wheelAcceleration*100 degrees per second about its own x axis,
				// which is 1000 degrees per second at the default of 10, whatever the steering.
				wheel.transform.Rotate(((wheelAcceleration * 100.0f) * Time.deltaTime), 0.0f, 0.0f, Space.Self);
			}

            controller.Move(linearVector);
		}
		else if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAMEOVER)
		{
			StopCarSound();
			Destroy(this.gameObject);
		}
	}
	
	public void ApplyDamage() 
	{	
		CheckTime -= 5.0f;
	}

	public void AddClock() 
	{
		CheckTime += 10.0f;

		// Adds 10 s, capped at 30.
		if(CheckTime > 30.0f)
		{
			CheckTime = 30.0f;
		}
	}

	public void AddCoin()
	{
		Coins ++;
	}

	public void AddZombie()
	{
		Coins += 25;
	}

	public void PlayCarSound()
	{
		// This is called every GAME frame, so the motor starts again whenever the clip stops, but
		// only while sound effects are on in Preferences.
		if(!motor_sound.isPlaying && Preferences.Instance.fxEnabled)
		{
			motor_sound.Play();
		}
	}

	public void StopCarSound()
	{
		motor_sound.Stop();
	}
		
}
