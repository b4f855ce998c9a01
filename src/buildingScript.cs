/*
 * Building that explodes once its local x drops below line, a threshold set by other code along
 * with act, explosionSprite and randomCondition. The explosion reddens it over one second, swaps
 * in the explosion sprite and grows it by 20%, then either fades it out in place (randomCondition)
 * or sinks it at 2 units per second for 2 seconds before destroying it. Both branches run
 * humanAdd, which credits the player with a random kill count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class buildingScript : MonoBehaviour
{
    [System.NonSerialized] public publicAction act;
    [System.NonSerialized] public float line;
    [System.NonSerialized] public Sprite explosionSprite;
    [System.NonSerialized] public bool randomCondition;
    public int humanCount;
    public int humanRange;
    bool once = true;
    void Start()
    {
        act = GameObject.FindWithTag("player").GetComponent<publicAction>();
    }

    void Update()
    {
        // once makes the explosion start a single time.
        if (once)
            if (transform.localPosition.x < line)
            {
                StartCoroutine(explosion());
                once = false;
            }
    }

    IEnumerator explosion()
    {
        SpriteRenderer sprRen = GetComponent<SpriteRenderer>();
        if (randomCondition)
        {
            act.coloration(gameObject, 107, 0, 0, 255, 1);
            yield return new WaitForSeconds(1);
            sprRen.sprite = explosionSprite;
            float scale = transform.localScale.x * 1.2f;
            act.scaleTo(gameObject, scale, scale, 1);
            act.coloration(gameObject, 107, 0, 0, 0, 1);
            StartCoroutine(humanAdd());
            yield return new WaitForSeconds(1);
            Destroy(gameObject);
        }
        else
        {
            act.coloration(gameObject, 107, 0, 0, 255, 1);
            yield return new WaitForSeconds(1);
            sprRen.sprite = explosionSprite;
            float scale = transform.localScale.x * 1.2f;
            act.scaleTo(gameObject, scale, scale, 1);
            StartCoroutine(humanAdd());
            float time = 0;
            while(time <= 2)
            {
                transform.position = new Vector2(transform.position.x, transform.position.y - 2 * Time.deltaTime);
                time += Time.deltaTime;
                yield return 0;
            }
            yield return new WaitForSeconds(1);
            Destroy(gameObject);
        }
        act.fadeSprite(gameObject, 1, 0, 2, true);
        yield return 0;
    }
    /// <summary>
    /// Adds a random count from humanCount up to, but not including, humanRange. Counts under 5 are
    /// added at once; larger ones in five per-frame parts of add / 5, and integer division drops
    /// the remainder. Example: 12 adds 2 five times, 10 in all.
    /// </summary>
    IEnumerator humanAdd()
    {
        bokuScript boku = GameObject.FindWithTag("player").GetComponent<bokuScript>();
        int add = Random.Range(humanCount, humanRange);
        int count = 0;
        while (count < 5)
        {
            if(add < 5)
            {
                boku.human += add;
                yield return 0;
                break;
            }
            boku.human += add / 5;
            count++;
            yield return 0;
        }
    }

    /// <summary>
    /// Swaps the sprite without the animation and clears once, so Update will not start explosion
    /// afterwards.
    /// </summary>
    void explosion2()
    {
        if (once)
        {
            GetComponent<SpriteRenderer>().sprite = explosionSprite;
            once = false;
        }
    }
}
