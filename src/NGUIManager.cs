/*
 * Drives the menu and in-game UI panels. Most button handlers set Main's state, turn on the panel
 * for it and turn the rest off, and Update redraws the state-dependent parts of the UI every
 * frame. Truck choice, unlocks, music and score live in Preferences and are saved with SaveConfigs
 * after each change. Play flows pass through the tutorial panel, whose back button switches Main
 * to GAME and so lets LevelManager start a round, while mobile multiplayer goes through
 * NextPeerManager instead. Purchases, restores and reward videos are handed to UnibillAPI and
 * AdsAPI.
 */
using UnityEngine;
using Prime31;

public class NGUIManager : MonoBehaviour
{

    public GameObject road;
    public GameObject mainMenu;
    public GameObject storeMenu;
    public GameObject settingsMenu;
    public GameObject tutorialMenu;
    public GameObject selectionMenu;
    public GameObject gameHUD;
    public GameObject gameOver;
    public GameObject musicON;
    public GameObject musicOFF;
    public GameObject[] trucks;
    public GameObject unlockSelection;
    public GameObject[] unlockTrucks;
    public GameObject objNoAdd;
    public GameObject selectSelection;
    public GameObject unlockAllSelection;
    public UISlider fuelBar;
    public UILabel gameScore_HUD;
    public UILabel gameScore_gameover;
    public UILabel totalScore_gameover;
    public UILabel totalScore_selection;
    /// <summary>
    /// When ticked, every PlayerPrefs key is erased in Awake, on every launch while it stays set.
    /// </summary>
    public bool DeleteAll;

    private static NGUIManager _instance = null;

