using System;
using UnityEngine;
using UnityEngine.UI;

// The game's scenes as Unity would load them, built in code: each object with its components and the
// values of its public fields. Missing art (clips, materials, light prefabs) is a blank placeholder
// with a name.
public static class Scene
{
    // Build order: Application.LoadLevel(index) counts in it. Menu is not part of these scripts.
    public static readonly string[] Names = { "Menu", "Trailer", "Livello", "TrailerFine", "GameOver", "Libero" };

    // What the host shows: the character of Livello or Libero, its GameManager, a cut-scene's text and cloth.
    public static GameObject Personaggio;
    public static GameManager Manager;
    public static Text Testo;
    public static Renderer Telo;

    public static void Start(string scene)
    {
        Engine.Scenes = Names;
        Engine.SceneBuilder = Build;
        Engine.Begin(scene);
    }

    static void Build(string scene)
    {
        Personaggio = null;
        Manager = null;
        Testo = null;
        Telo = null;
        if (scene == "Livello") Livello();
        if (scene == "Trailer" || scene == "TrailerFine") Filmato(scene == "TrailerFine");
        if (scene == "GameOver") new GameObject("GameOver").AddComponent<GameOver>().gameObject.AddComponent<Animator>().AddState("GameOver", 2, "TornaAlMenu");
        if (scene == "Libero") Libero();
    }

    // The path: start (0,0), extra life (3,0), a direction platform (6,0), the teleport pair (6,8)-(12,8),
    // the goal (12,12); the enemy goes between (10,4) and (10,0); off the ground (x < -2) is water.
    static void Livello()
    {
        NuovoManager();
        var fader = NuovoFader(typeof(Fader)).GetComponent<Fader>();
        NuovoGameController();
        Terreno(-2, 16, -2, 15);
        Trigger("PiattaformaDirezionale", 6, 0).AddComponent<PiattaformeDirezionali>();
        Trigger("Vita", 3, 0).AddComponent<VitaExtra>().manager = Manager;
        var a = Trigger("Teletrasporto", 6, 8).AddComponent<PiattaformeTeletrasporto>();
        var b = Trigger("Teletrasporto", 12, 8).AddComponent<PiattaformeTeletrasporto>();
        a.Destinazione = b.gameObject;
        b.Destinazione = a.gameObject;
        Trigger("FineLivello", 12, 12);
        var nemico = Trigger("Nemico", 10, 4).AddComponent<Nemico_1>();
        nemico.Posizioni = new[] { Trigger("CambioPosizione", 10, 4, 1).transform, Trigger("CambioPosizione", 10, 0, 1).transform };

        var gatto = new GameObject("NekoTipe");
        gatto.transform.localScale = Vector3.one * 0.01f;
        gatto.AddComponent<AudioSource>();
        var neko = gatto.AddComponent<Movimento_NekoTipe>();
        Corpo(neko);
        neko.NK_AduioClip = Clip("Inizio", "Svolta", "Fine", "Morte", "Salto");
        neko.LuceLvL = new GameObject("LuceLvL");
        neko.LuceAngolo = new GameObject("LuceAngolo");
        neko.manager = Manager;
        neko.FaderAnimato = fader;
        neko.NemiciDaMuovere = new[] { nemico };
        gatto.GetComponent<Animator>().AddState("Morte", 1, "RicominciaLivello", whenTrue: "Morto");
    }

    static void Libero()
    {
        NuovoGameController();
        Terreno(-50, 50, -50, 50);
        Corpo(new GameObject("Player").AddComponent<Movimento_Player>());
    }

