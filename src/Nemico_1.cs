using UnityEngine;

public class Nemico_1 : MonoBehaviour {

    // posizioni del nemico, segnate nella scena dai trigger CambioPosizione
    public Transform[] Posizioni;
    private int PosizioneAttuale;

    public void MuoviNemico()
    {
        PosizioneAttuale = (PosizioneAttuale + 1) % Posizioni.Length;
        transform.position = Posizioni[PosizioneAttuale].position;
    }
}
