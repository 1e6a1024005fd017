/*
 * Sorts the player into a replay-count group and a highscore group, and sends each design event to
 * GA three times: once plain, and once each with the session group and the record group name as a
 * prefix. The constructor stores itself in the static instance, so it must run before any static
 * handler that calls ReportDesign. OnDeath updates the replay counters, regroups the player, and
 * reports scores, time and a ten-death average.
 */
using UnityEngine;

public class Analytics {
    private SessionsGroup sg;
    private RecordGroup rg;
    private static Analytics instance;

    private enum RecordGroup {
        RG_NewPlayer,
        RG_Noob,
        RG_Normal,
        RG_NotBad,
        RG_Pro,
        RG_Melrator
    }

    private enum SessionsGroup {
        SG_NewPlayer,
        SG_Begginer,
        SG_PreEngaged,
        SG_Engaged,
        SG_HighlyEngaged
    }

    public Analytics() {
        instance = this;
        sg = FindSessionsGroup();
        rg = FindRecordGroup(GameState.highscore);
    }

    /// <summary>
    /// Example: replayCnt 25 fails the first test and passes the second, giving SG_Begginer; 500 or
    /// more gives SG_HighlyEngaged.
    /// </summary>
    private SessionsGroup FindSessionsGroup() {
        int count = GameState.replayCnt;
        if (count < 10) return SessionsGroup.SG_NewPlayer;
        if (count < 30) return SessionsGroup.SG_Begginer;
        if (count < 100) return SessionsGroup.SG_PreEngaged;
        if (count < 500) return SessionsGroup.SG_Engaged;
        return SessionsGroup.SG_HighlyEngaged;
    }

    /// <summary>
    /// Each bound is exclusive; a highscore of 60 fails the third test and lands in RG_NotBad.
    /// </summary>
    private RecordGroup FindRecordGroup(int highscore) {
        if (highscore < 10) return RecordGroup.RG_NewPlayer;
        if (highscore < 20) return RecordGroup.RG_Noob;
        if (highscore < 60) return RecordGroup.RG_Normal;
        if (highscore < 100) return RecordGroup.RG_NotBad;
        if (highscore < 200) return RecordGroup.RG_Pro;
        return RecordGroup.RG_Melrator;
    }

    public static float iOSVersion
    {
      get {

        float version = -1;
        // Example: "iPhone OS 7.1.2" becomes "7.1.2", and its first part parses to 7; TryParse
        // writes 0 when that part is not a number.
        string os = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
        float.TryParse (os.Split('.')[0], out version);
        return version;
      }
    }

    /// <summary>
    /// Example: event "Craft" with group SG_Engaged is also sent as "SG_Engaged:Craft".
    /// </summary>
    private void ReportDesign (string eventName, float? eventValue)
    {
        GA.API.Design.NewEvent(eventName, eventValue);
        GA.API.Design.NewEvent(sg.ToString() + ":" + eventName, eventValue);
        GA.API.Design.NewEvent(rg.ToString() + ":" + eventName, eventValue);
    }

    public static void OnQuitOrPause(int sessionsSinceStart) {
        if (GameState.This == null || GameState.This.info == null) {
            return;
        }

        // The replay and highscore buckets are exclusive, so replayCnt 7 sends only the Less10
        // event, and 10 or more sends neither.
        if (GameState.replayCnt < 5) GA.API.Design.NewEvent("QuitOn_ReplayLess5");
        else if (GameState.replayCnt < 10) GA.API.Design.NewEvent("QuitOn_ReplayLess10");

        if (GameState.highscore < 5) GA.API.Design.NewEvent("QuitOn_HighscoreLess5");
        else if (GameState.highscore < 10) GA.API.Design.NewEvent("QuitOn_HighscoreLess10");

        instance.ReportDesign("SessionsSinceStart", sessionsSinceStart);
    }

    public static void OnBtn(string btnName) {
        instance.ReportDesign("Button:" + btnName, null);
    }

    public static void OnCraft(int time) {
        instance.ReportDesign("Craft", GameState.replayCnt);
        // The time value is appended to the name, so 3 gives "CraftFunnel:Jelly3".
        GA.API.Design.NewEvent("CraftFunnel:Jelly" + time);
    }

    public static void OnFirstCraft() {
        instance.ReportDesign("FirstCraft", GameState.replayCnt);
    }

    public static void OnTryToCraft() {
        if (GameState.firstTimeTryToCraft) {
            instance.ReportDesign("FirstTryToCraft", GameState.replayCnt);
            GameState.firstTimeTryToCraft = false;
        } else {
            instance.ReportDesign("TryToCraft", null);
        }
    }

    public static void OnHeadStart(int count) {
        if (count == 0) {
            return;
        }

        instance.ReportDesign("HeadStart" + count, 1);
    }

    public void OnDeath(float time, int lastHighscore)
    {
        ++GameState.replayCnt;
        ++GameState.replayCntPerRG;
        GameState.averageScores += Scores.current;

        sg = FindSessionsGroup();
        rg = FindRecordGroup(GameState.highscore);

        // Example: lastHighscore 18 and new highscore 25 move the player from RG_Noob to
        // RG_Normal, so "RG_Noob:Sessions" carries the deaths counted in the old group, and the
        // counter restarts.
        var lastRecGroup = FindRecordGroup(lastHighscore);
        if (lastRecGroup != rg) {
            GA.API.Design.NewEvent(lastRecGroup + ":Sessions", GameState.replayCntPerRG);
            GameState.replayCntPerRG = 0;
        }

        ReportDesign("Scores", Scores.current);
        ReportDesign("SessionTime", time);

        // Scores add up on every death and are halved by ten when replayCnt is a multiple of 10,
        // then the sum is reset.
        if (GameState.replayCnt % 10 == 0) {
            var averageScores = GameState.averageScores / 10f;
            GameState.averageScores = 0;
            ReportDesign("AverageScores_Last10", averageScores);
        }
    }
}
