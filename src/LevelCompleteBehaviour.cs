/*
 * Builds its backdrop, texts and three buttons as children in Awake, and init keeps them hidden
 * until the controller calls showLevelComplete. That coroutine hides the stats box and shows the
 * header over a backdrop darkened by fadeAmount. After half a real second it fills in medal,
 * stars, coins, XP and unlocks and shows everything. Update checks taps each frame and forwards
 * the first button hit to GameSceneController; Next and Menu hide the buttons first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level end screen: the header, then what the run won, and the Next, Retry and Menu buttons.
/// </summary>
[Serializable]
public class LevelCompleteBehaviour : MonoBehaviour {

    private const float RESULTS_DELAY = 0.5f;

    private GUITexture backdrop;

    private GUIText headerText;

    private GUIText medalText;

    private GUIText starsText;

    private GUIText coinsText;

    private GUIText xpText;

    private GUIText trophiesText;

    private GUIText frisbeesText;

    private GUITexture nextButton;

    private GUITexture retryButton;

    private GUITexture menuButton;

    private GameSceneController controller;

    public virtual void Awake () {
        controller = GameSceneController.findController();
        backdrop = (GUITexture)gameObject.AddComponent(typeof(GUITexture));
        headerText = Globals.addText(gameObject);
        medalText = Globals.addText(gameObject);
        starsText = Globals.addText(gameObject);
        coinsText = Globals.addText(gameObject);
        xpText = Globals.addText(gameObject);
        trophiesText = Globals.addText(gameObject);
        frisbeesText = Globals.addText(gameObject);
        // The buttons sit 100 pixels apart on one row at y 20, with Menu at x 100, then Retry,
        // then Next.
        nextButton = Globals.addTexture(gameObject, StringID.TEXTURE_PLAY_BUTTON, new Rect(300, 20, 64, 64));
        retryButton = Globals.addTexture(gameObject, StringID.TEXTURE_BACK_BUTTON, new Rect(200, 20, 64, 64));
        menuButton = Globals.addTexture(gameObject, StringID.TEXTURE_HOME_BUTTON, new Rect(100, 20, 64, 64));
    }

    public virtual void init () {
        StopAllCoroutines();
        gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// fadeAmount darkens the game behind the screen. The in-game stats box is hidden while the
    /// screen shows.
    /// </summary>
    public virtual IEnumerator showLevelComplete (string header, bool forceHideNextButton, float fadeAmount, Medal medal, int stars, int coins, int xp, List<int> unlockedTrophies, List<int> unlockedFrisbees, TrophyData trophyData, FrisbeeData frisbeeData, StatsBox2DBehaviour statsBox) {
        statsBox.gameObject.SetActiveRecursively(false);
        // Deactivates all children, then reactivates only this object, so the backdrop shows while
        // every text and button stays hidden until the results are filled in.
        gameObject.SetActiveRecursively(false);
        gameObject.active = true;
        // Black with alpha fadeAmount: 0 leaves the game fully visible and 1 covers it.
        backdrop.color = new Color(0, 0, 0, fadeAmount);
        headerText.text = header;
        headerText.gameObject.active = true;
        yield return StartCoroutine_Auto(Globals.waitForRealSeconds(RESULTS_DELAY));
        // Any medal other than gold, silver or bronze leaves this line empty.
        medalText.text = medal == Medal.Gold ? Strings.Get(StringID.GOLD_MEDAL) : medal == Medal.Silver ? Strings.Get(StringID.SILVER_MEDAL) : medal == Medal.Bronze ? Strings.Get(StringID.BRONZE_MEDAL) : "";
        starsText.text = "Stars: " + stars;
        // Singular only for exactly one coin: 1 gives COIN, while 0 or 2 give COINS.
        coinsText.text = "+" + coins + " " + Strings.Get(coins == 1 ? StringID.COIN : StringID.COINS);
        xpText.text = "+" + xp + " XP";
        // Ids become display names through the data prefabs; with no ids the line stays empty
        // instead of showing a bare header.
        List<string> names = unlockedTrophies.ConvertAll(trophyData.getTrophyName);
        trophiesText.text = names.Count == 0 ? "" : Strings.Get(StringID.END_LEVEL_NEW_TROPHY_HEADER) + " " + string.Join(", ", names);
        names = unlockedFrisbees.ConvertAll(frisbeeData.getFrisbeeName);
        frisbeesText.text = names.Count == 0 ? "" : Strings.Get(StringID.END_LEVEL_NEW_FRISBEE_HEADER) + " " + string.Join(", ", names);
        // Activating recursively also turns on the Next button, so it is switched off right after
        // when forceHideNextButton is set.
        gameObject.SetActiveRecursively(true);
        nextButton.gameObject.active = !forceHideNextButton;
    }

    public virtual void Update () {
        // The else-if chain handles at most one button per frame. tappedOn needs an active button
        // and a touch that began this frame, so hidden buttons ignore taps.
        if (Globals.tappedOn(nextButton)) {
            hideButtons();
            controller.nextLevelButtonTapped();
        }
        else if (Globals.tappedOn(retryButton)) {
            controller.reloadLevel();
        }
        else if (Globals.tappedOn(menuButton)) {
            hideButtons();
            controller.loadMainMenu();
        }
    }

    /// <summary>A scene is loading behind the fade, so no second tap may start another load.</summary>
    private void hideButtons () {
        nextButton.gameObject.active = false;
        retryButton.gameObject.active = false;
        menuButton.gameObject.active = false;
    }
}
