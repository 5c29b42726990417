using UnityEngine;

/// <summary>
/// Trigger volume that switches its enemy into chasing while a player is inside and back to patrol
/// on exit.
/// </summary>
public class EnemyPatrolScript : MonoBehaviour
{
    public EnemyScript enemy;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            enemy.SetStalkerMode(true, collision.gameObject);
        }   
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            enemy.SetStalkerMode(false);
        }
    }
}
