/*
 * Boss fight driven from Update as a cycle timed in frames. On the ground it fires two missiles,
 * then takes off and climbs. It flies along -X firing projectiles until close to Parede1, then
 * turns and lands. Next it charges and fires a laser that shrinks away. It then flies back along
 * +X firing missiles, turns, lands and starts over. The flags podeAtirar, ida, podeLaser, altaMax
 * and esquerda select the phase, and counters cont1 to cont5 time each one. Player shots tint it
 * red and remove one life.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Boss : MonoBehaviour {

    public Animator anim;
    public GameObject Pcano, Bcano,Tiro, Missil, Projetil,Self,Parede1,Teto1,PartLaser, Laser;
    public Renderer corpo, braco, perna1, perna2;

    /// <summary>
    /// podeAtirar marks the grounded shooting phase, ida the outbound flight and podeLaser the
    /// laser phase. altaMax and esquerda are refreshed every frame from the distances to Teto1 and
    /// Parede1.
    /// </summary>
    public bool podeAtirar = true,
                ida = true,
                altaMax = false,
                esquerda = false,
                podeLaser = false;

    /// <summary>
    /// vida starts at 200. cont1 times ground shots, cont2 counts shots fired, cont3 times flight,
    /// cont4 times the red flash and cont5 times the laser. Each counter multiplied by
    /// Time.deltaTime is treated as seconds.
    /// </summary>
    public int vida = 200, cont1 = 0, cont2 = 0,cont3 = 0, cont4 = 0, cont5 = 0, arroz = 0, feijao = 0;
    /// <summary>
    /// tempo is the wait before the next ground shot: 2.5 s for the first and 0.6 s after that.
    /// arreda is the per-frame X drift of the laser charge effect.
    /// </summary>
    float Yinicial, tempo = 2.5f,arreda = 0.003f;
    /// <summary>
    /// The beam's scale and the charge effect's place at the start, restored after each laser.
    /// </summary>
    Vector3 escalaLaser, posPartLaser;

    AudioSource au_Tiro;
    public AudioClip Som;
    AudioSource au_tiroNoAr;
    public AudioClip TiroNoAr_Som;
    AudioSource au_turbina;
    public AudioClip Turbina_Som;
    AudioSource au_Laser;
    public AudioClip Lasr_Som;
    public int au_priority = 128;

    void Start()
    {
        // Four 3D AudioSources are added to this object, three of them audible to 7 units. The
        // engine and laser sources loop.
        au_Tiro = gameObject.AddComponent<AudioSource>();
        au_Tiro.clip = Som;
        au_Tiro.volume = 1f;
        au_Tiro.spatialBlend = 1f;
        au_Tiro.priority = au_priority;
        au_Tiro.maxDistance = 7f;

        au_tiroNoAr = gameObject.AddComponent<AudioSource>();
        au_tiroNoAr.clip = TiroNoAr_Som;
        au_tiroNoAr.volume = 1f;
        au_tiroNoAr.spatialBlend = 1f;
        au_tiroNoAr.priority = au_priority;
        au_tiroNoAr.maxDistance = 7f;

        au_turbina = gameObject.AddComponent<AudioSource>();
        au_turbina.clip = Turbina_Som;
        au_turbina.volume = 1f;
        au_turbina.spatialBlend = 1f;
        au_turbina.priority = au_priority;
        au_turbina.maxDistance = 7f;
        au_turbina.loop = true;

        au_Laser = gameObject.AddComponent<AudioSource>();
        au_Laser.clip = Lasr_Som;
        au_Laser.volume = 1f;
        au_Laser.spatialBlend = 1f;
        au_Laser.priority = au_priority;
        au_Laser.loop = true;

        anim = GetComponent<Animator>();
        escalaLaser = Laser.transform.localScale;
        posPartLaser = PartLaser.transform.localPosition;
    }
    /// <summary>
    /// Aiming, ground-shot timing and colour restore run first. The wall and ceiling flags are
    /// refreshed next. The laser or return phase then runs using those fresh flags.
    /// </summary>
    void Update()
    {       
        MiraNoAr();
        GroundedShoot();
        VoltaCor();

        // esquerda turns on within 2.5 of Parede1 and off only beyond 24.8, so it stays steady
        // while the boss crosses the gap between those distances.
        if (Vector3.Distance(Self.transform.position, Parede1.transform.position) < 2.5f)
        {
            esquerda = true;
        }
        else if (Vector3.Distance(Self.transform.position, Parede1.transform.position) > 24.8f)
        {
            esquerda = false;
        }

        // altaMax works the same way: it turns on within 12.7 of Teto1 and off beyond 16.
        if (Vector3.Distance(Self.transform.position, Teto1.transform.position) < 12.7f)
        {
            altaMax = true;
        }
        else if (Vector3.Distance(Self.transform.position, Teto1.transform.position) > 16f)
        {
            altaMax = false;
        }


        if (podeLaser)
        {
            laser();
        }
        else if (!podeLaser && !ida)
        {
            Voltar();
        }

    }
    /// <summary>
    /// Undoes the hit tint. While the body reads red it counts frames, and after about 0.5 s (30
    /// frames at 60 fps) it sets all four parts back to white.
    /// </summary>
    void VoltaCor()
    {
        if(corpo.material.color == Color.red)
        {
            cont4++;
            if(cont4 * Time.deltaTime >= 0.5f)
            {
                corpo.material.SetColor("_Color", Color.white);
                braco.material.SetColor("_Color", Color.white);
                perna1.material.SetColor("_Color", Color.white);
                perna2.material.SetColor("_Color", Color.white);

                cont4 = 0;
            }
        }

    }
    /// <summary>
    /// Spawns the Missil prefab at Pcano with the prefab's own rotation. Each call adds one to
    /// cont2.
    /// </summary>
    void AtirarNormal()
    {

            au_Tiro.Play();

            cont2++;
            Tiro = Instantiate(Missil, Pcano.transform.position, Missil.transform.rotation) as GameObject;   
                        
        
    }
    /// <summary>
    /// Fires Projetil from Pcano at 15 units per second, in the direction from Bcano toward Pcano.
    /// This makes the barrel pair placed by MiraNoAr decide the aim. The spawned object needs a
    /// Rigidbody.
    /// </summary>
    void AtirarNoAr()
    {

            cont2++;
            Tiro = Instantiate(Projetil, Pcano.transform.position, Projetil.transform.rotation) as GameObject;
            Vector3 direcaoTiro = Pcano.transform.position - Bcano.transform.position;
            direcaoTiro.Normalize();

            Tiro.GetComponent<Rigidbody>().velocity = direcaoTiro * 15f;

            au_tiroNoAr.Play();
        
    }
    /// <summary>
    /// Stages are nested and timed from cont5. After 2 s the body is frozen and charging begins. At
    /// 6 s the charge effect appears. At 13 s the firing animation starts and the effect drifts by
    /// arreda each frame. At 17 s the drift stops and the beam appears. From 21 s the beam loses
    /// 0.1 of scale per frame until its X scale reaches zero, which ends the phase and restores the
    /// beam's scale, the effect's place and its drift for the next laser.
    /// </summary>
    void laser()
    {
        cont5++;

        if(cont5 * Time.deltaTime > 2f)
        {
            Self.GetComponent<Rigidbody>().isKinematic = true;
            anim.SetBool("Carregando", true);

            if (cont5 * Time.deltaTime > 6f)
            {       
                PartLaser.SetActive(true);
                if(cont5 * Time.deltaTime >= 13f)
                {
                    anim.SetBool("AtirandoLaser", true);
                    PartLaser.transform.position = new Vector3(PartLaser.transform.position.x + arreda, PartLaser.transform.position.y, PartLaser.transform.position.z);
                    if (cont5 * Time.deltaTime >= 17f)
                    {
                        if (!au_Laser.isPlaying)
                            au_Laser.Play();

                        arreda = 0f;
                        Laser.SetActive(true);
                        if (cont5 * Time.deltaTime >= 21f && Laser.transform.localScale.x > 0f)
                        {
                            Laser.transform.localScale = new Vector3(Laser.transform.localScale.x - 0.1f, Laser.transform.localScale.y - 0.1f, Laser.transform.localScale.z);
                        }
                        else if(Laser.transform.localScale.x <= 0f)
                        {
                            // Setting podeLaser to false while ida is still false hands control to
                            // Voltar from the next frame.
                            PartLaser.SetActive(false);
                            Laser.SetActive(false);
                            anim.SetBool("Carregando", false);
                            anim.SetBool("AtirandoLaser", false);
                            podeLaser = false;                   
                            au_Laser.Stop();
                            Laser.transform.localScale = escalaLaser;
                            PartLaser.transform.localPosition = posPartLaser;
                            arreda = 0.003f;


                        }


                    }
                }  
            }
        }
    }
    /// <summary>
    /// While shooting is allowed, cont1 counts frames. The firing animation starts 0.99 s before
    /// each shot is due, and a missile fires once cont1 passes tempo. In outbound flight the shot
    /// timers are reset every frame and VoandoAirShoot takes over. During the laser this method
    /// clears the flight animations.
    /// </summary>
    void GroundedShoot()
    {
        if(podeAtirar == true && podeLaser == false)
        {
            cont1++;
            cont3 = 0;
        }
        else if (podeAtirar == false && podeLaser == false && ida == true)
        {
            cont1 = 0;
            cont2 = 0;
            tempo = 2.5f;
            VoandoAirShoot();
        }
        else if (podeAtirar == false && podeLaser == true )
        {
            cont1 = 0;
            cont2 = 0;
            tempo = 2.5f;
            anim.SetBool("Pulando", false);
            anim.SetBool("Antecipação", false);
            anim.SetBool("Rodando", false);
            anim.SetBool("Pousando", false);
        }



        if (cont1 * Time.deltaTime > tempo - 0.99f && anim.GetBool("AtirandoNormal") == false)
        { 
            anim.SetBool("AtirandoNormal",true);
        }

        // At 60 fps the first missile leaves after about 150 frames (2.5 s) and the second about
        // 36 frames (0.6 s) later.
        if(cont1 * Time.deltaTime > tempo)
        {
            AtirarNormal();

            cont1 = 0;
            tempo = 0.6f;
        }

        // cont2 is reset in every outbound-flight frame and on landing, so two ground shots bring
        // it to 2. Reaching 2 ends the ground phase.
        if (cont2 == 2)
        {
            podeAtirar = false;
            anim.SetBool("AtirandoNormal", false);
        }


    }
    /// <summary>
    /// Nothing moves for the first 2.1 s. Below the ceiling and away from Parede1 the boss climbs
    /// 0.05 per frame. At the ceiling it moves -X by 0.05 per frame while its yaw is above 90°, and
    /// fires. Near Parede1 it turns 1° per frame down to 90° and then descends. Once it is below
    /// the ceiling with yaw at 90° or less, the laser phase starts and the engine sound stops.
    /// </summary>
    void VoandoAirShoot()
    {

        anim.SetBool("Pulando", true);
        cont3++;
        if (cont3 * Time.deltaTime >= 2.1f)
        {
            if (!au_turbina.isPlaying)
                au_turbina.Play();
            anim.SetBool("Antecipação", true);
            if (altaMax == false)
            {
                if (esquerda == false)
                {
                    Self.transform.position = new Vector3(Self.transform.position.x, Self.transform.position.y + 0.05f, Self.transform.position.z);
                }
                else if (esquerda == true)
                {
                    // The laser can start only when cont5 has been cleared by Voltar and no laser
                    // is running, so it starts once per cycle.
                    if (transform.localEulerAngles.y <= 90 && cont5 == 0 && podeLaser == false)
                    {
                        cont3 = 0;
                        podeLaser = true;
                        ida = false;
                        au_turbina.Stop();

                    }
                }
            }
            else
            {
                if (esquerda == false)
                {
                    if (transform.localEulerAngles.y > 90)
                    {
                        Self.transform.position = new Vector3(Self.transform.position.x - 0.05f, Self.transform.position.y, Self.transform.position.z);

                        // Past frame 250 a shot fires on multiples of 60, 61 or 62, which gives
                        // bursts such as frames 360, 366 and 372.
                        if(cont3 > 250 && cont3 % 60 == 0)
                        {
                            AtirarNoAr();
                        }
                        else if (cont3 > 250 && cont3 % 61 == 0)
                        {
                            AtirarNoAr();
                        }
                        else if (cont3 > 250 && cont3 % 62 == 0)
                        {
                            AtirarNoAr();
                        }

                    }
                }
                if (esquerda == true)
                {
                    if (transform.localEulerAngles.y > 90)
                    {
                        anim.SetBool("Rodando", true);
                        Self.transform.localEulerAngles = new Vector3(0f, transform.localEulerAngles.y - 1, 0f);
                    }
                    else if (transform.localEulerAngles.y <= 90)
                    {
                        anim.SetBool("Pousando", true);
                        Self.transform.position = new Vector3(Self.transform.position.x, Self.transform.position.y - 0.05f, Self.transform.position.z);
                    }
                }
            }
        }  
    }
    /// <summary>
    /// cont5 is cleared every frame. After 2.1 s the boss climbs again. At the ceiling it moves +X,
    /// firing a missile every 45 frames past frame 250, until it is more than 24.8 from Parede1.
    /// Then it turns 1° per frame until its yaw passes 270° and descends. Once below the ceiling
    /// with yaw above 270°, it resets the flags and the shot count so the ground phase starts again.
    /// </summary>
    void Voltar()
    {

        cont5 = 0;

        anim.SetBool("Pulando", true);
        cont3++;
        if (altaMax == false && esquerda == true && cont3 * Time.deltaTime >= 2.1f)
        {

            anim.SetBool("Antecipação", true);
            Self.transform.position = new Vector3(Self.transform.position.x, Self.transform.position.y + 0.05f, Self.transform.position.z);
        }
        else if (altaMax == true && esquerda == true)
        {
            Self.transform.position = new Vector3(Self.transform.position.x + 0.05f, Self.transform.position.y, Self.transform.position.z);

            // For example, frames 270, 315 and 360 each fire one missile.
            if (cont3 > 250 && cont3 % 45 == 0)
            {
                AtirarNormal();
            }
        }

        else if (altaMax == true && esquerda == false)
        {
            if (transform.localEulerAngles.y <= 270)
            {
                anim.SetBool("Rodando", true);
                Self.transform.localEulerAngles = new Vector3(0f, transform.localEulerAngles.y + 1, 0f);
            }
            else if (transform.localEulerAngles.y > 270)
            {
                anim.SetBool("Pousando", true);
                Self.transform.position = new Vector3(Self.transform.position.x, Self.transform.position.y - 0.05f, Self.transform.position.z);
            }

        }
        else if (altaMax == false && esquerda == false)
        {
            if (transform.localEulerAngles.y > 270)
            {
                anim.SetBool("Pulando", false);
                anim.SetBool("Antecipação", false);
                anim.SetBool("Rodando", false);
                anim.SetBool("Pousando", false);
                cont3 = 0;
                cont2 = 0;
                podeAtirar = true;
                ida = true;

            }
        }
    }
    /// <summary>
    /// Switches the barrel pair between a ground pose (Y 1.61) and an airborne pose (Pcano Y -0.5,
    /// Bcano Y 0.82) depending on altaMax. Each branch tests for the Y value that the other branch
    /// writes, so the switch happens once per change of altaMax.
    /// </summary>
    void MiraNoAr()
    {
        if (altaMax == true)
        {          
            if (Pcano.transform.localPosition.y == 1.61f)
                Pcano.transform.localPosition = new Vector3(-1.69f, -0.5f, 0.5f);

            if (Bcano.transform.localPosition.y == 1.61f)
                Bcano.transform.localPosition = new Vector3(-1.69f, 0.82f, -1.06f);

        }
        else
        {
            if (Pcano.transform.localPosition.y == -0.5f)
                Pcano.transform.localPosition = new Vector3(-1.69f, 1.61f, 1.08f);
            if (Bcano.transform.localPosition.y == 0.82f)
                Bcano.transform.localPosition = new Vector3(-1.69f, 1.61f, -0.13f);
        }
    }
    /// <summary>
    /// vida is checked before it is lowered. Starting from 200, the 200th hit leaves it at 0 and
    /// the 201st destroys the boss and loads scene 0.
    /// </summary>
    void OnTriggerEnter(Collider hit)
    {
        if (hit.tag == "TiroPlayer")
        {
            if(vida <= 0)
            {
                Destroy(gameObject);
                SceneManager.LoadScene(0);
            }
            else
            {
                corpo.material.SetColor("_Color", Color.red);
                braco.material.SetColor("_Color", Color.red);
                perna1.material.SetColor("_Color", Color.red);
                perna2.material.SetColor("_Color", Color.red);

                vida = vida - 1;
            }
            
        }
        // Contact with EscudoPig pushes that collider's parent 2 units along X: +X while esquerda
        // is set, -X otherwise.
        if (hit.tag == "EscudoPig")
        {
            if(esquerda == true)
            hit.gameObject.transform.parent.transform.position = new Vector3(hit.gameObject.transform.parent.transform.position.x + 2f, hit.gameObject.transform.parent.transform.position.y, hit.gameObject.transform.parent.transform.position.z);
            else
            hit.gameObject.transform.parent.transform.position = new Vector3(hit.gameObject.transform.parent.transform.position.x - 2f, hit.gameObject.transform.parent.transform.position.y, hit.gameObject.transform.parent.transform.position.z);

        }
    }

}
