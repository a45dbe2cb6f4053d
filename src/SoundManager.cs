using UnityEngine;

/// <summary>
/// Menu and level music, which follow Preferences.musicEnabled, and the effect sounds, which follow
/// Preferences.fxEnabled.
/// </summary>
public class SoundManager : MonoBehaviour 
{
	static SoundManager instance;
	public AudioSource Menu;
	public AudioSource Level;
	public AudioSource ShootFx;
	public AudioSource ZombieHitFx;
	public AudioSource GasFillUpFx;

	public static SoundManager Instance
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

	/// <summary>
	/// Called every frame from Main, so the music starts once and is not restarted.
	/// </summary>
	public void PlayMenu()
	{
		PlayMusic(Menu, Level);
	}

	public void PlayLevel()
	{
		PlayMusic(Level, Menu);
	}

	void PlayMusic(AudioSource music, AudioSource other)
	{
		other.Stop();
		if(!Preferences.Instance.musicEnabled)
		{
			music.Stop();
		}
		else if(!music.isPlaying)
		{
			music.Play();
		}
	}

	public void Shoot()
	{
		PlayFx(ShootFx);
	}

	public void ZombieHit()
	{
		PlayFx(ZombieHitFx);
	}

	public void GasFillUp()
	{
		PlayFx(GasFillUpFx);
	}

	void PlayFx(AudioSource fx)
	{
		if(Preferences.Instance.fxEnabled)
		{
			fx.Play();
		}
	}
}
