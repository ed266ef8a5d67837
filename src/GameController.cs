/*
 * Holds the fixed table of thirteen worlds and the player's place in it, and answers questions
 * about the current world and level from currentWorld and currentLevel. Everything kept between
 * runs goes straight through PlayerPrefs under string keys and is never cached here: medals,
 * trophies and their progress, XP, coins, play time, upgrades, the chosen disc and the control
 * scheme. loadNextLevel advances currentLevel and reloads the world's scene. The menu loaders set
 * menuWorldToShow or menuShowsShop before loading MAIN_MENU_SCENE.
 */
using System;
using UnityEngine;

/// <summary>
/// The worlds and levels, and the player's progress, which is kept in PlayerPrefs. One instance
/// lives for the whole run, across scene loads.
/// </summary>
[Serializable]
public class GameController {

    public const string MAIN_MENU_SCENE = "MainMenu";

    /// <summary>
    /// With 50 XP per player level, going from 40 to 60 XP crosses one boundary: 40/50 is 0 and
    /// 60/50 is 1.
    /// </summary>
    private const int XP_PER_PLAYER_LEVEL = 50;

    /// <summary>
    /// One level: the name of its root object in the world's scene, the stars that each medal
    /// needs, and the disc that reaching its goal gives.
    /// </summary>
    [Serializable]
    public class Level {
        public string rootObjectName;
        /// <summary>
        /// A medal needs at least this many stars; getMedalForCurrentLevel tries gold first, then
        /// silver, then bronze.
        /// </summary>
        public int bronzeStars;
        public int silverStars;
        public int goldStars;
        public FrisbeeReferenceId frisbee;
    }

    /// <summary>
    /// One world, a scene named after its StringID, with three levels. The last level gives the
    /// world's disc.
    /// </summary>
    [Serializable]
    public class World {
        public StringID name;
        public string sceneName;
        public WorldTheme theme;
        public WorldType type;
        public TrophyReferenceId completeTrophy;
        /// <summary>
        /// Always three levels, and the constructor fills each of them.
        /// </summary>
        public Level[] levels = new Level[3];

        public World (StringID name, WorldTheme theme, WorldType type, TrophyReferenceId completeTrophy, FrisbeeReferenceId frisbee) {
            this.name = name;
            // The scene name is the enum member's name, e.g. LEVEL_CHERRY_SPRINGS, which
            // ExampleScenes also uses as the key for the world's scene builder.
            sceneName = name.ToString();
            this.theme = theme;
            this.type = type;
            this.completeTrophy = completeTrophy;
            for (int i = 0; i < levels.Length; i++) {
                // Each level gets root name Level1, Level2 or Level3 and thresholds of 3, 6 and 9
                // stars; its disc stays None unless set below.
                levels[i] = new Level {rootObjectName = "Level" + (i + 1), bronzeStars = 3, silverStars = 6, goldStars = 9};
            }
            // Only the last level carries the world's disc, and for most worlds that disc is None.
            levels[levels.Length - 1].frisbee = frisbee;
        }
    }

