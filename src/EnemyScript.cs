using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyScript : MonoBehaviour
{

    public float stalkerVelocity = 0.005f;
    public float velocityX = 0.005f;
    public float velocityY = 0;
    public float patrolVelocity = 0.001f;
    
    bool playerSpotted = false;
    GameObject stalked = null;
    bool changingDirection = false;

    /// <summary>
    /// Killing needs exactly deathFrequency waves inside at once; firing more makes the enemy
    /// immortal until every wave has left.
    /// </summary>
    public int deathFrequency; // quantidade de ondas p/ matar o inimigo
    public int qtdWave; // contador de ondas que o inimigo recebe
    public GameObject enemy; // inimigo aqui no caso
    bool checkWave; // para saber se o inimigo foi pra condicao de matar ou de ficar imortal
    bool imortal;   // quando o jogador atira mais ondas do que o necessario, o inimigo fica inimortal
    float tempo;
    int maxWaves;
    public SpriteRenderer spriteRenderer;
    private bool stalkerMode;
    public Text qtdWaveShow;

    
    float waveExit;
    bool wasWave;

    void Start()
    {
        // Starts in patrol speed; stalkerVelocity replaces it only after a player is spotted.
        velocityX = patrolVelocity;
        StartCoroutine(ChangeDirection(Random.Range(3, 10)));
        StartCoroutine("PlayRoar");
    }

    // Update is called once per frame
    void Update()
    {
        // Shows how many more waves are needed; this may read negative while the enemy is over the
        // count.
        qtdWaveShow.text = (deathFrequency - qtdWave).ToString();

        if(qtdWave < 0)
        {
            qtdWave = 0;    // nao deixa aparecer numeros negativos ou fora do range
        }

        if(qtdWave == deathFrequency && !imortal) // entra na condicao de esperar ate que todas as ondas se dissipem pra ser morto
        {
            checkWave = true;
        }
        else if(qtdWave > deathFrequency) // quando atira mais anda do que o necessario entra na condicao de ficar imortal
        {
            checkWave = false;
            imortal = true;
        }
        
        // Fica virado de acordo com sua direcao
        if (velocityX < 0 && !spriteRenderer.flipX || velocityX > 0 && spriteRenderer.flipX)
        {
            spriteRenderer.flipX = !spriteRenderer.flipX;
        }
        
    }
    public void FixedUpdate()
    {
        if (stalkerMode)
        {
            if (stalked == null)
            {
            }
            else if (!changingDirection)
            {
                // Turning toward the target is delayed 0.3 to 1 s, and changingDirection stops a
                // second reversal being queued meanwhile.
                if (enemy.transform.position.x < stalked.transform.position.x && velocityX < 0)
                {
                    changingDirection = true;
                    StartCoroutine(ChangeStalkerDirection(Random.Range(0.3f, 1f)));
                }
                else if (enemy.transform.position.x > stalked.transform.position.x && velocityX > 0)
                {
                    changingDirection = true;
                    StartCoroutine(ChangeStalkerDirection(Random.Range(0.3f, 1f)));
                }
            }

        }
        // Movement is a fixed amount per physics step, so speed is tied to the fixed timestep.
        enemy.transform.Translate(new Vector3(velocityX, velocityY));
    }
    void OnTriggerEnter2D(Collider2D collision) // valor de entrada no waveShot
    {
        if (collision.tag == "Wave")
        {
            qtdWave++;
        }
    }

    void OnTriggerStay2D(Collider2D collision) // enquanto a onda permanece
    {
        if (collision.tag == "Wave")
        {
            wasWave = true;
        }
    }

    void OnTriggerExit2D(Collider2D collision) // quando a onda sai do trigger "Atordoador"
    {
        
        
        if (collision.tag == "Wave")
        {
            qtdWave--;
            Destroy(collision.gameObject);
            // Death is only checked here, after the last wave leaves, so the enemy survives while
            // waves overlap it.
            if (qtdWave == 0 && checkWave == true)
            {
                Destroy(enemy);
            }
            else if(qtdWave == 0 && checkWave == false)
            {
                imortal = false;
            }
        }
    }


    IEnumerator PlayRoar()
    {
        gameObject.GetComponent<AudioSource>().Play();

        yield return new WaitForSeconds(Random.Range(2f, 20f));
        gameObject.GetComponent<AudioSource>().mute = false;
        StartCoroutine("PlayRoar");
    }
    
    /// <summary>
    /// Reschedules itself forever every 3 to 9 s; it only reverses while not chasing.
    /// </summary>
    IEnumerator ChangeDirection(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        if (!stalkerMode)
        {
            velocityX *= -1;
        }
        StartCoroutine(ChangeDirection(Random.Range(3, 10)));
    }

    IEnumerator ChangeStalkerDirection(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        velocityX *= -1;
        changingDirection = false;
    }


    /// <summary>
    /// Passing a target sets chase speed; passing none returns to patrol speed but keeps the last
    /// target.
    /// </summary>
    public void SetStalkerMode(bool value, GameObject aStalked = null)
    {
        stalkerMode = value;
        if (aStalked != null)
        {
            stalked = aStalked;
            velocityX = stalkerVelocity;
        }
        else
        {
            velocityX = patrolVelocity;
        }
    }
    
    void OnCollisionEnter2D(Collision2D collision){
        if (collision.transform.tag == "Player"){
        }
    }
}
