/*
 * Keeps settings, top scores, truck unlocks and purchase flags in PlayerPrefs, and exposes them
 * through the static Instance set in Awake. Awake calls LoadConfigs, which reads every value when
 * CheckConfigs finds the key set complete. Otherwise it writes default sound flags and the current
 * scores, and fills the unlocks with truck 0 open. InsertScore changes scores only in memory, so
 * SaveConfigs must be called to keep them.
 */
using UnityEngine;

public class Preferences : MonoBehaviour 
{
	private const string fxkey = "fxenabled";
	private const string musickey = "musicenabled";
	/// <summary>
	/// Key prefixes for the indexed entries, giving score_0 to score_2 and truckunlock_0 to
	/// truckunlock_2 for the three-slot arrays.
	/// </summary>
	private const string scorekey = "score_";
	private const string unlockkey ="truckunlock_";

	static Preferences instance;
	public bool musicEnabled;
	public bool fxEnabled;
	public int totalScore;
	public int[] score = new int[3];
	public int[] truckUnlock = new int[3];
	public int gamecenterscore;
	public int playerIndex;
	public int truckIndex;
	public int batterytime;

	public int noadd;
	public int doubleGas;

	public static Preferences Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;

		// Loading in Awake lets other scripts read the values from their own Start.
		LoadConfigs();
	}

	public void LoadConfigs()
	{
		if(CheckConfigs())
		{
			fxEnabled = PlayerPrefs.GetInt(fxkey) == 1;
			musicEnabled = PlayerPrefs.GetInt(musickey) == 1;
	
			for(int i = 0; i < score.Length; i++)
			{
				score[i] = PlayerPrefs.GetInt(scorekey + i.ToString());
			}

			for(int i = 0; i < truckUnlock.Length; i++)
			{
				truckUnlock[i] = PlayerPrefs.GetInt(unlockkey + i.ToString());
				Debug.Log("Truck unlock:: " + i + "Value::" + truckUnlock[i]);
			}

			totalScore = PlayerPrefs.GetInt("TotalScore", 0);

			truckIndex = PlayerPrefs.GetInt("truckIndex", 0);
			playerIndex = PlayerPrefs.GetInt("playerIndex", 0);
			// batterytime defaults to 7 when its key is absent.
			batterytime = PlayerPrefs.GetInt("batteryTimeIndex", 7);

			noadd = PlayerPrefs.GetInt("noadd", 0);
			doubleGas = PlayerPrefs.GetInt("doublegas", 0);
		}
		else 
		{
			fxEnabled = true;
			PlayerPrefs.SetInt(fxkey, 1);

			musicEnabled = true;
			PlayerPrefs.SetInt(musickey, 1);

			for(int i = 0; i < score.Length; i++)
			{
				PlayerPrefs.SetInt(scorekey + i.ToString(), score[i] );
			}

			// On first run the unlocks are only read, with truck 0 defaulting to 1 and the others
			// to 0. No unlock key is written, so CheckConfigs keeps returning false until
			// SaveConfigs runs.
			for(int i = 0; i < truckUnlock.Length; i++)
			{
				if(i == 0)
				{
					truckUnlock[i] = PlayerPrefs.GetInt(unlockkey + i.ToString(),1);
				}
				else
				{
					truckUnlock[i] = PlayerPrefs.GetInt(unlockkey + i.ToString(),0);
				}
			}

			totalScore = PlayerPrefs.GetInt("TotalScore", 0);

			truckIndex = PlayerPrefs.GetInt("truckIndex", 0);
			playerIndex = PlayerPrefs.GetInt("playerIndex", 0);
			batterytime = PlayerPrefs.GetInt("batteryTimeIndex", 7);

			noadd = PlayerPrefs.GetInt("noadd", 0);
			doubleGas = PlayerPrefs.GetInt("doublegas", 0);
		}
	}

	/// <summary>
	/// Returns true only when both sound keys and all three score and unlock keys exist; the score
	/// loop stops at the first missing key.
	/// </summary>
	public bool CheckConfigs()
	{
		bool hasFx = PlayerPrefs.HasKey(fxkey);
		bool hasMusic = PlayerPrefs.HasKey(musickey);

		int i = 0;
		bool hasScores = true;

		bool hasUnlocks = true;

		for(; i < score.Length && hasScores; i++)
		{
			if(!PlayerPrefs.HasKey(scorekey + i.ToString()))
			{
				hasScores = false;
			}
		}

		for(int j = 0; j < truckUnlock.Length; j++)
		{
				if(!PlayerPrefs.HasKey(unlockkey + j.ToString()))
				{
					hasUnlocks = false;
				}
		}

		return hasFx && hasMusic && hasScores && hasUnlocks;
	}

	public void SaveConfigs()
	{
		if(fxEnabled)
		{
			PlayerPrefs.SetInt(fxkey, 1);
		}
		else
		{
			PlayerPrefs.SetInt(fxkey, 0);
		}

		if(musicEnabled)
		{
			PlayerPrefs.SetInt(musickey, 1);
		}
		else
		{
			PlayerPrefs.SetInt(musickey, 0);
		}

		for(int i = 0; i < score.Length; i++)
		{
			PlayerPrefs.SetInt(scorekey + i.ToString(), score[i]);
		}

		for(int j = 0; j < truckUnlock.Length; j++)
		{
			PlayerPrefs.SetInt(unlockkey + j.ToString(), truckUnlock[j]);
		}

		PlayerPrefs.SetInt("TotalScore", totalScore);

		PlayerPrefs.SetInt("truckIndex", truckIndex);
		PlayerPrefs.SetInt("playerIndex", playerIndex);
		PlayerPrefs.SetInt("batteryTimeIndex", batterytime);

		PlayerPrefs.SetInt("noadd", noadd);
		PlayerPrefs.SetInt("doublegas", doubleGas);


		Debug.Log ("SAVED");
	}
	
	/// <summary>
	/// Always adds the value to totalScore, then places it in the descending top-three list if it
	/// strictly beats a slot. Example: with [50,30,10] and 40, slot 1 holds 30 &lt; 40, so 30
	/// shifts into slot 2 and 10 drops out, giving [50,40,30]. A tie leaves the existing score in
	/// place.
	/// </summary>
	public void InsertScore(int insertion)
	{
		int i = 0;
		bool inserted = false;

		Debug.Log ("SC " + insertion);
		totalScore += insertion;
		Debug.Log("totalScore" + totalScore);

		for (; !inserted && i < score.Length; i++) 
		{

			if(score[i] < insertion)
			{

				for (int k = score.Length - 1; k > i; k--) 
				{
					score[k] = score[k - 1];
				}
					
				score[i] = insertion;
				inserted = true;
			}
		}

		if(Main.Instance.isGameCenterEnabled())
		{
		}

	}
}
