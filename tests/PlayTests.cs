/*
 * Covers behaviour during a run: starting a level, the tutorial, pickups, and trophy progress from
 * stars, rings, tunnels, speed and play time. It also covers pausing, the tap helpers, the
 * speed-zone tint and the lookups other scripts use. Each test loads a level, sends the
 * controller's messages or taps through the host, and checks the screen text, trophies, time scale
 * or stored values. The last test feeds the example host's Program.run a script of message names
 * and checks its printed screens.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The jobs during play, one test each.</summary>
public class PlayTests : Play {

    [Fact]
    public void startingALevelActivatesItsRootMakesTheDiscAndShowsTheStartScreen () {
        load(0, 1);
        // Only the loaded level's root is active, so Level1 in the same scene isn't found.
        Assert.Null(GameObject.Find("Level1"));
        Assert.NotNull(GameObject.Find("Level2"));
        Assert.NotNull(controller.getFrisbee());
        Assert.Contains("Cherry Springs | Level 2 | Flick the disc to begin | [pause_button]", screen);
    }

    [Fact]
    public void theFirstLevelShowsTheTutorialAndItsLastTapLeadsToTheStartScreen () {
        load(0, 0);
        Assert.Contains("[tutorial_1]", screen);
        Assert.DoesNotContain("Flick", screen);
        // Seven taps, one frame each, step through the tutorial to its last page, and the next tap
        // closes it.
        for (int page = 2; page <= 8; page++) {
            tap(new Vector2(1, 1), 1);
        }
        Assert.Contains("[tutorial_4_4]", screen);
        tap(new Vector2(1, 1), 1);
        Assert.DoesNotContain("tutorial", screen);
        Assert.Contains("Level 1 | Flick the disc to begin", screen);
    }

    [Fact]
    public void throwingHidesTheStartScreenAndStartsPlay () {
        load(0, 1);
        // A star sent before the throw is ignored, so the later star alone gives Stars: 1.
        send("starPickedUp");
        send("frisbeeWasThrown");
        Assert.DoesNotContain("Flick", screen);
        send("starPickedUp");
        Assert.Contains("Stars: 1", screen);
    }

    [Fact]
    public void coinsAreRolledOnTheFirstTryKeptOnARetryAndRolledAgainAfterALevelEnd () {
        // 35% of 5 stars is 175: one coin for certain.
        PlayerPrefs.SetInt("UpgradeRandomSpawn", 3);
        load(0, 1);
        starScript[] stars = Play.stars();
        // The same star objects are read again after each reload. After the first reload the
        // layout is unchanged even though the upgrade is now 0, so a retry keeps it. After the
        // crash ends the level, the reload rolls again, and with no upgrade no coin appears.
        bool[] layout = Array.ConvertAll(stars, star => star.isSetToCoin());
        Assert.True(coins() >= 1);
        PlayerPrefs.SetInt("UpgradeRandomSpawn", 0);
        controller.reloadLevel();
        Assert.Equal(layout, Array.ConvertAll(stars, star => star.isSetToCoin()));
        send("frisbeeWasThrown");
        send("frisbeeCrashed");
        controller.reloadLevel();
        Assert.Equal(0, coins());
    }

    [Fact]
    public void pickupsCountStarsAndCoinsAndTheThemesStarTrophies () {
        // From 48, the star makes 49 and the trophy stays locked. The coin also counts as a star,
        // making 50 and unlocking it, which the screen confirms with Stars: 2.
        PlayerPrefs.SetInt("TrophyProgress" + (int)TrophyReferenceId.LeisureStars1, 48);
        load(0, 1);
        send("frisbeeWasThrown");
        send("starPickedUp");
        Assert.False(unlocked(TrophyReferenceId.LeisureStars1));
        send("coinPickedUp");
        Assert.True(unlocked(TrophyReferenceId.LeisureStars1));
        Assert.Contains("Stars: 2", screen);
        Assert.Contains("Trophy unlocked! | Barrel Organ", screen);
    }

    [Fact]
    public void ringsCountTowardTheThemesRingTrophyUnlessAFailureComesBetween () {
        // World 3 counts toward the Western ring trophy. The four rings before the out-of-bounds
        // end are dropped, so one ring after the reload isn't enough, but five in the same run
        // unlock it; the Leisure trophy stays locked.
        load(3, 0);
        send("frisbeeWasThrown");
        for (int i = 0; i < 4; i++) {
            send("flewThroughRing", null, 1);
        }
        send("frisbeeFlewOutOfWorldBounds");
        controller.reloadLevel();
        send("frisbeeWasThrown");
        send("flewThroughRing");
        Assert.False(unlocked(TrophyReferenceId.WesternRings1));
        for (int i = 0; i < 4; i++) {
            send("flewThroughRing", null, 1);
        }
        Assert.True(unlocked(TrophyReferenceId.WesternRings1));
        Assert.False(unlocked(TrophyReferenceId.LeisureRings1));
    }

    [Fact]
    public void tunnelsCountTowardTheLoopAndPowerCurveTrophies () {
        // Only loop tunnels are sent, so only the loop trophy moves.
        load(0, 1);
        send("frisbeeWasThrown");
        for (int i = 0; i < 5; i++) {
            send("tunnelExited", TunnelType.Loop, 1);
        }
        Assert.True(unlocked(TrophyReferenceId.Loops));
        Assert.False(unlocked(TrophyReferenceId.PowerCurves));
    }

    [Fact]
    public void aFastDiscUnlocksEveryTierItReaches () {
        load(0, 1);
        send("frisbeeWasThrown");
        // A speed of 30 unlocks the two lower tiers at once but not the top one.
        send("frisbeeHasNewMaxSpeed", new Vector3(0, 30, 0));
        Assert.True(unlocked(TrophyReferenceId.SpeedFast));
        Assert.True(unlocked(TrophyReferenceId.SpeedFaster));
        Assert.False(unlocked(TrophyReferenceId.SpeedFastest));
    }

    [Fact]
    public void playTimeTrophiesUnlockWhenTheTotalWithThisRunReachesTheirTime () {
        // The stored total is set so that the trophy is still locked ten frames into the run but
        // unlocked after twenty. The running play time therefore counts before the level ends.
        game.addToTotalPlayTime(599.5f);
        load(0, 1);
        send("frisbeeWasThrown", null, 10);
        Assert.False(unlocked(TrophyReferenceId.PlayTime1));
        Host.runFrames(10);
        Assert.True(unlocked(TrophyReferenceId.PlayTime1));
        Assert.Contains("Sun Clock", screen);
        Assert.False(unlocked(TrophyReferenceId.PlayTime2));
    }

    [Fact]
    public void thePauseButtonsEnlargedHitboxPausesAndResumingCountsDownFrozen () {
        load(0, 1);
        send("frisbeeWasThrown");
        // A tap offset by 40 on both axes from the button's position misses. One offset by 20 hits
        // and pauses, setting the time scale to 0.
        tap(new Vector2(PAUSE_BUTTON.x - 40, PAUSE_BUTTON.y - 40));
        Assert.Equal(1.0f, Time.timeScale);
        tap(new Vector2(PAUSE_BUTTON.x - 20, PAUSE_BUTTON.y - 20));
        Assert.Equal(0.0f, Time.timeScale);
        Assert.Contains("Controls: | Tilt", screen);
        float playTime = controller.getPlayTime();
        // Tapping pause again resumes through a countdown. After 70 more frames it shows 1 and
        // play time hasn't moved; 30 frames later the time scale is back to 1 and play time grows.
        tap(PAUSE_BUTTON, 1);
        Assert.DoesNotContain("Controls:", screen);
        Assert.Contains("| 3 |", screen);
        Host.runFrames(70);
        Assert.Contains("| 1 |", screen);
        Assert.Equal(playTime, controller.getPlayTime());
        Host.runFrames(30);
        Assert.Equal(1.0f, Time.timeScale);
        Assert.True(controller.getPlayTime() > playTime);
    }

    [Fact]
    public void sendingTheAppToTheBackgroundPausesOnlyDuringPlay () {
        load(0, 1);
        // Before the throw the level isn't playing, so going to the background leaves the time
        // scale at 1.
        send("OnApplicationPause", true);
        Assert.Equal(1.0f, Time.timeScale);
        send("frisbeeWasThrown");
        send("OnApplicationPause", true);
        Assert.Equal(0.0f, Time.timeScale);
        Assert.Contains("Controls:", screen);
    }

    [Fact]
    public void tapHelpersFadeInDuringPlayUnderTheTapSchemeAndOutAfter () {
        PlayerPrefs.SetInt("ControlScheme", (int)ControlScheme.Tap);
        load(0, 1);
        Assert.DoesNotContain("tap_helper", screen);
        send("frisbeeWasThrown", null, 1);
        Assert.Contains("[tap_helper_left] | [tap_helper_right]", screen);
        Host.runFrames(100);
        // The helpers fade out: 16 frames after the crash the left one still shows, and one frame
        // later neither does.
        send("frisbeeCrashed", null, 16);
        Assert.Contains("[tap_helper_left]", screen);
        Host.runFrames(1);
        Assert.DoesNotContain("tap_helper", screen);
    }

    [Fact]
    public void theSpeedZonePulsesInTheThemesColour () {
        load(12, 0);
        // The tint is read on two frames. Its blue matches the pirate colour, and its alpha stays
        // within 0.5 ± 1/3 while changing between the reads.
        Color first = controller.speedzoneMaterial.GetColor("_TintColor");
        Host.runFrames(3);
        Color later = controller.speedzoneMaterial.GetColor("_TintColor");
        Assert.Equal(controller.speedzoneColorPirate.b, later.b);
        Assert.InRange(later.a, 0.5f - 1 / 3.0f, 0.5f + 1 / 3.0f);
        Assert.NotEqual(first.a, later.a);
    }

    [Fact]
    public void otherScriptsFindTheControllerDiscAndUpgrades () {
        // A star magnet level of 2 gives a collider multiplier of 1.5, and the camera sits 2 up
        // and 6 back from the disc.
        PlayerPrefs.SetInt("UpgradeStarMagnet", 2);
        load(0, 1);
        Assert.Equal(controller.getFrisbee().transform.position + new Vector3(0, 2, -6), Camera.main.transform.position);
        Assert.Equal("Newbie", controller.getCurrentFrisbeeName());
        Assert.Equal(1.5f, controller.getStarMagnetColliderSizeMultiplier());
        send("frisbeeWasThrown");
        Assert.True(controller.getPlayTime() > 0);
        // The menu scene has no controller, so findController returns null and logs an error.
        Host.loadScene(GameController.MAIN_MENU_SCENE);
        Assert.Null(GameSceneController.findController());
        Assert.Contains("Error: No 'GameSceneController' object found in scene", log);
    }

    [Fact]
    public void aStringIdResolvesToItsText () {
        Assert.Equal("You flew too far!", Strings.Get(StringID.END_LEVEL_FLEW_TOO_FAR));
    }

    [Fact]
    public void theExampleHostPlaysALevelToItsCompleteScreenAndTheNext () {
        load(0, 1);
        StringWriter output = new StringWriter();
        // Program.run reads one message name per line and prints each screen. Two stars and a coin
        // make Stars: 3 and a Bronze medal, and the +2 coins are the coin picked up plus one for
        // three stars.
        Program.run(new StringReader("frisbeeWasThrown\nstarPickedUp\nstarPickedUp\ncoinPickedUp\nfrisbeeReachedGoal\nnextLevelButtonTapped"), output);
        Assert.Contains("screen: Level complete! | Bronze medal | Stars: 3 | +2 coins | +3 XP | [play_button] | [back_button] | [home_button]", output.ToString());
        Assert.Contains("screen: Cherry Springs | Level 3 | Flick", output.ToString());
    }
}
