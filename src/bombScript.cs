/*
 * Bomb enemy with one life point: it glides to local (0, -2) over three seconds, then turns to
 * smoke, scales to 1, fades, is destroyed and takes 25 from the player's life. If shot first,
 * Update stops that attack and only plays the smoke fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class bombScript : enemyClass
{
    Coroutine attackCoroutine;
    bool once = true;
    public Sprite smoke;
    void Start()
    {
        life = 1;
        maxLife = 1;
        attackCoroutine = StartCoroutine(attack());
    }

    void Update()
    {
        if(life <= 0 && once)
        {
            once = false;
            // Stopping the coroutine keeps a shot bomb from still dealing its damage.
            StopCoroutine(attackCoroutine);
            GetComponent<SpriteRenderer>().sprite = smoke;
            fadeSprite(1, 0, 0.5f, true);
        }
    }

    IEnumerator attack()
    {
        moveTo(0, -2, 3);
        yield return new WaitForSeconds(3);
        GetComponent<SpriteRenderer>().sprite = smoke;
        scaleTo(1, 1, 0.5f);
        fadeSprite(1, 0, 0.5f, true);
        GameObject.FindWithTag("player").GetComponent<bokuScript>().life -= 25;
    }
}
