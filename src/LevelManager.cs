/*
 * Runs one round of play as a LOAD, GAME, GAMEOVER cycle that only advances while Main is in its
 * GAME state. LOAD resets the timers and spawns the chosen player prefab. GAME spawns a coin every
 * three seconds, power-ups on a growing random interval, and a spawn pattern from callArray every
 * spawntimer seconds, then ends the round when the player's CheckTime reaches -1. Pattern lanes
 * feed CallAddOn, which spawns zombies and takes clocks and sacks from reusable pools. Other
 * scripts reach the instance through Instance and set levelstate to GAMEOVER to force a fresh
 * LOAD.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{
    public enum LevelStates
    {
        LOAD,
        GAME,
        GAMEOVER
    }

    /// <summary>
    /// Set in Awake; if several LevelManagers wake, Instance returns the last one.
    /// </summary>
    private static LevelManager instance;
    /// <summary>
    /// Used as the base for Mathf.Log, so the difficulty curves in CreateArray use the natural
    /// logarithm.
    /// </summary>
    public const float EulerNumber = 2.7182817f;

    /// <summary>
    /// Public so menu code can force GAMEOVER; Update turns GAMEOVER into LOAD on the next frame it
    /// runs in Main's GAME state.
    /// </summary>
    public LevelStates levelstate;

    GameObject player;
    public GameObject[] players;
    public float spawntimed;
    public float spawntimer;
    public GameObject add_clock;
    public List<GameObject> add_powerUp;
    public List<GameObject> add_zombie;
    public GameObject add_coin;
    public CallArray[] callArray;

    private float coinTimeStart;
    private float powUpTimeStart;
    private float powUpTime;
    /// <summary>
    /// Grows by 1 to 4 each time a power-up spawns, and every later interval is pushed up by the
    /// same amount.
    /// </summary>
    private float powerUpExtraTime;
    private int randomarray;
    private int randomenemy;
    /// <summary>
    /// Index of the previous pattern, so CreateArray can avoid picking the same one twice in a row.
    /// </summary>
    private int lastarray;
    private int lastenemy;
    public float spawndistance = 20.0f;
    /// <summary>
    /// Counts CallAddOn calls; every third call triggers a bonus spawn and resets this to 0.
    /// </summary>
    private int addcall;
    /// <summary>
    /// Position in a 13-step bonus cycle: 0, 4 and 8 give a clock, 12 gives a sack and restarts the
    /// cycle at 0, and every other step gives an extra zombie.
    /// </summary>
    private int addon;
    /// <summary>
    /// i, index and hasCreated are shared scratch fields. CreateArray loops on i while calling
    /// CallAddOn, which uses index, so CallAddOn must not touch i.
    /// </summary>
    private int i;
    private int index;
    private float speed;
    /// <summary>
    /// Spawn point for coins and power-ups in Update. It starts at (50, 0, 0), and CreateArray's
    /// enemy loop overwrites it, so later spawns use the last enemy lane.
    /// </summary>
    private Vector3 position;
    private bool hasCreated;
    /// <summary>
    /// Latches once an emergency clock has been placed, so only one appears per low-time spell.
    /// </summary>
    private bool overClock;

    public bool battery;
    /// <summary>
    /// Zero means no battery effect is running; Update treats any other value as its start time.
    /// </summary>
    public float batteryStartTime;

    /// <summary>
    /// Range of the random multiplier applied to the speed curve in CreateArray.
    /// </summary>
    public float enemySpeedMin;
    public float enemySpeedMax;

    List<PowerUp> coins;
    List<PowerUp> clocks;
    List<PowerUp> sacks;

    public static LevelManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        coinTimeStart = Time.time;
        addon = 0;
        addcall = 0;
        overClock = false;
        instance = this;
        position = new Vector3(50, 0, 0);

        coins = new List<PowerUp>();
        clocks = new List<PowerUp>();
        sacks = new List<PowerUp>();

        // Pre-fills the clock pool with three instances, which later clock spawns reuse before
        // creating new ones.
        for (index = 0; index < 3; index++)
        {
            clocks.Add(((GameObject)Instantiate(add_clock, position, Quaternion.identity)).GetComponent<PowerUp>());
        }
    }

    void Start()
    {
        levelstate = LevelStates.LOAD;
        Debug.Log("TRUCK NO :" + Preferences.Instance.playerIndex);
        // The player prefab comes from the saved index; UpdatePlayer refreshes it after a new
        // selection.
        player = players[Preferences.Instance.playerIndex];
    }
    void Update()
    {
        if (Main.Instance.mainstate == Main.MainStates.GAME)
        {
            if (levelstate == LevelStates.LOAD)
            {
                // Runs for one frame per round: timers restart from now, and the state then moves
                // to GAME so this block does not repeat.
                powUpTimeStart = Time.time;
                powerUpExtraTime = 0;
                // This is the int overload of Random.Range, so the first power-up comes after a
                // whole number of 10 to 19 seconds.
                powUpTime = Random.Range(10, 20);
                spawntimed = 0.0f;
                spawntimer = 2;
                Instantiate(player, new Vector3(0, 0, -6), Quaternion.identity);
                levelstate = LevelStates.GAME;
            }

            else if (levelstate == LevelStates.GAME)
            {
                // A zero batteryStartTime stands for off, which keeps the elapsed-time check from
                // firing when no battery was started.
                if ((Time.time - batteryStartTime) >= Preferences.Instance.batterytime && batteryStartTime != 0)
                {
                    battery = false;
                    batteryStartTime = 0.0f;
                }
                if ((Time.time - powUpTimeStart) > powUpTime && add_powerUp.Count != 0)
                {
                    Instantiate(add_powerUp[Random.Range(0, add_powerUp.Count)], position, Quaternion.identity);
                    // Example: with extra time 0, a roll of 3 makes it 3, so the next interval is
                    // a float between 23 and 33 seconds. Each spawn widens it further.
                    powerUpExtraTime += Random.Range(1, 5);
                    powUpTimeStart = Time.time;
                    powUpTime = Random.Range(20 + powerUpExtraTime, 30 + powerUpExtraTime);
                }
                if ((Time.time - coinTimeStart) > 3.0f)
                {
                    Instantiate(add_coin, position, Quaternion.identity);
                    coinTimeStart = Time.time;
                }
                // Pattern spawns run off accumulated frame time measured against spawntimer, which
                // CreateArray shortens as coins grow.
                spawntimed += Time.deltaTime;
                if (spawntimed >= spawntimer)
                {
                    CreateArray();

                    spawntimed = 0.0f;
                }
                // While CheckTime is between 0 and -1, the death animation is requested every
                // frame before the round ends at -1.
                if (Player.Instance.CheckTime <= 0.0f)
                {
                    Player.Instance.animationObject.animation.Play("death01");
                }
                // On round end the score is stored and saved first. Multiplayer reports the death
                // and leaves Main's state alone. Single player shows an ad unless noadd is 1, then
                // switches Main to GAMEOVER.
                if ((Player.Instance.CheckTime) <= -1f)
                {
                    levelstate = LevelStates.GAMEOVER;
                    Preferences.Instance.InsertScore(Player.Instance.Coins);
                    Preferences.Instance.SaveConfigs();
                    if (!Main.Instance.singlePlayer)
                    {
                        NextPeerManager.NextPeer_OnDeath(Player.Instance.Coins);
                    }
                    else
                    {
                        if (Preferences.Instance.noadd != 1)
                        {
                            AdsAPI.Instance.ShowAllAds("level_failed");
                        }
                        Main.Instance.mainstate = Main.MainStates.GAMEOVER;
                    }
                }

                else if (!overClock && Player.Instance.CheckTime <= 3.0f)
                {
                    // Reached only if the round has not ended. On the first frame CheckTime is at
                    // or under 3, one clock drops in a random lane of a random pattern, and the
                    // latch resets once CheckTime climbs above 3.
                    overClock = true;
                    randomarray = Random.Range(0, callArray.Length);
                    // A pattern with no add-call positions has no lane for the clock.
                    if (callArray[randomarray].addcall_position.Length > 0)
                    {
                        i = Random.Range(0, callArray[randomarray].addcall_position.Length);
                        CallClockOn(new Vector3(callArray[randomarray].addcall_position[i], 0, spawndistance));
                    }
                }

                else if (Player.Instance.CheckTime > 3.0f)
                {
                    overClock = false;
                }
            }

            else if (levelstate == LevelStates.GAMEOVER)
            {
                // Reached only while Main is still in GAME, so the next round's LOAD runs on the
                // following frame.
                levelstate = LevelStates.LOAD;
            }
        }
    }

    public void UpdatePlayer()
    {
        player = players[Preferences.Instance.playerIndex];
    }

    public void CallAddOn(Vector3 position)
    {
        // Every call spawns a random zombie, tracked in the coins list. Every third call also adds
        // a bonus from the addon cycle: with addon at 4 the bonus is a clock and addon becomes 5,
        // while at 12 a sack is placed and addon goes back to 0.
        addcall++;

        coins.Add(((GameObject)Instantiate(add_zombie[Random.Range(0, add_zombie.Count)], position, Quaternion.identity)).GetComponent<PowerUp>());

        if (addcall >= 3)
        {
            if (addon >= 12)
            {
                hasCreated = false;
                // Reuses the first inactive sack; otherwise a new add_clock instance is appended
                // and activated.
                for (index = 0; index < sacks.Count; index++)
                {
                    if (!sacks[index].isActive)
                    {
                        sacks[index].Activate(position);
                        hasCreated = true;
                        break;
                    }
                }
                if (!hasCreated)
                {
                    sacks.Add(((GameObject)Instantiate(add_clock, position, Quaternion.identity)).GetComponent<PowerUp>());
                    index = sacks.Count - 1;
                    sacks[index].Activate(position);
                }
                addon = 0;
            }

            else if (addon == 0 || addon == 4 || addon == 8)
            {
                hasCreated = false;
                for (index = 0; index < clocks.Count; index++)
                {
                    if (!clocks[index].isActive)
                    {
                        clocks[index].Activate(position);
                        hasCreated = true;
                        break;
                    }
                }
                if (!hasCreated)
                {
                    clocks.Add(((GameObject)Instantiate(add_clock, position, Quaternion.identity)).GetComponent<PowerUp>());
                    index = clocks.Count - 1;
                    clocks[index].Activate(position);
                }
                addon++;
            }
            else
            {
                coins.Add(((GameObject)Instantiate(add_zombie[Random.Range(0, add_zombie.Count)], position, Quaternion.identity)).GetComponent<PowerUp>());
                addon++;
            }
            addcall = 0;
        }
    }

    public void CallClockOn(Vector3 position)
    {
        // Uses the same pooling as CallAddOn's clock branch: the first inactive clock is moved and
        // activated, or else the pool grows by one.
        hasCreated = false;
        for (index = 0; index < clocks.Count; index++)
        {
            if (!clocks[index].isActive)
            {
                clocks[index].Activate(position);
                hasCreated = true;
                break;
            }
        }
        if (!hasCreated)
        {
            clocks.Add(((GameObject)Instantiate(add_clock, position, Quaternion.identity)).GetComponent<PowerUp>());
            index = clocks.Count - 1;
            clocks[index].Activate(position);
        }
    }

    public void CreateArray()
    {
        randomarray = Random.Range(0, callArray.Length);

        // Avoids repeating the last pattern by stepping to the next index and wrapping to 0. With
        // four patterns and last index 3, a roll of 3 becomes 0.
        if (randomarray == lastarray)
        {
            randomarray++;
            if (randomarray == callArray.Length)
            {
                randomarray = 0;
            }
        }

        lastarray = randomarray;

        if (callArray[randomarray].enemy_position.Length > 0)
        {
            for (i = 0; i < callArray[randomarray].enemy_position.Length; i++)
            {
                hasCreated = false;

                // Speed and interval scale with ln(1 + Coins/50). At 0 coins the factor is 4 and
                // spawntimer is 2.25 s. At 50 coins, ln 2 ≈ 0.693 gives about 6.08 and 1.97 s. At
                // 350 coins, ln 8 ≈ 2.08 gives about 10.24 and 1.42 s.
                speed = (4 + 3*Mathf.Log((1 + Player.Instance.Coins/50f),EulerNumber)) * (Random.Range(enemySpeedMin, enemySpeedMax));
                position = new Vector3(callArray[randomarray].enemy_position[i], 0, spawndistance);
                spawntimer = 2.25f - (0.4f * Mathf.Log((1 + Player.Instance.Coins/50f), EulerNumber));
            }
        }

        if (callArray[randomarray].addcall_position.Length > 0)
        {
            for (i = 0; i < callArray[randomarray].addcall_position.Length; i++)
            {
                // Each add-call lane goes through CallAddOn, so a pattern's lanes also advance the
                // every-third-call bonus count.
                CallAddOn(new Vector3(callArray[randomarray].addcall_position[i], 0, spawndistance));
            }
        }
    }
}
