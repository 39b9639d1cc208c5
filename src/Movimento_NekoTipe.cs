/*
 * Drives the NekoTipe character through its Rigidbody. The player picks a direction only while
 * standing on an active directional platform, and the character then keeps running along that axis
 * until the next pick. FixedUpdate does nothing while the Animator's dead flag is set or the fader
 * transition is unfinished. Otherwise it either plays the level start or level end scale animation
 * (NK_Attivo false) or runs, in order, the direction pick, crawl, jump, ground raycast and
 * movement. Trigger and collision callbacks handle teleporters, the goal, enemies and extra lives.
 * Animator parameters, keyed through the ID_Azioni found in Awake, hold the state these methods
 * share: grounded, jump phase, crawl and dead.
 */
using UnityEngine;

[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody))]

public class Movimento_NekoTipe : MonoBehaviour
{
    //motore movimento
    [SerializeField]    
    public float NK_VelocitàRotazione = 30f;
    [SerializeField]
    public float NK_VelocitàMassima = 230f;
    [SerializeField]
    public float NK_VeloitàAttuale = 50f;

    //variabili salto
    [SerializeField]
    public float NK_DistanaMassimaTerreno = 0.4f;
    /// <summary>
    /// True when a new jump may start; it is set only on landing with the jump button released, so
    /// holding the button does not chain jumps.
    /// </summary>
    private bool NK_Salto_Attivo;
    [SerializeField]
    public float NK_Salto_Forza = 35.0f;
    /// <summary>
    /// Time spent in the current push phase; it is set to NK_Salto_Durata to mark the push as used
    /// up, for example after walking off a ledge.
    /// </summary>
    public float NK_Salto_Timer;
    [SerializeField]
    public float NK_Salto_Durata = 0.1f;
    /// <summary>
    /// Last hit distance of the ground ray, measured from 0.1 above the pivot; it keeps its old
    /// value while nothing is hit.
    /// </summary>
    private float NK_DistanzaDaTerreno;
    /// <summary>
    /// False during the level start scale-in and after the goal, when FixedUpdate runs
    /// GestioneInzioFineLivello instead of the movement chain.
    /// </summary>
    public bool NK_Attivo;
    public bool NK_LivelloCompletato;

    //comandi gioco NekoTipe
    private float h;
    /// <summary>
    /// h and v hold the running direction picked on a directional platform; at most one of them is
    /// non-zero, and they stay set between platforms so the character keeps running.
    /// </summary>
    private float v;
    private Animator NK_Animator;
    /// <summary>
    /// Supplies the parameter and state keys used by every NK_Animator call here.
    /// </summary>
    private ID_Azioni NK_Azioni;
    /// <summary>
    /// Starts true so that the first strong input picks the initial direction; after that, only
    /// entering an active directional platform while grounded sets it again, and leaving any
    /// trigger clears it.
    /// </summary>
    private bool CambioDirezioneAttivo = true;
    private Collider CollisioneOggetoX;
    /// <summary>
    /// Null until the first directional platform is entered, so the first pick at level start skips
    /// the snap to a platform centre.
    /// </summary>
    private Collider PiattaformaDirezionaleX;
    public GameObject LuceAngolo;
    public GameObject LuceLvL;

    //audio
    public AudioClip[] NK_AduioClip;

    //variabili esterne
    public GameManager manager;

    //nemici
    public Nemico_1[] NemiciDaMuovere;

    //faderAnimato
    public Fader FaderAnimato;

    //fix angle
    bool AttenuaRotazione = true;



    void Awake()
    {
        NK_Animator = GetComponent<Animator>();

        NK_Azioni = GameObject.FindGameObjectWithTag("GameController").GetComponent<ID_Azioni>();

        // Starts inactive so that the first steps run the level start scale-in.
        NK_Attivo = false;
        NK_LivelloCompletato = false;
    }

    void FixedUpdate()
    {
        // Death or an unfinished fader freezes everything, the fall check included. Order matters
        // below: GestioneSalto reads the grounded flag left by the previous step's raycast, and
        // movement uses the h and v picked this step.
        if (!NK_Animator.GetBool(NK_Azioni.MortoBool) && FaderAnimato.TransizioneFinita)
        {
            if (NK_Attivo)
            {

                // ottieni lo stato del player suuna piattaforma
                OttieniDirezioneMovimentoSeSeiSuPiattafomaAttiva();

                Gattona();

                GestioneSalto();

                ControllaSeStaCadendo();

                GestioneMovimentoClassico(h, v);
            }
            else
            {
                GestioneInzioFineLivello();
            }

            // Runs in both modes, so falling below the limit also kills during the scale
            // animations.
            GestioneAnnegamento();
        }
    }

