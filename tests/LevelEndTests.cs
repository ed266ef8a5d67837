/*
 * Drives levels to their end by sending messages to the scene controller, and checks what each end
 * produces: the end screen's text, the best medal stored, coins and XP in PlayerPrefs, trophies,
 * disc unlocks and the log. Some tests seed PlayerPrefs before load so that a threshold is one
 * step away. A test plays a run with playTo and, where a second run is needed, calls reloadLevel
 * and plays again.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The jobs at a level's end, and the rules that they rest on.</summary>
public class LevelEndTests : Play {

    /// <summary>
    /// Plays one run: the throw, then one star per count with a single frame each, then the end
    /// message, after which send runs its default 30 frames before the screen is read.
    /// </summary>
    private static void playTo (string end, int stars) {
        send("frisbeeWasThrown");
        for (int i = 0; i < stars; i++) {
            send("starPickedUp", null, 1);
        }
        send(end);
    }

    /// <summary>
    /// Writes Gold for the nine levels of three consecutive worlds; for example, firstWorld 3 sets
    /// Medal3_0 through Medal5_2. The tests treat such a block as one theme.
    /// </summary>
    private static void setGoldInAllLevelsOfTheme (int firstWorld) {
        for (int world = firstWorld; world < firstWorld + 3; world++) {
            for (int level = 0; level < 3; level++) {
                PlayerPrefs.SetInt("Medal" + world + "_" + level, (int)Medal.Gold);
            }
        }
    }

    [Fact]
    public void reachingTheGoalAwardsTheMedalCoinsPlayTimeAndLogsTheRun () {
        // Level index 1 is the second of world 0's three levels, so no world-complete trophy is
        // expected.
        load(0, 1);
        playTo("frisbeeReachedGoal", 7);
        // With no coin picked up, +2 coins is one coin per three stars (7 / 3 = 2), and the seven
        // stars also give Silver and +7 XP.
        Assert.Contains("Level complete! | Silver medal | Stars: 7 | +2 coins | +7 XP | [play_button]", screen);
        Assert.Equal(Medal.Silver, game.getBestMedalForCurrentLevel());
        Assert.Equal(2, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(7, PlayerPrefs.GetInt("XP"));
        Assert.True(game.getTotalPlayTime() > 1);
        Assert.Contains("Flurry: Played world=Cherry Springs level=Level 2 frisbee=Newbie medal=Silver timed=False stars=7", log);
        Assert.False(unlocked(TrophyReferenceId.CherrySpringsComplete));
    }

    [Theory]
    [InlineData(2, Medal.None)]
    [InlineData(3, Medal.Bronze)]
    [InlineData(8, Medal.Silver)]
    [InlineData(9, Medal.Gold)]
    public void theMedalFollowsTheLevelsStarCounts (int stars, Medal medal) {
        load(0, 1);
        // For this level, Bronze starts between 2 and 3 stars and Gold between 8 and 9; the first
        // test shows that 7 is already Silver.
        Assert.Equal(medal, game.getMedalForCurrentLevel(stars));
    }

    [Fact]
    public void onlyABetterMedalIsStored () {
        load(0, 1);
        // Six stars store Silver. The rerun's three stars give Bronze, which the end screen shows
        // while the stored best stays Silver.
        playTo("frisbeeReachedGoal", 6);
        controller.reloadLevel();
        playTo("frisbeeReachedGoal", 3);
        Assert.Equal(Medal.Silver, game.getBestMedalForCurrentLevel());
        Assert.Contains("Bronze medal", screen);
    }

    [Fact]
    public void theXpBoostIsRoundedToEvenAndABonusCoinIsPaidForEveryThreeStars () {
        PlayerPrefs.SetInt("UpgradeXPBoost", 2);
        // Starting at 45, the run's +10 gives 55, so the two calls below cross 100 only on the
        // second: 55 + 44 = 99 returns false, and 99 + 1 = 100 returns true.
        PlayerPrefs.SetInt("XP", 45);
        load(0, 1);
        send("frisbeeWasThrown");
        for (int i = 0; i < 5; i++) {
            send("starPickedUp", null, 1);
        }
        // Each picked-up coin counts as a star too: five stars plus two coins show Stars: 7. The
        // +4 coins are the two picked up plus two for seven stars, and the boost turns seven into
        // +10 XP.
        send("coinPickedUp", null, 1);
        send("coinPickedUp", null, 1);
        send("frisbeeReachedGoal");
        Assert.Contains("Stars: 7 | +4 coins | +10 XP", screen);
        Assert.Equal(55, PlayerPrefs.GetInt("XP"));
        Assert.False(game.addToPlayerXP(44));
        Assert.True(game.addToPlayerXP(1));
    }

    [Fact]
    public void theLastLevelOfAWorldGivesItsDiscAndCompleteTrophyOnce () {
        // Level index 2 is world 5's last level. The rerun after reloadLevel shows no "New" line,
        // since the trophy and the disc are already held.
        load(5, 2);
        playTo("frisbeeReachedGoal", 3);
        Assert.Contains("New trophies: Cowboy Hat | New discs: Horse Shoe", screen);
        Assert.True(unlocked(TrophyReferenceId.KlondykeCanyonComplete));
        Assert.Contains("Flurry: Unlock Bonus Frisbee Id=Horse Shoe", log);
        controller.reloadLevel();
        playTo("frisbeeReachedGoal", 3);
        Assert.DoesNotContain("New", screen);
    }

    [Fact]
    public void theBonusWorldIsCompleteWithAMedalInAllItsLevels () {
        // Before the run only level 0 of world 12 has a medal. The run adds level 2's own medal
        // but leaves level 1 empty, so the trophy stays locked until Medal12_1 is set and the
        // level is played again.
        PlayerPrefs.SetInt("Medal12_0", (int)Medal.Bronze);
        load(12, 2);
        playTo("frisbeeReachedGoal", 3);
        Assert.False(unlocked(TrophyReferenceId.BonusComplete));
        PlayerPrefs.SetInt("Medal12_1", (int)Medal.Bronze);
        controller.reloadLevel();
        playTo("frisbeeReachedGoal", 3);
        Assert.True(unlocked(TrophyReferenceId.BonusComplete));
    }

    [Fact]
    public void goldInAllOfAThemesLevelsUnlocksItsTrophyAndAllFourUnlockTheOverallOne () {
        // Marks the one-time sweep as done, so only the level-end check can unlock trophies here;
        // the next test shows the sweep running when this call is absent.
        game.didCheckForGoldInAllTrophyBug();
        setGoldInAllLevelsOfTheme(3);
        // Level 0 of world 3 is lowered to Silver, so the theme is complete only once this run's
        // nine stars earn Gold.
        PlayerPrefs.SetInt("Medal3_0", (int)Medal.Silver);
        // Leisure and Pirate are held beforehand and this run earns Western, so Snow is still
        // missing and the overall trophy stays locked.
        PlayerPrefs.SetInt("Trophy" + (int)TrophyReferenceId.LeisureGoldInAllLevels, 1);
        PlayerPrefs.SetInt("Trophy" + (int)TrophyReferenceId.PirateGoldInAllLevels, 1);
        load(3, 0);
        playTo("frisbeeReachedGoal", 9);
        Assert.True(unlocked(TrophyReferenceId.WesternGoldInAllLevels));
        Assert.False(unlocked(TrophyReferenceId.GoldInAllLevels));
        // Resets Western's trophy and the level's medal, because the first run stored Gold. The
        // rerun then unlocks Western again, this time with all four themes held.
        PlayerPrefs.SetInt("Trophy" + (int)TrophyReferenceId.WesternGoldInAllLevels, 0);
        PlayerPrefs.SetInt("Medal3_0", (int)Medal.Silver);
        PlayerPrefs.SetInt("Trophy" + (int)TrophyReferenceId.SnowGoldInAllLevels, 1);
        controller.reloadLevel();
        playTo("frisbeeReachedGoal", 9);
        Assert.True(unlocked(TrophyReferenceId.GoldInAllLevels));
    }

    [Fact]
    public void theOneTimeSweepUnlocksGoldTrophiesAlreadyEarned () {
        // Worlds 9 to 11 hold Gold before any run, and the crash ends the run with no medal. Only
        // the sweep can unlock the Snow trophy here, and afterwards the sweep is no longer due.
        setGoldInAllLevelsOfTheme(9);
        load(0, 1);
        playTo("frisbeeCrashed", 0);
        Assert.True(unlocked(TrophyReferenceId.SnowGoldInAllLevels));
        Assert.False(unlocked(TrophyReferenceId.GoldInAllLevels));
        Assert.False(game.shouldCheckForGoldInAllTrophyBug());
    }

    [Fact]
    public void aCrashShowsTheFailScreenWithoutNextAndCountsTowardTheCrashesTrophy () {
        // Progress 8 plus the two crashes here reaches the trophy's goal. The next test's 9 plus
        // an out-of-bounds end does not, so that end isn't counted as a crash.
        PlayerPrefs.SetInt("TrophyProgress" + (int)TrophyReferenceId.Crashes, 8);
        load(0, 1);
        playTo("frisbeeCrashed", 4);
        // On a crash, four stars still pay +1 coin and +4 XP, but no medal is shown or stored and
        // the next button is absent.
        Assert.Contains("Crashed! Try again | Stars: 4 | +1 coin | +4 XP | [back_button] | [home_button]", screen);
        Assert.DoesNotContain("play_button", screen);
        Assert.DoesNotContain("medal", screen);
        Assert.Equal(Medal.None, game.getBestMedalForCurrentLevel());
        controller.reloadLevel();
        playTo("frisbeeCrashed", 0);
        Assert.True(unlocked(TrophyReferenceId.Crashes));
    }

    [Fact]
    public void flyingOutOfBoundsShowsItsHeaderAndIsNoCrash () {
        PlayerPrefs.SetInt("TrophyProgress" + (int)TrophyReferenceId.Crashes, 9);
        load(0, 1);
        playTo("frisbeeFlewOutOfWorldBounds", 0);
        Assert.Contains("You flew too far!", screen);
        Assert.DoesNotContain("play_button", screen);
        Assert.False(unlocked(TrophyReferenceId.Crashes));
    }

    [Fact]
    public void retryRestartsTheLevelWithTheStartScreenScaledDown () {
        load(0, 1);
        playTo("frisbeeCrashed", 2);
        // One frame after the tap, the full start screen with the world name shows. After 40 more
        // frames the name is gone but the prompt remains, which is the scaled-down form.
        tap(RETRY_BUTTON, 1);
        Assert.Contains("Cherry Springs | Level 2 | Flick the disc to begin | [pause_button] | Stars: 0", screen);
        Host.runFrames(40);
        Assert.DoesNotContain("Cherry Springs", screen);
        Assert.Contains("Flick the disc to begin", screen);
    }

    [Fact]
    public void nextLoadsTheNextLevelAndAfterAWorldsLastLevelTheMenuOpensOnTheNextWorld () {
        load(0, 1);
        playTo("frisbeeReachedGoal", 3);
        tap(NEXT_BUTTON, 2);
        tap(NEXT_BUTTON);
        Assert.Contains("Cherry Springs | Level 3 | Flick", screen);
        // Level index 2 is world 0's last, so Next after it opens the menu scene with world 1
        // chosen.
        playTo("frisbeeReachedGoal", 3);
        tap(NEXT_BUTTON);
        Assert.Equal(GameController.MAIN_MENU_SCENE, Application.loadedLevelName);
        Assert.Equal(1, game.menuWorldToShow);
    }

    [Fact]
    public void theMenuButtonOpensTheMenuOnThisWorldAndTheShopCanBeOpened () {
        // The menu button keeps world 4 as the menu's world and leaves the shop off; only the
        // separate shop message sets the shop flag.
        load(4, 1);
        playTo("frisbeeCrashed", 0);
        tap(MENU_BUTTON);
        Assert.Equal(GameController.MAIN_MENU_SCENE, Application.loadedLevelName);
        Assert.Equal(4, game.menuWorldToShow);
        Assert.False(game.menuShowsShop);
        load(4, 1);
        send("loadMainMenuAndGoToShop");
        Assert.True(game.menuShowsShop);
    }

    [Fact]
    public void aTrophyUnlocksOnceWhenItsProgressReachesTheGoal () {
        load(0, 1);
        // Lowers this trophy's goal to 2. addToTrophyProgress returns true only on the call that
        // reaches the goal, and later calls return false; unlockTrophy also returns false for a
        // trophy already unlocked.
        trophyData.progressGoals[(int)TrophyReferenceId.Crashes] = 2;
        Assert.False(game.addToTrophyProgress(trophyData, (int)TrophyReferenceId.Crashes, 1));
        Assert.True(game.addToTrophyProgress(trophyData, (int)TrophyReferenceId.Crashes, 1));
        Assert.False(game.addToTrophyProgress(trophyData, (int)TrophyReferenceId.Crashes, 1));
        Assert.False(game.unlockTrophy(trophyData, (int)TrophyReferenceId.Crashes));
    }

    [Fact]
    public void callsInTheWrongStateAreLoggedAsUnexpected () {
        load(0, 1);
        // Right after load the level is on its start screen, where the goal, tunnel and tutorial
        // messages are each rejected with one error line.
        send("frisbeeReachedGoal");
        send("tunnelExited", TunnelType.Loop);
        send("tutorialDidHide");
        Assert.Equal("Error: Unexpected state: ShowingLevelStartScreen\nError: Unexpected state: ShowingLevelStartScreen\nError: Unexpected state: ShowingLevelStartScreen", log);
        // The first throw starts play, so only the second throw is rejected. Likewise, the first
        // crash moves to the end screen and only the second crash is rejected.
        send("frisbeeWasThrown");
        send("frisbeeWasThrown");
        Assert.EndsWith("Error: Unexpected state: Playing", log);
        UnityEngine.Debug.log.Clear();
        send("frisbeeCrashed");
        send("frisbeeCrashed");
        Assert.EndsWith("Error: Unexpected state: ShowingLevelEndScreen", log);
    }
}
