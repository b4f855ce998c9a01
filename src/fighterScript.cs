/*
 * Fighter enemy that keeps flying one of four randomly chosen routes and drops a missile every
 * attackSpan seconds while alive. When shot down it is retagged dead so eyeScript drops it, falls
 * under light gravity while tilting, and credits the player with a kill; below y = -2.2 it drifts
 * left and is removed with its meter past x = -10. The rare fourth route rams the player for 50
 * life and destroys the fighter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class fighterScript : enemyClass {
    [System.NonSerialized] public float attackSpan = .5f;
    public GameObject missilePrefab;
    Coroutine moveCoroutine;
    float attackTime;
    bool once = true;
	void Start () {
        lifeMeterSetup();
        moveCoroutine = StartCoroutine(keepMove());
	}
	void Update () {
        if(life <= 0 && once)
        {
            // The dead tag also makes eyeScript pick a new target.
            tag = "dead";
            StopCoroutine(moveCoroutine);
            GetComponent<Rigidbody2D>().gravityScale = 0.3f;
            rotateTo(80, 1.3f);
            once = false;
            // Random.Range with ints excludes the maximum, so this adds exactly 1.
            GameObject.FindWithTag("player").GetComponent<bokuScript>().human += Random.Range(1, 2);
        }
        if(transform.position.y < -2.2f)
        {
            // Once the player is dead, low wrecks stop drifting and the rest of Update is skipped
            // that frame.
            if (!GameObject.FindWithTag("player").GetComponent<bokuScript>().alive)
            {
                return;
            }
            transform.position = new Vector2(transform.position.x - 0.8f * Time.deltaTime, transform.position.y);
        }
        if (transform.position.x < -10)
        {
            Destroy(lifeMeter.gameObject);
            Destroy(gameObject);
        }
        // attackTime sums frame time; past attackSpan a missile spawns 0.2 below the fighter and
        // the timer restarts.
        if (once)
        {
            attackTime += Time.deltaTime;
            if (attackTime > attackSpan)
            {
                GameObject missile = Instantiate(missilePrefab);
                missile.transform.position = new Vector2(transform.position.x, transform.position.y - 0.2f);
                attackTime = 0;
            }
        }
        lifeMeterDisplay();
    }
    IEnumerator keepMove()
    {
        while (true)
        {
            // Draws 0 to 104: 0-31, 32-63 and 64-95 each pick a route with chance 32 in 105, and
            // 96-104 picks the ramming route with 9 in 105.
            int random = Random.Range(0, 105);
            if(random < 32)
            {
                moveTo(0, 4, 1.2f);
                yield return new WaitForSeconds(1.6f);
                moveTo(8, -1, 2.7f);
                yield return new WaitForSeconds(3);
                moveTo(9.5f, 5.5f, 1.6f);
                yield return new WaitForSeconds(2);
            }
            else if(random < 64)
            {
                moveTo(8, 4, 1.8f);
                yield return new WaitForSeconds(2.2f);
                // Dives five times between (6.5, 0) and (8, 4) before leaving.
                for(int count = 0; count < 5; count++)
                {
                    moveTo(6.5f, 0, 0.8f);
                    yield return new WaitForSeconds(1.2f);
                    moveTo(8, 4, 1.1f);
                    yield return new WaitForSeconds(1.3f);
                }
                moveTo(9.5f, 5.5f, 1.6f);
                yield return new WaitForSeconds(2);
            }
            else if(random < 96)
            {
                moveTo(-8, 4, 2.3f);
                yield return new WaitForSeconds(2.5f);
                moveTo(7.5f, 2, 4f);
                yield return new WaitForSeconds(5);
                moveTo(9.5f, 5.5f, 1.6f);
                yield return new WaitForSeconds(2);
            }
            else
            {
                moveTo(4, 0, 1.3f);
                yield return new WaitForSeconds(1.8f);
                // This loop runs just once.
                for (int count = 0; count < 1; count++)
                {
                    moveTo(4.2f, 1, 0.8f);
                    yield return new WaitForSeconds(1.2f);
                    moveTo(4, 0, 0.6f);
                    yield return new WaitForSeconds(0.9f);
                }
                moveTo(-6, -0.8f, 0.6f);
                yield return new WaitForSeconds(0.7f);
                // The ram: the player loses 50 life and the fighter and its meter are removed,
                // which ends this coroutine.
                GameObject.FindWithTag("player").GetComponent<bokuScript>().life -= 50;
                Destroy(gameObject);
                Destroy(lifeMeter.gameObject);
            }
        }
    }
}
