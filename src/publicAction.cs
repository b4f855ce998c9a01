/*
 * Tween helpers. Each public method starts a coroutine on this component that moves an object's
 * alpha, color, position, scale or rotation from its value at the start to a target over a
 * duration measured with Time.time, mapped through a linear curve. After each loop the exact
 * target is written, so the end state does not depend on frame timing. A duration of zero skips
 * the loop and jumps straight there. Nothing cancels an earlier tween, so overlapping tweens on
 * one object each write every frame. Because the coroutines belong to this component, disabling it
 * stops them all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class publicAction : MonoBehaviour
{

    /// <summary>
    /// Maps elapsed fraction to progress unchanged. Swapping in another curve changes the easing of
    /// every tween here at once.
    /// </summary>
    AnimationCurve nomalAnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);

    /// <summary>
    /// Builds a 1920x1080 overlay under this object's RectTransform, puts it above its siblings,
    /// and fades it from opaque to clear. It is destroyed at the end. Image defaults to white, so
    /// this reads as a white flash.
    /// </summary>
    public void startWhite(float duration = 1)
    {

        RectTransform obj = new GameObject().AddComponent<RectTransform>();
        obj.gameObject.AddComponent<CanvasGroup>().alpha = 1;
        // Parenting happens before scale and position are set, so those local values are relative
        // to this object.
        obj.SetParent(this.GetComponent<RectTransform>());
        obj.localScale = Vector2.one;

        obj.sizeDelta = new Vector2(1920, 1080);
        obj.localPosition = Vector2.zero;

        obj.gameObject.AddComponent<Image>();
        obj.SetAsLastSibling();

        fade(obj.gameObject, 1, 0, duration, true);
    }


    /// <summary>
    /// Same overlay as startWhite but left unparented and at the CanvasGroup's default alpha. The
    /// caller must parent it. mainCanvasScript and titleScript keep their own 1280x720 copies of
    /// this method.
    /// </summary>
    public RectTransform newImage()
    {

        RectTransform obj = new GameObject().AddComponent<RectTransform>();
        obj.gameObject.AddComponent<CanvasGroup>();
        obj.localScale = Vector2.one;
        obj.sizeDelta = new Vector2(1920, 1080);
        obj.localPosition = Vector2.zero;
        obj.gameObject.AddComponent<Image>();

        return obj;
    }

    /// <summary>
    /// Returns at once while the coroutine runs. With destroy set, the whole GameObject is removed
    /// once resultAlpha is reached.
    /// </summary>
    public void fade(GameObject obj, float startAlpha, float resultAlpha, float duration, bool destroy = false)
    {

        StartCoroutine(fadeSetup(obj, startAlpha, resultAlpha, duration, destroy));


    }

    IEnumerator fadeSetup(GameObject obj, float startAlpha, float resultAlpha, float duration, bool destroy)
    {

        // Example: start 1, result 0, duration 3 gives moveAlpha -1, so 1.5 s in the alpha is 1 +
        // (-1 × 0.5) = 0.5.
        float fadeStartTime = Time.time;

        float moveAlpha = resultAlpha - startAlpha;


        // Alpha is applied only through a CanvasGroup, so one is added when missing.
        if (obj.GetComponent<CanvasGroup>() == null)
        {
            obj.AddComponent<CanvasGroup>();
        }

        if (duration != 0)
        {
            while (Time.time - fadeStartTime <= duration)
            {
                obj.GetComponent<CanvasGroup>().alpha = startAlpha + moveAlpha * nomalAnimationCurve.Evaluate((Time.time - fadeStartTime) / duration);
                yield return 0;
            }
        }
        // Written after the loop because the last frame inside it can land short of the target.
        obj.GetComponent<CanvasGroup>().alpha = resultAlpha;
        if (destroy)
        {
            Destroy(obj);
        }
    }

    /// <summary>
    /// Same interpolation as fade, but on the SpriteRenderer's color alpha, for objects that are
    /// not UI.
    /// </summary>
    public void fadeSprite(GameObject obj, float startAlpha, float resultAlpha, float duration, bool destroy = false)
    {

        StartCoroutine(fadeSpriteSetup(obj, startAlpha, resultAlpha, duration, destroy));


    }

    IEnumerator fadeSpriteSetup(GameObject obj, float startAlpha, float resultAlpha, float duration, bool destroy)
    {

        float fadeStartTime = Time.time;

        float moveAlpha = resultAlpha - startAlpha;

        // obj must carry a SpriteRenderer. The renderer is looked up once and reused every frame.
        SpriteRenderer spr = obj.GetComponent<SpriteRenderer>();
        // The rgb values are frozen here and rewritten every frame, so a coloration running at the
        // same time loses its rgb changes until this fade ends.
        Color initColor = spr.color;

        if (duration != 0)
        {
            while (Time.time - fadeStartTime <= duration)
            {
                // Unity's == reports destroyed objects as null, so the fade stops quietly if obj
                // is destroyed mid-way, for example by another fade with destroy set.
                if (obj == null) { break; }
                initColor.a = startAlpha + moveAlpha * nomalAnimationCurve.Evaluate((Time.time - fadeStartTime) / duration);
                spr.color = initColor;
                yield return 0;
            }
        }
        if (obj != null)
        {
            initColor.a = resultAlpha;
            spr.color = initColor;
            if (destroy)
            {
                Destroy(spr.gameObject);
            }
        }
    }

    /// <summary>
    /// Channels are given in 0 to 255 and divided by 255. Example: from white to (255, 0, 0, 255),
    /// halfway through green is 1 + (0 − 1) × 0.5 = 0.5 while red stays 1.
    /// </summary>
    public void coloration(GameObject obj, int r, int g, int b, int a, float duration)
    {

        StartCoroutine(colorationSetup(obj, r, g, b, a, duration));

    }
    IEnumerator colorationSetup(GameObject obj, int r, int g, int b, int a, float duration)
    {
        SpriteRenderer spr = obj.GetComponent<SpriteRenderer>();

        float colorationStartTime = Time.time;

        Color initColor = spr.color;
        // Holding the channels in arrays lets one loop handle all four the same way.
        float[] initArray = new float[] { initColor.r, initColor.g, initColor.b, initColor.a };
        float[] resultArray = new float[] { r / 255f, g / 255f, b / 255f, a / 255f };
        float[] moveArray = new float[4];

        int i = 0;
        while (i < 4)
        {
            moveArray[i] = resultArray[i] - initArray[i];
            i += 1;
        }

        if (duration != 0)
        {
            while (Time.time - colorationStartTime <= duration)
            {
                if (obj == null) { break; }
                i = 0;
                float[] buf = new float[4] { 0, 0, 0, 0 };
                while (i < 4)
                {
                    buf[i] = initArray[i] + moveArray[i] * nomalAnimationCurve.Evaluate((Time.time - colorationStartTime) / duration);
                    i += 1;
                }
                spr.color = new Color(buf[0], buf[1], buf[2], buf[3]);
                yield return 0;
            }
        }
        if (obj != null)
        {
            spr.color = new Color(resultArray[0], resultArray[1], resultArray[2], resultArray[3]);
        }

    }

    public void moveTo(GameObject obj, float resultPositionX, float resultPositionY, float duration)
    {
        StartCoroutine(moveToSetup(obj, resultPositionX, resultPositionY, duration));
    }

    /// <summary>
    /// Works in localPosition, so the target is in the parent's space. Writing a Vector2 back sets
    /// local z to 0.
    /// </summary>
    IEnumerator moveToSetup(GameObject obj, float resultPositionX, float resultPositionY, float duration)
    {

        float moveToStartTime = Time.time;

        float initPositionX = obj.transform.localPosition.x;
        float initPositionY = obj.transform.localPosition.y;

        float movePositionX = resultPositionX - initPositionX;
        float movePositionY = resultPositionY - initPositionY;

        // Only x and y are tweened. The copy keeps the current values until the loop overwrites
        // them.
        Vector2 position = obj.transform.localPosition;

        if (duration != 0)
        {
            while (Time.time - moveToStartTime <= duration)
            {
                position.x = initPositionX + movePositionX * nomalAnimationCurve.Evaluate((Time.time - moveToStartTime) / duration);
                position.y = initPositionY + movePositionY * nomalAnimationCurve.Evaluate((Time.time - moveToStartTime) / duration);
                obj.transform.localPosition = position;
                yield return 0;
            }
        }
        position.x = resultPositionX;
        position.y = resultPositionY;
        obj.transform.localPosition = position;

    }

    public void moveBy(GameObject obj, float movePositionX, float movePositionY, float duration)
    {

        StartCoroutine(moveBySetup(obj, movePositionX, movePositionY, duration));


    }

    /// <summary>
    /// A null or already destroyed obj makes the whole tween do nothing.
    /// </summary>
    IEnumerator moveBySetup(GameObject obj, float movePositionX, float movePositionY, float duration)
    {

        if (obj)
        {

            float moveByStartTime = Time.time;

            float initPositionX = obj.transform.localPosition.x;
            float initPositionY = obj.transform.localPosition.y;

            Vector2 position = obj.transform.localPosition;
            if (duration != 0)
            {
                while (Time.time - moveByStartTime <= duration)
                {
                    position.x = initPositionX + movePositionX * nomalAnimationCurve.Evaluate((Time.time - moveByStartTime) / duration);
                    position.y = initPositionY + movePositionY * nomalAnimationCurve.Evaluate((Time.time - moveByStartTime) / duration);
                    obj.transform.localPosition = position;
                    yield return 0;
                }
            }
            // The end point is the start plus the offset, for example from (2, 3) by (1, -1) to
            // (3, 2), regardless of where the object was moved meanwhile.
            position.x = initPositionX + movePositionX;
            position.y = initPositionY + movePositionY;
            obj.transform.localPosition = position;
        }

    }

    public void scaleTo(GameObject obj, float resultScaleX, float resultScaleY, float duration)
    {

        StartCoroutine(scaleToSetup(obj, resultScaleX, resultScaleY, duration));


    }

    IEnumerator scaleToSetup(GameObject obj, float resultScaleX, float resultScaleY, float duration)
    {
        float scaleToStartTime = Time.time;

        Vector3 initScale = obj.transform.localScale;
        // z is always driven to 1, whatever it was before.
        Vector3 resultScale = new Vector3(resultScaleX, resultScaleY, 1);

        Vector3 moveScale = resultScale - initScale;

        if (duration != 0)
        {
            while (Time.time - scaleToStartTime <= duration)
            {
                // Stops if obj is destroyed during the tween, and the final write is then skipped
                // too.
                if (obj == null) { break; }
                obj.transform.localScale = initScale + moveScale * nomalAnimationCurve.Evaluate((Time.time - scaleToStartTime) / duration);
                yield return 0;
            }
        }
        if (obj != null)
        {
            obj.transform.localScale = resultScale;
        }


    }

    public void rotateTo(GameObject obj, float resultRotate, float duration)
    {

        StartCoroutine(rotateToSetup(obj, resultRotate, duration));


    }

    IEnumerator rotateToSetup(GameObject obj, float resultRotate, float duration)
    {

        float rotateToStartTime = Time.time;

        // Reads the world z angle and writes world rotation, turning only around z.
        float initRotate = obj.transform.eulerAngles.z;

        float moveRotate = resultRotate - initRotate;

        if (duration != 0)
        {
            while (Time.time - rotateToStartTime <= duration)
            {
                float rot = initRotate + moveRotate * nomalAnimationCurve.Evaluate((Time.time - rotateToStartTime) / duration);
                obj.transform.rotation = Quaternion.Euler(0, 0, rot);
                yield return 0;
            }
        }
        obj.transform.rotation = Quaternion.Euler(0, 0, resultRotate);
    }

    public void rotateBy(GameObject obj, float moveRotate, float duration)
    {

        StartCoroutine(rotateBySetup(obj, moveRotate, duration));


    }

    IEnumerator rotateBySetup(GameObject obj, float moveRotate, float duration)
    {

        if (obj)
        {

            float rotateByStartTime = Time.time;

            // Example: start 30, moveRotate 20, duration 1. At 0.5 s rot is 40, and it ends at
            // exactly 50.
            float initRotate = obj.transform.localEulerAngles.z;
            if (duration != 0)
            {
                while (Time.time - rotateByStartTime <= duration)
                {
                    float rot = initRotate + moveRotate * nomalAnimationCurve.Evaluate((Time.time - rotateByStartTime) / duration);
                    obj.transform.rotation = Quaternion.Euler(0, 0, rot);
                    yield return 0;
                }
            }
            float resultRotate = initRotate + moveRotate;
            obj.transform.rotation = Quaternion.Euler(0, 0, resultRotate);
        }
    }
}
