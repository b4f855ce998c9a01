/*
 * Runs the end-of-game canvas. On start it lays a full-canvas image over everything and fades it
 * from opaque to clear. Each button handler records a replay flag in PlayerPrefs, fades a new
 * overlay in, and then loads a scene. All fades go through the publicAction component on the same
 * object, which Start stores in act before any button can use it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class mainCanvasScript : MonoBehaviour
{
    private publicAction act;

    void Start()
    {
        act = this.GetComponent<publicAction>();

        RectTransform fadeLogo = newImage();
        fadeLogo.SetParent(this.GetComponent<RectTransform>());
        // As the last sibling it draws above every other child of the canvas, so the overlay
        // covers the buttons.
        fadeLogo.transform.SetAsLastSibling();
        fadeLogo.GetComponent<CanvasGroup>().alpha = 1;
        // Passing true makes publicAction destroy the overlay once it reaches zero alpha, so it no
        // longer sits over the buttons.
        act.fade(fadeLogo.gameObject, 1, 0, 3, true);

    }

    public void replayButton()
    {
        // stageBuild reads REPLAY: 0 plays all three stages in order, while 1 skips straight to
        // the last one.
        PlayerPrefs.SetInt("REPLAY", 0);
        StartCoroutine(transit("Main"));
    }


    public void titleButton()
    {
        StartCoroutine(transit("Title"));
    }

    public void specialReplayButton()
    {
        PlayerPrefs.SetInt("REPLAY",1);
        StartCoroutine(transit("Main"));
    }


    IEnumerator transit(string scene)
    {

        RectTransform fadeImage = newImage();
        fadeImage.SetParent(this.GetComponent<RectTransform>());
        fadeImage.transform.SetAsLastSibling();
        fadeImage.GetComponent<CanvasGroup>().alpha = 0;
        // Overlay starts clear and fades to fully opaque over 3 seconds.
        act.fade(fadeImage.gameObject, 0, 1, 3, false);
        // The wait matches the 3-second fade, so the scene changes only once the screen is fully
        // covered.
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene(scene);

    }

    public RectTransform newImage()
    {

        RectTransform obj = new GameObject().AddComponent<RectTransform>();
        obj.gameObject.AddComponent<CanvasGroup>();
        obj.localScale = Vector2.one;
        obj.sizeDelta = new Vector2(1280, 720);
        obj.localPosition = Vector2.zero;
        obj.gameObject.AddComponent<Image>();

        return obj;
    }
}