    /// <summary>
    /// A world's index in this array is the number in PlayerPrefs keys such as Medal2_0, so
    /// reordering the array would attach saved medals to other worlds.
    /// </summary>
    public World[] worlds = new World[] {
        new World(StringID.LEVEL_CHERRY_SPRINGS, WorldTheme.Leisure, WorldType.Normal, TrophyReferenceId.CherrySpringsComplete, FrisbeeReferenceId.None),
        new World(StringID.LEVEL_OAKTREE_GARDENS, WorldTheme.Leisure, WorldType.Normal, TrophyReferenceId.OaktreeGardensComplete, FrisbeeReferenceId.None),
        new World(StringID.LEVEL_SUNNY_SIDE_RESORT, WorldTheme.Leisure, WorldType.Normal, TrophyReferenceId.SunnySideResortComplete, FrisbeeReferenceId.None),
        new World(StringID.LEVEL_PIE_CREEK, WorldTheme.Western, WorldType.Normal, TrophyReferenceId.PieCreekComplete, FrisbeeReferenceId.None),
        new World(StringID.LEVEL_REDRIDGE_HILLS, WorldTheme.Western, WorldType.Normal, TrophyReferenceId.RedridgeHillsComplete, FrisbeeReferenceId.None),
        new World(StringID.LEVEL_KLONDYKE_CANYON, WorldTheme.Western, WorldType.Normal, TrophyReferenceId.KlondykeCanyonComplete, FrisbeeReferenceId.HorseShoe),
        new World(StringID.LEVEL_STILLWATER_SEAS, WorldTheme.Pirate, WorldType.Normal, TrophyReferenceId.StillwaterSeasComplete, FrisbeeReferenceId.None),
        new World(StringID.LEVEL_PEARLY_COVE, WorldTheme.Pirate, WorldType.Normal, TrophyReferenceId.PearlyCoveComplete, FrisbeeReferenceId.None),
        new World(StringID.LEVEL_SHARK_BAIT_BAY, WorldTheme.Pirate, WorldType.Normal, TrophyReferenceId.SharkBaitBayComplete, FrisbeeReferenceId.Pirate),
        new World(StringID.LEVEL_PINETREE_FOREST, WorldTheme.Snow, WorldType.Normal, TrophyReferenceId.PinetreeForestComplete, FrisbeeReferenceId.None),
        new World(StringID.LEVEL_ICICLE_LAKE, WorldTheme.Snow, WorldType.Normal, TrophyReferenceId.IcicleLakeComplete, FrisbeeReferenceId.None),
        new World(StringID.LEVEL_GLACIER_MAZE, WorldTheme.Snow, WorldType.Normal, TrophyReferenceId.GlacierMazeComplete, FrisbeeReferenceId.Snowflake),
        new World(StringID.LEVEL_BONUS, WorldTheme.BonusPirate, WorldType.Bonus, TrophyReferenceId.BonusComplete, FrisbeeReferenceId.None)
    };

    /// <summary>Where the main menu opens after the next menu load.</summary>
    public int menuWorldToShow;

    /// <summary>
    /// Set by loadMainMenuAndGoToShop and cleared by loadMainMenuAndGoToWorld.
    /// </summary>
    public bool menuShowsShop;

    /// <summary>
    /// Starts at 0; only setRunningDebugLevel changes it.
    /// </summary>
    private int currentWorld;

    /// <summary>
    /// Starts at 0; only setRunningDebugLevel and loadNextLevel change it.
    /// </summary>
    private int currentLevel;

    private static GameController instance;

    /// <summary>
    /// Creates the single instance on first call. It is a plain object, not a component, so scene
    /// loads do not remove it.
    /// </summary>
    public static GameController getInstance () {
        if (instance == null) {
            instance = new GameController();
        }
        return instance;
    }

    private Level getCurrentLevel () {
        return worlds[currentWorld].levels[currentLevel];
    }

    public virtual int getCurrentWorld () {
        return currentWorld;
    }

    public virtual int getWorldCount () {
        return worlds.Length;
    }

    public virtual WorldTheme getCurrentWorldTheme () {
        return worlds[currentWorld].theme;
    }

    public virtual WorldType getCurrentWorldType () {
        return worlds[currentWorld].type;
    }

    public virtual string getCurrentWorldName () {
        return Strings.Get(worlds[currentWorld].name);
    }

    public virtual string getCurrentLevelName () {
        // Levels are shown counting from one, so currentLevel 0 fills the LEVEL_NAME format with
        // 1.
        return string.Format(Strings.Get(StringID.LEVEL_NAME), currentLevel + 1);
    }

    public virtual string getCurrentLevelRootObjectName () {
        return getCurrentLevel().rootObjectName;
    }

    /// <summary>
    /// With three levels per world, this is true when currentLevel is 2.
    /// </summary>
    public virtual bool isCurrentLevelLastInWorld () {
        return currentLevel == worlds[currentWorld].levels.Length - 1;
    }

    public virtual TrophyReferenceId getCurrentWorldCompleteTrophy () {
        return worlds[currentWorld].completeTrophy;
    }

