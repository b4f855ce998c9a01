/*
 * Base class for enemies: it holds life, loses it on particle hits, keeps a floating life meter on
 * the canvas and offers coroutine tweens of position, rotation, alpha and scale. Each tween
 * records its start value and time, sets start + change * curve(elapsed / duration) every frame,
 * then snaps to the target; a duration of zero goes straight to the snap. Subclasses set life and
 * maxLife, call lifeMeterSetup before lifeMeterDisplay, and run their own Update logic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class enemyClass : MonoBehaviour
{
    protected float moveX;
    protected float moveY;
    public GameObject lifeMeterPrefab;
    protected Slider lifeMeter;
    /// <summary>
    /// Maps tween progress 0..1 to eased progress; the default is linear, so halfway in time is
    /// halfway in value.
    /// </summary>
    public AnimationCurve nomalAnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);
    /// <summary>
    /// Denominator for the meter fraction; life counts down from it.
    /// </summary>
    protected float maxLife = 15;
    [System.NonSerialized] public float life = 15;
    void Start()
    {
    }
    void Update()
    {
    }
    /// <summary>
    /// Each frame that the monster's blast touches the enemy costs it one point of life.
    /// </summary>
    void OnParticleCollision(GameObject other)
    {
        life -= 1;
    }
    protected void lifeMeterSetup()
    {
        // The meter goes under the object tagged canvas and is made last sibling so it draws above
        // the rest there; it sits 0.5 units above the enemy.
        RectTransform lifeMeterRect = Instantiate(lifeMeterPrefab).GetComponent<RectTransform>();
        lifeMeterRect.SetParent(GameObject.FindWithTag("canvas").GetComponent<RectTransform>());
        lifeMeterRect.transform.SetAsLastSibling();
        lifeMeterRect.transform.position = new Vector3(transform.position.x, transform.position.y + 0.5f, 0);
        lifeMeterRect.localScale = Vector3.one;
        lifeMeter = lifeMeterRect.GetComponent<Slider>();
    }
    protected void lifeMeterDisplay()
    {
        // Needs lifeMeterSetup first, since lifeMeter is unset until then. Example: life 9 of 15
        // shows 0.6.
        lifeMeter.value = life / maxLife;
        lifeMeter.transform.position = new Vector3(transform.position.x, transform.position.y + 0.5f, 0);
    }

    /// <summary>
    /// Picks a random direction per axis but forces it back toward the area when x is below 0 or
    /// above 9, or z below 0 or above 5.
    /// </summary>
    void randomVector()
    {
        int x, z;
        if (transform.position.x < 0)
        {
            x = 1;
        }
        else if (9 < transform.position.x)
        {
            x = -1;
        }
        else x = Random.Range(0, 2) == 0 ? -1 : 1;
        if (transform.position.z < 0)
        {
            z = 1;
        }
        else if (5 < transform.position.z)
        {
            z = -1;
        }
        else z = Random.Range(0, 2) == 0 ? -1 : 1;

        // Random.Range(0, 101) / 100 is integer division, so the factor is 0 except for a draw of
        // 100; moveX is then 4 or 6 in size, moveY 2 or 4.
        moveX = x * (4 + 2 * (Random.Range(0, 100 + 1) / 100));
        moveY = z * (2 + 2 * (Random.Range(0, 100 + 1) / 100));
    }

    //move to A position gradually
    protected void moveTo(float resultPositionX, float resultPositionY, float duration)
    {
        StartCoroutine(moveToSetup(resultPositionX, resultPositionY, duration));
    }
    /// <summary>
    /// Works in local coordinates. Example: x from 2 to 8 over 3 s; at 1 s the linear curve gives
    /// 1/3, so x = 2 + 6 / 3 = 4.
    /// </summary>
    protected IEnumerator moveToSetup(float resultPositionX, float resultPositionY, float duration)
    {
        GameObject obj = gameObject;
        float moveToStartTime = Time.time;
        float initPositionX = obj.transform.localPosition.x;
        float initPositionY = obj.transform.localPosition.y;
        float movePositionX = resultPositionX - initPositionX;
        float movePositionY = resultPositionY - initPositionY;
        Vector2 position = obj.transform.localPosition;
        if (duration != 0)
        {
            while ((Time.time - moveToStartTime) <= duration)
            {
                // A dead enemy stops tweening and is not snapped to the target, so it stays free
                // to fall.
                if (life <= 0) break;
                position.x = initPositionX + movePositionX * nomalAnimationCurve.Evaluate((Time.time - moveToStartTime) / duration);
                position.y = initPositionY + movePositionY * nomalAnimationCurve.Evaluate((Time.time - moveToStartTime) / duration);
                obj.transform.localPosition = position;
                yield return 0;
            }
        }
        if (life > 0)
        {
            position.x = resultPositionX;
            position.y = resultPositionY;
            obj.transform.localPosition = position;
        }
    }

    //rotate to A angle gradually
    protected void rotateTo(float resultRotate, float duration)
    {
        StartCoroutine(rotateToSetup(resultRotate, duration));
    }
    IEnumerator rotateToSetup(float resultRotate, float duration)
    {
        GameObject obj = gameObject;
        float rotateToStartTime = Time.time;
        float initRotate = obj.transform.rotation.z;
        float moveRotate = resultRotate - initRotate;
        if (duration != 0)
        {
            while (Time.time - rotateToStartTime <= duration)
            {
                float rotate = initRotate + moveRotate * nomalAnimationCurve.Evaluate((Time.time - rotateToStartTime) / duration);
                obj.transform.rotation = Quaternion.Euler(0, 0, rotate);
                yield return 0;
            }
        }
        // Ends exactly at the target angle around z.
        obj.transform.rotation = Quaternion.Euler(0, 0, resultRotate);
    }

    protected void fadeSprite(float startAlpha, float resultAlpha, float duration, bool destroy = false)
    {
        StartCoroutine(fadeSpriteSetup(startAlpha, resultAlpha, duration, destroy));
    }
    /// <summary>
    /// Fades the alpha of this object's SpriteRenderer, keeping its colour, and can destroy the
    /// object at the end.
    /// </summary>
    IEnumerator fadeSpriteSetup(float startAlpha, float resultAlpha, float duration, bool destroy)
    {
        GameObject obj = gameObject;
        float fadeStartTime = Time.time;
        float moveAlpha = resultAlpha - startAlpha;
        SpriteRenderer spr = obj.GetComponent<SpriteRenderer>();
        Color initColor = spr.color;
        if (duration != 0)
        {
            while (Time.time - fadeStartTime <= duration)
            {
                // Stops once the object has been destroyed, and the final step is skipped as well.
                if (obj == null) break;
                initColor.a = startAlpha + moveAlpha * nomalAnimationCurve.Evaluate((Time.time - fadeStartTime) / duration);
                spr.color = initColor;
                yield return 0;
            }
        }
        if (obj != null)
        {
            initColor.a = resultAlpha;
            spr.color = initColor;
            // With destroy set the whole object is removed after the fade, as the bomb's smoke
            // does.
            if (destroy)
                Destroy(spr.gameObject);
        }
    }
    public void scaleTo(float resultScaleX, float resultScaleY, float duration)
    {
        StartCoroutine(scaleToSetup(resultScaleX, resultScaleY, duration));
    }
    IEnumerator scaleToSetup(float resultScaleX, float resultScaleY, float duration)
    {
        GameObject obj = gameObject;
        float scaleToStartTime = Time.time;
        Vector3 initScale = obj.transform.localScale;
        // The target z scale is always 1.
        Vector3 resultScale = new Vector3(resultScaleX, resultScaleY, 1);
        Vector3 moveScale = resultScale - initScale;
        if (duration != 0)
        {
            while (Time.time - scaleToStartTime <= duration)
            {
                if (obj == null) break;
                obj.transform.localScale = initScale + moveScale * nomalAnimationCurve.Evaluate((Time.time - scaleToStartTime) / duration);
                yield return 0;
            }
        }
        if (obj != null)
        {
            obj.transform.localScale = resultScale;
        }
    }

}
