/*
 * Enemy missile that aims at a random point, flies there in 0.8 seconds, then turns to smoke and
 * takes one life from the player. If its own life drops to zero first, Update stops the flight and
 * shows the smoke instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class missileScript : enemyClass
{

    public Sprite smoke;
    Coroutine attackCoroutine;
    /// <summary>
    /// Keeps the shot-down branch from running more than once.
    /// </summary>
    bool once = true;
    
    // Use this for initialization
    void Start()
    {
        base.life = 1;
        base.maxLife = 1;

        attackCoroutine = this.StartCoroutine(attack());
    }

    // Update is called once per frame
    void Update()
    {
        if(life <= 0 && once == true)
        {
            once = false;
            StopCoroutine(attackCoroutine);
            this.GetComponent<SpriteRenderer>().sprite = smoke;
            fadeSprite(1, 0, 0.5f, true);
        }
    }


    IEnumerator attack()
    {
        // x falls between -2.5 and -7.5 and y between -2.5 and 3.7, in hundredth steps.
        Vector2 target = new Vector2(-2.5f - 5 * Random.Range(0, 101) / 100f, -2.5f + 6.2f * Random.Range(0, 101) / 100f);
        // Arguments are (dx, dy), so the angle is measured from +y. For example, a target straight
        // left gives -90 degrees and a z rotation of 0.
        float rad = Mathf.Atan2(target.x - this.gameObject.transform.position.x, target.y - this.gameObject.transform.position.y);
        float angle = rad * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, -(angle + 90));

        moveTo(target.x, target.y, 0.8f);

        yield return new WaitForSeconds(0.8f);
        yield return 0;

        this.GetComponent<SpriteRenderer>().sprite = smoke;
        fadeSprite(1, 0, 0.5f, true);

        GameObject.FindWithTag("player").GetComponent<bokuScript>().life -= 1;
    }
}
