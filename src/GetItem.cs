using UnityEngine;

/// <summary>
/// The trigger handler has no effect; pickup is done by charControl.
/// </summary>
public class GetItem : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.tag == "Item")
        {
        }
    }
}
