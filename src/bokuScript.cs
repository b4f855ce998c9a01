/*
 * Runs the player's monster: it reads mouse or touch input to charge and aim a particle blast,
 * drains life into a death sequence, and shows a shared world tally stored through NCMB. A press
 * starts attackSetup, which fills a charge gauge until release; Update aims the blast on release,
 * and attackSetup then fires it with a strength set by the charge. When life reaches zero, dead
 * offers one rewarded-video continue with a five-second countdown, and end then posts the kill
 * count. In auto mode autoSetup replaces input and aims at the target an eyeScript picks. The
 * shared flags touch, attackCharge, alive, continueDelay and continueBlock coordinate these
 * coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections;
using System;
using NCMB;
using System.IO;
public class bokuScript : MonoBehaviour
{
    /// <summary>
    /// Running kill count; other scripts add to it, and Update redraws the label when it changes.
    /// </summary>
    public int human;
    public bool alive = true;
    /// <summary>
    /// Tween helper found on the player-tagged object in Start; every animation below goes through
    /// it.
    /// </summary>
    private publicAction act;
    AnimationCurve nomalAnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public ParticleSystem attack;
    public RectTransform canvasRect;
    public RectTransform attackPoint;
    public GameObject[] circle;
    float maxLife = 500;
    [NonSerialized] public float life = 500;
    public Slider lifeMeter;
    public GameObject endGroup;
    public AudioSource sePlayer;
    public GameObject[] circles;
    public GameObject continueGroup;
    public Text worldScoreText;
    /// <summary>
    /// True while the button is held; attackSetup watches it to know when the charge ends.
    /// </summary>
    bool attackCharge = false;
    /// <summary>
    /// Last count written to humanText, so the label is only rebuilt when human changes.
    /// </summary>
    int memoryHuman = 0;
    public Text humanText;
    int capCount = 0;
    /// <summary>
    /// True while the continue countdown runs; a continue press clears it, which stops the
    /// countdown and keeps it from calling end.
    /// </summary>
    bool continueDelay;
    /// <summary>
    /// Set once the continue offer has been taken or has timed out, so later presses do nothing.
    /// </summary>
    bool continueBlock;
    /// <summary>
    /// Allows one continue per run; a second death goes straight to end.
    /// </summary>
    bool lifeOnce = true;
    float attackGageStartTime;
    public GameObject upperGroup;
    public GameObject lowerGroup;
    public GameObject eyeGroup;
    public bool auto;
    /// <summary>
    /// False while an attack coroutine runs, so a new press cannot start a second one.
    /// </summary>
    bool touch = true;
    void Awake()
    {
        // Ads are initialized only on supported iOS or Android players.
        if (Advertisement.isSupported)
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    Advertisement.Initialize("IOS_GAME_ID");
                    break;
                case RuntimePlatform.Android:
                    Advertisement.Initialize("ANDROID_GAME_ID");
                    break;
            }
    }

    void Start()
    {
        act = GameObject.FindWithTag("player").GetComponent<publicAction>();
        StartCoroutine(keepMovement());
        if (auto) StartCoroutine(autoSetup());
    }

    void Update()
    {
        // Right click saves numbered screenshots (cap0, cap1, ...) in any mode.
        if (Input.GetMouseButtonDown(1))//thumbnail
        {
            Application.CaptureScreenshot("cap" + capCount);
            capCount++;
        }

        // In auto mode autoSetup drives attacks, so player input and the death check are skipped.
        if (auto) return;
        if (alive)
        {
            // touchPhase returns Canceled when nothing touches the screen, so with no finger down
            // only the mouse half of each test can match.
            if (Input.GetMouseButtonDown(0) || touchPhase() == TouchPhase.Began)
            {
                if (touch)
                {
                    attackCharge = true;
                    StartCoroutine(attackSetup());
                }
            }
            if (Input.GetMouseButton(0) || touchPhase() == TouchPhase.Moved)
            {
                Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                attackPoint.transform.position = new Vector3(mousePos.x, mousePos.y, 0);
            }
            if (Input.GetMouseButtonUp(0) || touchPhase() == TouchPhase.Ended)
            {
                if (attackCharge)
                {
                    Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // Atan2 takes x before y, giving the pointer's angle from the up axis; e.g. a
                    // point straight right of the emitter gives 90 degrees, so the emitter is set
                    // to Euler(0, 90, 0).
                    float rad = Mathf.Atan2(pos.x - attack.transform.position.x, pos.y - attack.transform.position.y);
                    float angle = rad * Mathf.Rad2Deg;
                    attack.transform.rotation = Quaternion.Euler(angle - 90, 90, 0);
                    // Clearing attackCharge releases attackSetup's wait, and it fires in the
                    // direction just set.
                    attackCharge = false;
                    sePlayer.Play();
                }
            }
            lifeMeter.value = life / maxLife;
            // alive turns false here, so the dead coroutine starts only once.
            if(life <= 0)
            {
                alive = false;
                StartCoroutine(dead());
            }
        }
        if(memoryHuman != human)
        {
            humanText.text = human + "人　ほろぼした";
            memoryHuman = human;
        }
    }
    /// <summary>
    /// Reports the first touch's phase, or Canceled as a neutral value when there are no touches.
    /// </summary>
    TouchPhase touchPhase()
    {
        if (Input.touchCount > 0)
        {
            return Input.GetTouch(0).phase;
        }
        else
        {
            return TouchPhase.Canceled;
        }
    }

    /// <summary>
    /// Darkens the monster, then either offers a continue or ends the run.
    /// </summary>
    IEnumerator dead()
    {
        act.coloration(gameObject, 0, 0, 0, 255, 3);
        if (lifeOnce)
        {
            lifeOnce = false;
            continueDelay = true;
            // The continue panel slides in over five seconds; the countdown starts after it
            // arrives.
            act.moveTo(continueGroup, 0, 0, 5);
            yield return new WaitForSeconds(5);
            float startTime = Time.time;
            float duration = 5.0f;
            // The loop ends early if continuedButton clears continueDelay. Example: 2 s in,
            // circleDisplay gets 1 - 2/5 = 0.6.
            while (Time.time - startTime <= duration && continueDelay)
            {
                circleDisplay(1 - (Time.time - startTime) / duration);
                yield return 0;
            }

            // Time ran out with no continue, so the offer is closed and the run ends.
            if (continueDelay)
            {
                continueBlock = true;
                end();
            }
            act.moveTo(continueGroup, 0, -450, 5);
        }
        else
        {
            yield return 0;
            end();
        }
    }
    /// <summary>
    /// Shows the shared world total, or an offline text when there is no network or the fetch
    /// fails, then slides in the end screen.
    /// </summary>
    void end()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)//off line
        {
            worldScoreText.text = "おふらいん";
        }
        else//on line
        {

            // Fetches the shared Score record, adds this run's count to its score field and saves
            // it; the label is set inside the callback once the fetch answers.
            var obj = new NCMBObject("Score");

            obj.ObjectId = "4xggpc7VKHOYbRE5";
            obj.FetchAsync((NCMBException e) =>
            {
                if (e != null)
                {
                    worldScoreText.text = "おふらいん";
                }
                else
                {
                    obj.Increment("score", human);
                    obj.SaveAsync();
                    worldScoreText.text = "みんな　で　" + obj["score"] + "人　ほろぼした";
                }
            });
        }
        PlayerPrefs.SetInt("ONCE", 1);
        act.moveTo(worldScoreText.gameObject, 0, 300, 6);
        act.moveTo(endGroup, 0, 0, 6);
    }
    IEnumerator attackSetup()
    {
        // Blocks new presses until the blast finishes at the end of this coroutine.
        touch = false;
        float duration = 1.0f;
        float length = 0;
        attackGageStartTime = Time.time;
        // The gauge circles turn from 0 to 180 degrees over one second while held; length keeps
        // the charge fraction, 0 to 1.
        while (attackCharge && Time.time - attackGageStartTime <= duration)
        {
            foreach (GameObject cir in circle)
            {
                float angle = 180 * nomalAnimationCurve.Evaluate((Time.time - attackGageStartTime) / duration);
                cir.transform.rotation = Quaternion.Euler(0, 0, angle);
                length = nomalAnimationCurve.Evaluate((Time.time - attackGageStartTime) / duration);
            }
            yield return 0;
        }
        // Held the full second: pin the gauge at 180 degrees and full charge.
        if (attackCharge)
        {
            foreach (GameObject cir in circle)
            {
                cir.transform.rotation = Quaternion.Euler(0, 0, 180);
                length = 1.0f;
            }
        }
        while (attackCharge)
        {
            yield return 0;
        }
        // Example: releasing at half charge, length 0.5 gives 900 particles, gravity modifier 0.9
        // and a 1.9 s blast; full charge gives 1500, 0.3 and 2.8 s.
        attack.maxParticles = Mathf.RoundToInt(300 + 1200 * length);
        attack.gravityModifier = 1.5f - 1.2f * length;
        attack.Play();
        duration = 1.0f + 1.8f * length;
        foreach (GameObject cir in circle)
        {
            // Turns each gauge circle back to zero over the blast time, so the gauge empties as
            // the blast plays.
            act.rotateBy(cir, -cir.transform.localEulerAngles.z, duration);
        }
        attackGageStartTime = Time.time;
        while (Time.time - attackGageStartTime <= duration)
        {
            if (!auto)
            {
                Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                attackPoint.transform.position = new Vector3(mousePos.x, mousePos.y, 0);
                yield return 0;
            }
            else yield return 0;
        }
        touch = true;
    }

    /// <summary>
    /// Heartbeat: while alive, each 0.9 s cycle pulses the lower body, the whole body and the upper
    /// body; while dead it only waits frame by frame.
    /// </summary>
    IEnumerator keepMovement()
    {
        while (true)
        {
            if (!alive)
            {
                yield return 0;
                continue;
            }
            yield return new WaitForSeconds(0.5f);
            act.scaleTo(lowerGroup, 1.05f, 1, 0.1f);
            act.scaleTo(gameObject, 1.24f, 1.26f, 0.1f);
            yield return new WaitForSeconds(0.1f);
            act.scaleTo(upperGroup, 1.05f, 1, 0.1f);
            yield return new WaitForSeconds(0.1f);
            act.scaleTo(lowerGroup, 1.00f, 1, 0.2f);
            yield return new WaitForSeconds(0.2f);
            act.scaleTo(upperGroup, 1, 1, 0.1f);
            act.scaleTo(gameObject, 1.24f, 1.24f, 0.1f);
        }
    }

    /// <summary>
    /// Auto mode: hides the life meter, lets the eye pick targets, and repeats attacks aimed at the
    /// eye's target until auto is cleared.
    /// </summary>
    IEnumerator autoSetup()
    {
        eyeScript eye = GameObject.Find("eyeball13").GetComponent<eyeScript>();
        eye.auto = true;
        act.fade(lifeMeter.gameObject, 0, 0, 1, false);
        while (auto)
        {
            attackPoint.transform.position = Vector3.zero;
            // Waits until the previous attack has fully finished.
            while (!touch)
            {
                yield return 0;
            }
            attackCharge = true;
            StartCoroutine(attackSetup());
            // By 1.1 s the gauge is full, since it fills in one second.
            yield return new WaitForSeconds(1.1f);
            while(eye.target == null)
            {
                yield return 0;
            }
            // Aims four units above the target with the same angle math as Update; clearing
            // attackCharge then fires.
            Vector2 mouse = new Vector2(eye.target.transform.position.x, eye.target.transform.position.y + 4);
            float rad = Mathf.Atan2(mouse.x - attack.transform.position.x, mouse.y - attack.transform.position.y);
            float angle = rad * Mathf.Rad2Deg;
            attack.transform.rotation = Quaternion.Euler(angle - 90, 90, 0);
            attackCharge = false;
        }
        act.fade(lifeMeter.gameObject, 0, 1, 1, false);
        eye.auto = false;
    }

    public void tweetButton()
    {
        StartCoroutine(tweetSetup());
    }
    /// <summary>
    /// Takes a screenshot, fetches both URL records in parallel, and shares text and image once
    /// both have answered.
    /// </summary>
    IEnumerator tweetSetup()
    {
        // Each flag is cleared in its callback on success and on error, so the wait loop below
        // ends either way.
        bool wait = true;
        bool wait2 = true;
        Application.CaptureScreenshot("screenShot.png");
        // Waits for the frame to finish rendering so the capture can complete.
        yield return new WaitForEndOfFrame();
        string[] url = new string[2];
        var obj = new NCMBObject("URL");

        obj.ObjectId = "cqbBZEbEaOjX9Hrk";
        obj.FetchAsync((NCMBException e) =>
        {
            if (e != null)
            {
                url[0] = "http://download.example/app";
                wait = false;
            }
            else
            {
                url[0] = obj["url"].ToString();
                wait = false;
            }
        });

        var obj2 = new NCMBObject("URL");

        obj2.ObjectId = "QcpuRlsCFUJDkM3k";
        obj2.FetchAsync((NCMBException e) =>
        {
            if (e != null)
            {
                url[1] = "http://download.example/app";
                wait2 = false;
            }
            else
            {
                url[1] = obj2["url"].ToString();
                wait2 = false;
            }
        });
        while (wait || wait2)
        {
            yield return 0;
        }
        // Combines the kill count, both fetched links and the current world score label.
        string text = human + "人　ほろぼした　#ひとほろぼし\n【あいほん】" + url[0] + "\n【あんどろ】" + url[1] + "\n" + worldScoreText.text;
        string imagePath = Application.persistentDataPath + "/screenShot.png";
        SocialConnector.Share(text, string.Empty, imagePath);
        File.Delete(imagePath);
    }

    /// <summary>
    /// Draws the countdown as two half rings: the first turns up to 180 degrees, the second covers
    /// the rest. Example: 0.75 gives 180 and 90 degrees; 0.3 gives 108 and 0.
    /// </summary>
    void circleDisplay(float value)
    {
        float first;
        if (value <= 0.5f)
        {
            first = value;
        }
        else
        {
            first = 0.5f;
        }
        float second;
        if (0.5f < value)
        {
            second = value - 0.5f;
        }
        else
        {
            second = 0;
        }
        circles[0].transform.localRotation = Quaternion.Euler(0, 0, 360 * first);
        circles[1].transform.localRotation = Quaternion.Euler(0, 0, 360 * second);
    }

    public void continuedButton()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // Once the offer has expired or been taken the press does nothing, even with an ad ready.
            if (continueBlock) return;
            continueBlock = true;
            // Clearing continueDelay stops the dead countdown and keeps it from calling end.
            continueDelay = false;
            act.moveTo(continueGroup, 0, -450, 0);
            ads(true);
        }
        else
        {
            worldScoreText.text = "おふらいん";
            // Drops the label in from 400 and slides it to 300 over one second.
            act.moveTo(worldScoreText.gameObject, 0, 400, 0);
            act.moveTo(worldScoreText.gameObject, 0, 300, 1);
        }
    }
    /// <summary>
    /// Revives after a finished continue ad: recolors the monster over 3 s, waits 4 s, refills life
    /// and rebuilds the stage.
    /// </summary>
    IEnumerator continued()
    {
        act.coloration(gameObject, 96, 25, 91, 255, 3);
        yield return new WaitForSeconds(4);
        stageBuild stage = GameObject.FindWithTag("back").GetComponent<stageBuild>();
        life = maxLife;
        // Resetting alive lets Update take input again and the heartbeat resume.
        alive = true;
        stage.alive = true;
        stage.build("tokai");
    }

    public void specielReplay()
    {
        ads(false);
    }
    /// <summary>
    /// Shows a rewarded video; only a fully watched ad grants the reward, which is either a
    /// continue or the special replay depending on continueCondition. A continue ad that is
    /// skipped or fails ends the run.
    /// </summary>
    void ads(bool continueCondition)
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = result =>
            {
                switch (result)
                {
                    case ShowResult.Finished:
                        Debug.Log("おわた");
                        if (continueCondition)
                        {
                            StartCoroutine(continued());
                        }
                        else
                        {
                            GameObject.FindWithTag("canvas").GetComponent<mainCanvasScript>().specialReplayButton();
                        }
                        break;
                    default:
                        if (continueCondition)
                        {
                            end();
                        }
                        break;
                }
            };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            // Same offline message as continuedButton when no ad is ready.
            worldScoreText.text = "おふらいん";
            act.moveTo(worldScoreText.gameObject, 0, 400, 0);
            act.moveTo(worldScoreText.gameObject, 0, 300, 1);
        }
    }
}