    static void Filmato(bool fine)
    {
        NuovoManager();
        var fader = NuovoFader(fine ? typeof(Fader2) : typeof(Fader));
        var maestro = new GameObject("Maestro");
        var animazione = maestro.AddComponent<Animator>();
        animazione.AddState("MaestroNascosto");
        animazione.AddState("MaestroAppari", 1, next: "MaestroVola", whenTrue: "Appari");
        animazione.AddState("MaestroVola");
        Telo = new GameObject("Telo").AddComponent<Renderer>();
        Telo.material = new Material { name = "TeloVuoto" };
        Testo = new GameObject("Testo").AddComponent<Text>();
        var avanti = new GameObject("PulsanteAvanti").AddComponent<Image>();
        avanti.enabled = false;

        var filmato = new GameObject(fine ? "TrailerFine" : "Trailer");
        filmato.AddComponent<AudioSource>();
        dynamic script = filmato.AddComponent(fine ? typeof(TrailerFine) : typeof(Trailer));
        script.Maestro = maestro;
        script.NK_AduioClip = Clip("Apparizione", "Blip");
        script.MaterialeTelo = new Material { name = "Telo" };
        script.Telo = Telo.gameObject;
        script.TestoVisualizzato = Testo;
        script.TestoDaVisualizzare = fine ? "Hai riportato la luce su ogni sentiero. Grazie, piccolo gatto!" : "Segui i sentieri, piccolo gatto: svolta sulle piattaforme e raggiungi la luce.";
        script.ImmaginePulsanteAvanti = avanti;
        script.Fader = fader;
        if (fine) script.manager = Manager;
        filmato.AddComponent<Animator>().AddState("Intro", 1, "FaApparireMaestro");
    }

    static void NuovoManager()
    {
        var g = new GameObject("GameManager");
        g.AddComponent<AudioSource>();
        Manager = g.AddComponent<GameManager>();
        Manager.Musiche = Clip("Musica_Menu", "Musica_Livello", "Musica_Finale");
    }

    // Fade-in as the scene opens, fade-out when FineLivello turns true.
    static GameObject NuovoFader(Type tipo)
    {
        var g = new GameObject("Fader");
        dynamic fader = g.AddComponent(tipo);
        fader.manager = Manager;
        var animazione = g.AddComponent<Animator>();
        animazione.AddState("FadeIn", 1, "SegnalaFineTransizione", "Trasparente");
        animazione.AddState("Trasparente");
        animazione.AddState("FadeOut", 1, "ApriIlProssimoLivello", whenTrue: "FineLivello");
        return g;
    }

    static void NuovoGameController() => new GameObject("GameController") { tag = "GameController" }.AddComponent<ID_Azioni>();

    // The body of a character, its capsule's material at friction 1 as the scripts expect. With mass 0.4,
    // drag 5 and the top speed set to 10 it walks at about 5 m/s and jumps about 1.2 m.
    static void Corpo(MonoBehaviour movimento)
    {
        dynamic velocità = movimento;
        velocità.NK_VelocitàMassima = 10f;
        velocità.NK_VeloitàAttuale = 5f;
        var g = movimento.gameObject;
        var corpo = g.GetComponent<Rigidbody>();
        corpo.mass = 0.4f;
        corpo.drag = 5;
        var capsula = g.GetComponent<CapsuleCollider>();
        capsula.height = 1;
        capsula.center = new Vector3(0, 0.5f, 0);
        capsula.material.dynamicFriction = capsula.material.staticFriction = 1;
        g.GetComponent<Animator>().AddState("Fermo");
        g.GetComponent<Animator>().AddState("Salta");
        Personaggio = g;
    }

    // Solid ground, its top at y 0.
    static void Terreno(float x0, float x1, float z0, float z1)
    {
        var box = new GameObject("Terreno").AddComponent<BoxCollider>();
        box.transform.position = new Vector3((x0 + x1) / 2, 0, (z0 + z1) / 2);
        box.center = new Vector3(0, -0.5f, 0);
        box.size = new Vector3(x1 - x0, 1, z1 - z0);
    }

    // A trigger standing on the ground, tagged and named as its tag.
    static GameObject Trigger(string tag, float x, float z, float lato = 3)
    {
        var g = new GameObject(tag) { tag = tag };
        g.transform.position = new Vector3(x, 0, z);
        var box = g.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0, 0.5f, 0);
        box.size = new Vector3(lato, 1.2f, lato);
        return g;
    }

    static AudioClip[] Clip(params string[] nomi) => Array.ConvertAll(nomi, n => new AudioClip { name = n });
}
