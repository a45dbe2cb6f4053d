/*
 * Handles the player's trigger contacts: it picks the effect from the other collider's tag and
 * applies it to Player.Instance and to the script on the touched object's parent.
 */
using UnityEngine;

public class PlayerHitScanner : MonoBehaviour 
{
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "Enemy")
		{
			// The tagged collider sits on a child, so the Enemy script is taken from its parent.
			// While the battery power-up is active, enemy hits cost no fuel.
			collider.transform.parent.GetComponent<Enemy>().CallDestroy();
			SoundManager.Instance.ZombieHit();
			if(!LevelManager.Instance.battery)
			{
			Player.Instance.ApplyDamage();
			}
		}
		else if(collider.gameObject.tag == "ZombieCoin")
		{
			Player.Instance.ApplyDamage();	
                    Player.Instance.animationObject.animation.Play("getStruck");
		}
		else if(collider.gameObject.tag == "coin1")
		{
			Player.Instance.AddCoin();
			SoundManager.Instance.GasFillUp();
            
			collider.transform.parent.GetComponent<PowerUp>().CallDestroy();
		}
		else if(collider.gameObject.tag == "Clock")
		{
			Player.Instance.AddClock();

			// The refill sound plays only if fuel is still zero or more after the 10 s bonus.
			if(Player.Instance.CheckTime >= 0.0f)
			{
				SoundManager.Instance.GasFillUp();
			
			}
			collider.transform.parent.GetComponent<PowerUp>().CallDestroy();
		}
		else if(collider.gameObject.tag == "battery")
		{
			SoundManager.Instance.GasFillUp();
			// Starts the battery effect and records its start time. PowerUp.Battery then sets the
			// flag again and destroys the pickup instead of parking it.
			LevelManager.Instance.battery = true;
			LevelManager.Instance.batteryStartTime = Time.time;
			collider.transform.parent.GetComponent<PowerUp>().Battery();
		}
	}
}
