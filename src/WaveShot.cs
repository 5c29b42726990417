/*
 * Moves a wave object 1/80 unit per physics step, to the right when leftRigth is 1 and to the left
 * otherwise, while its sprite grows. It is destroyed once the sprite's x scale reaches 1.64.
 */
using UnityEngine;

public class WaveShot : MonoBehaviour
{
    public GameObject sprite;
    public int leftRigth;

    // Start is called before the first frame update
    void Start()
    {
        if (leftRigth == 1){
            sprite.GetComponent<SpriteRenderer>().flipX = false;
        }
        else{
            sprite.GetComponent<SpriteRenderer>().flipX = true;
        }
        sprite.GetComponent<SpriteRenderer>().color = new Color(1,1,1,.6f);
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (leftRigth == 1){
            transform.Translate(Vector2.right/80f);
        }
        else{
            transform.Translate(Vector2.left/80f);
        }
        // Below 0.5, both axes grow 1% per step; after that, x grows 0.1% and y 0.8%, so the wave
        // stretches vertically.
        if (sprite.transform.localScale.x < .5f) {
            sprite.transform.localScale = new Vector3(sprite.transform.localScale.x * 1.01f, sprite.transform.localScale.y * 1.01f); 
        }
        else {
            sprite.transform.localScale = new Vector3(sprite.transform.localScale.x * 1.001f, sprite.transform.localScale.y * 1.008f); 
        }
        if (sprite.transform.localScale.x >= 1.64f){
            Destroy(this.gameObject);
        }
    }
}
