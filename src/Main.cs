/*
 * Holds the top-level screen state that other scripts read and set, and picks menu or level music
 * from it every frame. It also sizes the main camera per platform, shows start-up ads unless noadd
 * is 1, and credits reward-video results to the saved total score.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
    public enum MainStates
    {
        MENU,
        SELECTION,
        GAME,
        SETTINGS,
        TUTORIAL,
        GAMEOVER,
        SCORE
    }

    private static Main instance;
    public MainStates mainstate;
    public string URL_RATE = "https://itunes.apple.com/us/app/assault-on-zombie-highway/idYOUR_APP_ID?ls=1&mt=8";
    private bool gameCenter;

    /// <summary>
    /// Set by the menu's play buttons; LevelManager and NGUIManager branch on it between the solo
    /// flow and the NextPeerManager flow.
    /// </summary>
    public bool singlePlayer;

    public static Main Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
        // Android gets an orthographic size of 12, while iPhone and every other platform get 10,
        // so Android shows more of the scene.
        if(Application.platform == RuntimePlatform.Android)
        {
            Camera.mainCamera.orthographicSize = 12;
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Camera.mainCamera.orthographicSize = 10;
        }
        else
        {
            Camera.mainCamera.orthographicSize = 10;
        }
    }
    void Start()
    {
        if (Preferences.Instance.noadd != 1)
        {
            AdsAPI.Instance.ShowAllAds("main_menu");
            NextPeerManager.FLG_ShowAds();
            NextPeerManager.FLG_ShowAds();
            NextPeerManager.FLG_ShowAds();
        }
        mainstate = MainStates.MENU;
    }

    void OnVideoStarted()
    {
    }

    void OnVideoFinished()
    {
        Debug.Log("OnVideoFinished");
    }

    /// <summary>
    /// A successful result adds amount to totalScore and saves it at once. Either outcome sets menu
    /// volume back to 0.75.
    /// </summary>
    void OnV4VCResult(bool success, string name, int amount)
    {
        if (success)
        {
            Debug.Log("OnVideoFinished");
            Debug.LogWarning("V4VC SUCCESS: " + amount + " " + name);
            Preferences.Instance.totalScore += amount;
            Preferences.Instance.SaveConfigs();
            SoundManager.Instance.Menu.volume = 0.75f;
        }
        else
        {
            Debug.LogWarning("V4VC FAILED!");
            SoundManager.Instance.Menu.volume = 0.75f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // SELECTION, TUTORIAL and SCORE make no SoundManager call.
        if (mainstate == MainStates.MENU)
        {
            SoundManager.Instance.PlayMenu();
        }
        else if (mainstate == MainStates.SETTINGS)
        {
            SoundManager.Instance.PlayMenu();
        }
        else if (mainstate == MainStates.TUTORIAL)
        {

        }
        else if (mainstate == MainStates.GAME)
        {
            SoundManager.Instance.PlayLevel();
        }
        else if (mainstate == MainStates.GAMEOVER)
        {
            SoundManager.Instance.PlayMenu();
        }
    }

    public void CallAdFullScreen(int adNumber)
    {
        // Only an iPhone build with ads enabled reaches FLG_ShowAds; every other case does
        // nothing.
        if (Preferences.Instance.noadd == 1)
        {

        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {

        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            NextPeerManager.FLG_ShowAds();
        }
        else
        {

        }
    }

    public bool isGameCenterEnabled()
    {
        // Always reports false.
        return false;
    }
}
