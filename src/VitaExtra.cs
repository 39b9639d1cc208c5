/*
 * Adds a life to manager, then removes its own object.
 */
using UnityEngine;

public class VitaExtra : MonoBehaviour {

    public GameManager manager;

    public void PrendiVita()
    {
        manager.AggiungiVita();
        Destroy(gameObject);
    }
}
