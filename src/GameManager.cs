/*
 * Keeps the lives count through scene loads, plays the music clip picked by index and loads the
 * next scene in build order.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

    public AudioClip[] Musiche;
    public int Vite = 3;

    // le vite passano da un livello all'altro: il GameManager della nuova scena prende il conto del precedente
    private static GameManager Precedente;

    /// <summary>
    /// A new manager takes over the previous one's lives and destroys it, leaving one manager;
    /// DontDestroyOnLoad carries it into the next scene.
    /// </summary>
    void Awake()
    {
        if (Precedente)
        {
            Vite = Precedente.Vite;
            Destroy(Precedente.gameObject);
        }
        Precedente = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ProssimoLivello()
    {
        Application.LoadLevel(Application.loadedLevel + 1);
    }

    public void AvviaMusica(int ID_Musica)
    {
        GetComponent<AudioSource>().clip = Musiche[ID_Musica];
        GetComponent<AudioSource>().Play();
    }

    public void StoppaMusica()
    {
        GetComponent<AudioSource>().Stop();
    }

    public void PerdiataVita()
    {
        Vite--;
    }

    public void AggiungiVita()
    {
        Vite++;
    }

    public int NumeroVite()
    {
        return Vite;
    }
}
