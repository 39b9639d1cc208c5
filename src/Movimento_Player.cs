/*
 * Drives a freely steered character through its Rigidbody: each physics step reads the Horizontal
 * and Vertical axes, then runs the jump logic, the ground raycast and the movement, in that order.
 * Turning, the force ramp, braking through friction, terrain following, the two-ray ground check
 * and the extra fall gravity follow the same rules as in Movimento_NekoTipe. There are no
 * platforms, deaths or level transitions here. The jump has variable height: Fire1 pushes upward
 * for at least NK_Salto_TempoMinimo and, while held, until NK_Salto_TempoMassimo.
 */
using UnityEngine;

[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody))]

public class Movimento_Player : MonoBehaviour
{
    //motore movimento
    [SerializeField]    
    public float NK_VelocitàRotazione = 12f;
    /// <summary>
    /// Cap for the force ramp; Fermati resets the force to half of it, 50 with the defaults.
    /// </summary>
    [SerializeField]
    public float NK_VelocitàMassima = 100f;
    [SerializeField]
    public float NK_VeloitàAttuale = 50f;

    //variabili salto
    [SerializeField]
    public float NK_DistanaMassimaTerreno = 0.4f;
    /// <summary>
    /// Set again on landing only with Fire1 up; cleared once the push stops after the minimum time.
    /// </summary>
    private bool NK_Salto_Attivo;
    [SerializeField]
    public float NK_Salto_Forza = 40f;
    [SerializeField]
    public float NK_Salto_TempoMassimo = 0.11f;
    [SerializeField]
    public float NK_Salto_TempoMinimo = 0.09f;
    /// <summary>
    /// Push time of the current jump; setting it to the maximum ends the push early.
    /// </summary>
    public float NK_Salto_Timer;
    private float NK_DistanzaDaTerreno;

    //comandi gioco NekoTipe
    private float h;
    /// <summary>
    /// Read fresh every step, so the direction follows the stick continuously.
    /// </summary>
    private float v;
    private Animator NK_Animator;
    private ID_Azioni NK_Azioni;

    //audio
    public AudioClip NK_SuonoCammina;

    //fix angle
    bool AttenuaRotazione = true;



    void Awake()
    {
        NK_Animator = GetComponent<Animator>();

        NK_Azioni = GameObject.FindGameObjectWithTag("GameController").GetComponent<ID_Azioni>();
    }

    void FixedUpdate()
    {
        h = Input.GetAxis("Horizontal");
        v = Input.GetAxis("Vertical");

        // Jump runs before the raycast, so it sees the grounded flag left by the previous step.
        GestioneSalto();

        ControllaSeStaCadendo();

        GestioneMovimentoClassico(h, v);

    }

    void GestioneMovimentoClassico(float horizontal, float vertical)
    {
        if (horizontal < -0.5f || horizontal > 0.5f || vertical < -0.5f || vertical > 0.5f)
        {
            if (NK_Animator.GetBool(NK_Azioni.SuTerrenoBool))
            {
                NK_Animator.SetFloat(NK_Azioni.VelocitàFloat, 1f);
            }

            // Friction 1, set by Fermati, marks the stopped state; moving clears it to 0.
            if (GetComponent<CapsuleCollider>().material.dynamicFriction == 1)
            {
                GetComponent<CapsuleCollider>().material.dynamicFriction = 0f;
                GetComponent<CapsuleCollider>().material.staticFriction = 0f;
            }

            Rotazione(new Vector3(horizontal, 0, vertical));

            Vector3 TargetDirectionFixed = new Vector3(horizontal, 0, vertical);

            float AngleRotazioneCorrente = Vector3.Angle(transform.forward, new Vector3(horizontal, 0, vertical));

            if(AngleRotazioneCorrente>80f)
            {
                AttenuaRotazione = false;
            }
            else if(AngleRotazioneCorrente < 5f && !AttenuaRotazione)
            {
                AttenuaRotazione = true;
            }

            //fa cambia velocità in curva ---> vedi se l'attenuazione è tutta portata a termine
            if(AttenuaRotazione)
            {
                TargetDirectionFixed = transform.rotation * Vector3.forward;
            }

            // Force is applied at any angle below 170°, so pushing continues through most turns;
            // after a turn over 80° the push follows the raw input until the facing comes within
            // 5°.
            if (AngleRotazioneCorrente < 170.0f)
            {
                MuoviInDirezione(TargetDirectionFixed);
            }

            SeguiIlterreno_Y_Coordinate();
        }
        else
        {
                NK_Animator.SetFloat(NK_Azioni.VelocitàFloat, 0f);

            // Brakes once per stop, through the friction flag.
            if (NK_Animator.GetBool(NK_Azioni.SuTerrenoBool) && GetComponent<CapsuleCollider>().material.staticFriction == 0)
            {
                Fermati();
            }
        }
    }

