using UnityEngine;

public class DetecGround : MonoBehaviour
{
    public LayerMask layers;
    [HideInInspector] public bool grounded;
    // Start is called before the first frame update
    void Start()
    {
        grounded = false;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Any collider on the chosen layers within 0.04 units of this object counts as ground; it
        // is read by charControl.
        if (Physics2D.OverlapCircle(gameObject.transform.position, 0.04f, layers)) {
            grounded = true;
        } else {
            grounded = false;
        }
    }
}
