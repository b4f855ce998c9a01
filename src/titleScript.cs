/*
 * Title screen controller. Awake starts the ad service on iOS and Android. Start fades in from an
 * opaque overlay, places the buttons on a first run, and shows either an offline label or a shared
 * total fetched from a remote "Score" object. The start button fades out and loads Main with
 * REPLAY 0. The special button plays a rewarded video, and only a fully watched video leads to the
 * same load with REPLAY 1, which stageBuild reads to skip straight to the last stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.Advertisements;


public class titleScript : MonoBehaviour
{
    private publicAction act;
    public GameObject[] buttons;
    public Text worldScoreText;

    void Awake()
    {
        if (Advertisement.isSupported)
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    Advertisement.Initialize("YOUR_IOS_GAME_ID");
                    break;
                case RuntimePlatform.Android:
                    Advertisement.Initialize("YOUR_ANDROID_GAME_ID");
                    break;
                default:
                    break;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        act = this.GetComponent<publicAction>();

        // With ONCE at its default of 0, button 0 moves to y -210 and button 1 far down to -1000.
        // Zero durations make both moves instant.
        if(PlayerPrefs.GetInt("ONCE", 0) == 0)
        {
            act.moveTo(buttons[0], 0, -210f, 0);
            act.moveTo(buttons[1], 0, -1000f, 0);
        }

        // Skips the fetch when there is no network. A failed fetch shows the same label.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            worldScoreText.text = "おふらいん";
        }
        else
        {
            NCMB.NCMBObject obj = new NCMB.NCMBObject("Score");
            obj.ObjectId = "4xggpc7VKHOYbRE5";
            // The label is written only when the fetch completes, and keeps its previous text
            // until then.
            obj.FetchAsync((NCMB.NCMBException e) =>
            {
                if (e != null)
                {
                    worldScoreText.text = "おふらいん";
                }
                else
                {
                    worldScoreText.text = "みんな　で　" + obj["score"] + "人　ほろぼした";
                }
            });
        }

        RectTransform fadeLogo = newImage();
        fadeLogo.SetParent(this.GetComponent<RectTransform>());
        fadeLogo.transform.SetAsLastSibling();
        fadeLogo.GetComponent<CanvasGroup>().alpha = 1;
        act.fade(fadeLogo.gameObject, 1, 0, 3, true);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void startButton()
    {
        StartCoroutine(start(false));
    }

    public void specialStartButton()
    {
        ads();
    }

    IEnumerator start(bool special)
    {

        RectTransform fadeImage = newImage();
        fadeImage.SetParent(this.GetComponent<RectTransform>());
        fadeImage.transform.SetAsLastSibling();
        fadeImage.GetComponent<CanvasGroup>().alpha = 0;
        act.fade(fadeImage.gameObject, 0, 1, 3, false);
        yield return new WaitForSeconds(3);
        // REPLAY is written after the 3-second fade, just before the scene load that reads it.
        if(special)
        {
            PlayerPrefs.SetInt("REPLAY", 1);
        }
        else
        {
            PlayerPrefs.SetInt("REPLAY", 0);
        }
        SceneManager.LoadScene("Main");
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

    void ads()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions showOptions = new ShowOptions();
            // Only Finished starts the game. Failed, skipped or any other result leaves the player
            // on the title screen.
            showOptions.resultCallback = result =>
            {
                switch (result)
                {
                    case ShowResult.Failed:
                        break;
                    case ShowResult.Finished:
                        StartCoroutine(start(true));
                        break;
                    default:
                        break;
                }
            };
            Advertisement.Show("rewardedVideo", showOptions);
        }
        else
        {
            worldScoreText.text = "おふらいん";
            // The zero-duration move completes before the next call reads its start position, so
            // the label snaps to y 400 and then slides to 320 over one second.
            act.moveTo(worldScoreText.gameObject, 242, 400, 0);
            act.moveTo(worldScoreText.gameObject, 242, 320, 1);
        }
    }
}
