using UnityEngine;

public class HitEnemy : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Touching this object destroys the player, which CameraLogic then treats as death.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision){
        if (collision.transform.tag == "Player"){
            Destroy(collision.gameObject);
        }
    }
}
