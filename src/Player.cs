/*
 * Drives the on-foot player. In each GAME frame it fires bullets on a tap or Space, drains the
 * CheckTime fuel clock and moves sideways through a CharacterController; at GAMEOVER it stops and
 * destroys itself. Other scripts reach it through the static Instance set in Awake: they raise or
 * lower CheckTime with AddClock and ApplyDamage, and they add Coins. PowerUp reads firing to slow
 * pickups while the firing clip plays. The drain rate comes from Preferences.playerIndex and
 * doubleGas, so Preferences.Instance must exist before the first GAME frame.
 */
using UnityEngine;

public class Player : MonoBehaviour 
{
	/// <summary>
	/// BULLET RELATED
	/// </summary>
	public GameObject bullet;
	public GameObject bulletPos;
	static Player instance;
	/// <summary>
	/// True while the standandfire clip plays; recomputed from the animation in each GAME frame.
	/// </summary>
	public bool firing;
    public CharacterController controller;
    public GameObject animationObject;
    /// <summary>
    /// Time of the last fire tap, or 0 when no delayed shot is waiting.
    /// </summary>
    private float bulletanimtime = 0.0f;
	/// <summary>
	/// Remaining fuel time. AddClock caps it at 30, but nothing here clamps it at zero.
	/// </summary>
	public float CheckTime;

	int _coins;

	public float wheelAcceleration = 10.0f;
	public float torqueAcceleration = 32.0f;

    Vector3 linearVector;

	public float maxrotor = 10.0f;

	public static Player Instance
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
		// Whichever Player wakes last becomes Instance.
		instance = this;
		firing = false;
	}

	void Start()
	{
		Coins = 0;
	}

	/// <summary>
	/// Drains CheckTime by deltaTime divided by a factor chosen from playerIndex, with larger
	/// factors when doubleGas is 1. For example, index 2 divides by 1.5, or by 3.0 with double gas,
	/// so one second of CheckTime lasts 1.5 or 3 real seconds. Indexes outside 1 to 4 use 1.0, or
	/// 2.0 with double gas.
	/// </summary>
	void TimeCheck()
	{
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

    private void PlayAnim()
    { 
        // Queues walk behind the current clip, so walking resumes once standandfire or getStruck
        // finishes.
        animationObject.animation.PlayQueued("walk");
    }

	// Update is called once per frame
	void Update () 
	{
		if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME)
		{
            if (animationObject.animation.IsPlaying("standandfire"))
            {
                firing = true;
            }
            else
                firing = false;


            // Fires the delayed shot once 0.35 s have passed since the recorded tap, then clears
            // the timer. This runs before the input check, so a tap in the same frame starts a new
            // timer.
            if (Time.time - bulletanimtime > 0.35 && bulletanimtime != 0.0f)
            {
                bulletanimtime = 0.0f;
                Instantiate(bullet, bulletPos.transform.position, Quaternion.identity);
                SoundManager.Instance.Shoot();
            }

            // A tap while a shot is waiting fires at once and restarts the 0.35 s timer; a tap
            // with none waiting only starts the timer. Trace: a tap at 1.0 s records 1.0; a tap at
            // 1.2 s fires and records 1.2; at about 1.55 s the delayed shot fires and the timer
            // clears.
            if (Input.GetKeyDown(KeyCode.Space) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
			{
                animationObject.animation.Play("standandfire");

                if (bulletanimtime != 0.0f)
                {
                    SoundManager.Instance.Shoot();
                    bulletanimtime = Time.time;
                    Instantiate(bullet, bulletPos.transform.position, Quaternion.identity);

                }
                else
                {
                    bulletanimtime = Time.time;
                }
			}
            PlayAnim();
			PlayCarSound();
			TimeCheck();
			
            linearVector = Vector3.zero;
			
			// Accelerometer input takes priority over the left and right buttons; left moves
			// toward +x and right toward -x.
			if(InputManager.Instance.GetAccelerometer() != 0.0f)
			{
                Debug.Log("ASSIGNING ACCELERATION");
               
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
            // Gravity is added as a fresh displacement each frame, not as built-up velocity,
            // because linearVector is reset each frame.
            linearVector.y += Physics.gravity.y * Time.deltaTime;

			// Dividing x by torqueAcceleration*deltaTime recovers the input value (±1 for
			// buttons), so with maxrotor 10 a full press yaws the model 5 degrees.
			this.transform.localRotation = Quaternion.Euler(0.0f, maxrotor/2.0f*(linearVector.x/(torqueAcceleration*Time.deltaTime)), 0.0f); 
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
		// Each hit costs 5 s of fuel, with no lower bound.
		CheckTime -= 5.0f;
	}

	public void AddClock() 
	{
		CheckTime += 10.0f;

		// Adds 10 s of fuel, capped at 30: 25 becomes 30 and 12 becomes 22.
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
		// A zombie is worth 25 coins, while a coin pickup (AddCoin) is worth 1.
		Coins += 25;
	}

	public void PlayCarSound()
	{
	}

	public void StopCarSound()
	{
	}
	
}