    /// <summary>
    /// Looks up the scene's NGUIManager on first use and caches it; it stays null, and is searched
    /// for again, while none exists.
    /// </summary>
    public static NGUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(NGUIManager)) as NGUIManager;
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (DeleteAll)
        {
            PlayerPrefs.DeleteAll();
        }
    }

    void Start()
    {
        // The starting layout shows only the main menu, plus the music icon that matches the saved
        // setting.
        mainMenu.SetActive(true);
        storeMenu.SetActive(false);
        road.SetActive(false);
        settingsMenu.SetActive(false);
        tutorialMenu.SetActive(false);
        selectionMenu.SetActive(false);
        gameHUD.SetActive(false);
        gameOver.SetActive(false);

        if (Preferences.Instance.musicEnabled)
        {
            musicON.SetActive(true);
            musicOFF.SetActive(false);
        }
        else
        {
            musicOFF.SetActive(true);
            musicON.SetActive(false);
        }
    }

    void StoreMenu()
    {
        // StoreMenu and StoreMenu2 do the same thing. Because the state becomes SELECTION,
        // Update's selection branch turns road back on the next frame despite the SetActive(false)
        // here.
        Main.Instance.mainstate = Main.MainStates.SELECTION;
        settingsMenu.SetActive(false);
        road.SetActive(false);
        mainMenu.SetActive(false);
        tutorialMenu.SetActive(false);
        selectionMenu.SetActive(false);
        gameHUD.SetActive(false);
        gameOver.SetActive(false);
        storeMenu.SetActive(true);
        Debug.Log("Menu_Settings");
    }

    void StoreMenu2()
    {
        Main.Instance.mainstate = Main.MainStates.SELECTION;
        settingsMenu.SetActive(false);
        road.SetActive(false);
        mainMenu.SetActive(false);
        tutorialMenu.SetActive(false);
        selectionMenu.SetActive(false);
        gameHUD.SetActive(false);
        gameOver.SetActive(false);
        storeMenu.SetActive(true);
        Debug.Log("Menu_Settings");
    }

    void MainMenu_PlaySingle()
    {
        // Sets singlePlayer in the same call that leaves MENU, because Update resets it to false
        // on every frame spent in MENU.
        Main.Instance.singlePlayer = true;
        Main.Instance.mainstate = Main.MainStates.SELECTION;
        road.SetActive(true);
        selectionMenu.SetActive(true);
        mainMenu.SetActive(false);
        storeMenu.SetActive(false);
        settingsMenu.SetActive(false);
        tutorialMenu.SetActive(false);
        gameHUD.SetActive(false);
        gameOver.SetActive(false);

        // Shows only the truck sprite whose index equals the saved truckIndex.
        for (int i = 0; i < trucks.Length; i++)
        {
            if (Preferences.Instance.truckIndex == i)
            {
                trucks[i].SetActive(true);
            }
            else
            {
                trucks[i].SetActive(false);
            }
        }
        Debug.Log("Menu_PlaySingle");
    }

    void MainMenu_Play()
    {
        // Same as MainMenu_PlaySingle except that singlePlayer is false, which sends
        // Selection_Play to NextPeerManager on Android.
        Main.Instance.singlePlayer = false;
        Main.Instance.mainstate = Main.MainStates.SELECTION;
        road.SetActive(true);
        selectionMenu.SetActive(true);
        mainMenu.SetActive(false);
        storeMenu.SetActive(false);
        settingsMenu.SetActive(false);
        tutorialMenu.SetActive(false);
        gameHUD.SetActive(false);
        gameOver.SetActive(false);

        for (int i = 0; i < trucks.Length; i++)
        {
            if (Preferences.Instance.truckIndex == i)
            {
                trucks[i].SetActive(true);
            }
            else
            {
                trucks[i].SetActive(false);
            }
        }
        Debug.Log("Menu_Play");
    }

    void MainMenu_Settings()
    {
        Main.Instance.mainstate = Main.MainStates.SETTINGS;
        settingsMenu.SetActive(true);
        road.SetActive(false);
        storeMenu.SetActive(false);
        mainMenu.SetActive(false);
        tutorialMenu.SetActive(false);
        selectionMenu.SetActive(false);
        gameHUD.SetActive(false);
        gameOver.SetActive(false);
        if (Preferences.Instance.musicEnabled)
        {
            musicON.SetActive(true);
            musicOFF.SetActive(false);
        }
        else
        {
            musicOFF.SetActive(true);
            musicON.SetActive(false);
        }
        Debug.Log("Menu_Settings");
    }

    void MainMenu_More()
    {
        // Shows the more_games ad placement through AdsAPI.
        AdsAPI.Instance.UpsightShowAd("more_games");
        Debug.Log("more pressed");
        Debug.Log("Menu_More");
    }

    void MainMenu_GameCenter()
    {
        Debug.Log("Menu_GC");
    }

    public void Setting_Back()
    {
        Main.Instance.mainstate = Main.MainStates.MENU;
        mainMenu.SetActive(true);
        road.SetActive(false);
        storeMenu.SetActive(false);
        settingsMenu.SetActive(false);
        tutorialMenu.SetActive(false);
        selectionMenu.SetActive(false);
        gameHUD.SetActive(false);
        gameOver.SetActive(false);
        Debug.Log("Setting_Back");
    }

    void Setting_Music()
    {
        // Flips and saves the music flag before redrawing the two icons, so the icons match the
        // stored value.
        Preferences.Instance.musicEnabled = !Preferences.Instance.musicEnabled;
        Preferences.Instance.SaveConfigs();
        if (Preferences.Instance.musicEnabled)
        {
            musicON.SetActive(true);
            musicOFF.SetActive(false);
        }
        else
        {
            musicOFF.SetActive(true);
            musicON.SetActive(false);
        }
    }

    void Setting_RateGame()
    {
        Application.OpenURL(Main.Instance.URL_RATE);
        Debug.Log("RateGame");
    }

    public void Setting_Instructions()
    {
        // Every play path passes through here; the round only begins when Tutorial_Back sets Main
        // to GAME.
        Main.Instance.mainstate = Main.MainStates.TUTORIAL;
        tutorialMenu.SetActive(true);
        road.SetActive(false);
        mainMenu.SetActive(false);
        settingsMenu.SetActive(false);
        storeMenu.SetActive(false);
        selectionMenu.SetActive(false);
        gameHUD.SetActive(false);
        gameOver.SetActive(false);
        Debug.Log("Setting_instruc");
    }

    void Tutorial_Back()
    {
        // Solo play, or multiplayer once NextPeerManager.gameStart is set, goes straight into GAME
        // with the HUD shown. Multiplayer without a started match sets the state to MENU but shows
        // the settings panel.
        if (Main.Instance.singlePlayer)
        {
            gameOver.SetActive(false);
            mainMenu.SetActive(false);
            gameHUD.SetActive(true);
            tutorialMenu.SetActive(false);
            Main.Instance.mainstate = Main.MainStates.GAME;
        }
        else
        {
            if (!NextPeerManager.gameStart)
            {
                Main.Instance.mainstate = Main.MainStates.MENU;
                settingsMenu.SetActive(true);
                road.SetActive(false);
                mainMenu.SetActive(false);
                tutorialMenu.SetActive(false);
                selectionMenu.SetActive(false);
                gameHUD.SetActive(false);
                gameOver.SetActive(false);
                Debug.Log("Tutorial_Back");
                if (Preferences.Instance.musicEnabled)
                {
                    musicON.SetActive(true);
                    musicOFF.SetActive(false);
                }
                else
                {
                    musicOFF.SetActive(true);
                    musicON.SetActive(false);
                }
            }
            else
            {
                gameOver.SetActive(false);
                mainMenu.SetActive(false);
                gameHUD.SetActive(true);
                tutorialMenu.SetActive(false);
                Main.Instance.mainstate = Main.MainStates.GAME;
            }
        }
    }

    /// <summary>
    /// Hands the restore of earlier purchases to UnibillAPI.
    /// </summary>
    void Selection_Restore()
    {
        Debug.Log("restore");
        UnibillAPI.Instance.RestoreAllItems();
    }

    /// <summary>
    /// The menu music is muted only while a video plays; OnV4VCResult or VideoWatchedComplete turn
    /// it back up.
    /// </summary>
    void Selection_GetFreePoints()
    {
        Debug.Log("Vungle");
        // The video is only requested when the device reports a connection and a video is
        // available; otherwise the button does nothing and the volume is left as it was.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (AdsAPI.Instance.VungleIsVideoAvailable())
            {
                SoundManager.Instance.Menu.volume = 0.0f;
                AdsAPI.Instance.VungleShowIncentiveVideo();
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Adds 10000 points and saves, with no other check.
    /// </summary>
    void Selection_Test()
    {
        Debug.Log("Selection_Test");
        Preferences.Instance.totalScore += 10000;
        Preferences.Instance.SaveConfigs();
    }

    void Selection_Select()
    {
        Debug.Log("Selection_Select");
        // Order matters: playerIndex is written before UpdatePlayer reads it, so the next LOAD
        // spawns the newly chosen truck.
        Preferences.Instance.playerIndex = Preferences.Instance.truckIndex;
        LevelManager.Instance.UpdatePlayer();
        Preferences.Instance.SaveConfigs();
        Selection_Play();
    }

    void Selection_Next()
    {
        // Wraps around: with five trucks, index 4 steps to 5 and wraps to 0. The first pass shows
        // the chosen truck with sprite depth -1, and the second hides the rest and sets their
        // depth to 0.
        Preferences.Instance.truckIndex++;
        if (Preferences.Instance.truckIndex >= trucks.Length)
        {
            Preferences.Instance.truckIndex = 0;
        }
        trucks[Preferences.Instance.truckIndex].GetComponent<UISprite>().depth = 0;
        for (int i = 0; i < trucks.Length; i++)
        {

            if (Preferences.Instance.truckIndex == i)
            {
                trucks[i].SetActive(true);
                trucks[i].GetComponent<UISprite>().depth = -1;
            }
        }
        for (int i = 0; i < trucks.Length; i++)
        {
            if (Preferences.Instance.truckIndex != i)
            {
                trucks[i].SetActive(false);
                trucks[i].GetComponent<UISprite>().depth = 0;
            }
        }
        Debug.Log("Selection_Next");
    }

    void Selection_Prev()
    {
        // Mirrors Selection_Next: index 0 steps to -1 and wraps to the last truck.
        Preferences.Instance.truckIndex--;
        if (Preferences.Instance.truckIndex < 0)
        {
            Preferences.Instance.truckIndex = trucks.Length - 1;
        }
        trucks[Preferences.Instance.truckIndex].GetComponent<UISprite>().depth = 0;
        for (int i = 0; i < trucks.Length; i++)
        {

            if (Preferences.Instance.truckIndex == i)
            {
                trucks[i].SetActive(true);
                trucks[i].GetComponent<UISprite>().depth = -1;
            }
        }
        for (int i = 0; i < trucks.Length; i++)
        {
            if (Preferences.Instance.truckIndex != i)
            {
                trucks[i].SetActive(false);
                trucks[i].GetComponent<UISprite>().depth = 0;
            }
        }
        Debug.Log("Selection_Prev");
    }

    public void Selection_Play()
    {
        // Only an Android multiplayer start goes to NextPeer_Launch. Every other case, iPhone
        // multiplayer included, opens the instructions panel first.
        gameHUD.SetActive(true);
        road.SetActive(false);
        mainMenu.SetActive(false);
        settingsMenu.SetActive(false);
        tutorialMenu.SetActive(false);
        selectionMenu.SetActive(false);
        gameOver.SetActive(false);
        Debug.Log("Selection_Play");
        if (Application.platform == RuntimePlatform.Android && !Main.Instance.singlePlayer)
        {
            NextPeerManager.NextPeer_Launch();
        }
        else
        {
            Instance.Setting_Instructions();
        }

    }

    void GameOver_TryAgain()
    {
        gameHUD.SetActive(true);
        road.SetActive(false);
        mainMenu.SetActive(false);
        settingsMenu.SetActive(false);
        tutorialMenu.SetActive(false);
        selectionMenu.SetActive(false);
        gameOver.SetActive(false);

        // Clears the round's coins before restarting. Unlike Selection_Play, multiplayer on both
        // iPhone and Android goes to NextPeer_Launch, and other platforms always go to the
        // instructions.
        Player.Instance.Coins = 0;

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (!Main.Instance.singlePlayer)
            {
                Debug.Log("GameOver_tryagain:Nextpeer");
                NextPeerManager.NextPeer_Launch();
            }
            else
            {
                Debug.Log("GameOver_tryagain:SinglePlayer");
                Instance.Setting_Instructions();
            }
        }
        else
        {
            Instance.Setting_Instructions();
            Debug.Log("GameOver_tryagain");
        }
    }

    void Selection_Unlock()
    {
        Debug.Log("Selection_unlock");

        // Prices by truckIndex: truck 1 costs 5000, 2 costs 10000, 3 costs 50000 and 4 costs 5000,
        // and trucks 2 to 4 also need the previous truck unlocked. Example: truck 2 with 12000
        // points and truck 1 owned leaves 2000. Without enough points or the previous truck, or on
        // any other index, nothing changes.
        if (Preferences.Instance.truckIndex == 1)
        {
            if (Preferences.Instance.totalScore >= 5000)
            {
                Preferences.Instance.truckUnlock[Preferences.Instance.truckIndex] = 1;
                Preferences.Instance.totalScore -= 5000;
                Preferences.Instance.SaveConfigs();
            }
            else
            {

            }
        }
        else if (Preferences.Instance.truckIndex == 2)
        {
            if (Preferences.Instance.totalScore >= 10000 && Preferences.Instance.truckUnlock[1] == 1)
            {
                Preferences.Instance.truckUnlock[Preferences.Instance.truckIndex] = 1;
                Preferences.Instance.totalScore -= 10000;
                Preferences.Instance.SaveConfigs();
            }
            else
            {

            }
        }
        else if (Preferences.Instance.truckIndex == 3)
        {
            if (Preferences.Instance.totalScore >= 50000 && Preferences.Instance.truckUnlock[2] == 1)
            {
                Preferences.Instance.truckUnlock[Preferences.Instance.truckIndex] = 1;
                Preferences.Instance.totalScore -= 50000;
                Preferences.Instance.SaveConfigs();
            }
            else
            {

            }
        }
        else if (Preferences.Instance.truckIndex == 4)
        {
            if (Preferences.Instance.totalScore >= 5000 && Preferences.Instance.truckUnlock[3] == 1)
            {
                Preferences.Instance.truckUnlock[Preferences.Instance.truckIndex] = 1;
                Preferences.Instance.totalScore -= 5000;
                Preferences.Instance.SaveConfigs();
            }
            else
            {

            }
        }
        else
        {

        }
    }
    void UnlockAll()
    {
        // UnlockAll, NoAds, StoreDoubleGas and StoreCoins each send a flag to NextPeerManager and
        // a purchase request for one product id; none of them changes Preferences here.
        Debug.Log("unlockAll");
        NextPeerManager.FLG_Unlockall();
        UnibillAPI.Instance.PurchaseItem("com.talvovel.armypro.unlockall");
    }

    void NoAds()
    {
        Debug.Log("NO ADS");
        NextPeerManager.FLG_NoAds();
        UnibillAPI.Instance.PurchaseItem("com.talvovel.armypro.noads");
    }

    void StoreDoubleGas()
    {
        Debug.Log("DoubleGas");
        NextPeerManager.FLG_BuyDoubleHealth();
        UnibillAPI.Instance.PurchaseItem("com.talvovel.armypro.health");
    }

    void StoreDoubleInvisibility()
    {
        // Only logs; no purchase is started.
        Debug.Log("DoubleInvisibility");
    }

    void StoreCoins()
    {
        Debug.Log("Coins");
        NextPeerManager.FLG_BuyCoins();
        UnibillAPI.Instance.PurchaseItem("com.talvovel.armypro.coins");
    }

    void GameOver_MainMenu()
    {
        // Setting levelstate to GAMEOVER makes LevelManager run a fresh LOAD the next time Main
        // enters GAME.
        Main.Instance.mainstate = Main.MainStates.MENU;
        mainMenu.SetActive(true);
        road.SetActive(false);
        settingsMenu.SetActive(false);
        tutorialMenu.SetActive(false);
        selectionMenu.SetActive(false);
        gameHUD.SetActive(false);
        gameOver.SetActive(false);
        Debug.Log("GameOver_mainmenu");
        LevelManager.Instance.levelstate = LevelManager.LevelStates.GAMEOVER;
    }

    void Game_MainMenu()
    {
        Debug.Log("menuuuu");

        // A running multiplayer match is told the user is leaving before the ad and the level
        // reset; Setting_Back then returns to the main menu.
        if (NextPeerManager.gameStart == true)
        {
            Debug.Log("NGUIMANAGER::Going To exit game");
            NextPeerManager.NextPeer_UserWishesToExit();
        }

        if (Preferences.Instance.noadd != 1)
        {
            AdsAPI.Instance.ShowAllAds("main_menu");
        }
        LevelManager.Instance.levelstate = LevelManager.LevelStates.GAMEOVER;
        Setting_Back();
    }

    // Update is called once per frame
    void Update()
    {
        // MENU forces singlePlayer back to false every frame and hides the no-ads button once
        // noadd is 1.
        if (Main.Instance.mainstate == Main.MainStates.MENU)
        {
            Main.Instance.singlePlayer = false;
            if (Preferences.Instance.noadd == 1)
            {
                objNoAdd.SetActive(false);
            }
        }
        else if (Main.Instance.mainstate == Main.MainStates.SETTINGS)
        {
        }
        else if (Main.Instance.mainstate == Main.MainStates.TUTORIAL)
        {

        }
        else if (Main.Instance.mainstate == Main.MainStates.SELECTION)
        {
            road.SetActive(true);

            // Hides the unlock-all offer once truck 3 is unlocked.
            if (Preferences.Instance.truckUnlock[3] == 1)
            {
                unlockAllSelection.SetActive(false);
            }

            // Shows only the unlock panel matching truckIndex.
            for (int i = 0; i < unlockTrucks.Length; i++)
            {
                if (Preferences.Instance.truckIndex == i)
                {
                    unlockTrucks[Preferences.Instance.truckIndex].SetActive(true);
                }
                else
                {
                    unlockTrucks[i].SetActive(false);
                }
            }

            totalScore_selection.text = Preferences.Instance.totalScore.ToString();
            // An unlocked truck offers the Select button, and a locked one offers Unlock.
            if (Preferences.Instance.truckUnlock[Preferences.Instance.truckIndex] == 1)
            {
                unlockSelection.SetActive(false);
                selectSelection.SetActive(true);
            }
            else
            {
                unlockSelection.SetActive(true);
                selectSelection.SetActive(false);
            }
        }
        else if (Main.Instance.mainstate == Main.MainStates.GAME)
        {
            if (!road.activeSelf)
            {
                road.SetActive(true);
            }
            // The HUD updates only while the round is in GAME. fuelBar maps CheckTime over 30, so
            // 15 shows half full, and values above 30 or below 0 fall outside 0 to 1.
            if (LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME)
            {
                gameScore_HUD.text = Player.Instance.Coins.ToString();
                fuelBar.sliderValue = Player.Instance.CheckTime / 30.0f;
                // In a started multiplayer match, the coin count is pushed to NextPeerManager
                // every frame.
                if (NextPeerManager.gameStart && !Main.Instance.singlePlayer)
                {
                    NextPeerManager.NextPeer_UpdateScore(Player.Instance.Coins);
                }
            }
        }
        else if (Main.Instance.mainstate == Main.MainStates.GAMEOVER)
        {
            // Panels and score labels are rewritten every frame while Main stays in GAMEOVER.
            gameOver.SetActive(true);
            mainMenu.SetActive(false);
            gameHUD.SetActive(false);
            road.SetActive(true);
            settingsMenu.SetActive(false);
            tutorialMenu.SetActive(false);
            selectionMenu.SetActive(false);
            totalScore_gameover.text = Preferences.Instance.totalScore.ToString();
            gameScore_gameover.text = Player.Instance.Coins.ToString();
            // A match not yet reported over gets the death call once; NextPeer_OnDeath clears npStart.
            if (NextPeerManager.gameStart && NextPeerManager.npStart)
            {
                NextPeerManager.NextPeer_OnDeath(Player.Instance.Coins);
            }
        }
    }
    void YesButtonClicked()
    {
        // Opens the store through StoreMenu.
        StoreMenu();
    }

    void VideoWatchedComplete()
    {
        // Grants a flat 100 points and saves them before the bonus message is shown.
        Preferences.Instance.totalScore += 100;
        Preferences.Instance.SaveConfigs();
        SoundManager.Instance.Menu.volume = 0.75f;
        NextPeerManager.ShowVideoMessageBonus();
    }
}
