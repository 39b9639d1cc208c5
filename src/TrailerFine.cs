/*
 * Runs the same animator-driven sequence as Trailer, with three differences. FaApparireMaestro
 * also starts manager music 2, and typing waits 0.02 s per character. Salta on the shown forward
 * image stops the manager music before setting the Fader's FineLivello, and no Pausa input is
 * handled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TrailerFine : MonoBehaviour {


    public GameObject Maestro;
    public GameManager manager;
    public AudioClip[] NK_AduioClip;
    public Material MaterialeTelo;
    public GameObject Telo;

    public Text TestoVisualizzato;
    public string TestoDaVisualizzare;
    public Image ImmaginePulsanteAvanti;

    public GameObject Fader;
   
    private Renderer rend;
    /// <summary>
    /// Set when MaestroAppari is handled and cleared when MaestroVola starts the coroutines, so
    /// they start once per set.
    /// </summary>
    private bool ScriviTesto;

    // Use this for initialization
    void Start () {
        
        rend = Telo.GetComponent<Renderer>();
    }
	
	// Update is called once per frame
	void Update () {

        // Clearing Appari here makes this branch run once per FaApparireMaestro call while the
        // state plays over several frames.
        if (Maestro.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("MaestroAppari") && Maestro.GetComponent<Animator>().GetBool("Appari") == true)
        {
            Maestro.GetComponent<Animator>().SetBool("Appari", false);
            AvviaSuono(0);
            rend.material = MaterialeTelo;
            ScriviTesto = true;
        }

        if (Maestro.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("MaestroVola") && ScriviTesto == true)
        {
            ScriviTesto = false;
            StartCoroutine("ScriviTestoFunzione");
            StartCoroutine("SuonoTestoFunzione");
        }

        // Reacts only after ScriviTestoFunzione enables the image, half a second after typing
        // ends.
        if (Input.GetButtonDown("Salta") && ImmaginePulsanteAvanti.isActiveAndEnabled == true)
        {
            manager.StoppaMusica();
            AvviaSuono(1);
            Fader.GetComponent<Animator>().SetBool("FineLivello", true);
        }
	}

    IEnumerator ScriviTestoFunzione()
    {
        int i = 0;

        while (i < TestoDaVisualizzare.Length)
        {
            yield return new WaitForSeconds(0.02f);

            TestoVisualizzato.text += TestoDaVisualizzare[i];

            i++;

            // Holding Salta replaces the partial text with the full string and ends typing early.
            if (Input.GetButton("Salta"))
            {
                i = TestoDaVisualizzare.Length;
                TestoVisualizzato.text = TestoDaVisualizzare;
                break;// esci dal ciclo
            }

        }

        yield return new WaitForSeconds(0.5f);
        ImmaginePulsanteAvanti.enabled = true;


    }

    IEnumerator SuonoTestoFunzione()
    {
        // Plays clip 1 every 0.08 s until the shown text reaches the target length.
        while (TestoVisualizzato.text.Length < TestoDaVisualizzare.Length)
        {
            yield return new WaitForSeconds(0.08f);
            AvviaSuono(1);
        }
    }

    void AvviaSuono(int ID_Suono)
    {
        GetComponent<AudioSource>().clip = NK_AduioClip[ID_Suono];

        // Only clip 1 sets volume 0.5, and the setting stays on the AudioSource for later clips.
        if(ID_Suono == 1)
        {
            GetComponent<AudioSource>().volume = 0.5f;
        }

      
        GetComponent<AudioSource>().Play();
    }


    public void FaApparireMaestro()
    {
        Maestro.GetComponent<Animator>().SetBool("Appari", true);
        // Music starts together with the animation trigger; Salta on the forward image stops it.
        manager.AvviaMusica(2);

    }
}
