/*
 * Connects the game to Flurry analytics and to the Nextpeer tournament service. Start opens a
 * Flurry session and, on a device, sets up Nextpeer once, while OnEnable and OnDisable attach and
 * detach the four tournament and dashboard handlers. The static flags npStart and gameStart carry
 * tournament state between the UI calls and the callbacks: NextPeer_Launch sets npStart, a
 * tournament start sets gameStart, and the end, death and return paths clear them and can move
 * Main to GAMEOVER. The FLG_ methods each log one named Flurry event, and messageString keeps the
 * last Nextpeer step for the OnGUI label.
 */
using UnityEngine;
using System;

public class NextPeerManager : MonoBehaviour {

  public string FLURRY_API = "YOUR_FLURRY_API_KEY";
  public string NEXTPEER_ID ="YOUR_NEXTPEER_GAME_KEY";
  public string NEXTPEER_Tournament = "YOUR_NEXTPEER_TOURNAMENT_ID";

  private static NextPeerManager _instance;
  public static bool gameStart;
  public static bool npStart;

  /// <summary>
  /// Static, so the Nextpeer.Init call in Start runs at most once per application run, even if this
  /// component is created again by a later scene.
  /// </summary>
  public static bool NPInitialized;

  public static NextPeerManager Instance
  {
    get
    {
      // Finds the component in the scene on first use and caches it; while none exists, each call
      // searches again and returns null.
      if (_instance == null)
      {
        _instance = FindObjectOfType(typeof(NextPeerManager)) as NextPeerManager;
      }
      return _instance;
    }
  }
  public static bool isNPEnable    = true;
  public static string messageString = "NIL";
  private void OnEnable()
  {
    // Handlers are attached only while isNPEnable is true, and OnDisable removes them under the
    // same condition.
    if (isNPEnable)
    {
      Nextpeer.DidTournamentStartWithDetails += NPTournamentStart;
      Nextpeer.DidTournamentEnd += NPTournamentEnd;
      Nextpeer.DashboardDidDisappear += NPDashboardDidDisappear;
      Nextpeer.DashboardDidReturnToGame += NPDashboardDidReturnToGame;
    }
  }

  private void OnDisable()
  {
    if (isNPEnable)
    {
      Nextpeer.DidTournamentStartWithDetails -= NPTournamentStart;
      Nextpeer.DidTournamentEnd -= NPTournamentEnd;
      Nextpeer.DashboardDidDisappear -= NPDashboardDidDisappear;
      Nextpeer.DashboardDidReturnToGame -= NPDashboardDidReturnToGame;
    }
  }
  private void OnDestroy()
  {
    // Closes the Flurry session that Start opened.
    FlurryAgent.Instance.onEndSession ();
  }
  void Start()
  {

    FlurryAgent.Instance.onStartSession (FLURRY_API);
    // Skipped in the editor and skipped once NPInitialized is set, so returning to this scene does
    // not initialize Nextpeer a second time.
    if(!Application.isEditor && isNPEnable && !NPInitialized)
    {
      NPGameSettings np = new NPGameSettings();
      np.NotificationPosition = NPNotificationPosition.LEFT;
      np.RankingDisplayAlignment = NPRankingDisplayAlignment.LEFT;
      np.RankingDisplayStyle = NPRankingDisplayStyle.SHORT;
      
      Debug.Log("Nextpeer:Going to initialize");
      Nextpeer.Init(NEXTPEER_ID, np);
      Nextpeer.AddWhitelistTournament(NEXTPEER_Tournament);
      NPInitialized = true;
    }

  }


  public static void FLG_GC()
  {

    FlurryAgent.Instance.logEvent ("GC");
  }

  public static void FLG_Store_Selection()
  {
    FlurryAgent.Instance.logEvent ("StoreButtonSelection");
  }
  public static void FLG_Unlockall()
  {
    FlurryAgent.Instance.logEvent ("UnlockAll");
  }
  public static void FLG_TryAgain()
  {
    FlurryAgent.Instance.logEvent ("TryAgain");
  }
  public static void FLG_Store_GameOver()
  {
    FlurryAgent.Instance.logEvent ("StoreButtonGameOver");
  }

  public static void FLG_BuyCoins()
  {
    FlurryAgent.Instance.logEvent ("BuyCoins");
  }