    public virtual FrisbeeReferenceId getUnlockedFrisbeeRefIdForCurrentLevel () {
        return getCurrentLevel().frisbee;
    }

    /// <summary>
    /// Makes the level with this root object in this scene the current one.
    /// </summary>
    public virtual void setRunningDebugLevel (string sceneName, string levelRootObjectName) {
        // Searches every world and level, and the first match sets both indices. With no match
        // both keep their old values and an error is logged.
        for (int world = 0; world < worlds.Length; world++) {
            for (int level = 0; level < worlds[world].levels.Length; level++) {
                if (worlds[world].sceneName == sceneName && worlds[world].levels[level].rootObjectName == levelRootObjectName) {
                    currentWorld = world;
                    currentLevel = level;
                    return;
                }
            }
        }
        Debug.LogError("Unknown level " + levelRootObjectName + " in scene " + sceneName);
    }

    public virtual bool shouldShowTutorial () {
        // True only for world 0, level 0, and only until a medal is saved for that level.
        return currentWorld == 0 && currentLevel == 0 && getBestMedalForCurrentLevel() == Medal.None;
    }

    public virtual Medal getMedalForCurrentLevel (int stars) {
        Level level = getCurrentLevel();
        // Example with thresholds 3, 6 and 9: 7 stars fail the gold check and pass silver, and 2
        // stars give None.
        if (stars >= level.goldStars) {
            return Medal.Gold;
        }
        if (stars >= level.silverStars) {
            return Medal.Silver;
        }
        return stars >= level.bronzeStars ? Medal.Bronze : Medal.None;
    }

    private Medal getBestMedal (int world, int level) {
        // Keys look like Medal3_1; a level with no saved value reads as 0, cast to Medal.
        return (Medal)PlayerPrefs.GetInt("Medal" + world + "_" + level);
    }

    public virtual Medal getBestMedalForCurrentLevel () {
        return getBestMedal(currentWorld, currentLevel);
    }

    public virtual void setBestMedalForCurrentLevel (Medal medal) {
        // Overwrites whatever was saved, whether the new medal is better or worse.
        PlayerPrefs.SetInt("Medal" + currentWorld + "_" + currentLevel, (int)medal);
    }

    public virtual bool hasGoldInAllLevelsForTheme (WorldTheme theme) {
        for (int world = 0; world < worlds.Length; world++) {
            for (int level = 0; level < worlds[world].levels.Length; level++) {
                // Worlds of other themes are skipped, and one non-gold level of the theme is
                // enough for false; a theme with no worlds gives true.
                if (worlds[world].theme == theme && getBestMedal(world, level) != Medal.Gold) {
                    return false;
                }
            }
        }
        return true;
    }

    public virtual bool hasMedalInAllLevelsInCurrentWorld () {
        // False as soon as one level of the current world has no medal saved.
        for (int level = 0; level < worlds[currentWorld].levels.Length; level++) {
            if (getBestMedal(currentWorld, level) == Medal.None) {
                return false;
            }
        }
        return true;
    }

    public virtual bool isTrophyUnlocked (TrophyData trophyData, int trophyId) {
        // Only a stored 1 counts as unlocked; trophyData plays no part in the check.
        return PlayerPrefs.GetInt("Trophy" + trophyId) == 1;
    }

    /// <summary>True only when the trophy was locked until now.</summary>
    public virtual bool unlockTrophy (TrophyData trophyData, int trophyId) {
        if (isTrophyUnlocked(trophyData, trophyId)) {
            return false;
        }
        PlayerPrefs.SetInt("Trophy" + trophyId, 1);
        return true;
    }

    /// <summary>True only when this progress reaches the trophy's goal and unlocks it.</summary>
    public virtual bool addToTrophyProgress (TrophyData trophyData, int trophyId, int amount) {
        if (isTrophyUnlocked(trophyData, trophyId)) {
            return false;
        }
        // Progress is saved before the goal check, so it keeps adding up across calls. For
        // example, with a goal of 10, a saved 8 and an amount of 3, it saves 11 and unlocks.
        int progress = PlayerPrefs.GetInt("TrophyProgress" + trophyId) + amount;
        PlayerPrefs.SetInt("TrophyProgress" + trophyId, progress);
        // unlockTrophy runs only once the goal is met. After that, the unlocked check at the top
        // returns false, so later calls never report the trophy again.
        return progress >= trophyData.getProgressGoal(trophyId) && unlockTrophy(trophyData, trophyId);
    }

