/*
 * Drives one player character from its own input, plays its singing sound, spawns wave objects and
 * collects tagged items. Update reads presses: jump is latched in jumpPressed, and the sing button
 * starts the clip, spawns a left or right wave prefab from Resources and sets singTime.
 * FixedUpdate consumes the jump and applies a fixed gravity step unless DetecGround reports
 * ground. It stops singing once singTime passes, then translates by both velocities. DoorDisable
 * reads the collected items in array.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class charControl : MonoBehaviour
{
    public int player;

    KeyCode[] controls;

    bool jumpPressed;
    float XVelocity;
    float YVelocity;

    public GameObject detectGround;
    DetecGround detectG;
    Animator anim;

    float singTime;
    int minfreq;
    int maxfreq;
    float loudness = 0;
    float sensitivity = 100;

    AudioSource aud;

    public ArrayList array;

    Rigidbody2D rb;

    // Start is called before the first frame update
    void Start()
    {
        array = new ArrayList();
        controls = new KeyCode[4];
        // Keyboard keys are bound only for player 1; for other numbers, the unbound entries keep
        // their default value.
        switch (player){
            case 1:
                controls[0] = KeyCode.Joystick1Button0;
                controls[1] = KeyCode.Joystick1Button2;
                controls[2] = KeyCode.A;
                controls[3] = KeyCode.S;
                break;
            case 2:
                controls[0] = KeyCode.Joystick2Button0;
                controls[1] = KeyCode.Joystick2Button2;
                break;
    }

        detectG = detectGround.GetComponent<DetecGround>();
        anim = gameObject.GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Joystick1Button6)){
            SceneManager.LoadSceneAsync(0);
        }
        // Using |= means a frame without a press does not erase a press not yet consumed.
        jumpPressed |= Input.GetKeyDown(controls[0]) || Input.GetKeyDown(controls[2]);
        if (Input.GetKeyDown(controls[1]) || Input.GetKeyDown(controls[3])){
            if (anim.GetBool("Jumping") == false){
                anim.SetBool("Singing", true);
                if (gameObject.GetComponent<AudioSource>().isPlaying == false)
                {
                    gameObject.GetComponent<AudioSource>().Play();
                }
                
                if (gameObject.GetComponent<SpriteRenderer>().flipX == true) {
                    // Facing left spawns the L prefab 0.2 units to the left; facing right spawns
                    // the R prefab at the character's position.
                    GameObject som = Instantiate(Resources.Load<GameObject>("SoundWaveObjectL"));
                    som.transform.position = new Vector2(gameObject.transform.position.x - .2f, gameObject.transform.position.y);
                }
                else {
                    GameObject som = Instantiate(Resources.Load<GameObject>("SoundWaveObjectR"));
                    som.transform.position = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);
                }
                // Each press moves the end of singing to 0.2 s from now.
                singTime = Time.time + .2f;
            }
        }
    }


    void FixedUpdate(){
        if (YVelocity > 0){
            anim.SetFloat("YVelocity", 1f);
        }
        else{
            anim.SetFloat("YVelocity",  -1f);
        }
        // The jump key is read in Update and kept until this physics step takes it.
        if (jumpPressed){
            jumpPressed = false;
            if (anim.GetBool("Jumping") == false){
                // Rising at 0.03 units per step and losing 0.00098 each step, the character climbs
                // for about 30 steps.
                YVelocity = .03f;
                anim.SetBool("Jumping", true);
            }
        }
        // Landing counts only at zero or falling speed, so the first rising step off the ground is
        // not cancelled.
        if (detectG.grounded && YVelocity <= 0){
            YVelocity = 0;
            anim.SetBool("Jumping", false);
        }
        else
        {
            YVelocity -= .00098f;
        }
        if(singTime <= Time.time)
        {
            anim.SetBool("Singing", false);
            gameObject.GetComponent<AudioSource>().Pause();
        }

        if(Input.GetAxis("Horizontal" + player) < -0.5){
            gameObject.GetComponent<SpriteRenderer>().flipX = true;
            // Dividing by 100 caps the speed at 0.01 units per step; axis values between -0.5 and
            // 0.5 stop horizontal motion.
            XVelocity = (Input.GetAxis("Horizontal" + player))/100;

        }
        else if(Input.GetAxis("Horizontal" + player) > 0.5){
            gameObject.GetComponent<SpriteRenderer>().flipX = false;
            XVelocity = (Input.GetAxis("Horizontal" + player))/100;

        }
        else{
            XVelocity = 0;
        }
        anim.SetFloat("Speed", Mathf.Abs(Input.GetAxis("Horizontal" + player)));
        transform.Translate(new Vector2(XVelocity, YVelocity));
    }

    /// <summary>
    /// Averages the absolute values of 256 output samples from aud.
    /// </summary>
    float GetAveragedVolume(){
        float[] data = new float[256];
        float a = 0;

        aud.GetOutputData(data, 0);

        foreach(float s in data){
            a += Mathf.Abs(s);
        }

        return a/data.Length;
    }
    /// <summary>
    /// Each Item1, Item2 or Item3 touched is stored and deactivated, so later stay events do not
    /// add it again.
    /// </summary>
    public void OnTriggerStay2D(Collider2D collision){
        if(collision.tag == "Item1")
        {
            array.Add(collision.gameObject);
            collision.gameObject.SetActive(false);
        }
        if (collision.tag == "Item2")
        {
            array.Add(collision.gameObject);
            collision.gameObject.SetActive(false);
        }
        if (collision.tag == "Item3")
        {
            array.Add(collision.gameObject);
            collision.gameObject.SetActive(false);
        }
    }


    void OnCollisionStay(Collision collision){
        
    }
}
