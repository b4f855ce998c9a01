/*
 * Runs the stage sequence. Four seconds after Start it builds "kogai", then "kojo" 30 seconds
 * later, then "tokai", or jumps straight to "tokai" when REPLAY is 1. Each build starts five
 * spawner coroutines for one stage, and they compare their stage with the shared stageName.
 * Building a new stage therefore makes the old spawners exit at their next check. Clouds spawn in
 * a separate loop that ignores both stage and death. Update clears alive when the player dies, and
 * every stage spawner then ends at its next check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class stageBuild : MonoBehaviour
{

    public Sprite[] explosionSprite;
    public bool alive = true;
    /// <summary>
    /// Name of the most recently built stage, used by the spawners to tell whether they are still
    /// current.
    /// </summary>
    string stageName;
    bokuScript boku;

    // Use this for initialization
    void Start()
    {
        // An object tagged "player" with a bokuScript must exist when this starts.
        boku = GameObject.FindWithTag("player").GetComponent<bokuScript>();

        StartCoroutine(cloudBuildSetup());
        StartCoroutine(stageFlow());
    }

    // Update is called once per frame
    void Update()
    {
        if (boku.alive == false)
        {
            alive = false;
        }
    }

    IEnumerator stageFlow()
    {
        yield return new WaitForSeconds(4);
        // REPLAY defaults to 0 when never set, so a fresh start plays all three stages.
        if (PlayerPrefs.GetInt("REPLAY", 0) == 0)
        {
            build("kogai");
            yield return new WaitForSeconds(30);
            // Checked after each wait so that a dead player never gets the next stage built.
            if (alive == false)
            {
                yield break;
            }
            build("kojo");
            yield return new WaitForSeconds(30);
            if (alive == false)
            {
                yield break;
            }
        }
        // "tokai" has no following stage, so its spawners run until the player dies.
        build("tokai");
    }

    public void build(string stage)
    {
        stageName = stage;
        StartCoroutine(buildSetup(stage));
        StartCoroutine(backBuildSetup(stage));
        StartCoroutine(fighterSetup(stage));
        StartCoroutine(tankSetup(stage));
        StartCoroutine(bombSetup(stage));
    }

    IEnumerator buildSetup(string stage)
    {
        // Each stage's folder must hold at least one prefab. An empty array makes the index below
        // fail.
        GameObject[] buildingArray = Resources.LoadAll<GameObject>("Prefabs/" + stage + "/nomal");

        float span;
        if (stage == "kogai")
        {
            span = 9;
        }
        else if (stage == "kojo")
        {
            span = 4f;
        }
        else
        {
            span = 1.5f;
        }

        while (true)
        {

            GameObject obj = Instantiate(buildingArray[Random.Range(0, buildingArray.Length)]);
            obj.transform.position = new Vector2(11f, obj.transform.position.y);

            buildingScript scr = obj.GetComponent<buildingScript>();

            bool random;

            // Picks 0 to 4 out of 0 to 9, so half the buildings get randomCondition and the first
            // explosion sprite.
            random = (Random.Range(0, 10) < 5);

            scr.randomCondition = random;
            scr.explosionSprite = random ? explosionSprite[0] : explosionSprite[1];
            scr.line = -0.2f;

            // Spawning comes before the wait and the exit checks come after it. The first building
            // appears at once, and a stage change ends this loop up to one span later.
            yield return new WaitForSeconds(span);
            if (stageName != stage) { break; }
            if (alive == false) { break; }
        }
    }

    IEnumerator backBuildSetup(string stage)
    {
        GameObject[] backBuildingArray = Resources.LoadAll<GameObject>("Prefabs/" + stage + "/back");

        float span;
        if (stage == "kogai")
        {
            span = 4.5f;
        }
        else if (stage == "kojo")
        {
            span = 1.5f;
        }
        else
        {
            span = 0.8f;
        }

        while (true)
        {

            GameObject obj = Instantiate(backBuildingArray[Random.Range(0, backBuildingArray.Length)]);
            obj.transform.position = new Vector2(10f, obj.transform.position.y);

            solidMove scr = obj.GetComponent<solidMove>();

            scr.speed = 0.6f;

            // Waits between span and twice span. For "kojo" that is 1.5 to 3 seconds.
            yield return new WaitForSeconds(span + span * Random.Range(0, 101) / 100f);
            if (stageName != stage) { break; }
            if (alive == false) { break; }
        }
    }

    IEnumerator cloudBuildSetup()
    {
        GameObject[] cloudArray = Resources.LoadAll<GameObject>("Prefabs/cloud");

        float level = 0;

        while (true)
        {

            // One value from 0 to 1 in hundredths drives size, height, speed and opacity together.
            // For example, level 0.5 gives scaleX 0.325, y 2.25, speed 0.5 and alpha 140/255.
            level = Random.Range(0, 101) / 100f;

            float scaleX = 0.15f + 0.35f * level;
            // Only clouds placed above y 4.5 (level over about 0.857) keep a positive scaleY.
            // Lower ones are flipped vertically.
            float scaleY = (-0.9f + 6.3f * level) > 4.5f ? scaleX : -scaleX;
            float speed = 0.3f + 0.4f * level;

            GameObject obj = Instantiate(cloudArray[Random.Range(0, cloudArray.Length)]);
            obj.transform.localScale = new Vector2(scaleX, scaleY);
            obj.transform.localPosition = new Vector2(11f, -0.9f + 6.3f * level);
            // A black tint with partial alpha multiplies the sprite, so higher levels draw darker
            // and more opaque.
            obj.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, (40 + 200 * level) / 255);

            solidMove scr = obj.GetComponent<solidMove>();

            scr.speed = speed;

            yield return new WaitForSeconds(3 + 3 * Random.Range(0, 101) / 100f);
        }
    }

    IEnumerator fighterSetup(string stage)
    {
        GameObject fighter = Resources.Load<GameObject>("Prefabs/enemy/fighter");

        float span;
        if (stage == "kogai")
        {
            span = 8;
        }
        else if (stage == "kojo")
        {
            span = 4f;
        }
        else
        {
            span = 1f;
        }

        while (true)
        {

            // Checks come before the wait and the spawn after it. A stage change or death during
            // the wait still lets one more enemy appear.
            if (stageName != stage) { break; }
            if (alive == false) { break; }

            yield return new WaitForSeconds(span + span * Random.Range(0, 101) / 100f);

            Instantiate(fighter);
        }
    }

    IEnumerator tankSetup(string stage)
    {
        GameObject tank = Resources.Load<GameObject>("Prefabs/enemy/tank");

        float span;
        if (stage == "kogai")
        {
            span = 8;
        }
        else if (stage == "kojo")
        {
            span = 4f;
        }
        else
        {
            span = 0.8f;
        }

        while (true)
        {

            if (stageName != stage) { break; }
            if (alive == false) { break; }

            yield return new WaitForSeconds(span + span * Random.Range(0, 101) / 100f);

            Instantiate(tank);
        }
    }

    IEnumerator bombSetup(string stage)
    {
        GameObject bomb = Resources.Load<GameObject>("Prefabs/enemy/bomb");

        float span;
        if (stage == "kogai")
        {
            // A span of 0 means "kogai" has no bombs. The span check in the loop ends this
            // coroutine before any wait.
            span = 0;
        }
        else if (stage == "kojo")
        {
            span = 40;
        }
        else
        {
            span = 20f;
        }

        while (true)
        {

            if (stageName != stage) { break; }
            if (alive == false) { break; }
            if (span == 0) { break; }

            // For "tokai" this waits 20 to 40 seconds between bombs.
            yield return new WaitForSeconds(span + span * Random.Range(0, 101) / 100f);

            Instantiate(bomb);
        }
    }

}