    private void GestioneAnnegamento()
    {
        // Below y = -2 the character dies; Morto sets the dead flag, which keeps FixedUpdate from
        // getting here again.
        if (transform.position.y < -2)
        {
            Morto();
        }
    }

    private void GestioneInzioFineLivello()
    {
        
        // The scale changes by velocità × step × 15 per call, so 1.5 per second; with a 0.02 s
        // step that is 0.03 per step, about 33 steps from 0.01 to 1.
        float velocità;

        //animale entra nello schermo
        //animale esce dallo schermo
        if(NK_LivelloCompletato)
        {
            velocità = -0.1f;
        }
        else
        {
            velocità = 0.1f;
        }

        float ScaleX = transform.localScale.x + (velocità * Time.deltaTime*15);

        //play audio inzio livello
        if (transform.localScale.x == 0.01f && !NK_LivelloCompletato)
        {
            Instantiate(LuceLvL, transform.position, Quaternion.identity);
            AvviaSuono(0);
        }

        // Growing: the uniform scale is applied until the next value would pass 1.
        if (ScaleX <= 1f && !NK_LivelloCompletato)
        {
            transform.localScale = Vector3.one * ScaleX;
        }
        else if (!NK_LivelloCompletato)
        {
            // Overshoot: control goes to the player, the scale snaps to exactly 1 and the music
            // starts; with NK_Attivo now true, FixedUpdate no longer calls this method.
            NK_Attivo = true;

            transform.localScale = Vector3.one;

            //inizia musica
            manager.AvviaMusica(1);
        }
        else if(ScaleX > 0.01f && NK_LivelloCompletato)
        {
            // Shrinking after the goal until the next value would reach 0.01 or less.
            transform.localScale = Vector3.one * ScaleX;
        }
        else if(NK_LivelloCompletato)
        {
            // Fully shrunk: this starts the fader's FineLivello animation, and clearing
            // TransizioneFinita halts FixedUpdate here.
            FaderAnimato.GetComponent<Animator>().SetBool("FineLivello", true);
            FaderAnimato.TransizioneFinita = false;

            
        }
    }

    void RicominciaLivello()
    {
        

        // Reloads the current scene while NumeroVite returns zero or more, otherwise loads the
        // GameOver scene; Application.LoadLevel is the older scene loading API.
        if (manager.NumeroVite() >= 0)
        {
            Application.LoadLevel(Application.loadedLevel);
        }
        else
        {
            Application.LoadLevel("GameOver");
        }
    }


    void OnTriggerEnter(Collider oggetto)
    {
        // Keeps the last trigger entered so the level end can centre on the goal; OnTriggerExit
        // clears it.
        CollisioneOggetoX = oggetto;

        // A turn is offered only when grounded, so crossing a platform mid-jump gives none; the
        // platform is kept for the centre snap when the direction is picked.
        if (oggetto.tag == "PiattaformaDirezionale" && NK_Animator.GetBool(NK_Azioni.SuTerrenoBool) && oggetto.GetComponent<PiattaformeDirezionali>().Attivo)
        {
            CambioDirezioneAttivo = true;
            PiattaformaDirezionaleX = oggetto;
        }

        //Gestione attivazione piattaforma teletrasporto

        if (oggetto.tag == "Teletrasporto" && oggetto.GetComponent<PiattaformeTeletrasporto>().Attivo)
        {
            //disattiva piattaforma di partenza (originale input) e di arrivo
            oggetto.GetComponent<PiattaformeTeletrasporto>().Disattiva();
            // Both start and destination are deactivated, then the character is placed exactly at
            // the destination's position; its velocity is left unchanged.
            oggetto.GetComponent<PiattaformeTeletrasporto>().Destinazione.GetComponent<PiattaformeTeletrasporto>().Disattiva();

            //teleporta il nekotipe in posizione trasporto
            transform.position = oggetto.GetComponent<PiattaformeTeletrasporto>().Destinazione.transform.position;

            //gestione effetti luce teletrasporto
            Instantiate(LuceAngolo, transform.position, Quaternion.identity);
            AvviaSuono(1);
        }


            //gestione completamento livello
            if (oggetto.tag == "FineLivello" && NK_Animator.GetBool(NK_Azioni.SuTerrenoBool))
        {
            // Goal reached on the ground: turning is closed and the direction cleared, so the push
            // stops.
            CambioDirezioneAttivo = false;
            v = 0;
            h = 0;

            // CollisioneOggetoX was set to this same trigger above, so this centres the character
            // on the goal in x and z at its current height.
            transform.position = new Vector3(CollisioneOggetoX.transform.position.x, transform.position.y, CollisioneOggetoX.transform.position.z);

            Instantiate(LuceLvL, transform.position, Quaternion.identity);

            // With NK_Attivo false, FixedUpdate now runs GestioneInzioFineLivello, which shrinks
            // the character because NK_LivelloCompletato is true.
            NK_LivelloCompletato = true;
            NK_Attivo = false;
            // A zero push length with the timer at that value leaves no jump push to run.
            NK_Salto_Durata = 0.0f;
            AvviaSuono(2);

            NK_Salto_Timer = NK_Salto_Durata;

            // Speed 0 switches the animation to standing while shrinking.
            NK_Animator.SetFloat(NK_Azioni.VelocitàFloat, 0f);
        }

        //gestione morte: nemici + cambio posizioni
        if (oggetto.tag == "Nemico" || oggetto.tag =="CambioPosizione")
        {
            // Both enemy and CambioPosizione triggers kill; Morto ignores repeats.
            Morto();
        }

        //gestione vite extra
        if (oggetto.tag == "Vita")
        {
            oggetto.GetComponent<VitaExtra>().PrendiVita();
        }
    }

