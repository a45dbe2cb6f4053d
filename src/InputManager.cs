using UnityEngine;

/// <summary>
/// Steering input: the accelerometer's x, or the arrow keys.
/// </summary>
public class InputManager : MonoBehaviour 
{
	static InputManager instance;

	public static InputManager Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public float GetAccelerometer()
	{
		return Input.acceleration.x;
	}

	public bool GetLeftPressed()
	{
		return Input.GetKey(KeyCode.LeftArrow);
	}

	public bool GetRightPressed()
	{
		return Input.GetKey(KeyCode.RightArrow);
	}
}
