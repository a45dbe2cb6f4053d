/*
 * Tests of whole user flows through the game scene. Each test feeds command strings (waits, held
 * keys, tilts, network changes and button names) to Run, which returns a status line. The tests
 * check that line, the captured console log, PlayerPrefs and the state of live components. Steps
 * build on each other, so the order of calls inside a test matters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests : Play
{
    [Fact]
    public void StartShowsTheSplashThenTheMainMenuAndSavesFirstRunDefaults()
    {
        // Scene 0 is loaded directly, without LoadGame, so the splash runs before the menu scene.
        Engine.Load(0);
        Assert.StartsWith("scene=0 t=", Run("wait 1"));
        // The banner rectangle is the 1024 x 768 stub screen grown by one pixel on each side:
        // origin -1,-1 and size 1026 x 770.
        Assert.EndsWith("banner=-1,-1,1026,770", Run("wait 0.5"));
        string status = Run("wait 1");
        Assert.Contains("scene=1 ", status);
        Assert.Contains("main=MENU level=LOAD panels=mainMenu score=", status);
        Assert.EndsWith("music=Menu", status);
        Assert.Equal(1, PlayerPrefs.GetInt("musicenabled"));
        Assert.True(PlayerPrefs.HasKey("score_2"));
        // First-run defaults save the score slots, but the test requires that no key for truck 0
        // exists yet.
        Assert.False(PlayerPrefs.HasKey("truckunlock_0"));
        Assert.Contains("Ads: main_menu", log.ToString());
        Assert.Contains("Flurry: session started", log.ToString());
    }

    [Fact]
    public void SinglePlayerRunSteersShootsPicksUpAndEndsOnTheGameOverScreen()
    {
        LoadGame();
        Assert.Contains("main=GAME level=GAME panels=road,gameHUD score=0 fuel=1.00 x=0.0", StartRun());
        // Holding LeftArrow for 0.1 s (three 1/30 s frames) moves the player to x=3.2, so left
        // steers toward +x.
        Assert.Contains("x=3.2", Run("hold LeftArrow 0.1"));
        Assert.Contains("x=0.0", Run("tilt -0.5", "wait 0.2", "tilt 0"));
        Spawn(LevelManager.Instance.add_coin, 0, -3);
        // A coin placed 3 units behind the player is collected within 0.3 s and adds one point.
        Assert.Contains("score=1 ", Run("wait 0.3"));
        Spawn(LevelManager.Instance.add_zombie[0], 0, 15);
        // The obstacle 15 units ahead, shot while Space is held, raises the score from 1 to 26, so
        // it is worth 25 points.
        Assert.Contains("score=26 ", Run("hold Space 0.2", "wait 0.8"));
        Assert.InRange(NGUIManager.Instance.fuelBar.sliderValue, 0.9f, 0.95f);
        Assert.True(SoundManager.Instance.ShootFx.isPlaying);
        // Fuel is cut to half a second so the run ends inside the next 2 s wait.
        Player.Instance.CheckTime = 0.5f;
        string status = Run("wait 2");
        Assert.Contains("main=GAMEOVER level=GAMEOVER panels=road,gameOver", status);
        Assert.Contains("over=26/26 music=Menu", status);
        // The run's 26 points become the best score in slot score_0.
        Assert.Equal(26, PlayerPrefs.GetInt("score_0"));
    }

    [Fact]
    public void TrucksTurnBothWaysAndUnlockWithPoints()
    {
        LoadGame();
        NGUIManager ui = NGUIManager.Instance;
        Run("MainMenu_PlaySingle", "Selection_Next", "Selection_Unlock");
        Assert.True(ui.trucks[1].activeSelf);
        Assert.False(ui.trucks[0].activeSelf);
        // Truck 1 is shown with its sprite depth at -1 and the unlock panel active, since only
        // truck 0 starts unlocked.
        Assert.Equal(-1, ui.trucks[1].GetComponent<UISprite>().depth);
        Assert.True(ui.unlockSelection.activeSelf);
        Assert.Contains("selection=5000 ", Run("Selection_Test", "Selection_Unlock"));
        Assert.Equal(1, PlayerPrefs.GetInt("truckunlock_1"));
        Assert.True(ui.selectSelection.activeSelf);
        // From truck 1, two Prev steps go 1 to 0 to 4, so selection wraps around the five trucks.
        Run("Selection_Prev", "Selection_Prev");
        Assert.Equal(4, Preferences.Instance.truckIndex);
        Assert.True(ui.trucks[4].activeSelf);
    }

    [Fact]
    public void LeavingARunGoesBackToTheTutorialOrTheMainMenu()
    {
        LoadGame();
        StartRun();
        Player first = Player.Instance;
        // The player is moved aside to x=100 before the 20 s wait.
        first.transform.position = new Vector3(100, 0, -6);
        Run("wait 20");
        // Leaving mid-run shows the main menu while the level state reads GAMEOVER.
        Assert.Contains("main=MENU level=GAMEOVER panels=mainMenu score=", Run("Game_MainMenu"));
        Run("wait 0.1");
        // The player of the first run is gone after 0.1 s.
        Assert.False(first);
        StartRun();
        // A new run starts with no extra power-up time left over from the first run.
        Assert.Equal(0, Private<float>(LevelManager.Instance, "powerUpExtraTime"));
        // Zero fuel ends the run within the 1.2 s wait, which puts up the game-over screen for
        // TryAgain.
        Player.Instance.CheckTime = 0;
        Run("wait 1.2");
        Assert.Contains("main=TUTORIAL", Run("GameOver_TryAgain"));
        // TryAgain goes through the tutorial, and Tutorial_Back starts a fresh run at full fuel
        // with the score at 0.
        Assert.Contains("main=GAME level=GAME panels=road,gameHUD score=0 fuel=1.00", Run("Tutorial_Back", "wait 0.1"));
        Player.Instance.CheckTime = 0;
        Run("wait 1.2");
        Assert.Contains("main=MENU level=GAMEOVER panels=mainMenu score=", Run("GameOver_MainMenu"));
    }

    [Fact]
    public void SettingsToggleMusicRateTheGameAndShowTheInstructions()
    {
        LoadGame();
        NGUIManager ui = NGUIManager.Instance;
        Assert.Contains("main=SETTINGS level=LOAD panels=settingsMenu score=", Run("MainMenu_Settings"));
        Assert.True(ui.musicON.activeSelf);
        // Turning music off shows the OFF sprite, hides the ON one and saves musicenabled as 0.
        Assert.EndsWith("music=off", Run("Setting_Music"));
        Assert.True(ui.musicOFF.activeSelf);
        Assert.False(ui.musicON.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("musicenabled"));
        Run("Setting_RateGame");
        // The rate button is seen only through the OpenURL line that the stub writes to the log.
        Assert.Contains("OpenURL " + global::Main.Instance.URL_RATE, log.ToString());
        Assert.Contains("main=TUTORIAL level=LOAD panels=tutorialMenu score=", Run("Setting_Instructions"));
        Assert.Contains("main=MENU level=LOAD panels=mainMenu score=", Run("Setting_Back"));
        // A second toggle brings the menu music back.
        Assert.EndsWith("music=Menu", Run("MainMenu_Settings", "Setting_Music", "Setting_Back"));
    }

    [Fact]
    public void StoreOffersAnswerUnpaidAndGrantNothing()
    {
        LoadGame();
        Assert.Contains("main=SELECTION level=LOAD panels=road,storeMenu score=", Run("StoreMenu"));
        // Each purchase and restore button is pressed in turn, and the store panel is still up
        // afterwards.
        Assert.Contains("panels=road,storeMenu score=", Run("StoreMenu2", "YesButtonClicked", "UnlockAll", "NoAds",
            "StoreDoubleGas", "StoreCoins", "StoreDoubleInvisibility", "Selection_Restore"));
        Assert.Contains("Flurry: event NOADS", log.ToString());
        Assert.Contains("Unibill: com.talvovel.armypro.unlockall not paid, nothing granted", log.ToString());
        Assert.Contains("Unibill: no purchase on record, nothing restored", log.ToString());
        Preferences preferences = Preferences.Instance;
        // None of the store buttons changes the saved state: no ad removal, no double gas and only
        // the first truck unlocked.
        Assert.Equal(0, preferences.noadd);
        Assert.Equal(0, preferences.doubleGas);
        Assert.Equal(new[] { 1, 0, 0, 0, 0 }, preferences.truckUnlock);
    }

    [Fact]
    public void FreePointsAddAHundredForTheVideoOnlyWhenOnline()
    {
        LoadGame();
        Run("MainMenu_PlaySingle");
        // Online, the free-points video adds 100 points to the selection total.
        Assert.Contains("selection=100 ", Run("Selection_GetFreePoints"));
        // The menu music volume is checked at 0.75 right after the video request.
        Assert.Equal(0.75f, SoundManager.Instance.Menu.volume);
        // Offline the total stays at 100, so no points are added without a network.
        Assert.Contains("selection=100 ", Run("network NotReachable", "Selection_GetFreePoints"));
        // The granted points are saved under TotalScore.
        Assert.Equal(100, PlayerPrefs.GetInt("TotalScore"));
    }

    [Fact]
    public void MoreGamesShowsItsPlacementAndGameCenterStaysOnTheMenu()
    {
        LoadGame();
        // Neither button leaves the main menu; each is seen only through its log line.
        Assert.Contains("main=MENU level=LOAD panels=mainMenu score=", Run("MainMenu_More", "MainMenu_GameCenter"));
        Assert.Contains("Upsight: more_games", log.ToString());
        Assert.Contains("Menu_GC", log.ToString());
    }

    [Fact]
    public void MultiplayerRunsATournamentOnAndroidAndWaitsForOneElsewhere()
    {
        LoadGame();
        // On the default Linux platform, Play and Select followed by Tutorial_Back end on the
        // settings panel, not in a run.
        Assert.Contains("main=MENU level=LOAD panels=settingsMenu", Run("MainMenu_Play", "Selection_Select", "Tutorial_Back"));
        Application.platform = RuntimePlatform.Android;
        // The scene is reloaded after the platform changes to Android.
        LoadGame();
        // After loading on Android, the main camera's orthographic size is checked at 12.
        Assert.Equal(12, Camera.mainCamera.orthographicSize);
        Assert.Contains("main=TUTORIAL", Run("MainMenu_Play", "Selection_Select"));
        // On Android, Select raises the tournament flag before the tutorial shows.
        Assert.True(NextPeerManager.gameStart);
        Assert.Contains("main=GAME level=GAME panels=road,gameHUD", Run("Tutorial_Back", "wait 0.1"));
        Player.Instance.CheckTime = 0;
        Assert.Contains("main=GAMEOVER level=GAMEOVER panels=road,gameOver", Run("wait 1.2"));
        // Game over clears the flag and reports the tournament score of 0 to the log.
        Assert.False(NextPeerManager.gameStart);
        Assert.Contains("Nextpeer: tournament over with score 0", log.ToString());
        Assert.Contains("main=GAME level=GAME panels=road,gameHUD", Run("GameOver_TryAgain", "Tutorial_Back", "wait 0.1"));
        // Trying again starts a new tournament run.
        Assert.True(NextPeerManager.gameStart);
    }

    [Fact]
    public void PooledClocksAreReusedBeforeThePoolGrows()
    {
        LoadGame();
        LevelManager level = LevelManager.Instance;
        var clocks = Private<System.Collections.Generic.List<PowerUp>>(level, "clocks");
        // The first call activates pooled clock 0 at the given position.
        level.CallClockOn(new Vector3(3, 0, 20));
        Assert.True(clocks[0].isActive);
        Assert.Equal(3, clocks[0].transform.position.x);
        for (int i = 0; i < 3; i++)
        {
            level.CallClockOn(new Vector3(0, 0, 20));
        }
        // Four calls in the same frame end with exactly four clocks in the pool.
        Assert.Equal(4, clocks.Count);
    }

    [Fact]
    public void AnObstacleHitThrowsItsBodyWhichIsRemovedBehindThePlayer()
    {
        LoadGame();
        StartRun();
        float fuel = Player.Instance.CheckTime;
        // Obstacle 1 is placed 4 units behind the player so the two collide during the 0.2 s wait.
        GameObject obstacle = Spawn(LevelManager.Instance.add_zombie[1], 0, -4);
        Run("wait 0.2");
        Assert.False(obstacle);
        // The hit costs more than 5 units of fuel.
        Assert.True(Player.Instance.CheckTime < fuel - 5);
        var body = (RagDestruction)UnityEngine.Object.FindObjectOfType(typeof(RagDestruction));
        // The thrown body moves at -10 along z.
        Assert.Equal(-10, body.rigidbody.velocity.z);
        Run("wait 1");
        // The body is gone within 1 s.
        Assert.False(body);
    }

    [Fact]
    public void AShadowFollowsItsTargetAndGoesWithIt()
    {
        LoadGame();
        GameObject target = new GameObject("target");
        // A shadow is built by hand outside the prefabs and pointed at a bare target.
        Projetor shadow = new GameObject("shadow").AddComponent<Projetor>();
        shadow.Set(target.transform);
        target.transform.position = new Vector3(1, 0, 5);
        Engine.Frame();
        // One frame is enough for the shadow to take the target's z.
        Assert.Equal(5, shadow.transform.position.z);
        UnityEngine.Object.Destroy(target);
        Run("wait 0.1");
        // Destroying the target also removes the shadow within 0.1 s.
        Assert.False(shadow);
    }

    [Fact]
    public void APlayerCarSteersSpinsItsWheelsDrainsFuelAndPlaysItsMotor()
    {
        LoadGame();
        StartRun();
        GameObject car = new GameObject("car");
        // A car built by hand, with a controller, a motor sound and four bare wheel objects, runs
        // next to the game's own player.
        PlayerCar playerCar = car.AddComponent<PlayerCar>();
        playerCar.CheckTime = 30;
        playerCar.controller = car.AddComponent<CharacterController>();
        playerCar.motor_sound = car.AddComponent<AudioSource>();
        playerCar.F_Wheels = Enumerable.Range(0, 4).Select(i => new GameObject("wheel" + i)).ToArray();
        Run("hold RightArrow 0.5");
        // Holding RightArrow for 0.5 s (15 frames) moves the car to x=-16, so right steers toward
        // -x.
        Assert.Equal(-16, car.transform.position.x, 1);
        // Fuel drops from 30 to 29.5 over 0.5 s, a drain of 1 per second.
        Assert.Equal(29.5f, playerCar.CheckTime, 2);
        // Wheel 3 has turned 500 degrees about x in 0.5 s, which is 1000 degrees per second.
        Assert.Equal(500, playerCar.F_Wheels[3].transform.localRotation.eulerAngles.x, 1);
        Assert.True(playerCar.motor_sound.isPlaying);
        Run("Game_MainMenu", "wait 0.1");
        Assert.False(car);
        // Returning to the menu destroys the car and stops its motor sound.
        Assert.False(playerCar.motor_sound.isPlaying);
    }
}
