/*
 * Makes one 480 by 320 texture for each of the eight pages in Awake. show keeps the listener,
 * activates the object and makes page 0 the only active page. Each touch that begins moves Update
 * one page on. A tap on the last page deactivates the object and its children through init, then
 * sends tutorialDidHide to the listener, which need not have that method.
 */
using System;
using UnityEngine;

/// <summary>
/// The tutorial's pages, the tutorial textures in order. A tap shows the next page; after the last
/// the tutorial hides and tells its listener.
/// </summary>
[Serializable]
public class TutorialBehaviour : MonoBehaviour {

    private static readonly StringID[] pageTextures = new StringID[] {StringID.TEXTURE_TUTORIAL_1, StringID.TEXTURE_TUTORIAL_2_1, StringID.TEXTURE_TUTORIAL_2_2, StringID.TEXTURE_TUTORIAL_3, StringID.TEXTURE_TUTORIAL_4_1, StringID.TEXTURE_TUTORIAL_4_2, StringID.TEXTURE_TUTORIAL_4_3, StringID.TEXTURE_TUTORIAL_4_4};

    private GUITexture[] pages;

    private int currentPage;

    private GameObject listener;

    public virtual void Awake () {
        pages = Array.ConvertAll(pageTextures, id => Globals.addTexture(gameObject, id, new Rect(0, 0, 480, 320)));
    }

    public virtual void init () {
        gameObject.SetActiveRecursively(false);
    }

    public virtual void show (GameObject listener) {
        this.listener = listener;
        gameObject.active = true;
        showPage(0);
    }

    private void showPage (int page) {
        currentPage = page;
        for (int i = 0; i < pages.Length; i++) {
            pages[i].gameObject.active = i == page;
        }
    }

    public virtual void Update () {
        CustomTouch touch = Globals.getFirstTouch();
        if (touch != null && touch.phase == TouchPhase.Began) {
            // With eight pages, a tap on page 7 gives 8, which is not below 8, so that tap ends
            // the tutorial instead of turning the page.
            if (currentPage + 1 < pages.Length) {
                showPage(currentPage + 1);
            }
            else {
                // Once the object is inactive, Update no longer runs, so no later tap is read
                // until show is called again.
                init();
                listener.SendMessage("tutorialDidHide", null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