    void OnCollisionEnter(Collision collisione)
    {
        // Solid enemy contact kills the same way as an enemy trigger.
        if (collisione.gameObject.tag == "Nemico")
        {
            Morto();
        }
    }


    void Morto()
    {
        // Already dead: a further touch before the reload costs no second life.
        if (NK_Animator.GetBool(NK_Azioni.MortoBool))
        {
            return;
        }

        // Setting the dead flag first also stops FixedUpdate from the next step on.
        NK_Animator.SetBool(NK_Azioni.MortoBool, true);

        //stoppa musica
        manager.StoppaMusica();
        AvviaSuono(3);

        // Velocity is cleared and gravity switched off, so the body stays where it died.
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().useGravity = false;

        manager.PerdiataVita();

        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
    }

    void OnTriggerExit(Collider other)
    {
        // Exiting any trigger, not only a directional platform, clears the goal reference and
        // closes the turn window, so a turn must be picked while still inside the platform.
        CollisioneOggetoX = null;

        CambioDirezioneAttivo = false;
    }

    void OttieniDirezioneMovimentoSeSeiSuPiattafomaAttiva()
    {
        if (CambioDirezioneAttivo)
        {
            // Raw input must pass ±0.6; horizontal is checked first, so a diagonal press picks the
            // horizontal axis.
            if ( Input.GetAxisRaw("Horizontal") >= 0.6f || Input.GetAxisRaw("Horizontal") <= -0.6)
            {

                MuoviNemiciMovibili();

                // h keeps the raw value, ±1 with digital input, and that becomes the running
                // direction until the next pick.
                h = Input.GetAxisRaw("Horizontal");
                v = 0;
                // Only one pick per platform visit.
                CambioDirezioneAttivo = false;

                AvviaSuono(1);

                // PiattaformaDirezionaleX is the platform that allowed the turn; the character is
                // snapped to the platform centre so the new axis lines up with the path.
                if (PiattaformaDirezionaleX)
                {
                    PiattaformaDirezionaleX.GetComponent<PiattaformeDirezionali>().Disattiva();
                    transform.position = new Vector3(PiattaformaDirezionaleX.transform.position.x, transform.position.y, PiattaformaDirezionaleX.transform.position.z);

                    //ferma controllo fisico per piattaforme avvenute con cambio asse asse
                    GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x, 0 , GetComponent<Rigidbody>().velocity.z);
                    GetComponent<Rigidbody>().angularVelocity = Vector3.zero;


                    Instantiate(LuceAngolo, transform.position, Quaternion.identity);
                }
            }
            else if ( Input.GetAxisRaw("Vertical") >= 0.6f  || Input.GetAxisRaw("Vertical") <= -0.6f )
            {

                MuoviNemiciMovibili();

                // Same steps as the horizontal branch, for the vertical axis.
                v = Input.GetAxisRaw("Vertical");
                h = 0;
                CambioDirezioneAttivo = false;

                AvviaSuono(1);


                if (PiattaformaDirezionaleX)
                {
                    PiattaformaDirezionaleX.GetComponent<PiattaformeDirezionali>().Disattiva();
                    transform.position = new Vector3(PiattaformaDirezionaleX.transform.position.x, transform.position.y, PiattaformaDirezionaleX.transform.position.z);

                    //ferma controllo fisico per piattaforme avvenute con cambio asse asse
                    GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x, 0, GetComponent<Rigidbody>().velocity.z);
                    GetComponent<Rigidbody>().angularVelocity = Vector3.zero;


                    Instantiate(LuceAngolo, transform.position, Quaternion.identity);
                }
            }

