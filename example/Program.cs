// The engine's part: loads the splash, runs frames, feeds keys and the accelerometer, presses menu
// buttons as NGUI does (a message to the NGUIManager's object), and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    static void Main(string[] args)
    {
        // The optional first argument must name a RuntimePlatform member, since Enum.Parse throws
        // on any other name, and this happens before any scene is loaded.
        if (args.Length > 0)
        {
            Application.platform = Enum.Parse<RuntimePlatform>(args[0]);
        }
        // Scenes are registered before Load, because Load looks up its builder by index.
        Scenes.Register();
        Engine.Load(0);
        string line;
        // The loop runs until standard input ends, and blank lines are skipped, so Run always gets
        // at least one word.
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() != "")
            {
                Console.WriteLine(Run(line));
            }
        }
    }

    /// <summary>
    /// wait S, hold KEY S, tilt X, network REACHABILITY; any other word is a button press.
    /// </summary>
    public static string Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "wait":
                Frames(words[1]);
                break;
            case "hold":
                // The key reads as held only for the frames below and is released before Status,
                // so the next command starts with no key down.
                KeyCode key = Enum.Parse<KeyCode>(words[1]);
                Input.held.Add(key);
                Frames(words[2]);
                Input.held.Remove(key);
                break;
            case "tilt":
                // Only x is set, and the tilt lasts until the next tilt command.
                Input.acceleration = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), 0, 0);
                break;
            case "network":
                Application.internetReachability = Enum.Parse<NetworkReachability>(words[1]);
                break;
            default:
                // When there is no NGUIManager instance, the word is dropped, but a frame still
                // runs.
                if (NGUIManager.Instance)
                {
                    NGUIManager.Instance.gameObject.SendMessage(words[0]);
                }
                // One frame lets the handler's results, such as Start on newly active behaviours,
                // take effect before Status reads them.
                Engine.Frame();
                break;
        }
        return Status();
    }

    static void Frames(string seconds)
    {
        // The frame count is seconds divided by deltaTime, rounded: with a deltaTime of 0.02,
        // "wait 1.5" gives 75 frames, and zero or negative seconds gives none.
        for (int i = (int)Math.Round(float.Parse(seconds, CultureInfo.InvariantCulture) / Time.deltaTime); i > 0; i--)
        {
            Engine.Frame();
        }
    }

    public static string Status()
    {
        // On the splash, the PreLoader's banner rectangle is the only state reported.
        if (Engine.level == 0)
        {
            Rect banner = ((PreLoader)UnityEngine.Object.FindObjectOfType(typeof(PreLoader))).banner.pixelInset;
            return FormattableString.Invariant($"scene=0 t={Time.time:0.00} banner={banner.x},{banner.y},{banner.width},{banner.height}");
        }
        NGUIManager ui = NGUIManager.Instance;
        // Panels are listed in this fixed order and tested with activeSelf, so a panel under an
        // inactive parent still counts.
        GameObject[] panels = { ui.road, ui.mainMenu, ui.storeMenu, ui.settingsMenu, ui.tutorialMenu, ui.selectionMenu, ui.gameHUD, ui.gameOver };
        AudioSource menu = SoundManager.Instance.Menu, level = SoundManager.Instance.Level;
        // global:: is needed because Program's own method Main hides the Main class, and the
        // Invariant formatting writes decimal points as dots in every culture.
        return FormattableString.Invariant($"scene=1 t={Time.time:0.00} main=") + global::Main.Instance.mainstate
            + " level=" + LevelManager.Instance.levelstate
            + " panels=" + string.Join(",", panels.Where(panel => panel.activeSelf).Select(panel => panel.name))
            + " score=" + ui.gameScore_HUD.text
            + FormattableString.Invariant($" fuel={ui.fuelBar.sliderValue:0.00}")
            + " x=" + (Player.Instance ? Player.Instance.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture) : "-")
            + " selection=" + ui.totalScore_selection.text
            + " over=" + ui.gameScore_gameover.text + "/" + ui.totalScore_gameover.text
            + " music=" + (menu.isPlaying ? "Menu" : level.isPlaying ? "Level" : "off");
    }
}
