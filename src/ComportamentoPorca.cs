/*
 * Drives the player character. It walks, makes single and boot-powered double jumps, and shoots
 * from keyboard and axis input, applies its own gravity through a CharacterController, and takes
 * damage from trigger hits. Grounding comes from a Groundchek component on groundcheck. Starting
 * gear follows the tag of the "SceneID" object and is mirrored into its SceneIdentifier. Each
 * frame Update runs grounding, conveyor push, jump, walk and fall in that order, then the shield
 * colour and damage flash, firing, death and gear checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComportamentoPorca : MonoBehaviour {

    AudioSource au_Tiro;
    public AudioClip Som;
    AudioSource au_Andando;
    public AudioClip Andando_Som;
    AudioSource au_Pulando;
    public AudioClip Pulando_Som;

    public int au_priority = 128;

    /// <summary>
    /// andando, aterrado and caiu gate the walk loop and the landing sound; caiu is false when the
    /// last grounded check found the player airborne.
    /// </summary>
    bool andando = false;
    bool aterrado = false;
    bool caiu = true;


    //scene checker
    CharacterController characterController;
    public ComportamentoPorca instance;
    public GameObject groundcheck;
    [SerializeField]
    private float gravidade;
    [SerializeField]
    private float forcaPulo;
    [SerializeField]
    private float velocidadeMovimento;

    [SerializeField]
    public Shader myShader;
    /// <summary>
    /// The flash level written to the shield shader's "_Test" property. A hit sets it to 1 through
    /// mudaAlpha, and Update decays it to 0.
    /// </summary>
    float alphaEscudo;
    bool mudaAlpha;

    //escudo
    [SerializeField]
    private GameObject Escudo;
    private Renderer Escudo_Rend;

    //movimento
    private float xVelocidade;
    /// <summary>
    /// Vertical speed, with falling positive: Caindo moves by -velocidadeQueda, so a jump stores
    /// -forcaPulo.
    /// </summary>
    private float velocidadeQueda;
    float andarParaTras;
    /// <summary>
    /// Set by jumps only: 1 after a ground jump, 2 after the boot jump.
    /// </summary>
    float pulos;
    [SerializeField]
    private bool atirandoParaCima;

    //tiro
    [SerializeField]
    private Transform emissorBalaCentral, emissorBalaCima, emissorBalaBaixo;
    [SerializeField]
    private float velocidadeBala;
    [SerializeField]
    private GameObject prefabBala;
    /// <summary>
    /// The time after which the next shot may fire; together with cadenciaDeTiro it allows one shot
    /// every 0.1 seconds.
    /// </summary>
    float proximoTiro;
    float cadenciaDeTiro = 0.1f;
    int numeroTiro = 1;
    public float duraTiro;


    //animacao
    [SerializeField]
    public Animator anim;

    //script da vida
    public float vida;
    /// <summary>
    /// One percent of the starting vida, for example 1 when vida starts at 100; ColorShield's bands
    /// are multiples of it.
    /// </summary>
    private float vidaPercent;

    //esteira
    public bool esteirado;
    public bool direita;

    //arma
    public GameObject Arma;
    public bool armado;
    //bota
    public GameObject Botas;
    public GameObject jatos;
    public bool calcadoNaBota;
    float contJato;
    float duraJato = 0.2f;
    public bool laserzando;
    public float cont;

    //sceneId
    private GameObject idCena;
    private SceneIdentifier sceneIdentifier;

    float posicaoZ;

    void Awake()
    {
        instance = this;

        //pegando infos da cena
        idCena = GameObject.Find("SceneID");
        // Throws if no object named "SceneID" exists or it has no SceneIdentifier; Start reads
        // that object's tag.
        sceneIdentifier = idCena.GetComponent<SceneIdentifier>();
    }

    // Use this for initialization  
    void Start()
    {
        au_Tiro = gameObject.AddComponent<AudioSource>();
        au_Tiro.clip = Som;
        au_Tiro.volume = 0.1f;
        au_Tiro.spatialBlend = 1.0f;
        au_Tiro.priority = au_priority;
        au_Tiro.maxDistance = 7;

        au_Andando = gameObject.AddComponent<AudioSource>();
        au_Andando.clip = Andando_Som;
        au_Andando.volume = 0.15f;
        au_Andando.spatialBlend = 1.0f;
        au_Andando.priority = au_priority;
        au_Andando.maxDistance = 7;
        au_Andando.loop = true;

        au_Pulando = gameObject.AddComponent<AudioSource>();
        au_Pulando.clip = Pulando_Som;
        au_Pulando.volume = 1f;
        au_Pulando.spatialBlend = 1.0f;
        au_Pulando.priority = au_priority;
        au_Pulando.maxDistance = 7;

        characterController = GetComponent<CharacterController>();
        anim = GetComponent<Animator>();
        Escudo_Rend = Escudo.GetComponent<Renderer>();
        vidaPercent = vida / 100;
        // After movement, Update snaps the player's depth back to this z every frame.
        posicaoZ = transform.position.z;
        // Scene1 starts with neither gun nor boots, Scene2 with the gun only, and Scene3 and
        // Scene4 with both; any other tag keeps the inspector values.
        if(idCena.tag == "Scene1")
        {
            armado = false;
            anim.SetBool("armado", false);
            Arma.SetActive(false);
            sceneIdentifier.armado = false;

            calcadoNaBota = false;
            Botas.SetActive(false);
            sceneIdentifier.calcado = false;
        }
        else if (idCena.tag == "Scene2")
        {
            armado = true;
            anim.SetBool("armado", true);
            Arma.SetActive(true);
            sceneIdentifier.armado = true;

            calcadoNaBota = false;
            Botas.SetActive(false);
            sceneIdentifier.calcado = false;
        }
        else if(idCena.tag == "Scene3" || idCena.tag == "Scene4")
        {
            armado = true;
            anim.SetBool("armado", true);
            Arma.SetActive(true);
            sceneIdentifier.armado = true;

            calcadoNaBota = true;
            Botas.SetActive(true);
            characterController.height = 1.3f;
            sceneIdentifier.calcado = true;
        }

    }

    // Update is called once per frame
    void Update()
    {
        //verifica se ta no chao
        Aterrado();

        Esteirado();
        // Pular runs before Caindo, so a jump's negative speed is applied in the same frame.
        Pular();
        Mover();
        Caindo();
        ColorShield();
        if(transform.position.z != posicaoZ)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, posicaoZ);
        }

        if (mudaAlpha)
        {
            alphaEscudo = 1f;
            mudaAlpha = false;
        }
        if (alphaEscudo != 0)
        {
            // Decays at 1/1.3 per second, so a full flash fades out in 1.3 seconds.
            alphaEscudo -= Time.deltaTime / 1.3f;
            if (alphaEscudo < 0)
            {
                alphaEscudo = 0;
            }
        }
        if (Escudo_Rend.material.shader == myShader)
        {
            Escudo_Rend.material.SetFloat("_Test", alphaEscudo);
        }
        //tiro pra cima ve se ta com seta pra cima
        if (Input.GetKey(KeyCode.UpArrow))
        {
            atirandoParaCima = true;
        }
        else if (Input.GetAxis("Horizontal") != 0)
        {
            atirandoParaCima = false;
            anim.SetBool("parado", false);
        }
        else
        {
            anim.SetBool("parado", true);
            au_Andando.Stop();
            andando = false;
        }

        if (Time.time > proximoTiro)
        {
            proximoTiro = Time.time + cadenciaDeTiro;
            // proximoTiro advances every 0.1 seconds whether or not a shot is taken.
            if((Input.GetKey(KeyCode.X) || Input.GetButton("Fire")) && !atirandoParaCima)
            {
                if (armado)
                {
                    TiroComum();
                }
            }
        }
        if (Input.GetButtonDown("Back"))
        {
            Destroy(gameObject);
        }

        if (vida <= 0)
        {
            Destroy(gameObject);
        }

        // Gear flags set by pickups or other code turn into visible models here, on the next
        // frame.
        if (armado && !Arma.activeSelf)
        {
            Arma.SetActive(true);
            anim.SetBool("armado", true); 
        }

        
        if (calcadoNaBota && !Botas.activeSelf)
        {
            Botas.SetActive(true);
        }

        if (jatos.activeSelf)
        {
            // contJato counts frames starting from the near-zero value Pular gives it. The jets
            // switch off on the seventh Update, counting the frame of the jump itself.
            contJato++;
            if(contJato >= 7)
            {
                jatos.SetActive(false);
            }
        }

        if (laserzando)
        {
            // Standing in a "LaserBoss" beam costs 1 vida and flashes the shield on every 10th
            // frame.
            cont++;
            if(cont % 10 == 0)
            {
                mudaAlpha = true;
                vida = vida - 1;
            }
        }
    }

    void Aterrado()
    {
        // Requires a Groundchek component on groundcheck; Esteirado, Caindo and Pular repeat the
        // same lookup.
        if (groundcheck.GetComponent<Groundchek>().aterrado)
        {
            anim.SetBool("aterrado", true);
            anim.SetBool("pulando", false);
            au_Pulando.Stop();
            aterrado = true;
            // Starts the walk loop on every grounded frame where it isn't already playing. With no
            // horizontal input, Update stops it again later in the same frame.
            AudioAndando();

            // caiu is false only after an airborne frame, so the landing sound plays once per
            // landing.
            if (!caiu)
            {
                au_Pulando.Play();
                caiu = true;
            }
        }
        else
        {
            
            anim.SetBool("aterrado", false);
            aterrado = false;
            andando = false;
            au_Andando.Stop();
            caiu = false;

        }

    }

    void Esteirado()
    {
        if (groundcheck.GetComponent<Groundchek>().esteirado)
        {
            if (direita)
            {
                // Translate works in local space and the player faces yaw 90 or -90. Both branches
                // therefore push 0.07 units per frame toward world +x: facing right moves forward,
                // and facing left moves backward.
                transform.Translate(0, 0, 0.07f);
            }
            else
            {
                transform.Translate(0, 0, -0.07f);
            }
        }
    }

    void Caindo()
    {
        //gravidade
        if (!groundcheck.GetComponent<Groundchek>().aterrado)
        {

            // While airborne, gravity builds up; for example, with forcaPulo 10 and gravidade 20 a
            // jump's upward speed reaches zero after 0.5 seconds.
            velocidadeQueda += gravidade * Time.deltaTime;
        }
        else if (velocidadeQueda > 0)
        {
            velocidadeQueda = 0;
        }
        characterController.Move(new Vector3(0, -velocidadeQueda, 0) * Time.deltaTime);
    }

    void Pular()
    {
        //pular

        if (Input.GetKeyDown(KeyCode.Z) || Input.GetButtonDown("Jump"))
        {
            
            // pulos is only set by jumps, so after walking off an edge the boot jump works only if
            // the last jump was a ground jump.
            if (groundcheck.GetComponent<Groundchek>().aterrado)
            {
                velocidadeQueda = -forcaPulo;
                pulos = 1;
                au_Pulando.Play();
            }
            else if (pulos == 1 && calcadoNaBota)
            {
                velocidadeQueda = -forcaPulo;
                pulos = 2;
                anim.SetBool("pulando", true);
                jatos.SetActive(true);
                contJato = Time.deltaTime * duraJato;
            }
        }

    }

    void Mover()
    {
        //andar
        velocidadeMovimento = 5f;

        xVelocidade = Input.GetAxis("Horizontal");
        if (xVelocidade > 0)
        {
            direita = true;
            // Yaw only sets facing; CharacterController.Move moves along world x, scaled by the
            // axis value.
            transform.eulerAngles = new Vector3(0, 90, 0);
            characterController.Move(new Vector3(xVelocidade, 0, 0) * velocidadeMovimento * Time.deltaTime);
       
        }
        else if(xVelocidade < 0)
        {
            direita = false;
            transform.eulerAngles = new Vector3(0, -90, 0);
            characterController.Move(new Vector3(xVelocidade, 0, 0) * velocidadeMovimento * Time.deltaTime);
            
        }
    }

    void TiroComum()
    {
        // numeroTiro 1 fires a single shot with recoil that lives duraTiro seconds. numeroTiro 2
        // fires from the central, upper and lower emitters with a fixed 2-second life.
        if (numeroTiro == 1)
        {
            au_Tiro.Play();

            GameObject Tiro = (GameObject)Instantiate(prefabBala, emissorBalaCentral.position, emissorBalaCentral.rotation);
            Tiro.GetComponent<Rigidbody>().velocity = Tiro.transform.right * velocidadeBala;
            // A local backward step of 0.03 per shot acts as recoil.
            transform.Translate(0, 0,-0.03f);
            Destroy(Tiro, duraTiro);

        }
        else if (numeroTiro == 2)
        {
            //tiro reto
            GameObject Tiro = (GameObject)Instantiate(prefabBala, emissorBalaCentral.position, emissorBalaCentral.rotation);
            Tiro.GetComponent<Rigidbody>().velocity = Tiro.transform.right * velocidadeBala;
            Destroy(Tiro, 2f);
            //tiro cima   
            Tiro = (GameObject)Instantiate(prefabBala, emissorBalaCima.position, emissorBalaCima.rotation);
            Tiro.GetComponent<Rigidbody>().velocity = Tiro.transform.right * velocidadeBala;
            Destroy(Tiro, 2f);
            //tiro baixo
            Tiro = (GameObject)Instantiate(prefabBala, emissorBalaBaixo.position, emissorBalaBaixo.rotation);
            Tiro.GetComponent<Rigidbody>().velocity = Tiro.transform.right * velocidadeBala;
            Destroy(Tiro, 2f);
        }
    }

    void ColorShield()
    {
        // Bands are checked from low to high and the first match wins. With vidaPercent 1, vida 50
        // falls in the 54 band, and anything above 84 takes the last colour. Every Color32 here
        // has alpha 1 out of 255.
        if (vida <= (vidaPercent * 6))
        {
            Escudo_Rend.material.color = new Color32(194, 51, 52, 1);
        }
        else if (vida <= (vidaPercent * 12))
        {
            Escudo_Rend.material.color = new Color32(199, 79, 54, 1);
        }
        else if (vida <= (vidaPercent * 18))
        {
            Escudo_Rend.material.color = new Color32(203, 97, 56, 1); ;
        }
        else if (vida <= (vidaPercent * 24))
        {
            Escudo_Rend.material.color = new Color32(207, 113, 56, 1); ;
        }
        else if (vida <= (vidaPercent * 30))
        {
            Escudo_Rend.material.color = new Color32(211, 127, 56, 1); ;
        }
        else if (vida <= (vidaPercent * 36))
        {
            Escudo_Rend.material.color = new Color32(215, 139, 55, 1);
        }
        else if (vida <= (vidaPercent * 42))
        {
            Escudo_Rend.material.color = new Color32(220, 153, 54, 1);
        }
        else if (vida <= (vidaPercent * 48))
        {
            Escudo_Rend.material.color = new Color32(225, 157, 52, 1);
        }
        else if (vida <= (vidaPercent * 54))
        {
            Escudo_Rend.material.color = new Color32(228, 194, 52, 1); ;
        }
        else if (vida <= (vidaPercent * 60))
        {
            Escudo_Rend.material.color = new Color32(232, 219, 99, 1); ;
        }
        else if (vida <= (vidaPercent * 66))
        {
            Escudo_Rend.material.color = new Color32(247, 238, 184, 1); ;
        }
        else if (vida <= (vidaPercent * 72))
        {
            Escudo_Rend.material.color = new Color32(204, 227, 234, 1);
        }
        else if (vida <= (vidaPercent * 78))
        {
            Escudo_Rend.material.color = new Color32(133, 188, 192, 1);
        }
        else if (vida <= (vidaPercent * 84))
        {
            Escudo_Rend.material.color = new Color32(77, 150, 179, 1);
        }
        else
        {
            Escudo_Rend.material.color = new Color32(40, 112, 179, 1);

        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "ARMA")
        {
            armado = true;
            anim.SetBool("armado", true);
            // Pickups are deactivated rather than destroyed, and the gain is recorded in
            // SceneIdentifier.
            col.gameObject.SetActive(false);
            Arma.SetActive(true);
            sceneIdentifier.armado = true;
        }
        if (col.tag == "BOTAS")
        {
            calcadoNaBota = true;
            col.gameObject.SetActive(false);
            Botas.SetActive(true);
            characterController.height = 1.3f;
            sceneIdentifier.calcado = true;
        }

        //Para nao quedar caindo
        if (col.tag == "Chao")
        {
            // Entering ground or a moving platform zeroes vertical speed, including an upward jump
            // in progress.
            velocidadeQueda = 0;
        }

        //esteira
        if (col.tag == "Esteira")
        {
            esteirado = true;
        }

        if (col.tag == "PlataformaMovel")
        {
            velocidadeQueda = 0;
        }

        //hp
        if (col.gameObject.tag == "TiroInimigo")
        {
            vida = vida - 1;
            mudaAlpha = true;
        }
        if (col.gameObject.tag == "TiroSentrygun")
        {
            vida = vida - 4;
            mudaAlpha = true;
        }
        if (col.gameObject.tag == "Laser")
        {
            // Any vida below 10000000 drops to zero or less, so the vida check in Update destroys
            // the player on the next frame.
            vida = vida - 10000000;
        }

        if(col.gameObject.tag == "Missil")
        {
            vida = vida - 2;
            mudaAlpha = true;
        }
        if(col.gameObject.tag == "LaserBoss")
        {
            // The beam keeps draining health through Update until OnTriggerExit clears laserzando.
            laserzando = true;
        }

    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Esteira")
        {
            esteirado = false;
        }
        if (col.gameObject.tag == "LaserBoss")
        {
            laserzando = false;
        }
    }


    /// <summary>
    /// Clamps aValue to the range 0 to 1, then counts alphaEscudo down from 1 over aTime seconds,
    /// one step per end of frame. Unlike the clamped decay in Update, the value can end slightly
    /// below 0.
    /// </summary>
    IEnumerator FadeTo(float aValue, float aTime)
    {
        if (aValue < 0)
        {
            aValue = 0;
        }
        else if (aValue > 1)
        {
            aValue = 1;
        }
        alphaEscudo = 1;
        do
        {
            alphaEscudo -= Time.deltaTime / aTime;
            yield return new WaitForEndOfFrame();
        }
        while (alphaEscudo > 0);
        
    }

    void AudioAndando()
    {
        // Starts the loop only when grounded and not already walking, so repeated calls do not
        // restart it.
        if ((!andando) && (aterrado))
        {
            au_Andando.Play();
            andando = true;
        }
    }


}