  public static void FLG_BuyDoubleHealth()
  {
    FlurryAgent.Instance.logEvent ("BuyDoubleHealth");
  }
  public static void FLG_NoAds()
  {
    FlurryAgent.Instance.logEvent ("NOADS");
  }
  public static void FLG_ShowAds()
  {
    FlurryAgent.Instance.logEvent ("NumberofAds");
  }

  public static void ShowVideoMessage()
  {
  }

  public static void ShowVideoMessageBonus()
  {
  }

  public static void PlayVungleVideo()
  {
  }

  public static void AlertView(int num)
  {
  }
  /// NEXTPEER
  private void NPTournamentStart(NPTournamentStartDataContainer obj)
  {
    messageString = "NEXTPEER TournamentStart";
    Debug.Log("NP going to start game");     

      // gameStart marks a running tournament; NPTournamentEnd and NPDashboardDidReturnToGame clear
      // it.
      gameStart = true;
      NGUIManager.Instance.Setting_Instructions();

    Debug.Log("NP Game Started");     
  }      

  private void NPTournamentEnd()
  {
    Debug.Log("ON DEATH");     
    messageString = "NEXTPEER TournamentEND";
    npStart = false;

    // Clears both flags and forces Main into GAMEOVER before the UI goes back with Setting_Back.
    Main.Instance.mainstate = Main.MainStates.GAMEOVER;
    gameStart = false;
    NGUIManager.Instance.Setting_Back ();
  }

  private void NPDashboardDidDisappear()
  {
    Debug.Log ("NPDashboardDidDisappear");
    messageString = "NEXTPEER NPDashboardDidDisappear";
    NGUIManager.Instance.Setting_Back ();
  }

  private void NPDashboardDidReturnToGame()
  {
    Debug.Log("Going to show Main Menu");
    messageString = "NEXTPEER DidReturnToGame";
    // Goes back to the menu only when the dashboard was opened by NextPeer_Launch and no
    // tournament began. For example, npStart true with gameStart false goes to the menu, while any
    // other combination forces GAMEOVER and clears gameStart.
    if(!gameStart && npStart)
    {
        NGUIManager.Instance.Setting_Back ();
    }
    else
    {
      Main.Instance.mainstate = Main.MainStates.GAMEOVER;
      gameStart = false;
    }
  }

  public static void NextpeerInitialize()
  {
    Debug.Log ("NEXTPEER INITIALIZED");
    // This is a second Init path: it uses another game key, passes no NPGameSettings, adds no
    // whitelist and leaves NPInitialized unchanged.
    Nextpeer.Init ("YOUR_NEXTPEER_ALTERNATE_GAME_KEY");
    Debug.Log ("DONE");
    messageString = "NEXTPEER INITIALIZED";
  }

  public static void NextPeer_Launch()
  {
    Debug.Log ("NEXTPEER LAUNCHED");
    Nextpeer.LaunchDashboard ();
    Debug.Log ("DONE");
    messageString = "NEXTPEER LAUNCHED";
    // Read by NPDashboardDidReturnToGame to tell a plain dashboard visit from the end of a game.
    npStart = true;
  }

  public static void NextPeer_UpdateScore(int score)
  {
    messageString = "NEXTPEER score updated";
    // The int is cast to uint with no check, so a negative score such as -1 is reported as
    // 4294967295.
    Nextpeer.ReportScoreForCurrentTournament ((uint)score);
  }

	public static void NextPeer_OnDeath(int score)
	{
    Debug.Log("ON DEATH");     
    // Only npStart is cleared here; gameStart stays set until NPTournamentEnd or
    // NPDashboardDidReturnToGame clears it.
    npStart = false;
    messageString = "NEXTPEER On Death";
    Nextpeer.ReportControlledTournamentOverWithScore ((uint)score);
	}

    public static void NextPeer_UserWishesToExit()
	{
        Nextpeer.ReportForfeitForCurrentTournament ();
	}


  void OnGUI()
  {
    float verticalSpacing = 300;
    // These settings change the shared GUI.skin label style, so they also apply to any later label
    // drawn with that skin; the text color is set to transparent.
    GUI.skin.label.fontSize = 32;
    GUI.skin.label.normal.textColor = Color.clear;
    GUI.Label(new Rect(50, verticalSpacing, 600, 50), "DEBUG: " + messageString);
  }
  void Update()
  {
    
  }



}
