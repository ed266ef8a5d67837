/*
 * Runs one gameplay level inside a scene. It picks and enables the level root object, spawns the
 * frisbee and the HUD, menu and data objects, and drives a small state machine: tutorial, start
 * screen, playing, end screen. Level objects report pickups, rings, tunnels, goal, crash or
 * leaving bounds by calling its public methods, which count stars and coins and feed trophy
 * progress only while the state is Playing. Awake builds the scene-wide objects once, while Start
 * and reloadLevel both go through initCurrentLevel to reset per-attempt state. showLevelEndScreen
 * turns an attempt's totals into medals, XP, coins and play time via GameController, and pausing
 * freezes Time.timeScale until an optional countdown coroutine restores it.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

[Serializable]
public class GameSceneController : MonoBehaviour {
    
    /// <summary>
    /// Used as the fade time both when the pause overlay appears and when it clears again.
    /// </summary>
    private const float SCREENFADER_PAUSE_TIME = 0.2f;
    private const float SCREENFADER_FRISBEE_CRASHED_TIME = 2.0f;
    private const float SCREENFADER_INTRO_TIME = 0.5f;
    private const float SCREENFADER_INTRO_SKIP_TIME = 0.5f;
    
    /// <summary>
    /// Black at 30% alpha, so the level stays visible behind the pause menu.
    /// </summary>
    private static readonly Color SCREENFADER_PAUSE_COLOR = new Color((float)0, (float)0, (float)0, 0.3f);
    private static readonly Color SCREENFADER_FRISBEE_CRASHED_COLOR = Color.black;
    private static readonly Color SCREENFADER_INTRO_COLOR = Color.black;
    
    private const float PAUSE_BUTTON_HITBOX_SCALE = 2.0f;
    
    /// <summary>
    /// These three values are passed as the fadeAmount argument to levelComplete.showLevelComplete
    /// for goal reached, crash and out of bounds; FADEAMOUNT_CRASHED is also reused as the fade
    /// time when loading another scene and at the end of initCurrentLevel.
    /// </summary>
    private const float FADEAMOUNT_LEVELCOMPLETE = 0.0f;
    private const float FADEAMOUNT_CRASHED = 0.3f;
    private const float FADEAMOUNT_OUTOFBOUNDS = 1.0f;
    
    /// <summary>
    /// Shared material whose _TintColor Update rewrites every frame, so every renderer using this
    /// material pulses together.
    /// </summary>
    public Material speedzoneMaterial;
    
    /// <summary>
    /// One tint per world theme; Awake copies the matching one into speedzoneCurrentColor, and the
    /// bonus Pirate and Western themes reuse their normal colours.
    /// </summary>
    public Color speedzoneColorLeisure;
    
    public Color speedzoneColorWestern;
    
    public Color speedzoneColorPirate;
    
    public Color speedzoneColorSnow;

    /// <summary>
    /// Working copy of the theme tint; only its alpha is changed each frame.
    /// </summary>
    private Color speedzoneCurrentColor;
    
    private const float SPEEDZONE_PULSE_ANI_SPEED = 8.0f;
    
    /// <summary>
    /// Phase angle in radians for the pulse sine; it grows for as long as the scene runs.
    /// </summary>
    private float speedzoneAniCount;
    
    public GameObject frisbeePrefab;
    
    public GameObject dropShadowPrefab;
    
    public GameObject levelStartScreenPrefab;
    
    public GameObject levelCompletePrefab;
    
    public GameObject pauseButtonPrefab;
    
    public GameObject trophyDataPrefab;
    
    public GameObject upgradeDataPrefab;
    
    public GameObject trophyPopupPrefab;
    
    public GameObject frisbeeDataPrefab;
    
    public GameObject pauseMenuPrefab;
    
    public GameObject resumeCountdownPrefab;
    
    public GameObject loadingScreenPrefab;
    
    public GameObject statsBoxPrefab;
    
    public GameObject tutorialPrefab;
    
    /// <summary>
    /// Mesh and material handed to starScript.setToCoin when the random-spawn upgrade turns a star
    /// into a coin.
    /// </summary>
    public Mesh starCoinMesh;
    
    public Material starCoinMaterial;
    
    public GameObject tapHelperLeftPrefab;

    public GameObject tapHelperRightPrefab;
    
    /// <summary>
    /// Current phase of the level state machine; most event handlers act only when it is Playing.
    /// </summary>
    private LevelState levelState;
    
    private GameObject frisbeeGameObject;
    
    private FrisbeeBehaviour frisbeeBehaviour;
    
    /// <summary>
    /// Candidate level roots read from the LevelRootObjects component; filled lazily so that
    /// whichever of Awake or activateLevel runs first can load it.
    /// </summary>
    private GameObject[] levelRootObjects;
    
    /// <summary>
    /// Optional scene object; when present it receives the same init broadcast as the level root.
    /// </summary>
    private GameObject globalGameplayObjects;
    
    private GUILevelStartBehaviour levelStartScreen;
    
    private LevelCompleteBehaviour levelComplete;
    
    private GUITexture pauseButton;
    
    private PauseMenuBehaviour pauseMenu;
    
    private ResumeCountdownBehaviour resumeCountdown;
    
    private GUITrophyPopupBehaviour trophyPopup;
    
    private TrophyData trophyData;
    
    private UpgradeData upgradeData;
    
    private StatsBox2DBehaviour statsBox;
    
    private TutorialBehaviour tutorial;
    
    /// <summary>
    /// The root chosen by activateLevel; initCurrentLevel re-enables it and broadcasts init to its
    /// children.
    /// </summary>
    private GameObject currentLevelRootObject;
    
    /// <summary>
    /// Counts reloadLevel calls in this scene; zero means the first attempt, which gates the
    /// tutorial, the start screen's scaleDown flag and the random coin spawn.
    /// </summary>
    private int currentLevelRetries;
    
    /// <summary>
    /// Set by showLevelEndScreen so the next initCurrentLevel turns earlier coins back into stars
    /// and rerolls the random spawn; cleared again once that init has run.
    /// </summary>
    private bool resetRandomSpawn;
    
    /// <summary>
    /// Trophy and frisbee ids gained during this attempt, passed to the level complete screen and
    /// cleared on every init.
    /// </summary>
    private List<int> unlockedTrophiesThisLevel = new List<int>();
    
    private List<int> unlockedFrisbeesThisLevel = new List<int>();
    
    /// <summary>
    /// Counts stars and coins together, since coinPickedUp increments it too; the medal, XP and
    /// coin payout are all computed from it.
    /// </summary>
    private int starsPickedUp;
    
    /// <summary>
    /// Coins only; added on top of the star-based coin payout.
    /// </summary>
    private int coinsPickedUp;
    
    /// <summary>
    /// Seconds spent in the Playing state this attempt, summed from Time.deltaTime and so scaled by
    /// Time.timeScale.
    /// </summary>
    private float playTime;
    
    private int xpAwarded;
    
    private bool didLevelUp;
    
    private Medal medalAwarded = Medal.None;
    
    /// <summary>
    /// True while at least one play-time trophy is still locked; Update skips the whole check once
    /// it turns false.
    /// </summary>
    private bool checkForPlayTimeTrophies;
    
    /// <summary>
    /// Parallel arrays: playTimeTrophyUnlocked[i] caches whether playTimeTrophies[i] is unlocked,
    /// so Update does not ask GameController every frame.
    /// </summary>
    private TrophyReferenceId[] playTimeTrophies;
    
    private bool[] playTimeTrophyUnlocked;
    
    /// <summary>
    /// Parallel to worldThemesGoldInAllTrophies: index i pairs a theme with its gold-in-all-levels
    /// trophy, and the bonus themes have no entry.
    /// </summary>
    private static readonly WorldTheme[] worldThemesGoldInAll = new WorldTheme[] {WorldTheme.Leisure, WorldTheme.Western, WorldTheme.Pirate, WorldTheme.Snow};
    
    private static readonly TrophyReferenceId[] worldThemesGoldInAllTrophies = new TrophyReferenceId[] {TrophyReferenceId.LeisureGoldInAllLevels, TrophyReferenceId.WesternGoldInAllLevels, TrophyReferenceId.PirateGoldInAllLevels, TrophyReferenceId.SnowGoldInAllLevels};
    
    private ScreenFader screenFader;
    
    private CameraScript cameraBehaviour;
    
    private FrisbeeData frisbeeData;
    
    /// <summary>
    /// Time.timeScale saved by enterPause and restored by exitPause.
    /// </summary>
    private float prePauseTimeScale = 1.0f;
    
    private bool paused;
    
    /// <summary>
    /// Guards exitPause while its countdown runs, so a second toggle during the countdown does
    /// nothing; paused stays true until the countdown ends.
    /// </summary>
    private bool isExitingPause;
    
    /// <summary>
    /// Read once in Awake from the StarMagnet upgrade level and exposed through
    /// getStarMagnetColliderSizeMultiplier.
    /// </summary>
    private float starMagnetColliderSizeMultiplier;

    public AudioClip goalReachedSound;
    
    public AudioClip goldMedalSound;
    
    public AudioClip silverMedalSound;
    
    public AudioClip bronzeMedalSound;
    
    public AudioClip starPickupSound;
    
    public AudioClip coinPickupSound;
    
    public AudioClip levelFailSound;
    
    /// <summary>
    /// Volume scale for starPickupSound only; the coin and other sounds play at default volume.
    /// </summary>
    public float starPickupVolume = 1.0f;
    
    public AudioClip pauseButtonSound;
    
    /// <summary>
    /// Alpha change per frame, not per second, so fade length depends on frame rate; e.g. a target
    /// alpha of 0.5 takes 50 frames to fade in and about 17 frames to fade out at 0.03.
    /// </summary>
    private const float TAPHELPER_FADEIN_SPEED = 0.01f;
    
    private const float TAPHELPER_FADEOUT_SPEED = 0.03f;
    
    private GUITexture tapHelperLeft;
    
    private GUITexture tapHelperRight;
    
    /// <summary>
    /// Target alpha for both tap helpers, taken from the left prefab's initial colour in Awake.
    /// </summary>
    private float tapHelperAlpha;
    
    /// <summary>
    /// Unity calls this after a scene load; it enables the level root whose name GameController
    /// holds as current.
    /// </summary>
    public virtual void OnLevelWasLoaded (int level) {
        activateLevel(GameController.getInstance().getCurrentLevelRootObjectName());
    }
    
    /// <summary>
    /// Builds the scene-wide objects once: data prefabs, HUD, menus, tap helpers, theme colour and
    /// star magnet size. initCurrentLevel later resets them per attempt and relies on all of them
    /// existing.
    /// </summary>
    public virtual void Awake () {
        GameController gameControllerInstance = GameController.getInstance();
        initLevelRootObjectsIfNeeded();
        // Editor only: when the scene is played directly, the first root already active in the
        // editor becomes the level and is registered with GameController as the running debug
        // level.
        if (Application.isEditor) {
            bool foundActiveLevel = false;
            {
                for (int levelIndex = 0;
 levelIndex < Extensions.get_length(levelRootObjects);
 levelIndex++) {
                    if (levelRootObjects[levelIndex] != null && levelRootObjects[levelIndex].active) {
                        gameControllerInstance.setRunningDebugLevel(Application.loadedLevelName, levelRootObjects[levelIndex].name);
                        activateLevel(levelRootObjects[levelIndex].name);
                        foundActiveLevel = true;
                        break;
                    }
                }
            }
            if (!foundActiveLevel) {
                Debug.LogWarning("Unable to find active level in levelRootObjects-array. Please add it to the GameSceneController");
            }
        }
        // Camera.main must carry a CameraScript; initCurrentLevel calls its init on every attempt.
        cameraBehaviour = (CameraScript)Camera.main.GetComponent(typeof(CameraScript));
        GameObject frisbeeDataObject = (GameObject)Instantiate(frisbeeDataPrefab, Vector3.zero, Quaternion.identity);
        frisbeeData = (FrisbeeData)frisbeeDataObject.GetComponent(typeof(FrisbeeData));
        GameObject dropShadowObject = (GameObject)Instantiate(dropShadowPrefab);
        dropShadowObject.name = "dropShadow";
        GameObject trophyDataObject = (GameObject)Instantiate(trophyDataPrefab);
        trophyDataObject.name = "TrophyData";
        trophyData = (TrophyData)trophyDataObject.GetComponent(typeof(TrophyData));
        // Each play-time trophy's unlocked state is read once here; if any is still locked, the
        // Update check is switched on.
        checkForPlayTimeTrophies = false;
        playTimeTrophies = trophyData.getPlayTimeTrophyRefIds();
        playTimeTrophyUnlocked = new bool[playTimeTrophies.Length];
        {
            for (int i = 0;
 i < playTimeTrophies.Length;
 i++) {
                playTimeTrophyUnlocked[i] = gameControllerInstance.isTrophyUnlocked(trophyData, (int)playTimeTrophies[i]);
                if (!playTimeTrophyUnlocked[i]) {
                    checkForPlayTimeTrophies = true;
                }
            }
        }
        GameObject upgradeDataObject = (GameObject)Instantiate(upgradeDataPrefab);
        upgradeDataObject.name = "UpgradeData";
        upgradeData = (UpgradeData)upgradeDataObject.GetComponent(typeof(UpgradeData));
        levelStartScreen = (GUILevelStartBehaviour)((GameObject)Instantiate(levelStartScreenPrefab)).GetComponent(typeof(GUILevelStartBehaviour));
        pauseButton = ((GameObject)Instantiate(pauseButtonPrefab)).guiTexture;
        pauseMenu = (PauseMenuBehaviour)((GameObject)Instantiate(pauseMenuPrefab)).GetComponent(typeof(PauseMenuBehaviour));
        resumeCountdown = (ResumeCountdownBehaviour)((GameObject)Instantiate(resumeCountdownPrefab)).GetComponent(typeof(ResumeCountdownBehaviour));
        statsBox = (StatsBox2DBehaviour)((GameObject)Instantiate(statsBoxPrefab)).GetComponent(typeof(StatsBox2DBehaviour));
        Vector3 statsBoxPosition = statsBox.transform.position;
        levelComplete = (LevelCompleteBehaviour)((GameObject)Instantiate(levelCompletePrefab)).GetComponent(typeof(LevelCompleteBehaviour));
        // Parenting to the main camera with zero local offset and rotation keeps the level
        // complete display fixed in the camera's view.
        levelComplete.transform.parent = Camera.main.transform;
        levelComplete.transform.localPosition = Vector3.zero;
        levelComplete.transform.localRotation = Quaternion.identity;
        trophyPopup = (GUITrophyPopupBehaviour)((GameObject)Instantiate(trophyPopupPrefab)).GetComponent(typeof(GUITrophyPopupBehaviour));
        tapHelperLeft = ((GameObject)Instantiate(tapHelperLeftPrefab)).guiTexture;
        tapHelperRight = ((GameObject)Instantiate(tapHelperRightPrefab)).guiTexture;
        // The prefab's starting alpha becomes the fade-in target; initCurrentLevel then hides both
        // helpers until play starts.
        tapHelperAlpha = tapHelperLeft.color.a;
        WorldTheme theme = gameControllerInstance.getCurrentWorldTheme();
        // Pirate and Western share their colour with the bonus variants; Leisure and any other
        // theme fall back to the Leisure colour.
        if (theme == WorldTheme.Pirate || theme == WorldTheme.BonusPirate) {
            speedzoneCurrentColor = speedzoneColorPirate;
        }
        else if (theme == WorldTheme.Western || theme == WorldTheme.BonusWestern) {
            speedzoneCurrentColor = speedzoneColorWestern;
        }
        else if (theme == WorldTheme.Snow) {
            speedzoneCurrentColor = speedzoneColorSnow;
        }
        else {
            speedzoneCurrentColor = speedzoneColorLeisure;
        }
        // May be null; initCurrentLevel checks before broadcasting to it.
        globalGameplayObjects = GameObject.Find("GlobalGameplayObjects");
        // ScreenFader must sit on this same GameObject, because Start uses it immediately.
        screenFader = (ScreenFader)gameObject.GetComponent(typeof(ScreenFader));
        // Two-step lookup: reference id to upgrade index, index to the player's current level,
        // level to multiplier; the same pattern is used for RandomSpawn and XPBoost.
        int starMagnetUpgradeId = upgradeData.getUpgradeIndexForReferenceId(UpgradeReferenceId.StarMagnet);
        int starMagnetLevel = gameControllerInstance.getUpgradeCurrentLevel(upgradeData, starMagnetUpgradeId);
        starMagnetColliderSizeMultiplier = upgradeData.getStarMagnetSize(starMagnetLevel);
    }
    
    /// <summary>
    /// Finds the LevelRootObjects helper by name and copies its array the first time; later calls
    /// reuse the cached array.
    /// </summary>
    private void initLevelRootObjectsIfNeeded () {
        if (RuntimeServices.op_Equality(levelRootObjects, null)) {
            GameObject levelRootObjectsHelper = GameObject.Find("LevelRootObjects") as GameObject;
            if (levelRootObjectsHelper == null) {
                Debug.LogError("Unable to find level root objects. Please add an empty gameobject named \'LevelRootObjects\' to the scene and add the LevelRootObjects script to it");
            }
            levelRootObjects = ((LevelRootObjects)levelRootObjectsHelper.GetComponent(typeof(LevelRootObjects))).levelRootObjects;
        }
    }
    
    /// <summary>
    /// Snaps the screen to the loading colour with zero fade time, so the level setup stays hidden
    /// until initCurrentLevel fades it back to clear.
    /// </summary>
    public virtual void Start () {
        screenFader.fadeToColor(Globals.SCREENFADER_LOADING_COLOR, (float)0, false, 1000.0f);
        initCurrentLevel();
    }
    
    /// <summary>
    /// Enables only the roots whose name equals levelRootObjectName and disables all others,
    /// skipping null slots; with duplicate names the last match becomes currentLevelRootObject. A
    /// missing name only logs an error and leaves currentLevelRootObject unchanged.
    /// </summary>
    private void activateLevel (string levelRootObjectName) {
        initLevelRootObjectsIfNeeded();
        GameController gameControllerInstance = GameController.getInstance();
        bool foundLevel = false;
        string currentLevelRootObjectName = gameControllerInstance.getCurrentLevelRootObjectName();
        {
            for (int i = 0;
 i < Extensions.get_length(levelRootObjects);
 i++) {
                if (levelRootObjects[i] != null) {
                    bool isGoodLevel = string.Equals(levelRootObjects[i].name, levelRootObjectName);
                    if (isGoodLevel) {
                        foundLevel = true;
                        currentLevelRootObject = levelRootObjects[i];
                    }
                    levelRootObjects[i].SetActiveRecursively(isGoodLevel);
                }
            }
        }
        if (!foundLevel) {
            Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Unable to find level named \'", levelRootObjectName), "\' in scene"));
        }
    }
    
    /// <summary>
    /// Resets everything for one attempt; called from Start and reloadLevel. Stopping all
    /// coroutines first cancels any pending pause exit or scene load from the previous attempt
    /// before state is reset.
    /// </summary>
    private void initCurrentLevel () {
        StopAllCoroutines();
        // Restores normal speed in case the previous attempt ended while paused; the fixed step
        // becomes 0.025 s, i.e. 40 physics steps per second.
        Time.timeScale = 1.0f;
        Time.fixedDeltaTime = 0.025f * Time.timeScale;
        levelState = LevelState.None;
        paused = false;
        isExitingPause = false;
        unlockedTrophiesThisLevel.Clear();
        unlockedFrisbeesThisLevel.Clear();
        starsPickedUp = 0;
        coinsPickedUp = 0;
        playTime = 0;
        xpAwarded = 0;
        didLevelUp = false;
        medalAwarded = Medal.None;
        tapHelperLeft.gameObject.active = false;
        tapHelperRight.gameObject.active = false;
        // The old frisbee is disabled before Destroy, which takes effect only at the end of the
        // frame, so it stops interacting at once; a fresh one is then built for the frisbee
        // currently selected in GameController.
        if (frisbeeGameObject != null) {
            frisbeeGameObject.active = false;
            Destroy(frisbeeGameObject);
            frisbeeGameObject = null;
            frisbeeBehaviour = null;
        }
        frisbeeGameObject = frisbeeData.instantiateIngamePrefab(GameController.getInstance().getCurrentFrisbee());
        frisbeeBehaviour = (FrisbeeBehaviour)frisbeeGameObject.GetComponent(typeof(FrisbeeBehaviour));
        cameraBehaviour.init();
        // DontRequireReceiver lets every child that defines init reset itself, while objects
        // without one are ignored.
        currentLevelRootObject.SetActiveRecursively(true);
        currentLevelRootObject.BroadcastMessage("init", null, SendMessageOptions.DontRequireReceiver);
        if (globalGameplayObjects != null) {
            globalGameplayObjects.BroadcastMessage("init", null, SendMessageOptions.DontRequireReceiver);
        }
        // Random coin spawning runs on the first attempt or after an attempt ended through
        // showLevelEndScreen; otherwise this block is skipped and the stars' coin state is not
        // touched here.
        if (currentLevelRetries == 0 || resetRandomSpawn) {
            UnityEngine.Object[] starObjects = currentLevelRootObject.GetComponentsInChildren(typeof(starScript));
            if (starObjects.Length > 0) {
                int starCount = 0;
                {
                    // starCount counts the pickups that may become coins: plain stars, plus
                    // earlier coins when resetRandomSpawn first turns them back into stars. On a
                    // first attempt without reset, pickups already set to coin are not counted.
                    for (int i = 0;
 i < starObjects.Length;
 i++) {
                        if (!((starScript)((starScript)starObjects[i])).isSetToCoin()) {
                            starCount++;
                        }
                        else if (resetRandomSpawn) {
                            ((starScript)((starScript)starObjects[i])).setToStar();
                            starCount++;
                        }
                    }
                }
                int upgradeRandomSpawnId = upgradeData.getUpgradeIndexForReferenceId(UpgradeReferenceId.RandomSpawn);
                int upgradeRandomSpawnLevel = GameController.getInstance().getUpgradeCurrentLevel(upgradeData, upgradeRandomSpawnId);
                float upgradeRandomSpawnChance = upgradeData.getRandomSpawnChance(upgradeRandomSpawnLevel);
                // The chance is a percentage per star summed over all stars: each full 100
                // guarantees a coin and the remainder is rolled once. E.g. 10% with 25 stars gives
                // 250, so two certain coins (250, then 150), then a 50% roll for a third.
                float upgradeRandomSpawnActualChance = upgradeRandomSpawnChance * starCount;
                while (upgradeRandomSpawnActualChance > 0) {
                    bool spawn = false;
                    if (upgradeRandomSpawnActualChance >= 100) {
                        spawn = true;
                        upgradeRandomSpawnActualChance -= 100;
                    }
                    else {
                        spawn = UnityEngine.Random.value * 100 < upgradeRandomSpawnActualChance;
                        upgradeRandomSpawnActualChance = 0;
                    }
                    if (spawn) {
                        bool transformedSomethingToCoin = false;
                        // Starts at a random index and walks forward cyclically, wrapping to 0,
                        // until it finds a pickup that is not a coin yet; the walk makes at most
                        // one full lap.
                        int i = Mathf.RoundToInt(UnityEngine.Random.value * (starObjects.Length - 1));
                        {
                            for (int j = 0;
 j < starObjects.Length;
 j++) {
                                if (!((starScript)((starScript)starObjects[i])).isSetToCoin()) {
                                    ((starScript)((starScript)starObjects[i])).setToCoin(starCoinMesh, starCoinMaterial);
                                    transformedSomethingToCoin = true;
                                    break;
                                }
                                i++;
                                if (i >= starObjects.Length) {
                                    i = 0;
                                }
                            }
                        }
                        // Every pickup is already a coin, so the remaining chance is dropped.
                        if (!transformedSomethingToCoin) {
                            break;
                        }
                    }
                }
            }
        }
        resetRandomSpawn = false;
        // The UI pieces are reset before the state change, so the start screen or tutorial shown
        // next begins from a clean state.
        levelStartScreen.init();
        levelComplete.init();
        pauseMenu.init();
        trophyPopup.init();
        statsBox.init(StatsBox2DView.Stars, false);
        pauseButton.gameObject.active = false;
        // A tutorial kept from an earlier attempt is reset even when it will not be shown this
        // time.
        if (tutorial != null) {
            tutorial.init();
        }
        // The tutorial appears only on the first attempt in this scene and when GameController
        // asks for it; it is created lazily and kept for the scene's lifetime.
        if (currentLevelRetries == 0 && GameController.getInstance().shouldShowTutorial()) {
            if (tutorial == null) {
                tutorial = (TutorialBehaviour)((GameObject)Instantiate(tutorialPrefab)).GetComponent(typeof(TutorialBehaviour));
            }
            tutorial.init();
            tutorial.show(gameObject);
            enterState(LevelState.ShowingTutorial);
        }
        else {
            enterState(LevelState.ShowingLevelStartScreen);
        }
        // Passes FADEAMOUNT_CRASHED (0.3) as the fade time, revealing the level that Start or the
        // previous attempt had covered.
        screenFader.fadeToClear(FADEAMOUNT_CRASHED);
    }
    
    /// <summary>
    /// The retry is counted before init, so the start screen scales down and the tutorial is
    /// skipped.
    /// </summary>
    public virtual void reloadLevel () {
        currentLevelRetries++;
        initCurrentLevel();
    }
    
    /// <summary>
    /// Runs every frame regardless of state: pause button input, the speedzone pulse, play-time
    /// trophies while Playing, and the tap helper fades.
    /// </summary>
    public virtual void Update () {
        if (pauseButton.gameObject.active) {
            CustomTouch pauseButtonTouch = Globals.getFirstTouch();
            // Only a touch that begins this frame counts, and Globals.EnlargedHitTest is given 2.0
            // for both axes to widen the button's hit area.
            if (!RuntimeServices.EqualityOperator(pauseButtonTouch, null) && pauseButtonTouch.phase == TouchPhase.Began && Globals.EnlargedHitTest(pauseButton, pauseButtonTouch.position, 2.0f, 2.0f)) {
                if (pauseButtonSound != null) {
                    audio.PlayOneShot(pauseButtonSound);
                }
                togglePause();
            }
        }
        // The phase advances 8 radians per second, so one pulse lasts about 0.79 s, and alpha =
        // 0.5 + sin/3 swings between about 0.17 and 0.83. Time.deltaTime is zero while paused, so
        // the pulse freezes then.
        speedzoneAniCount += SPEEDZONE_PULSE_ANI_SPEED * Time.deltaTime;
        float sineVal = Mathf.Sin(speedzoneAniCount);
        speedzoneCurrentColor.a = 0.5f + sineVal / 3;
        speedzoneMaterial.SetColor("_TintColor", speedzoneCurrentColor);
        if (levelState == LevelState.Playing) {
            playTime += Time.deltaTime;
            // The flag is cleared and set back only if some trophy stays locked, so once all are
            // unlocked the loop never runs again. Total time is the stored total plus this
            // attempt's unsaved playTime, floored to whole seconds before comparing.
            if (checkForPlayTimeTrophies) {
                checkForPlayTimeTrophies = false;
                float totalPlayTime = GameController.getInstance().getTotalPlayTime() + playTime;
                {
                    for (int i = 0;
 i < playTimeTrophies.Length;
 i++) {
                        if (!playTimeTrophyUnlocked[i]) {
                            if (Mathf.FloorToInt(totalPlayTime) >= trophyData.getPlayTimeInSecondsForTrophy(playTimeTrophies[i])) {
                                // The cache entry becomes true even when GameController reports
                                // the trophy as not newly unlocked.
                                unlockTrophy(playTimeTrophies[i], true);
                                playTimeTrophyUnlocked[i] = true;
                            }
                            else {
                                checkForPlayTimeTrophies = true;
                            }
                        }
                    }
                }
            }
        }
        updateTapHelpers();
    }
    
    /// <summary>
    /// Squared speed is compared against squared thresholds, which avoids a square root. The three
    /// checks are independent, so one very fast throw can unlock all three at once, and the !(a
    /// &lt; b) form means greater than or equal.
    /// </summary>
    public virtual void frisbeeHasNewMaxSpeed (Vector3 maxSpeed) {
        float speedSquared = maxSpeed.sqrMagnitude;
        if (!(speedSquared < trophyData.getFrisbeeSpeedSquaredForTrophy(0))) {
            unlockTrophy(TrophyReferenceId.SpeedFast, true);
        }
        if (!(speedSquared < trophyData.getFrisbeeSpeedSquaredForTrophy(1))) {
            unlockTrophy(TrophyReferenceId.SpeedFaster, true);
        }
        if (!(speedSquared < trophyData.getFrisbeeSpeedSquaredForTrophy(2))) {
            unlockTrophy(TrophyReferenceId.SpeedFastest, true);
        }
    }
    
    /// <summary>
    /// Only the start and end screen states have side effects; Playing just records the state.
    /// Entering the start screen shows it, scaled down on retries, shows the pause button and
    /// readies the frisbee for a throw.
    /// </summary>
    public virtual void enterState (LevelState newState) {
        levelState = newState;
        if (levelState == LevelState.ShowingLevelStartScreen) {
            bool scaleDown = currentLevelRetries > 0;
            levelStartScreen.StartCoroutine_Auto(levelStartScreen.show(scaleDown));
            pauseButton.gameObject.active = true;
            frisbeeBehaviour.enterReadyToThrowState();
        }
        else if (levelState == LevelState.Playing) {
            
        }
        else if (levelState == LevelState.ShowingLevelEndScreen) {
            pauseButton.gameObject.active = false;
        }
    }
    
    /// <summary>
    /// Ignored outside Playing. The id is added to this level's list, and shown in a popup when
    /// showPopup is set, only when GameController.unlockTrophy returns true.
    /// </summary>
    public virtual void unlockTrophy (TrophyReferenceId trophyRefId, bool showPopup) {
        Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("GameSceneController.unlockTrophy() ", trophyRefId), "  show popup? "), showPopup));
        if (levelState == LevelState.Playing) {
            if (GameController.getInstance().unlockTrophy(trophyData, (int)trophyRefId)) {
                if (showPopup) {
                    trophyPopup.show((int)trophyRefId);
                }
                unlockedTrophiesThisLevel.Add((int)trophyRefId);
            }
        }
    }
    
    /// <summary>
    /// Same rule as unlockTrophy, but adds amount to a counting trophy; calling it outside Playing
    /// logs an error instead of being silently ignored.
    /// </summary>
    public virtual void addToTrophyProgress (TrophyReferenceId trophyRefId, int amount, bool showPopup) {
        if (levelState == LevelState.Playing) {
            if (GameController.getInstance().addToTrophyProgress(trophyData, (int)trophyRefId, amount)) {
                if (showPopup) {
                    trophyPopup.show((int)trophyRefId);
                }
                unlockedTrophiesThisLevel.Add((int)trophyRefId);
            }
        }
        else {
            Debug.LogError(RuntimeServices.op_Addition("Unexpected state: ", levelState));
        }
    }
    
    public virtual float getStarMagnetColliderSizeMultiplier () {
        return starMagnetColliderSizeMultiplier;
    }
    
    /// <summary>
    /// Pickups outside Playing are ignored, so stars hit after the level ended do not count.
    /// </summary>
    public virtual void starPickedUp () {
        if (levelState == LevelState.Playing) {
            countUpStarTrophies();
            audio.PlayOneShot(starPickupSound, starPickupVolume);
            starsPickedUp++;
            statsBox.setStarCount(starsPickedUp);
        }
    }
    
    /// <summary>
    /// A coin counts as a star for trophies, medal and the star display, and additionally as a
    /// coin.
    /// </summary>
    public virtual void coinPickedUp () {
        if (levelState == LevelState.Playing) {
            countUpStarTrophies();
            audio.PlayOneShot(coinPickupSound);
            coinsPickedUp++;
            starsPickedUp++;
            statsBox.setStarCount(starsPickedUp);
        }
    }
    
    /// <summary>
    /// Adds one to both star trophies of the current theme; bonus themes match no branch and get no
    /// star trophy progress.
    /// </summary>
    private void countUpStarTrophies () {
        WorldTheme worldTheme = GameController.getInstance().getCurrentWorldTheme();
        if (worldTheme == WorldTheme.Leisure) {
            addToTrophyProgress(TrophyReferenceId.LeisureStars1, 1, true);
            addToTrophyProgress(TrophyReferenceId.LeisureStars2, 1, true);
        }
        else if (worldTheme == WorldTheme.Western) {
            addToTrophyProgress(TrophyReferenceId.WesternStars1, 1, true);
            addToTrophyProgress(TrophyReferenceId.WesternStars2, 1, true);
        }
        else if (worldTheme == WorldTheme.Pirate) {
            addToTrophyProgress(TrophyReferenceId.PirateStars1, 1, true);
            addToTrophyProgress(TrophyReferenceId.PirateStars2, 1, true);
        }
        else if (worldTheme == WorldTheme.Snow) {
            addToTrophyProgress(TrophyReferenceId.SnowStars1, 1, true);
            addToTrophyProgress(TrophyReferenceId.SnowStars2, 1, true);
        }
    }
    
    /// <summary>
    /// Ring trophies exist only for the four normal themes; resetProgressOfRingTrophies clears both
    /// counters for the theme whenever an attempt crashes or leaves the world bounds.
    /// </summary>
    public virtual void flewThroughRing () {
        if (levelState == LevelState.Playing) {
            WorldTheme worldTheme = GameController.getInstance().getCurrentWorldTheme();
            if (worldTheme == WorldTheme.Leisure) {
                addToTrophyProgress(TrophyReferenceId.LeisureRings1, 1, true);
                addToTrophyProgress(TrophyReferenceId.LeisureRings2, 1, true);
            }
            else if (worldTheme == WorldTheme.Western) {
                addToTrophyProgress(TrophyReferenceId.WesternRings1, 1, true);
                addToTrophyProgress(TrophyReferenceId.WesternRings2, 1, true);
            }
            else if (worldTheme == WorldTheme.Pirate) {
                addToTrophyProgress(TrophyReferenceId.PirateRings1, 1, true);
                addToTrophyProgress(TrophyReferenceId.PirateRings2, 1, true);
            }
            else if (worldTheme == WorldTheme.Snow) {
                addToTrophyProgress(TrophyReferenceId.SnowRings1, 1, true);
                addToTrophyProgress(TrophyReferenceId.SnowRings2, 1, true);
            }
        }
    }
    
    /// <summary>
    /// Used only on the failure paths; bonus themes have no ring trophies to reset.
    /// </summary>
    private void resetProgressOfRingTrophies () {
        GameController gameControllerInstance = GameController.getInstance();
        WorldTheme worldTheme = gameControllerInstance.getCurrentWorldTheme();
        if (worldTheme == WorldTheme.Leisure) {
            gameControllerInstance.resetTrophyProgress(trophyData, (int)TrophyReferenceId.LeisureRings1);
            gameControllerInstance.resetTrophyProgress(trophyData, (int)TrophyReferenceId.LeisureRings2);
        }
        else if (worldTheme == WorldTheme.Western) {
            gameControllerInstance.resetTrophyProgress(trophyData, (int)TrophyReferenceId.WesternRings1);
            gameControllerInstance.resetTrophyProgress(trophyData, (int)TrophyReferenceId.WesternRings2);
        }
        else if (worldTheme == WorldTheme.Pirate) {
            gameControllerInstance.resetTrophyProgress(trophyData, (int)TrophyReferenceId.PirateRings1);
            gameControllerInstance.resetTrophyProgress(trophyData, (int)TrophyReferenceId.PirateRings2);
        }
        else if (worldTheme == WorldTheme.Snow) {
            gameControllerInstance.resetTrophyProgress(trophyData, (int)TrophyReferenceId.SnowRings1);
            gameControllerInstance.resetTrophyProgress(trophyData, (int)TrophyReferenceId.SnowRings2);
        }
    }
    
    /// <summary>
    /// Not guarded by state, so a tunnel exit outside Playing reaches addToTrophyProgress and logs
    /// an error there.
    /// </summary>
    public virtual void tunnelExited (TunnelType tunnelType) {
        if (tunnelType == TunnelType.Loop) {
            addToTrophyProgress(TrophyReferenceId.Loops, 1, true);
        }
        else if (tunnelType == TunnelType.PowerCurve) {
            addToTrophyProgress(TrophyReferenceId.PowerCurves, 1, true);
        }
    }
    
    public virtual void frisbeeWasPickedUp () {
    }
    
    /// <summary>
    /// The throw is what starts play: it hides the start screen and enters Playing, while a throw
    /// in any other state only logs.
    /// </summary>
    public virtual void frisbeeWasThrown () {
        if (levelState == LevelState.ShowingLevelStartScreen) {
            levelStartScreen.hide();
            enterState(LevelState.Playing);
        }
        else {
            Debug.LogError(RuntimeServices.op_Addition("Unexpected state: ", levelState));
        }
    }
    
    /// <summary>
    /// The helpers show only while Playing, unpaused and using the Tap control scheme; otherwise
    /// they fade out and are deactivated once alpha reaches exactly 0, which Clamp01 makes
    /// reachable.
    /// </summary>
    private void updateTapHelpers () {
        float curAlpha = tapHelperLeft.color.a;
        if (levelState == LevelState.Playing && !paused && GameController.getInstance().getControlScheme() == ControlScheme.Tap) {
            if (!tapHelperLeft.gameObject.active) {
                tapHelperLeft.gameObject.active = true;
                tapHelperRight.gameObject.active = true;
            }
            if (curAlpha < tapHelperAlpha) {
                // Clamped to tapHelperAlpha so the last step never overshoots the prefab's alpha.
                curAlpha = Mathf.Clamp(curAlpha + TAPHELPER_FADEIN_SPEED, (float)0, tapHelperAlpha);
                Color leftColor = tapHelperLeft.color;
                leftColor.a = curAlpha;
                tapHelperLeft.color = leftColor;
                Color rightColor = tapHelperRight.color;
                rightColor.a = curAlpha;
                tapHelperRight.color = rightColor;
            }
        }
        else {
            if (curAlpha > 0) {
                curAlpha = Mathf.Clamp01(curAlpha - TAPHELPER_FADEOUT_SPEED);
                Color leftColor = tapHelperLeft.color;
                leftColor.a = curAlpha;
                tapHelperLeft.color = leftColor;
                Color rightColor = tapHelperRight.color;
                rightColor.a = curAlpha;
                tapHelperRight.color = rightColor;
                if (curAlpha == 0) {
                    tapHelperLeft.gameObject.active = false;
                    tapHelperRight.gameObject.active = false;
                }
            }
        }
    }
    
    /// <summary>
    /// Settles an attempt: medals and trophies first, while levelState is still Playing because
    /// unlockTrophy ignores other states, then sounds, XP, coins, play time, the level complete
    /// coroutine and an analytics event. Only at the end does it switch to ShowingLevelEndScreen;
    /// moving enterState earlier would silently drop these trophies.
    /// </summary>
    public virtual void showLevelEndScreen (string header, bool forceHideNextButton, float fadeAmount, bool awardMedal) {
        GameController gameControllerInstance = GameController.getInstance();
        Medal medal = Medal.None;
        if (awardMedal) {
            // The medal comes from the star total; it is saved and kept as medalAwarded only when
            // it beats the stored best, but the local medal still drives the sound and the end
            // screen.
            medal = gameControllerInstance.getMedalForCurrentLevel(starsPickedUp);
            if (medal != Medal.None) {
                if (medal > gameControllerInstance.getBestMedalForCurrentLevel()) {
                    gameControllerInstance.setBestMedalForCurrentLevel(medal);
                    medalAwarded = medal;
                    // Finds this theme's slot in the parallel arrays and unlocks its gold trophy
                    // if GameController confirms gold in every level; only then is the overall
                    // GoldInAllLevels trophy checked across all four themes.
                    if (medalAwarded == Medal.Gold) {
                        WorldTheme theme = gameControllerInstance.getCurrentWorldTheme();
                        bool unlockedGoldThisTime = false;
                        {
                            for (int i = 0;
 i < worldThemesGoldInAll.Length;
 i++) {
                                if (theme == worldThemesGoldInAll[i]) {
                                    if (gameControllerInstance.hasGoldInAllLevelsForTheme(theme)) {
                                        unlockTrophy(worldThemesGoldInAllTrophies[i], false);
                                        unlockedGoldThisTime = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if (unlockedGoldThisTime) {
                            bool allThemesUnlocked = true;
                            {
                                for (int i = 0;
 i < worldThemesGoldInAllTrophies.Length;
 i++) {
                                    if (!gameControllerInstance.isTrophyUnlocked(trophyData, (int)worldThemesGoldInAllTrophies[i])) {
                                        allThemesUnlocked = false;
                                    }
                                }
                            }
                            if (allThemesUnlocked) {
                                unlockTrophy(TrophyReferenceId.GoldInAllLevels, false);
                            }
                        }
                    }
                }
                // World completion is checked whenever any medal is earned, not only an improved
                // one: normal worlds on their last level, bonus worlds once every level has a
                // medal.
                WorldType currentWorldType = gameControllerInstance.getCurrentWorldType();
                if (currentWorldType == WorldType.Normal) {
                    if (GameController.getInstance().isCurrentLevelLastInWorld()) {
                        unlockTrophy(gameControllerInstance.getCurrentWorldCompleteTrophy(), false);
                    }
                }
                else if (currentWorldType == WorldType.Bonus) {
                    if (gameControllerInstance.hasMedalInAllLevelsInCurrentWorld()) {
                        unlockTrophy(gameControllerInstance.getCurrentWorldCompleteTrophy(), false);
                    }
                }
            }
        }
        // One-time pass flagged by GameController: any theme whose gold trophy is missing but
        // whose levels all have gold gets it now, and the overall trophy follows if all four
        // themes end up unlocked. didCheckForGoldInAllTrophyBug then clears the flag.
        if (gameControllerInstance.shouldCheckForGoldInAllTrophyBug()) {
            Debug.Log("Checking for unawarded trophies...");
            bool allThemesUnlocked = true;
            {
                for (int i = 0;
 i < worldThemesGoldInAllTrophies.Length;
 i++) {
                    if (!gameControllerInstance.isTrophyUnlocked(trophyData, (int)worldThemesGoldInAllTrophies[i])) {
                        Debug.Log(RuntimeServices.op_Addition("  Checking theme: ", worldThemesGoldInAll[i]));
                        if (gameControllerInstance.hasGoldInAllLevelsForTheme(worldThemesGoldInAll[i])) {
                            Debug.Log(RuntimeServices.op_Addition("   Found a trophy to unlock! ", worldThemesGoldInAllTrophies[i]));
                            unlockTrophy(worldThemesGoldInAllTrophies[i], false);
                        }
                        else {
                            allThemesUnlocked = false;
                        }
                    }
                }
            }
            if (allThemesUnlocked && !gameControllerInstance.isTrophyUnlocked(trophyData, (int)TrophyReferenceId.GoldInAllLevels)) {
                Debug.Log(RuntimeServices.op_Addition("  Found a trophy to unlock! ", TrophyReferenceId.GoldInAllLevels));
                unlockTrophy(TrophyReferenceId.GoldInAllLevels, false);
            }
            gameControllerInstance.didCheckForGoldInAllTrophyBug();
        }
        if (goalReachedSound != null) {
            audio.PlayOneShot(goalReachedSound);
        }
        // At most one medal sound plays, on top of the goal sound.
        if (goldMedalSound != null && medal == Medal.Gold) {
            audio.PlayOneShot(goldMedalSound);
        }
        else if (silverMedalSound != null && medal == Medal.Silver) {
            audio.PlayOneShot(silverMedalSound);
        }
        else if (bronzeMedalSound != null && medal == Medal.Bronze) {
            audio.PlayOneShot(bronzeMedalSound);
        }
        int upgradeXpBoostId = upgradeData.getUpgradeIndexForReferenceId(UpgradeReferenceId.XPBoost);
        int xpBoostLevel = gameControllerInstance.getUpgradeCurrentLevel(upgradeData, upgradeXpBoostId);
        // XP is stars times the XPBoost multiplier, rounded; e.g. 10 stars at a multiplier of 1.5
        // give 15 XP.
        xpAwarded = Mathf.RoundToInt(starsPickedUp * upgradeData.getXPBoostMultiplier(xpBoostLevel));
        didLevelUp = gameControllerInstance.addToPlayerXP(xpAwarded);
        // Integer division pays one coin per three stars on top of the collected coins; e.g. 10
        // stars including 2 coins pays 2 + 3 = 5.
        int finalCoinsPickedUp = coinsPickedUp + starsPickedUp / 3;
        gameControllerInstance.addToPlayerAccountBalance(finalCoinsPickedUp);
        // Makes the next initCurrentLevel reroll the coins, whether this attempt succeeded or
        // failed.
        resetRandomSpawn = true;
        trophyPopup.emptyQueue();
        // Play time is added to the stored total only here, which is why Update adds playTime to
        // that total itself.
        GameController.getInstance().addToTotalPlayTime(playTime);
        levelComplete.StartCoroutine_Auto(levelComplete.showLevelComplete(header, forceHideNextButton, fadeAmount, medal, starsPickedUp, finalCoinsPickedUp, xpAwarded, unlockedTrophiesThisLevel, unlockedFrisbeesThisLevel, trophyData, frisbeeData, statsBox));
        Flurry.LogPlayedEvent(gameControllerInstance.getCurrentWorldName(), gameControllerInstance.getCurrentLevelName(), getCurrentFrisbeeName(), Enum.GetName(typeof(Medal), medal), false, starsPickedUp, playTime);
        enterState(LevelState.ShowingLevelEndScreen);
    }
    
    /// <summary>
    /// A level that unlocks a bonus frisbee does so on reaching the goal; the frisbee is listed for
    /// the end screen only when unlockFrisbee returns true, and a negative index from
    /// getFrisbeeIndexForRefId skips it.
    /// </summary>
    public virtual void frisbeeReachedGoal () {
        GameController gameControllerInstance = GameController.getInstance();
        if (levelState == LevelState.Playing) {
            FrisbeeReferenceId unlockedFrisbeeRefId = GameController.getInstance().getUnlockedFrisbeeRefIdForCurrentLevel();
            if (unlockedFrisbeeRefId != FrisbeeReferenceId.None) {
                int unlockedFrisbeeId = frisbeeData.getFrisbeeIndexForRefId(unlockedFrisbeeRefId);
                if (unlockedFrisbeeId >= 0) {
                    if (GameController.getInstance().unlockFrisbee(frisbeeData, unlockedFrisbeeId)) {
                        Flurry.LogEventWithAParameter("Unlock Bonus Frisbee", "Id", frisbeeData.getFrisbeeName(unlockedFrisbeeId));
                        unlockedFrisbeesThisLevel.Add(unlockedFrisbeeId);
                    }
                }
            }
            showLevelEndScreen(Strings.Get(StringID.END_LEVEL_COMPLETE), false, FADEAMOUNT_LEVELCOMPLETE, true);
        }
        else {
            Debug.LogError(RuntimeServices.op_Addition("Unexpected state: ", levelState));
        }
    }
    
    /// <summary>
    /// The Crashes trophy is counted before showLevelEndScreen, while still Playing; ring progress
    /// is then reset and the retry screen shows with no medal and no next button.
    /// </summary>
    public virtual void frisbeeCrashed () {
        if (levelState == LevelState.Playing) {
            if (levelFailSound != null) {
                audio.PlayOneShot(levelFailSound);
            }
            addToTrophyProgress(TrophyReferenceId.Crashes, 1, true);
            resetProgressOfRingTrophies();
            showLevelEndScreen(Strings.Get(StringID.END_LEVEL_TRY_AGAIN), true, FADEAMOUNT_CRASHED, false);
        }
        else {
            Debug.LogError(RuntimeServices.op_Addition("Unexpected state: ", levelState));
        }
    }
    
    /// <summary>
    /// Same as a crash but without the Crashes trophy and with the full fade amount.
    /// </summary>
    public virtual void frisbeeFlewOutOfWorldBounds () {
        if (levelState == LevelState.Playing) {
            if (levelFailSound != null) {
                audio.PlayOneShot(levelFailSound);
            }
            resetProgressOfRingTrophies();
            showLevelEndScreen(Strings.Get(StringID.END_LEVEL_FLEW_TOO_FAR), true, FADEAMOUNT_OUTOFBOUNDS, false);
        }
        else {
            Debug.LogError(RuntimeServices.op_Addition("Unexpected state: ", levelState));
        }
    }
    
    /// <summary>
    /// A second call while paused does nothing. Setting timeScale to 0 zeroes Time.deltaTime, which
    /// freezes play time, physics and the speedzone pulse.
    /// </summary>
    private void enterPause () {
        if (!paused) {
            prePauseTimeScale = Time.timeScale;
            Time.timeScale = (float)0;
            paused = true;
            screenFader.fadeToColor(SCREENFADER_PAUSE_COLOR, SCREENFADER_PAUSE_TIME, true, Globals.SCREENFADER_GUIZ_BEHIND_GUI);
            pauseMenu.show();
        }
    }
    
    /// <summary>
    /// Clears the overlay and menu at once, but while Playing waits for the resume countdown
    /// coroutine before restoring the saved time scale; paused stays true until then.
    /// </summary>
    private IEnumerator exitPause () {
        if (paused && !isExitingPause) {
            isExitingPause = true;
            screenFader.fadeToClear(SCREENFADER_PAUSE_TIME);
            pauseMenu.hide();
            if (levelState == LevelState.Playing) {
                // Stopping the countdown's own coroutines first keeps an earlier countdown from
                // running alongside the new one.
                resumeCountdown.StopAllCoroutines();
                yield return resumeCountdown.StartCoroutine_Auto(resumeCountdown.show());
            }
            Time.timeScale = prePauseTimeScale;
            isExitingPause = false;
            paused = false;
        }
    }
    
    /// <summary>
    /// The exit runs as a coroutine on this object, so initCurrentLevel's StopAllCoroutines can cut
    /// it off; that method resets paused and isExitingPause itself.
    /// </summary>
    public virtual void togglePause () {
        if (!paused) {
            enterPause();
        }
        else {
            StartCoroutine_Auto(exitPause());
        }
    }
    
    /// <summary>
    /// After the last level of a world, returns to the main menu on the next world, clamped to the
    /// last index; e.g. with 4 worlds, finishing world index 3 selects min(4, 3) = 3.
    /// </summary>
    public virtual void nextLevelButtonTapped () {
        GameController gameControllerInstance = GameController.getInstance();
        if (gameControllerInstance.isCurrentLevelLastInWorld()) {
            int nextWorldToSelect = Mathf.Min(gameControllerInstance.getCurrentWorld() + 1, gameControllerInstance.getWorldCount() - 1);
            StartCoroutine_Auto(loadMainMenu(nextWorldToSelect));
        }
        else {
            StartCoroutine_Auto(loadNextLevel());
        }
    }
    
    /// <summary>
    /// The three loaders share one pattern: fade to the loading colour, wait frame by frame until
    /// the fader stops, then ask GameController to change scene.
    /// </summary>
    public virtual IEnumerator loadNextLevel () {
        screenFader.fadeToColor(Globals.SCREENFADER_LOADING_COLOR, FADEAMOUNT_CRASHED, true, 1000.0f);
        while (screenFader.isFading()) {
            yield return null;
        }
        GameController.getInstance().loadNextLevel();
    }
    
    /// <summary>
    /// Overload for callers that only need a plain call; it reopens the menu on the current world.
    /// </summary>
    public virtual void loadMainMenu () {
        StartCoroutine_Auto(loadMainMenu(GameController.getInstance().getCurrentWorld()));
    }
    
    public virtual IEnumerator loadMainMenu (int worldMenuToShow) {
        screenFader.fadeToColor(Globals.SCREENFADER_LOADING_COLOR, FADEAMOUNT_CRASHED, true, 1000.0f);
        while (screenFader.isFading()) {
            yield return null;
        }
        GameController.getInstance().loadMainMenuAndGoToWorld(worldMenuToShow);
    }
    
    public virtual IEnumerator loadMainMenuAndGoToShop () {
        screenFader.fadeToColor(Globals.SCREENFADER_LOADING_COLOR, FADEAMOUNT_CRASHED, true, 1000.0f);
        while (screenFader.isFading()) {
            yield return null;
        }
        GameController.getInstance().loadMainMenuAndGoToShop();
    }
    
    /// <summary>
    /// Logs when called before initCurrentLevel has created the frisbee, and returns null in that
    /// case.
    /// </summary>
    public virtual FrisbeeBehaviour getFrisbee () {
        if (frisbeeBehaviour == null) {
            Debug.LogError("frisbee not created yet");
        }
        return frisbeeBehaviour;
    }
    
    /// <summary>
    /// Hiding the tutorial leads straight into the start screen.
    /// </summary>
    public virtual void tutorialDidHide () {
        if (levelState == LevelState.ShowingTutorial) {
            enterState(LevelState.ShowingLevelStartScreen);
        }
        else {
            Debug.LogError(RuntimeServices.op_Addition("Unexpected state: ", levelState));
        }
    }
    
    /// <summary>
    /// Locates the controller through a GameObject named GameSceneController; returns null with an
    /// error when that object is missing.
    /// </summary>
    public static GameSceneController findController () {
        GameObject multiDisplayTimeControllerObject = GameObject.Find("GameSceneController");
        GameSceneController result;
        if (multiDisplayTimeControllerObject == null) {
            Debug.LogError("No \'GameSceneController\' object found in scene");
            result = null;
        }
        else {
            result = (GameSceneController)((GameSceneController)multiDisplayTimeControllerObject.GetComponent(typeof(GameSceneController)));
        }
        return result;
    }
    
    public virtual float getPlayTime () {
        return playTime;
    }
    
    /// <summary>
    /// Uses the frisbee currently selected in GameController.
    /// </summary>
    public virtual string getCurrentFrisbeeName () {
        return frisbeeData.getFrisbeeName(GameController.getInstance().getCurrentFrisbee());
    }
    
    /// <summary>
    /// Unity calls this when the app is suspended; only a running level is paused, and returning to
    /// the app does not resume it.
    /// </summary>
    public virtual void OnApplicationPause (bool pause) {
        if (pause && levelState == LevelState.Playing) {
            enterPause();
        }
    }
}