            if (h != 0)
            {
                if (h>0 && v > h)
                {
                    v = Input.GetAxisRaw("Vertical");
                    h = 0;
                }
                else if (h < 0 && v < h)
                {
                    v = Input.GetAxisRaw("Vertical");
                    h = 0;
                }
                
            }
        }
    }

    void MuoviNemiciMovibili()
    {
        // A null enemy array skips the loop.
        if (NemiciDaMuovere != null)
        {
            foreach (Nemico_1 nemico in NemiciDaMuovere)
            {
                nemico.MuoviNemico();
            }
        }
    }

    

    void GestioneMovimentoClassico(float horizontal, float vertical)
    {
        // Any axis past ±0.5 counts as moving; since a pick needs ±0.6, the character moves
        // whenever a direction is set.
        if (horizontal < -0.5f || horizontal > 0.5f || vertical < -0.5f || vertical > 0.5f)
        {
            if (NK_Animator.GetBool(NK_Azioni.SuTerrenoBool))
            {
                NK_Animator.SetFloat(NK_Azioni.VelocitàFloat, 1f);
            }

            // Fermati sets friction to 1 when stopping, and equality with 1 is used as that
            // stopped flag; moving sets it back to 0 so the pushed body slides freely.
            if (GetComponent<CapsuleCollider>().material.dynamicFriction == 1)
            {
                GetComponent<CapsuleCollider>().material.dynamicFriction = 0f;
                GetComponent<CapsuleCollider>().material.staticFriction = 0f;
            }

            Rotazione(new Vector3(horizontal, 0, vertical));

            Vector3 TargetDirectionFixed = new Vector3(horizontal, 0, vertical);

            // Angle between the facing and the wanted direction, from 0 to 180 degrees.
            float AngleRotazioneCorrente = Vector3.Angle(transform.forward, new Vector3(horizontal, 0, vertical));

            // Hysteresis: a turn wider than 80° switches to pushing along the raw input, and only
            // once the facing is within 5° does the push follow the facing again.
            if (AngleRotazioneCorrente > 80f)
            {
                AttenuaRotazione = false;
            }
            else if (AngleRotazioneCorrente < 5f && !AttenuaRotazione)
            {
                AttenuaRotazione = true;
            }

            //fa cambia velocità in curva ---> vedi se l'attenuazione è tutta portata a termine
            if (AttenuaRotazione)
            {
                TargetDirectionFixed = transform.rotation * Vector3.forward;
            }

            // No push during a sharp turn: at a 90° corner the angle starts at 90, so force
            // resumes only when Rotazione brings it under 10°.
            if (AngleRotazioneCorrente < 10.0f)
            {
                MuoviInDirezione(TargetDirectionFixed);
            }

            SeguiIlterreno_Y_Coordinate();
        }
        else
        {
                // No direction: the running animation stops.
                NK_Animator.SetFloat(NK_Azioni.VelocitàFloat, 0f);

            // Brakes once per stop, because Fermati sets friction to 1 and this check then fails
            // until movement clears it.
            if (NK_Animator.GetBool(NK_Azioni.SuTerrenoBool) && GetComponent<CapsuleCollider>().material.staticFriction == 0)
            {
                Fermati();
            }
        }
    }

    void SeguiIlterreno_Y_Coordinate()
    {
        // While running outside a jump (phase 0 and timer 0), a ray distance above 0.17, that is
        // more than 0.07 below the pivot, pulls the character down.
        if (NK_DistanzaDaTerreno > 0.17f && NK_Animator.GetFloat(NK_Azioni.VelocitàFloat) == 1 && NK_Animator.GetFloat(NK_Azioni.SaltoFloat) == 0 && NK_Salto_Timer == 0.0f)
        {
            Vector3 target = new Vector3(transform.position.x, transform.position.y - 0.18f, transform.position.z);
            // The target is always 0.18 below, so the fraction step/0.18 times that distance moves
            // one step time of distance: 0.02 per 0.02 s step, one unit per second.
            transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime * (1 / Vector3.Distance(target, transform.position)));
        }
    }

    void GestioneSalto()
    {

        // Starts a jump only when armed, moving (h+v is non-zero because at most one is set) and
        // not already in a jump phase.
        if (Input.GetButton("Salta") && NK_Salto_Attivo && (h+v != 0) && NK_Animator.GetFloat(NK_Azioni.SaltoFloat) == 0)
        {
            NK_Salto_Attivo = false;

            NK_Salto_Timer = 0;

            if (NK_Animator.IsInTransition(0))
            {
                // If the Animator is mid-transition, the jump state is crossfaded in directly.
                NK_Animator.CrossFade(NK_Azioni.StatoSalta, 0.1f);
            }

            AvviaSuono(4);

            //parte salto
            NK_Animator.SetFloat(NK_Azioni.SaltoFloat, 1f);

            // All velocity, horizontal included, is cleared, so every jump starts from rest.
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        }

        // Push phase: each step adds NK_Salto_Forza upward until the timer reaches
        // NK_Salto_Durata, about five pushes with 0.1 and a 0.02 s step; the grounded flag is
        // forced off, though the raycast later in the step can set it again.
        if (NK_Animator.GetFloat(NK_Azioni.SaltoFloat) == 1 && NK_Salto_Timer < NK_Salto_Durata && !NK_Salto_Attivo)
        {
            GetComponent<Rigidbody>().AddForce(Vector3.up * NK_Salto_Forza);
            NK_Salto_Timer += Time.deltaTime;
            NK_Animator.SetBool(NK_Azioni.SuTerrenoBool, false);
        }

        // Airborne without a jump, for example after walking off an edge: the push time is marked
        // used and jumping stays disarmed.
        if (NK_Animator.GetFloat(NK_Azioni.SaltoFloat) == 0 && !NK_Animator.GetBool(NK_Azioni.SuTerrenoBool))
            {
            NK_Salto_Timer = NK_Salto_Durata;
            NK_Salto_Attivo = false;
        }

        // Landing means near the ground and not rising at 1 unit/s or more; it resets the phase
        // and the timer, and rearming waits for the jump button to be released.
        if (NK_Animator.GetBool(NK_Azioni.SuTerrenoBool) && NK_DistanzaDaTerreno < 0.17f && !NK_Salto_Attivo)
        {
            if (GetComponent<Rigidbody>().velocity.y < 1f)
            {
                    NK_Animator.SetFloat(NK_Azioni.SaltoFloat, 0);
                    NK_Salto_Timer = 0f;

                if (!Input.GetButton("Salta"))
                {
                    NK_Salto_Attivo = true;
                }
                }
        }

        if (!NK_Salto_Attivo && !NK_Animator.GetBool(NK_Azioni.SuTerrenoBool))

        {

            // After the push, descending faster than 1 unit/s turns phase 1 into -1, and the step
            // ends without extra gravity.
            if (GetComponent<Rigidbody>().velocity.y < -1 && NK_Salto_Timer >= NK_Salto_Durata && NK_Animator.GetFloat(NK_Azioni.SaltoFloat) == 1f)
            {
                    NK_Animator.SetFloat(NK_Azioni.SaltoFloat, -1);

                    return;
            }
        }

            // Walked off an edge (phase 0, push marked used): switch to the falling phase and
            // start the extra gravity at once.
            if (!NK_Salto_Attivo && GetComponent<Rigidbody>().velocity.y < 1 && NK_Salto_Timer >= NK_Salto_Durata  &&  NK_Animator.GetFloat(NK_Azioni.SaltoFloat) == 0)
            {
                    NK_Animator.SetFloat(NK_Azioni.SaltoFloat, -1);


                    ApplicaGravitàExtra();

                    return;
            }

            // In the falling phase, extra gravity keeps applying while descending faster than 1
            // unit/s.
            if (!NK_Salto_Attivo && GetComponent<Rigidbody>().velocity.y < -1 && NK_Salto_Timer >= NK_Salto_Durata && NK_Animator.GetFloat(NK_Azioni.SaltoFloat) == -1)
            {

                    ApplicaGravitàExtra();
            }

    }
    void RilevamentoMuroDuranteSalto()
    {
    }

    void ApplicaGravitàExtra()
    {
        // Adds 4g on top of the Rigidbody's own gravity; AddForce defaults to ForceMode.Force, so
        // the extra acceleration is 4g over the mass, and a mass of 1 falls at five times gravity.
        Vector3 gravitàExtra = (Physics.gravity * 5) - Physics.gravity;
        GetComponent<Rigidbody>().AddForce(gravitàExtra);
    }

    void ControllaSeStaCadendo()
    {
        // Two downward rays start 0.1 above the pivot, the second shifted 0.002 in x and z as a
        // fallback; a hit sets the grounded flag and stores the distance, and no hit clears the
        // flag.
        RaycastHit hitInfo;

        //RAYCAST CENTRALE
        if (Physics.Raycast(transform.position + (Vector3.up * 0.1f), Vector3.down, out hitInfo, NK_DistanaMassimaTerreno))
        {
            NK_Animator.SetBool(NK_Azioni.SuTerrenoBool, true);
            NK_DistanzaDaTerreno = hitInfo.distance;
        }
        else if (Physics.Raycast(new Vector3(transform.position.x + 0.002f, transform.position.y, transform.position.z + 0.002f) + (Vector3.up * 0.1f), Vector3.down, out hitInfo, NK_DistanaMassimaTerreno))
        {
            NK_Animator.SetBool(NK_Azioni.SuTerrenoBool, true);
            NK_DistanzaDaTerreno = hitInfo.distance;
        }
        else
        {
            NK_Animator.SetBool(NK_Azioni.SuTerrenoBool, false);
        }
    }

    void Gattona()
    {
        // Crawl only while the button is held, grounded and moving; checking GattonaFloat for 0
        // keeps the collider from being halved twice.
        if (Input.GetButton("Gattona") && NK_Animator.GetBool(NK_Azioni.SuTerrenoBool) && (v + h) != 0)
        {
            if(NK_Animator.GetFloat(NK_Azioni.GattonaFloat) == 0)
            {
                // Height and centre are both halved, so the bottom (centre minus half height)
                // halves too; with height 1 and centre 0.5 this gives 0.5 and 0.25, and the bottom
                // stays at 0.
                NK_Animator.SetFloat(NK_Azioni.GattonaFloat, 1);

                AvviaSuono(4);
                //gestione dimezzazione collisione nel gattonamento

                GetComponent<CapsuleCollider>().height = GetComponent<CapsuleCollider>().height / 2;
                GetComponent<CapsuleCollider>().center = GetComponent<CapsuleCollider>().center / 2;
            }
        }
        else if (NK_Animator.GetFloat(NK_Azioni.GattonaFloat) == 1)
        {
            // Releasing the button, leaving the ground or stopping doubles both back to the
            // standing size.
            NK_Animator.SetFloat(NK_Azioni.GattonaFloat, 0);

            GetComponent<CapsuleCollider>().height = GetComponent<CapsuleCollider>().height * 2;
            GetComponent<CapsuleCollider>().center = GetComponent<CapsuleCollider>().center * 2;
        }
    }

    void Rotazione(Vector3 targetDirection)
    {
        Quaternion lookRotation = Quaternion.LookRotation(targetDirection, Vector3.up);
        // Quaternion.Lerp clamps its fraction to 1; a fraction of 0.6 covers 60% of the remaining
        // turn per step.
        Quaternion rotazione = Quaternion.Lerp(transform.rotation, lookRotation, NK_VelocitàRotazione * Time.deltaTime);
        transform.rotation = rotazione;

    }

    void MuoviInDirezione(Vector3 targetDirection)
    {
        // The force ramps by twice the maximum per second: from 50 to 230 at 460 per second, +9.2
        // per 0.02 s step, about 20 steps, and the last step can pass the maximum slightly.
        if (NK_VeloitàAttuale < NK_VelocitàMassima)
        {
            NK_VeloitàAttuale += NK_VelocitàMassima * 2 * Time.deltaTime;
        }

        // The force scales with the direction's length; both the facing and a ±1 axis direction
        // have length 1.
        GetComponent<Rigidbody>().AddForce(targetDirection * NK_VeloitàAttuale);
    }

    void Fermati()
    {
        GetComponent<CapsuleCollider>().material.dynamicFriction = 1.0f;
        GetComponent<CapsuleCollider>().material.staticFriction = 1.0f;

        // The ramp restarts from half the maximum, 115 with the defaults.
        NK_VeloitàAttuale = NK_VelocitàMassima / 2f;
    }

    void AvviaSuono(int ID_Suono)
    {
        // One AudioSource is reused, so a new sound cuts off the one playing; an index outside
        // NK_AduioClip throws.
        GetComponent<AudioSource>().clip = NK_AduioClip[ID_Suono];
        GetComponent<AudioSource>().Play();
    }
}
