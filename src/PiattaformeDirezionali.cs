/*
 * Holds a public on flag, true at start, that Disattiva clears.
 */
using UnityEngine;

public class PiattaformeDirezionali : MonoBehaviour {

    public bool Attivo = true;

    public void Disattiva()
    {
        Attivo = false;
    }
}
