/*
 * When a player enters this trigger, pauses the main camera's music, plays this object's clip and
 * remembers the player. While that clip plays, Q or joystick 1 button 7 destroys that player.
 */
using UnityEngine;

public class VictoryScript : MonoBehaviour
{

    GameObject player;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log("To rodando");
        if (gameObject.GetComponent<AudioSource>().isPlaying == true)
        {
            if (Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.Joystick1Button7)){
                Destroy(player);
            }
        }
    }

    void OnTriggerStay2D(Collider2D collision){
        if (collision.tag == "Player"){
            // The isPlaying check keeps repeated stay events from restarting the clip.
            if (gameObject.GetComponent<AudioSource>().isPlaying == false)
            {
                Debug.Log("Oi?");
                Camera.main.GetComponent<AudioSource>().Pause();
                gameObject.GetComponent<AudioSource>().Play();
                player = collision.gameObject;
            }
        }
    }
}
