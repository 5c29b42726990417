/*
 * While a player stands in this trigger, opens the door object pai by disabling its box collider
 * and swapping in the open sprite. This happens only if the player's collected items include one
 * tagged "Item" plus doorNumber.
 */
using UnityEngine;

public class DoorDisable : MonoBehaviour
{
    public GameObject pai;
    public int doorNumber;
    public Sprite OpenDoorSprite;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            // For example, doorNumber 2 opens for an Item2 that charControl collected.
            foreach(GameObject Item in collision.GetComponent<charControl>().array)
            {
                if (Item.tag == "Item" + doorNumber)
                {
                    pai.GetComponent<BoxCollider2D>().enabled = false;
                    pai.GetComponent<SpriteRenderer>().sprite = OpenDoorSprite;
                }
            }
        }

    }
    
}
