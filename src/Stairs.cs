/*
 * Moves a player who holds down on their vertical axis inside this trigger to the destino point
 * after 0.6 seconds. The assigned camera then moves 3.26 units up or down, depending on direction.
 * waitTeleport stays set from the press until the coroutine finishes, so standing in the trigger
 * does not queue more teleports.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stairs : MonoBehaviour
{

    public Transform destino;
    public GameObject camera;
    public string direction;

    GameObject teleportedPlayer;

    bool waitTeleport;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerStay2D(Collider2D collision){
        if(collision.tag == "Player"){
            // The axis name is built from the player number, e.g. Vertical1; a value of -0.5 or
            // lower counts as down.
            if(!waitTeleport && Input.GetAxis("Vertical" + collision.GetComponent<charControl>().player) <= -.5){
                waitTeleport = true;
                teleportedPlayer = collision.gameObject;
                StartCoroutine("setDestination");
            }
        }
    }
    IEnumerator setDestination(){
        yield return new WaitForSeconds(.6f);
        // Places the player 0.25 units below the destination point.
        teleportedPlayer.transform.position = new Vector2(destino.position.x, destino.position.y - .25f);
        if(camera != null)
        {
            if (direction == "Up")
            {
                camera.transform.position = new Vector3(camera.transform.position.x, camera.transform.position.y + 3.26f, -10);
            }
            if (direction == "Down")
            {
                camera.transform.position = new Vector3(camera.transform.position.x, camera.transform.position.y - 3.26f, -10);
            }
        }
        waitTeleport = false;
    }
}
