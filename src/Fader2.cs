/*
 * Sets a public flag when a transition ends; ApriIlProssimoLivello loads the Menu scene via
 * Application.LoadLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fader2 : MonoBehaviour {

    public bool TransizioneFinita;

    public GameManager manager;

    public void SegnalaFineTransizione()
    {
        TransizioneFinita = true;
    }

    public void ApriIlProssimoLivello()
    {
        Application.LoadLevel("Menu");
    }
}
