/*
 * Builds the scene each world needs. register stores one builder per world in Host.scenes under
 * the world's scene name. build then makes the camera, the controller object with every prefab,
 * colour, mesh and sound slot filled, one root per level with its stars, and the
 * GlobalGameplayObjects object. Prefabs come from prefab and texturePrefab, which pass new objects
 * to Host.prefab. FrisbeeData's in-game list is derived from the controller's disc prefab, so that
 * slot must be filled first. The world's level list decides how many roots are made and what they
 * are called.
 */
using System;
using UnityEngine;

/// <summary>
/// What each world's scene holds, as the engine would load it from the scene file (scene files are
/// engine data and are not written): the main camera, the GameSceneController object with its
/// prefabs, sounds and materials, the level roots with their stars, and GlobalGameplayObjects.
/// The prefabs are kept out of the scene. Art and sounds are blank placeholders.
/// </summary>
public class ExampleScenes {

    /// <summary>
    /// Every level root gets exactly this many Star children, whatever the level's medal thresholds
    /// are.
    /// </summary>
    public const int STARS_PER_LEVEL = 5;

    /// <summary>
    /// The pause button's pixel inset: 32 by 32 pixels with its corner at (440, 280).
    /// </summary>
    public static readonly Rect PAUSE_BUTTON_INSET = new Rect(440, 280, 32, 32);

    /// <summary>
    /// Program calls this before loading the first scene. Host.scenes is keyed by name, so two
    /// worlds with the same sceneName would keep only the last builder.
    /// </summary>
    public static void register () {
        foreach (GameController.World world in GameController.getInstance().worlds) {
            // The lambda captures this local, so each stored builder builds its own world.
            GameController.World sceneWorld = world;
            Host.scenes[world.sceneName] = () => build(sceneWorld);
        }
    }

    /// <summary>
    /// Creates a live object with the given components and returns whatever Host.prefab gives back
    /// for it; that result is what goes into the controller's slots.
    /// </summary>
    private static GameObject prefab (string name, params Type[] components) {
        return Host.prefab(new GameObject(name, components));
    }

    /// <summary>
    /// A GUITexture prefab with a blank texture named like the prefab, tinted mid grey; alpha sets
    /// its opacity, e.g. 1.0 for the pause button and 0.5 for the tap helpers.
    /// </summary>
    private static GameObject texturePrefab (string name, Rect pixelInset, float alpha) {
        GameObject texturePrefab = prefab(name, typeof(GUITexture));
        texturePrefab.guiTexture.texture = new Texture {name = name};
        texturePrefab.guiTexture.pixelInset = pixelInset;
        texturePrefab.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, alpha);
        return texturePrefab;
    }

    /// <summary>
    /// The controller component is fetched right after its object is made so its slots can be
    /// filled, and frisbeePrefab is set before FrisbeeData's list is derived from it.
    /// </summary>
    private static void build (GameController.World world) {
        new GameObject("Main Camera", typeof(Camera), typeof(CameraScript));
        GameObject controllerObject = new GameObject("GameSceneController", typeof(AudioSource), typeof(ScreenFader), typeof(GameSceneController));
        GameSceneController controller = (GameSceneController)controllerObject.GetComponent(typeof(GameSceneController));
        controller.frisbeePrefab = prefab("Frisbee", typeof(FrisbeeBehaviour));
        GameObject frisbeeDataPrefab = prefab("FrisbeeData", typeof(FrisbeeData));
        FrisbeeData frisbeeData = (FrisbeeData)frisbeeDataPrefab.GetComponent(typeof(FrisbeeData));
        // One entry per disc name, each the same Frisbee prefab: four names give four entries, so
        // any disc id from 0 to 3 instantiates the same blank disc.
        frisbeeData.ingamePrefabs = Array.ConvertAll(frisbeeData.frisbeeNames, frisbeeName => controller.frisbeePrefab);
        controller.frisbeeDataPrefab = frisbeeDataPrefab;
        controller.dropShadowPrefab = prefab("DropShadow");
        controller.trophyDataPrefab = prefab("TrophyData", typeof(TrophyData));
        controller.upgradeDataPrefab = prefab("UpgradeData", typeof(UpgradeData));
        controller.levelStartScreenPrefab = prefab("LevelStartScreen", typeof(GUILevelStartBehaviour));
        controller.levelCompletePrefab = prefab("LevelComplete", typeof(LevelCompleteBehaviour));
        controller.pauseButtonPrefab = texturePrefab("pause_button", PAUSE_BUTTON_INSET, 1.0f);
        controller.pauseMenuPrefab = prefab("PauseMenu", typeof(PauseMenuBehaviour));
        controller.resumeCountdownPrefab = prefab("ResumeCountdown", typeof(ResumeCountdownBehaviour));
        controller.trophyPopupPrefab = prefab("TrophyPopup", typeof(GUITrophyPopupBehaviour));
        controller.statsBoxPrefab = prefab("StatsBox", typeof(StatsBox2DBehaviour));
        controller.tutorialPrefab = prefab("Tutorial", typeof(TutorialBehaviour));
        controller.loadingScreenPrefab = prefab("LoadingScreen");
        // The two tap helpers are 80 pixels square, one at x 0 and one at x 400, both half
        // transparent.
        controller.tapHelperLeftPrefab = texturePrefab("tap_helper_left", new Rect(0, 0, 80, 80), 0.5f);
        controller.tapHelperRightPrefab = texturePrefab("tap_helper_right", new Rect(400, 0, 80, 80), 0.5f);
        controller.speedzoneMaterial = new Material();
        controller.speedzoneColorLeisure = new Color(0.2f, 0.8f, 0.2f, 1);
        controller.speedzoneColorWestern = new Color(0.9f, 0.5f, 0.1f, 1);
        controller.speedzoneColorPirate = new Color(0.1f, 0.4f, 0.9f, 1);
        controller.speedzoneColorSnow = new Color(0.8f, 0.9f, 1.0f, 1);
        controller.starCoinMesh = new Mesh {name = "Coin"};
        controller.starCoinMaterial = new Material {name = "Coin"};
        controller.goalReachedSound = new AudioClip();
        controller.goldMedalSound = new AudioClip();
        controller.silverMedalSound = new AudioClip();
        controller.bronzeMedalSound = new AudioClip();
        controller.starPickupSound = new AudioClip();
        controller.coinPickupSound = new AudioClip();
        controller.levelFailSound = new AudioClip();
        controller.pauseButtonSound = new AudioClip();
        // The array holds one root per level in world.levels order, each named from the level's
        // rootObjectName: Level1, Level2 and Level3 for every world made by the World constructor.
        LevelRootObjects levelRoots = (LevelRootObjects)new GameObject("LevelRootObjects", typeof(LevelRootObjects)).GetComponent(typeof(LevelRootObjects));
        levelRoots.levelRootObjects = Array.ConvertAll(world.levels, level => new GameObject(level.rootObjectName));
        foreach (GameObject levelRoot in levelRoots.levelRootObjects) {
            for (int i = 0; i < STARS_PER_LEVEL; i++) {
                // Each star gets a mesh, a renderer and starScript, and is parented under its
                // level root so it belongs to that level.
                GameObject star = new GameObject("Star", typeof(MeshFilter), typeof(Renderer), typeof(starScript));
                star.transform.parent = levelRoot.transform;
                ((MeshFilter)star.GetComponent(typeof(MeshFilter))).mesh = new Mesh {name = "Star"};
                ((Renderer)star.GetComponent(typeof(Renderer))).material = new Material {name = "Star"};
            }
        }
        new GameObject("GlobalGameplayObjects");
    }
}