    public virtual void resetTrophyProgress (TrophyData trophyData, int trophyId) {
        // Sets saved progress back to 0 without touching the unlocked flag.
        PlayerPrefs.SetInt("TrophyProgress" + trophyId, 0);
    }

    public virtual bool shouldCheckForGoldInAllTrophyBug () {
        // True until didCheckForGoldInAllTrophyBug has stored 1 under this key.
        return PlayerPrefs.GetInt("CheckedGoldInAllTrophyBug") == 0;
    }

    public virtual void didCheckForGoldInAllTrophyBug () {
        PlayerPrefs.SetInt("CheckedGoldInAllTrophyBug", 1);
    }

    /// <summary>True when the player's level goes up.</summary>
    public virtual bool addToPlayerXP (int xp) {
        int oldXP = PlayerPrefs.GetInt("XP");
        PlayerPrefs.SetInt("XP", oldXP + xp);
        // Integer division compares the player level before and after the gain; a gain that
        // crosses two boundaries still returns a single true.
        return (oldXP + xp) / XP_PER_PLAYER_LEVEL > oldXP / XP_PER_PLAYER_LEVEL;
    }

    public virtual void addToPlayerAccountBalance (int coins) {
        // Read, add and write with no bounds, so a negative amount lowers the balance.
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + coins);
    }

    public virtual float getTotalPlayTime () {
        return PlayerPrefs.GetFloat("TotalPlayTime");
    }

    public virtual void addToTotalPlayTime (float seconds) {
        // Adds to the saved total, so calls add up across runs.
        PlayerPrefs.SetFloat("TotalPlayTime", getTotalPlayTime() + seconds);
    }

    public virtual int getUpgradeCurrentLevel (UpgradeData upgradeData, int upgradeId) {
        // The key uses the upgrade's reference id from upgradeData, not upgradeId itself.
        return PlayerPrefs.GetInt("Upgrade" + upgradeData.upgradeReferenceIds[upgradeId]);
    }

    public virtual int getCurrentFrisbee () {
        // A disc id, an index into FrisbeeData's arrays; 0 when nothing has been saved.
        return PlayerPrefs.GetInt("SelectedFrisbee");
    }

    /// <summary>True only when the disc was locked until now.</summary>
    public virtual bool unlockFrisbee (FrisbeeData frisbeeData, int frisbeeId) {
        // The key uses the disc id, not its reference id.
        if (PlayerPrefs.GetInt("Frisbee" + frisbeeId) == 1) {
            return false;
        }
        PlayerPrefs.SetInt("Frisbee" + frisbeeId, 1);
        return true;
    }

    public virtual ControlScheme getControlScheme () {
        return (ControlScheme)PlayerPrefs.GetInt("ControlScheme");
    }

    public virtual void loadNextLevel () {
        // Precondition: the current level is not the last in its world (see
        // isCurrentLevelLastInWorld); otherwise currentLevel points past the world's levels.
        currentLevel++;
        // The world's scene is loaded again, so the next level starts in a fresh scene while this
        // instance keeps the new currentLevel.
        Application.LoadLevel(worlds[currentWorld].sceneName);
    }

    public virtual void loadMainMenuAndGoToWorld (int world) {
        // Both fields are set before LoadLevel so the menu scene can read them once it has loaded.
        menuWorldToShow = world;
        menuShowsShop = false;
        Application.LoadLevel(MAIN_MENU_SCENE);
    }

    public virtual void loadMainMenuAndGoToShop () {
        // menuWorldToShow is left as it was.
        menuShowsShop = true;
        Application.LoadLevel(MAIN_MENU_SCENE);
    }
}
