/*
 * Scrolls its object left at speed units per second and destroys it once x passes -11. After the
 * player dies it freezes, unless cloud is set, which keeps it drifting.
 */
using UnityEngine;

public class solidMove : MonoBehaviour
{

    public float speed = 0.8f;
    public bool cloud;
    bokuScript boku;

    // Use this for initialization
    void Start()
    {
        boku = GameObject.FindWithTag("player").GetComponent<bokuScript>();
    }

    // Update is called once per frame
    void Update()
    {
        if (boku.alive == false && cloud == false)
        {
            return;
        }
        transform.position = new Vector2(transform.position.x - speed * Time.deltaTime, transform.position.y);
        if (transform.position.x < -11)
        {
            Destroy(this.gameObject);
        }
    }
}
