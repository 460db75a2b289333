/*
 * Drives the game scene through typed commands and checks the UI text, visibility, animator
 * values, saved PlayerPrefs and printed output that follow. Level restarts with cleared prefs and
 * sets how many levels are open. It then enters level mode and picks a zero-based level, so
 * Level(3) loads Level4(Clone). Board closes the info panel, stops at the start point to take the
 * passenger on, then holds a steady speed for six seconds. Complain then holds another speed until
 * just past the taxi's complaint threshold. Many checks are timed by these waits, so changing a
 * wait shifts every later assertion.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
    /// <summary>
    /// Read on every use, so it yields whatever controller instance holds at that moment, even
    /// after a replay or level change.
    /// </summary>
    static GameController Game => GameController.instance;

    static Vector3 Position(string name) => Find(name).transform.position;

    /// <summary>
    /// The animator value comes back boxed, so Assert.Equal(1, ...) matches only when the stored
    /// value is an int equal to it.
    /// </summary>
    static object State(string name) => Get<Animator>(name).values["state"];

    void Level(int level, int unlocked = 0)
    {
        Start();
        // Set after Start, because a first start deletes all PlayerPrefs; the level list reads
        // this count when it opens.
        PlayerPrefs.SetInt("LevelsUnlocked", unlocked);
        // Mode 1 is level mode; the short wait lets the chosen level load before any check runs.
        Do("click MainMenu OnClickModeSelection 1", "click Levels OnClickLevel " + level, "wait 0.1");
    }

    // Boards the passenger, then keeps a speed the passenger has no complaint about.
    void Board() => Do("click GameController OnClickCloseInfo", "speed 0", "stay StartPoint", "speed 30", "wait 6");

    /// <summary>
    /// Waits the threshold plus 0.1 seconds so the complaint has just fired; a threshold of 2 would
    /// give "wait 2.1".
    /// </summary>
    void Complain(string speed) => Do(speed, "wait " + (Get<CarController>("Taxi").thresholdTime + 0.1f));

    [Fact]
    public void ALevelStartsOnItsOwnSpawnPointAndTypesItsInfo()
    {
        Level(3);
        Assert.True(Shown("Level4(Clone)"));
        Assert.Equal(Position("Spawn4"), Position("Taxi"));
        Assert.True(Shown("Info"));
        var typed = Get<Text>("InfoText").text;
        // xUnit takes the expected prefix first, so this checks that the full info string begins
        // with the part typed so far; the next line shows that typing is not finished.
        Assert.StartsWith(typed, Game.infoString[3]);
        Assert.True(typed.Length < Game.infoString[3].Length);
        Do("wait 3");
        Assert.Equal(Game.infoString[3], Get<Text>("InfoText").text);
    }

    [Fact]
    public void FreeDriveUsesEverySpawnPoint()
    {
        Start();
        Do("click MainMenu OnClickModeSelection 0", "wait 0.1");
        // Free drive has 20 spawn points under taxiPos; the 400-replay cap ends the loop if some
        // point never comes up.
        var spawns = Enumerable.Range(0, 20).Select(i => Game.taxiPos.GetChild(i).position).ToHashSet();
        var seen = new System.Collections.Generic.HashSet<Vector3>();
        for (int i = 0; i < 400 && seen.Count < 20; i++)
        {
            seen.Add(Position("Taxi"));
            Do("click GameController OnClickReplay", "wait 0.02");
        }
        // SetEquals also fails if the taxi ever appeared somewhere other than a spawn point.
        Assert.True(seen.SetEquals(spawns));
    }

    [Fact]
    public void TheCountdownTurnsRedHurriesThePassengerAndFailsAtZero()
    {
        Level(0);
        Board();
        Assert.False(Shown("Info"));
        // Each second waited takes one off the shown timer: 54 - 45 = 9, and nine more seconds
        // reach zero and fail the mission.
        Assert.Equal("54", Get<Text>("TimerText").text);
        Do("wait 45");
        Assert.Equal("9", Get<Text>("TimerText").text);
        Assert.Equal(Color.red, Get<Text>("TimerText").color);
        Assert.Equal("Hurry Up, I'm getting Late", Get<Text>("Response").text);
        Do("wait 9");
        Assert.True(Shown("Fail"));
        Assert.Equal("Time's Up, hurry up next time.", Get<Text>("Reason").text);
        Assert.Contains("interstitial 0", Printed);
    }

    [Fact]
    public void APassengerRidesFromTheStartPointToTheEndPointAndTheMissionPays()
    {
        Level(1);
        // At speed 5 the start point stays shown, so the passenger boards only once the taxi
        // stands still.
        Do("click GameController OnClickCloseInfo", "speed 5", "stay StartPoint");
        Assert.True(Shown("StartPoint"));
        Do("speed 0", "stay StartPoint", "wait 0.1");
        Assert.False(Shown("StartPoint"));
        Assert.False(Shown("Gameplay"));
        Assert.True(Vector3.Distance(Position("Kid2(Clone)"), Position("PassengerStart")) < 0.1f);
        // The passenger walks from PassengerStart to DoorPoint within 1.5 seconds, with the door
        // open. Four seconds later the passenger is gone, the door is shut and the gameplay UI is
        // back.
        Do("wait 1.5");
        Assert.Equal(Position("DoorPoint"), Position("Kid2(Clone)"));
        Assert.Equal(1, State("Kid2(Clone)"));
        Assert.Equal(true, Get<Animator>("Door").values["open"]);
        Do("wait 4");
        Assert.False(Shown("Kid2(Clone)"));
        Assert.Equal(false, Get<Animator>("Door").values["open"]);
        Assert.True(Shown("EndPoint"));
        Assert.True(Shown("Gameplay"));

        // Dropping off takes five seconds at the end point: 4.9 is not enough, and the extra 0.1
        // shows Complete.
        Do("stay EndPoint", "wait 4.9");
        Assert.True(Shown("Kid2(Clone)"));
        Assert.False(Shown("Complete"));
        Do("wait 0.1");
        Assert.True(Shown("Complete"));
        Assert.Equal("Mission Reward: $600", Get<Text>("Reward").text);
        // The time bonus is what is left on the timer, added to the 600 reward; CashEarned starts
        // at zero because Level cleared all prefs.
        Assert.Equal("Time Bonus: $" + Game.timer, Get<Text>("TimeBonus").text);
        Assert.Equal("Total Earnings: $" + (600 + Game.timer), Get<Text>("Total").text);
        Assert.Equal(600 + Game.timer, PlayerPrefs.GetInt("CashEarned"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsUnlocked"));
        Assert.Contains("interstitial 0", Printed);
    }

    /// <summary>
    /// Finishing index 3 with 3 open raises the count to 4. Finishing 1 with 3 open leaves 3.
    /// Finishing 19, the last level, with 19 open leaves 19.
    /// </summary>
    [Theory]
    [InlineData(3, 3, 4)]
    [InlineData(1, 3, 3)]
    [InlineData(19, 19, 19)]
    public void OnlyFinishingTheHighestOpenLevelUnlocksOneMoreUpToTheLast(int level, int unlocked, int after)
    {
        Level(level, unlocked);
        // Ramming the thief completes the mission; the count is read at once, with no wait, so it
        // is saved at the hit itself.
        Do("click GameController OnClickCloseInfo", "hit Thief");
        Assert.Equal(after, PlayerPrefs.GetInt("LevelsUnlocked"));
    }

    [Fact]
    public void RammingTheThiefStopsItsAiAndFinishingUnderTenSecondsDeductsATenth()
    {
        Level(0);
        // The thief's AI is already heading for waypoint 2 before the info panel closes.
        Assert.Equal(2, Get<RCC_AICarController>("Thief").currentWaypoint);
        // After 51 seconds fewer than ten remain, so the 500 reward loses a tenth: -50 is shown in
        // red, and 450 is both shown and saved.
        Do("click GameController OnClickCloseInfo", "wait 51", "hit Thief", "wait 5");
        Assert.False(Get<RCC_AICarController>("Thief").enabled);
        Assert.True(Shown("Complete"));
        Assert.Equal("Detucted Amount: $-50", Get<Text>("TimeBonus").text);
        Assert.Equal(Color.red, Get<Text>("TimeBonus").color);
        Assert.Equal("Total Earnings: $450", Get<Text>("Total").text);
        Assert.Equal(450, PlayerPrefs.GetInt("CashEarned"));
    }

    [Fact]
    public void TheRiverAndACrashFailTheMissionAndOnlyTheFirstOutcomeCounts()
    {
        Level(0);
        // The river fails the mission first, so the later ram is ignored and the camera stops
        // following.
        Do("click GameController OnClickCloseInfo", "enter River", "hit Thief", "wait 6");
        Assert.True(Shown("Fail"));
        Assert.False(Shown("Complete"));
        Assert.Equal("You can't drive in the river.", Get<Text>("Reason").text);
        Assert.False(Get<RCC_Camera>("Camera").enabled);

        Level(0);
        // The crash reason stays after entering the river, and in the next run a ram completes the
        // mission before a later crash can fail it.
        Do("click GameController OnClickCloseInfo", "hit Traffic", "enter River");
        Assert.Equal("You crashed into another car.", Get<Text>("Reason").text);

        Level(0);
        Do("click GameController OnClickCloseInfo", "hit Thief", "hit Traffic", "wait 5");
        Assert.False(Shown("Fail"));
        Assert.True(Shown("Complete"));
    }

    [Theory]
    [InlineData(0, "female scream")]
    [InlineData(1, "kid scream")]
    [InlineData(2, "male scream")]
    public void DrivingTooFastMakesThePassengerComplainAndScreamInTheirVoice(int level, string scream)
    {
        // The level index picks the passenger, and with them the scream voice that is printed as a
        // sound.
        Level(level);
        Board();
        // Speed 60 is above what the passenger accepts, so one of the taxi's fast-speed lines is
        // shown.
        Complain("speed 60");
        Assert.Contains(Get<Text>("Response").text, Get<CarController>("Taxi").fastSpeedStrings);
        Assert.Contains("Sound: " + scream, Printed);
    }

    [Fact]
    public void DrivingTooSlowShowsAComplaintForThreeSeconds()
    {
        Level(0);
        Board();
        // Speed 10 is too slow: the response animator enters state 1 with a slow-speed line and no
        // scream, and reaches state 2 three seconds later.
        Complain("speed 10");
        Assert.Contains(Get<Text>("Response").text, Get<CarController>("Taxi").slowSpeedStrings);
        Assert.Equal(1, State("Response"));
        Assert.DoesNotContain("scream", Printed);
        Do("wait 3");
        Assert.Equal(2, State("Response"));
    }

    [Fact]
    public void PauseFreezesTheTimerAndNavigationReplaysGoesNextOrHome()
    {
        Level(19);
        // Pausing after one second sets timeScale to 0, so five more seconds take nothing off the
        // timer; after resuming, one second takes exactly one more.
        Do("click GameController OnClickCloseInfo", "wait 1", "click GameController OnClickPause", "wait 5");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("Paused"));
        Assert.Contains("interstitial 1", Printed);
        Assert.Equal(Game.levelTimes[19] - 1, Game.timer);
        Do("click GameController OnClickResume", "wait 1");
        Assert.False(Shown("Paused"));
        Assert.Equal(Game.levelTimes[19] - 2, Game.timer);
        // Replay from pause puts timeScale back to 1 and restarts the same last level with its
        // info panel.
        Do("click GameController OnClickPause", "click GameController OnClickReplay", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("Level20(Clone)"));
        Assert.True(Shown("Info"));
        // Next after the last level, index 19, wraps to Level1(Clone); one more Next goes on to
        // Level2(Clone).
        Do("click GameController OnClickNext", "wait 0.1");
        Assert.True(Shown("Level1(Clone)"));
        Do("click GameController OnClickNext", "wait 0.1");
        Assert.True(Shown("Level2(Clone)"));
        Do("click GameController OnClickHome", "wait 0.1");
        Assert.True(Shown("MainMenu"));
        Assert.Contains("interstitial 2", Printed);
    }

    [Fact]
    public void LightsToggleTogetherAndTheMusicMovesToTheNextClip()
    {
        Start();
        Do("click MainMenu OnClickModeSelection 0", "wait 0.1", "click GameController OnClickLights");
        // The lights button sprite names what the next click will do, so with the lights on it
        // shows "headlight off".
        Assert.True(Shown("HeadLightLeft") && Shown("HeadLightRight"));
        Assert.Equal("headlight off", Get<Image>("Headlight").sprite.name);
        Do("click GameController OnClickLights");
        Assert.False(Shown("HeadLightLeft") || Shown("HeadLightRight"));
        Assert.Equal("headlight on", Get<Image>("Headlight").sprite.name);
        Do("click GameController OnClickChangeBGClip", "click GameController OnClickChangeBGClip", "click GameController OnClickChangeBGClip");
        // The newline-joined text requires the three clips to be printed back to back in this
        // order, wrapping from 3 to 1.
        Assert.Contains("Sound: music 2\nSound: music 3\nSound: music 1", Printed);
    }

    [Fact]
    public void ThePedestrianWalksUpToTheTaxiDoorAndTheMinimapFollowsTheTaxi()
    {
        Level(0);
        Do("wait 5");
        Assert.True(Get<NavMeshAgent>("Pedestrian").isStopped);
        // After five seconds the agent has stopped 0.4 to 0.5 units from DoorPoint, and the
        // minimap camera sits exactly 30 units above the taxi.
        Assert.InRange(Vector3.Distance(Position("Pedestrian"), Position("DoorPoint")), 0.4f, 0.5f);
        Assert.Equal(Position("Taxi") + new Vector3(0, 30, 0), Position("MiniMapCamera"));
    }
}
