// Stand-in for the Nextpeer tournament SDK: no tournament server here, so a tournament of one on
// this machine. Each call logs a line; the dashboard starts the tournament at once and the over or
// forfeit report ends it.
using System;
using UnityEngine;

public static class Nextpeer
{
    public static event Action<NPTournamentStartDataContainer> DidTournamentStartWithDetails;
    public static event Action DidTournamentEnd;
    public static event Action DashboardDidDisappear;
    public static event Action DashboardDidReturnToGame;

    public static void Init(string gameKey)
    {
        Debug.Log("Nextpeer: init " + gameKey);
    }

    public static void Init(string gameKey, NPGameSettings settings)
    {
        Debug.Log("Nextpeer: init " + gameKey + " with settings");
    }

    public static void AddWhitelistTournament(string tournamentId)
    {
        Debug.Log("Nextpeer: whitelist " + tournamentId);
    }

    /// <summary>
    /// The real SDK shows its dashboard and starts a tournament only after players join; here both
    /// events fire synchronously, before this call returns.
    /// </summary>
    public static void LaunchDashboard()
    {
        Debug.Log("Nextpeer: dashboard, tournament of one starts");
        DashboardDidDisappear?.Invoke();
        DidTournamentStartWithDetails?.Invoke(new NPTournamentStartDataContainer());
    }

    public static void ReportScoreForCurrentTournament(uint score)
    {
        Debug.Log("Nextpeer: score " + score);
    }

    public static void ReportControlledTournamentOverWithScore(uint score)
    {
        Debug.Log("Nextpeer: tournament over with score " + score);
        DidTournamentEnd?.Invoke();
        DashboardDidReturnToGame?.Invoke();
    }

    public static void ReportForfeitForCurrentTournament()
    {
        Debug.Log("Nextpeer: forfeit");
        DidTournamentEnd?.Invoke();
        DashboardDidReturnToGame?.Invoke();
    }
}

public class NPGameSettings
{
    public NPNotificationPosition NotificationPosition;
    public NPRankingDisplayAlignment RankingDisplayAlignment;
    public NPRankingDisplayStyle RankingDisplayStyle;
}

public enum NPNotificationPosition { LEFT }

public enum NPRankingDisplayAlignment { LEFT }

public enum NPRankingDisplayStyle { SHORT }

public class NPTournamentStartDataContainer
{
}
