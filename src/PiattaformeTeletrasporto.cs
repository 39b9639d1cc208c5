/*
 * Links a platform to its partner and holds a flag Disattiva clears.
 */
using UnityEngine;

public class PiattaformeTeletrasporto : MonoBehaviour {

    public bool Attivo = true;

    //l'altra piattaforma della coppia
    public GameObject Destinazione;

    public void Disattiva()
    {
        Attivo = false;
    }
}
