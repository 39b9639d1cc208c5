/*
 * Sets a public flag when a transition ends and hands level opening to manager.ProssimoLivello.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour {

    public bool TransizioneFinita;

    public GameManager manager;

    public void SegnalaFineTransizione(){
        TransizioneFinita = true;
    }

    public void ApriIlProssimoLivello()
    {
       manager.ProssimoLivello();
    }
}
