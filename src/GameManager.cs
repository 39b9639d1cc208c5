using UnityEngine;

public class GameManager : MonoBehaviour {

    public AudioClip[] Musiche;
    public int Vite = 3;

    // il primo GameManager resta da un livello all'altro e tiene il conto delle vite
    private static GameManager ContaVite;

    void Awake()
    {
        if (!ContaVite)
        {
            ContaVite = this;
            DontDestroyOnLoad(gameObject);
        }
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
        ContaVite.Vite--;
    }

    public void AggiungiVita()
    {
        ContaVite.Vite++;
    }

    public int NumeroVite()
    {
        return ContaVite.Vite;
    }
}
