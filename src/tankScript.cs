/*
 * Enemy tank with 20 life that shuttles between two x positions picked at random, firing a missile
 * every attackSpan seconds while alive. When its life reaches zero it retags itself "dead", stops
 * its shuttle, tilts, and adds 1 or 2 to the player's human count. After that it scrolls left each
 * frame, and past x -10 it and its life meter are destroyed. The dead scroll pauses while the
 * player is dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class tankScript : enemyClass
{

    public GameObject missilePrefab;

    Coroutine moveCoroutine;

    float attackTime;
    /// <summary>
    /// Not serialized, so a prefab or the inspector cannot override the 0.7 default.
    /// </summary>
    [System.NonSerialized]
    public float attackSpan = 0.7f;

    bool once = true;

    // Use this for initialization
    void Start()
    {
        this.maxLife = 20;
        this.life = 20;

        lifeMeterSetup();
        moveCoroutine = StartCoroutine(keepMove());
    }

    // Update is called once per frame
    void Update()
    {

        if (life <= 0)
        {
            if (once == true)
            {
                this.tag = "dead";
                // Stopping keepMove prevents any further shuttle moves from being issued.
                StopCoroutine(moveCoroutine);
                rotateTo(20f, 1.3f);
                // Range(1, 3) on ints yields 1 or 2.
                GameObject.FindWithTag("player").GetComponent<bokuScript>().human += Random.Range(1, 3);
                once = false;
            }
            if (GameObject.FindWithTag("player").GetComponent<bokuScript>().alive == false)
            {
                return;
            }

            transform.position = new Vector2(transform.position.x - 0.8f * Time.deltaTime, transform.position.y);
        }
        if (transform.position.x < -10f)
        {
            Destroy(lifeMeter.gameObject);
            Destroy(this.gameObject);
        }

        // once turns false only at death, so firing stops then.
        if (once == true)
        {
            attackTime += Time.deltaTime;
            if (attackTime > attackSpan)
            {
                GameObject missile = Instantiate(missilePrefab);
                missile.transform.position = new Vector2(this.transform.position.x, this.transform.position.y + 0.1f);
                // Resetting to 0 drops the leftover time. At 60 fps the timer first exceeds 0.7
                // after 43 frames, so a shot comes about every 0.717 s.
                attackTime = 0;
            }
        }
        lifeMeterDisplay();

    }


    IEnumerator keepMove()
    {
        // r is 0 to 99, so the first two patterns each get 33 values and the last gets 34.
        int r = Random.Range(0, 100);
        float y = this.transform.position.y;

        if (r < 33)
        {
            moveTo(1, y, 11.25f);
            // Each wait equals the move's duration, so the next leg starts as the previous one
            // ends.
            yield return new WaitForSeconds(11.25f);

            while (true)
            {
                moveTo(8, y, 15);
                yield return new WaitForSeconds(15);
                moveTo(1, y, 8.75f);
                yield return new WaitForSeconds(8.75f);
            }
        }
        else if (r < 66)
        {
            moveTo(6, y, 5);
            yield return new WaitForSeconds(5);

            while (true)
            {
                moveTo(9, y, 9);
                yield return new WaitForSeconds(9);
                moveTo(6, y, 3.75f);
                yield return new WaitForSeconds(3.75f);
            }
        }
        else
        {
            moveTo(7, y, 4.1f);
            yield return new WaitForSeconds(4.1f);

            while (true)
            {
                // This pattern pauses 2.4 s at x 7 before each round trip to 5.
                yield return new WaitForSeconds(2.4f);
                moveTo(5, y, 2.5f);
                yield return new WaitForSeconds(2.5f);
                moveTo(7, y, 5);
                yield return new WaitForSeconds(5);
            }

        }

    }

}