    void SeguiIlterreno_Y_Coordinate()
    {
        if (NK_DistanzaDaTerreno > 0.17f && NK_Animator.GetFloat(NK_Azioni.VelocitàFloat) == 1 && NK_Animator.GetFloat(NK_Azioni.SaltoFloat) == 0 && NK_Salto_Timer == 0.0f)
        {
            Vector3 target = new Vector3(transform.position.x, transform.position.y - 0.18f, transform.position.z);
            // Moves down one unit per second: the fraction step/0.18 times the 0.18 distance.
            transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime * (1 / Vector3.Distance(target, transform.position)));
        }
    }

    void GestioneSalto()
    {

        // && binds before ||: push while Fire1 is held, armed and under the maximum, or, once in
        // phase 1, until the minimum whatever the button; with a 0.02 s step that is about five
        // pushes for a tap and six when held.
        if (Input.GetButton("Fire1") && NK_Salto_Timer < NK_Salto_TempoMassimo && NK_Salto_Attivo|| NK_Animator.GetFloat(NK_Azioni.SaltoFloat) == 1 && NK_Salto_Timer < NK_Salto_TempoMinimo)
        {
            // First push step: enter phase 1 and clear only the vertical velocity, so horizontal
            // momentum is kept.
            if(NK_Animator.GetFloat(NK_Azioni.SaltoFloat) == 0)
            {
                if (NK_Animator.IsInTransition(0))
                {
                    NK_Animator.CrossFade(NK_Azioni.StatoSalta, 0.1f);
                }

                NK_Animator.SetFloat(NK_Azioni.SaltoFloat, 1f);
                GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x, 0, GetComponent<Rigidbody>().velocity.z);
            }


            GetComponent<Rigidbody>().AddForce(Vector3.up * NK_Salto_Forza);

            NK_Salto_Timer += Time.deltaTime;
            NK_Animator.SetBool(NK_Azioni.SuTerrenoBool, false);
        }
        else if (NK_Salto_Timer >= NK_Salto_TempoMinimo)
        {
            // Push over after the minimum: disarm so it cannot restart in the air.
            NK_Salto_Attivo = false;
        }

        // Releasing Fire1 between the two limits ends the push at once by setting the timer to the
        // maximum; walking off an edge without jumping marks the push as used the same way.
        if (Input.GetButtonUp("Fire1") && NK_Salto_Timer < NK_Salto_TempoMassimo && NK_Salto_Timer > NK_Salto_TempoMinimo || NK_Animator.GetFloat(NK_Azioni.SaltoFloat) == 0 && !NK_Animator.GetBool(NK_Azioni.SuTerrenoBool))
        {
            NK_Salto_Timer = NK_Salto_TempoMassimo;
            NK_Salto_Attivo = false;
        }

        //fine salto
        if (NK_Animator.GetBool(NK_Azioni.SuTerrenoBool) && NK_DistanzaDaTerreno < 0.17f && !NK_Salto_Attivo)
        {
                // Landing resets the phase and the timer; rearming waits for Fire1 to be up.
                if (GetComponent<Rigidbody>().velocity.y < 1f)
                {
                    NK_Animator.SetFloat(NK_Azioni.SaltoFloat, 0);
                    NK_Salto_Timer = 0f;
                if (!Input.GetButton("Fire1"))
                {
                    NK_Salto_Attivo = true;
                }
                }
        }

        if (!NK_Salto_Attivo && !NK_Animator.GetBool(NK_Azioni.SuTerrenoBool))
        {

            // After the push, descending faster than 1 unit/s switches phase 1 to -1, with no
            // extra gravity on that step.
            if (GetComponent<Rigidbody>().velocity.y < -1 && NK_Salto_Timer >= NK_Salto_TempoMinimo && NK_Animator.GetFloat(NK_Azioni.SaltoFloat) == 1f)
            {

                NK_Animator.SetFloat(NK_Azioni.SaltoFloat, -1);

                return;
            }
        }

            // Walked off an edge: go to the falling phase and add the extra gravity at once.
            if (!NK_Salto_Attivo && GetComponent<Rigidbody>().velocity.y < 1 && NK_Salto_Timer >= NK_Salto_TempoMinimo && NK_Animator.GetFloat(NK_Azioni.SaltoFloat) == 0)
            {
                    NK_Animator.SetFloat(NK_Azioni.SaltoFloat, -1);

                    ApplicaGravitàExtra();
                    return;
            }

            // Extra gravity keeps applying while falling in phase -1.
            if (!NK_Salto_Attivo && GetComponent<Rigidbody>().velocity.y < -1 && NK_Salto_Timer >= NK_Salto_TempoMinimo && NK_Animator.GetFloat(NK_Azioni.SaltoFloat) == -1)
            {

                ApplicaGravitàExtra();
            }

    }
    void RilevamentoMuroDuranteSalto()
    {
    }

    void ApplicaGravitàExtra()
    {
        // Adds 4g on top of gravity; with ForceMode.Force the extra acceleration is 4g over the
        // mass.
        Vector3 gravitàExtra = (Physics.gravity * 5) - Physics.gravity;
        GetComponent<Rigidbody>().AddForce(gravitàExtra);
    }

    void ControllaSeStaCadendo()
    {
        // With the default 0.4 ray length from 0.1 above the pivot, ground is seen down to 0.3
        // below it.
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

    void Rotazione(Vector3 targetDirection)
    {
        Quaternion lookRotation = Quaternion.LookRotation(targetDirection, Vector3.up);
        // With 12 and a 0.02 s step the Lerp fraction is 0.24, so turning is slower than with the
        // NekoTipe default of 30.
        Quaternion rotazione = Quaternion.Lerp(transform.rotation, lookRotation, NK_VelocitàRotazione * Time.deltaTime);
        transform.rotation = rotazione;

    }

    void MuoviInDirezione(Vector3 targetDirection)
    {
        if (NK_VeloitàAttuale < NK_VelocitàMassima)
        {
            // Ramps at twice the maximum per second: from 50 to 100 at 200 per second, +4 per 0.02
            // s step, about 13 steps.
            NK_VeloitàAttuale += NK_VelocitàMassima * 2 * Time.deltaTime;
        }

        GetComponent<Rigidbody>().AddForce(targetDirection * NK_VeloitàAttuale);
    }

    void Fermati()
    {
        GetComponent<CapsuleCollider>().material.dynamicFriction = 1.0f;
        GetComponent<CapsuleCollider>().material.staticFriction = 1.0f;

        // The ramp restarts from half the maximum, 50 with the defaults, equal to the starting
        // force.
        NK_VeloitàAttuale = NK_VelocitàMassima / 2f;
    }
}
