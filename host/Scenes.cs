/*
 * Builds in code what the scene and prefab files would hold. register gives the two scene builders
 * to SceneManager, which runs one each time its scene loads, so every load makes fresh objects. It
 * also creates the prefabs at once as objects that are not live, kept in Resources by path. The
 * builders make live objects and point the scripts' fields at them; canvas children are placed in
 * pixels about the canvas, and world objects in units of 72 pixels.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Stand-in for the engine's scene and prefab files: builds the Title and Main scenes and the
/// prefabs, wired as the scripts' fields and lookups need. The art is blank placeholder sprites.
/// </summary>
public static class gameScenes
{
    /// <summary>
    /// The auto box of the Main scene's monster.
    /// </summary>
    public static bool auto;

    public static void register()
    {
        // These names must match the ones passed to LoadScene; a name that was never registered
        // throws when its load runs.
        SceneManager.register("Title", title);
        SceneManager.register("Main", main);
        prefabs();
    }

    static void title()
    {
        // The host's start and special handlers find this object by the name Canvas.
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<publicAction>();
        titleScript script = canvas.AddComponent<titleScript>();
        script.buttons = new[] { child("start", canvas, -200, -210), child("special", canvas, 200, -210) };
        script.worldScoreText = child("worldScore", canvas, 242, 320).AddComponent<Text>();
    }

    static void main()
    {
        // The host's continue, specialReplay and tweet handlers find this object by the name boku.
        GameObject boku = new GameObject("boku") { tag = "player" };
        // At 72 pixels a unit about the screen centre, this is 360 pixels left and 36 below the
        // centre, screen point (280, 324).
        boku.transform.position = new Vector3(-5, -0.5f, 0);
        boku.transform.localScale = new Vector3(1.24f, 1.24f, 1);
        boku.AddComponent<SpriteRenderer>().sprite = sprite("boku");
        boku.AddComponent<publicAction>();
        bokuScript script = boku.AddComponent<bokuScript>();
        script.auto = auto;
        script.upperGroup = child("upper", boku, 0, 0.5f);
        script.lowerGroup = child("lower", boku, 0, -0.5f);
        // A child adds its local offset to the parent's world position without scaling, so the
        // eyes sit at world (-4.2, 0.1).
        script.eyeGroup = child("eyes", boku, 0.8f, 0.6f);
        child("eyeball13", script.eyeGroup, 0, 0).AddComponent<eyeScript>();
        // World (-2.5, 1.5). Because the emitter is in boku's hierarchy, its particles never
        // report hits on boku or its children.
        script.attack = child("attack", boku, 2.5f, 2).AddComponent<ParticleSystem>();
        script.circle = new[] { child("gauge0", boku, -1, 1.5f), child("gauge1", boku, -1, 1.5f) };
        script.sePlayer = child("se", boku, 0, 0).AddComponent<AudioSource>();

        GameObject canvas = new GameObject("Canvas") { tag = "canvas" };
        script.canvasRect = canvas.AddComponent<RectTransform>();
        canvas.AddComponent<publicAction>();
        canvas.AddComponent<mainCanvasScript>();
        script.lifeMeter = child("lifeMeter", canvas, -420, 320).AddComponent<Slider>();
        script.humanText = child("human", canvas, 420, 320).AddComponent<Text>();
        script.worldScoreText = child("worldScore", canvas, 0, 400).AddComponent<Text>();
        script.attackPoint = child("attackPoint", canvas, 0, 0).AddComponent<RectTransform>();
        // At y -450 the group is below the -360 edge, so its continue child at -510 cannot be
        // clicked until the group moves up.
        script.continueGroup = child("continueGroup", canvas, 0, -450);
        script.circles = new[] { child("countdown0", script.continueGroup, 0, 60), child("countdown1", script.continueGroup, 0, 60) };
        child("continue", script.continueGroup, 0, -60);
        script.endGroup = child("endGroup", canvas, 0, -720);
        string[] buttons = { "replay", "title", "specialReplay", "tweet" };
        // Four buttons 240 apart, at x -360, -120, 120 and 360, each at y -820 under endGroup.
        for (int i = 0; i < buttons.Length; i++) child(buttons[i], script.endGroup, -360 + 240 * i, -100);

        GameObject back = new GameObject("back") { tag = "back" };
        back.AddComponent<stageBuild>().explosionSprite = new[] { sprite("explosion0"), sprite("explosion1") };
    }

    /// <summary>
    /// Buildings hold more people from stage to stage.
    /// </summary>
    static void prefabs()
    {
        string[] stages = { "kogai", "kojo", "tokai" };
        // Parallel to stages by index: kogai gets 3 and 10, kojo gets 10 and 40, tokai gets 40 and
        // 150.
        int[] humanCounts = { 3, 10, 40 }, humanRanges = { 10, 40, 150 };
        for (int i = 0; i < stages.Length; i++)
        {
            // The path Prefabs/kogai/nomal/kogaiBuilding gives the prefab, and so its sprite, the
            // name kogaiBuilding.
            GameObject building = prefab("Prefabs/" + stages[i] + "/nomal/" + stages[i] + "Building", 0, -1.5f, 2, 3);
            building.AddComponent<solidMove>();
            buildingScript script = building.AddComponent<buildingScript>();
            script.humanCount = humanCounts[i];
            script.humanRange = humanRanges[i];
            prefab("Prefabs/" + stages[i] + "/back/" + stages[i] + "Back", 0, -1, 3, 4).AddComponent<solidMove>();
        }
        prefab("Prefabs/cloud/cloud", 0, 0, 1, 1).AddComponent<solidMove>().cloud = true;

        // Made without the helper, so it has no sprite renderer and the particle stub never tests
        // it for hits.
        GameObject lifeMeter = Resources.prefab("Prefabs/ui/lifeMeter");
        lifeMeter.AddComponent<RectTransform>();
        lifeMeter.AddComponent<Slider>();
        // Fighter and tank share this one prefab; a copied script keeps the same reference.
        GameObject missile = prefab("Prefabs/enemy/missile", 0, 0, 0.6f, 0.6f);
        missile.AddComponent<missileScript>().smoke = sprite("smoke");

        // x 10 is 1360 pixels from the left edge, past the 1280 width, so fighters and the tank at
        // x 11 start off screen to the right; the bomb at y 6 starts above the 5-unit top edge.
        GameObject fighter = prefab("Prefabs/enemy/fighter", 10, 5, 1, 1);
        fighter.tag = "fighter";
        // A zero gravity scale keeps the Rigidbody2D stub from pulling the fighter down, so only a
        // velocity that is set moves it.
        fighter.AddComponent<Rigidbody2D>().gravityScale = 0;
        fighterScript fighterScript = fighter.AddComponent<fighterScript>();
        fighterScript.missilePrefab = missile;
        fighterScript.lifeMeterPrefab = lifeMeter;

        GameObject tank = prefab("Prefabs/enemy/tank", 11, -2.5f, 1, 1);
        tank.tag = "tank";
        tankScript tankScript = tank.AddComponent<tankScript>();
        tankScript.missilePrefab = missile;
        tankScript.lifeMeterPrefab = lifeMeter;

        prefab("Prefabs/enemy/bomb", 0, 6, 1, 1).AddComponent<bombScript>().smoke = sprite("smoke");
    }

    /// <summary>
    /// The scale set here is also the box the particle stub tests for hits.
    /// </summary>
    static GameObject prefab(string path, float x, float y, float width, float height)
    {
        GameObject obj = Resources.prefab(path);
        obj.transform.position = new Vector3(x, y, 0);
        obj.transform.localScale = new Vector3(width, height, 1);
        obj.AddComponent<SpriteRenderer>().sprite = sprite(obj.name);
        return obj;
    }

    static GameObject child(string name, GameObject parent, float x, float y)
    {
        GameObject obj = new GameObject(name);
        // SetParent keeps the world position, so localPosition is set after it to place the child
        // relative to the parent.
        obj.transform.SetParent(parent.transform);
        obj.transform.localPosition = new Vector3(x, y, 0);
        return obj;
    }

    /// <summary>
    /// Each call makes a new Sprite, so two sprites with one name are different objects.
    /// </summary>
    static Sprite sprite(string name) => new Sprite { name = name };
}
