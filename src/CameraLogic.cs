/*
 * Loads scene build index 1 two seconds after the player object is gone, and switches the camera
 * between two horizontal positions when the player touches its collider. The sceneReseted flag
 * makes sure the reload coroutine starts only once. onRightScreen records which position is
 * active. A touch from the right moves the camera to x 4.7, and a touch from the left moves it
 * back to x 0. Each switch pushes the player 0.4 units onward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraLogic : MonoBehaviour
{
    private bool onRightScreen, up;
    private float newXlocation;

    public GameObject player;

    bool sceneReseted;
    // Start is called before the first frame update
    void Start()
    {
        sceneReseted = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Unity treats a destroyed GameObject as equal to null, so this becomes true once the
        // player has been destroyed.
        if (player == null && !sceneReseted) {
            StartCoroutine("ReloadGame");
            Debug.Log("EL MAMUTE MURRIO");
            sceneReseted = true;
        }
    }

    IEnumerator ReloadGame() {
        Debug.Log("reload");
        yield return new WaitForSeconds(2);
        SceneManager.LoadSceneAsync(1);
    }


    void OnCollisionEnter2D(Collision2D collision){
        if (collision.transform.tag == "Player"){

            if (collision.transform.position.x > transform.position.x){
                if(onRightScreen == false){
                    transform.position = new Vector3(4.7f, transform.position.y, -10);
                    collision.transform.position = new Vector3 (collision.transform.position.x + 0.4f, collision.transform.position.y, collision.transform.position.z);    
                    onRightScreen = true;
                }
            }
            else{
                if(onRightScreen == true){
                    transform.position = new Vector3(0, transform.position.y, -10);
                    collision.transform.position = new Vector3 (collision.transform.position.x - 0.4f, collision.transform.position.y, collision.transform.position.z);   
                    onRightScreen = false;
                }
            }
        }
    }
}
