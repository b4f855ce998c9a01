/*
 * Turns the eye toward the mouse pointer, or in auto mode toward an enemy tagged fighter or tank
 * that targetSetup picks again whenever the old one is gone or tagged dead; it stops turning once
 * the player dies.
 */
using UnityEngine;

public class eyeScript : MonoBehaviour {
    bokuScript boku;
    public bool auto;
    public GameObject target;
	void Start () {
        boku =  GameObject.FindWithTag("player").GetComponent<bokuScript>();
	}
	
	void Update () {
        if (!boku.alive) return;
        targetSetup();
        Vector2 mouse = (target != null && auto) ? target.transform.position : Camera.main.ScreenToWorldPoint(Input.mousePosition);
        float rad = Mathf.Atan2(mouse.x - gameObject.transform.position.x, mouse.y - gameObject.transform.position.y);
        // Atan2(dx, dy) measures clockwise from the up axis; this turns it into a z rotation
        // counterclockwise from the right axis. Example: a target straight right gives 90, then 0.
        float angle = -(rad * Mathf.Rad2Deg - 90);
        transform.rotation = Quaternion.Euler(0, 0, angle);
	}
    void targetSetup()
    {
        if(target == null || target.tag == "dead")
        {
            // Tries a random kind first and falls back to the other; target stays null when
            // neither exists.
            string tag = Random.Range(0, 2) == 0 ? "fighter" : "tank";
            target = GameObject.FindWithTag(tag);
            if(target == null)
            {
                target = tag == "fighter" ? GameObject.FindWithTag("tank") : GameObject.FindWithTag("fighter");
            }
        }
    }
}
