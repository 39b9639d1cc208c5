/*
 * End-to-end tests that drive the game one frame at a time. Each test starts a scene with Avvia,
 * holds stick values and button names through Frames or Fino, then checks the character's
 * transform and components, the lives count, the loaded level name and the text lines the engine
 * writes to the shared log. Lines are compared exactly. Their order is checked through log.IndexOf
 * positions, which are -1 for a line never written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, as Unity's is: one test at a time, each from a freshly loaded scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Lavori
{
    /// <summary>
    /// Avvia empties this list, so a second Partenza in one test counts and orders only lines from
    /// the reloaded scene onward.
    /// </summary>
    readonly List<string> log = new List<string>();

    void Avvia(string scena)
    {
        log.Clear();
        // This is set before Scene.Start, so lines written while the scene loads are caught too.
        // The game-over test counts the first "load scene Livello" this way.
        Engine.Log = log.Add;
        Scene.Start(scena);
    }

    void Frames(int n, float h = 0, float v = 0, params string[] tasti)
    {
        // The input is set once and held for all n frames. A later call with the defaults releases
        // the stick and every button.
        Input.Set(h, v, tasti);
        for (; n > 0; n--) Engine.Frame();
    }

    // Frames until the condition holds, 40 s of game time at most.
    void Fino(Func<bool> condizione, float h = 0, float v = 0)
    {
        // The condition is checked before each frame, so no frame runs if it already holds. If it
        // never holds, the loop returns silently after 2000 frames and the next assertion fails
        // instead.
        for (int i = 0; i < 2000 && !condizione(); i++) Frames(1, h, v);
    }

    // Livello once the cat has control, with the direction of the start chosen.
    void Partenza(float h = 1)
    {
        Avvia("Livello");
        // At 100 idle frames the growth intro is over, as the first test checks. The single frame
        // of h then picks the direction.
        Frames(100);
        Frames(1, h);
    }

    Vector3 Pos => Scene.Personaggio.transform.position;
    int Volte(string riga) => log.Count(l => l == riga);
    /// <summary>
    /// FindGameObjectWithTag gives null when no object has the tag, so GetComponent then throws a
    /// NullReferenceException.
    /// </summary>
    static T Trova<T>(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<T>();

    [Fact]
    public void Inizio_livello_il_gatto_cresce_poi_musica_e_controllo()
    {
        Avvia("Livello");
        Frames(45);
        Assert.Equal(0.01f, Scene.Personaggio.transform.localScale.x);
        Assert.DoesNotContain("play NekoTipe: Inizio", log);
        Frames(55);
        Assert.Equal(1f, Scene.Personaggio.transform.localScale.x);
        int luce = log.IndexOf("instantiate LuceLvL(Clone) at (0.00, 0.00, 0.00)");
        // luce >= 0 is needed because a missing light would give -1, and the second comparison
        // alone would then pass.
        Assert.True(luce >= 0 && log.IndexOf("play NekoTipe: Inizio") > luce);
        Assert.True(log.IndexOf("play GameManager: Musica_Livello") > log.IndexOf("play NekoTipe: Inizio"));
        // One frame of input is enough: the cat keeps walking with the stick released.
        Frames(1, 1);
        Frames(20);
        Assert.True(Pos.x > 0.5f);
    }

    [Fact]
    public void Svolta_su_piattaforma_attiva()
    {
        Partenza();
        var piattaforma = Trova<PiattaformeDirezionali>("PiattaformaDirezionale");
        var nemico = Trova<Nemico_1>("Nemico");
        Assert.Equal(0f, nemico.transform.position.z);
        Frames(90, 0, 1);
        Assert.False(piattaforma.Attivo);
        Assert.Contains("instantiate LuceAngolo(Clone) at (6.00, 0.00, 0.00)", log);
        // One Svolta comes from the start itself, as the no-turn test counts exactly one. The turn
        // adds the second.
        Assert.Equal(2, Volte("play NekoTipe: Svolta"));
        Assert.Equal(4f, nemico.transform.position.z);
        Assert.True(Pos.z > 1 && Pos.x < 7.5f);
        // An extra life taken on the platform before the turn: the turn still uses the platform.
        Partenza();
        piattaforma = Trova<PiattaformeDirezionali>("PiattaformaDirezionale");
        Trova<VitaExtra>("Vita").transform.position = new Vector3(7, 0, 0);
        // The stick stays neutral until x is past 5.6. Then a single frame of up is given near the
        // platform at x = 6.
        Fino(() => Pos.x > 5.6f);
        Frames(1, 0, 1);
        Assert.False(piattaforma.Attivo);
        Assert.Contains("instantiate LuceAngolo(Clone) at (6.00, 0.00, 0.00)", log);
    }

    [Fact]
    public void Nessuna_svolta_fuori_dalle_piattaforme_o_su_una_usata()
    {
        Partenza();
        Trova<PiattaformeDirezionali>("PiattaformaDirezionale").Disattiva();
        Frames(10);
        Frames(65, 0, 1);
        Assert.True(Pos.x > 4.5f);
        // z stays within 0.1 of 0, so no turn happened on the disabled platform.
        Assert.InRange(Pos.z, -0.1f, 0.1f);
        Assert.Equal(1, Volte("play NekoTipe: Svolta"));
        Partenza();
        // The platform at x = 6 is behind the cat by now, so pressing up does nothing.
        Fino(() => Pos.x > 7.6f);
        Frames(3, 0, 1);
        Assert.Equal(1, Volte("play NekoTipe: Svolta"));
    }

    [Fact]
    public void Teletrasporto_una_volta_sola()
    {
        Partenza();
        var partenza = Trova<PiattaformeTeletrasporto>("Teletrasporto");
        var arrivo = partenza.Destinazione.GetComponent<PiattaformeTeletrasporto>();
        // Up is held the whole way, so the turn at the first platform happens on the way to the
        // teleporter.
        Fino(() => Pos.x > 11, 0, 1);
        Frames(10);
        Assert.False(partenza.Attivo || arrivo.Attivo);
        // The last argument is a precision of 2 decimal places, not a tolerance.
        Assert.Equal(12f, Pos.x, 2);
        Assert.Contains("instantiate LuceAngolo(Clone) at (12.00, 0.00, 8.00)", log);
        Assert.Equal(3, Volte("play NekoTipe: Svolta"));
    }

    [Fact]
    public void Salto_mentre_cammina()
    {
        Partenza();
        Frames(5);
        Frames(1, 0, 0, "Salta");
        float massimo = 0;
        // Pos.y is sampled before each of the 40 frames, because Frames(1) runs in the increment
        // step.
        for (int i = 0; i < 40; i++, Frames(1)) massimo = Math.Max(massimo, Pos.y);
        Assert.True(massimo > 0.8f);
        Frames(30);
        Assert.Equal(0f, Pos.y);
        Assert.Equal(1, Volte("play NekoTipe: Salto"));
    }

    [Fact]
    public void Salto_solo_in_movimento_e_una_volta_finche_Salta_resta_premuto()
    {
        Avvia("Livello");
        Frames(100);
        // Salta is held while standing still, and no jump happens.
        Frames(20, 0, 0, "Salta");
        Assert.Equal(0f, Pos.y);
        Frames(1, 1);
        // Once the cat is moving, holding Salta for 70 frames gives exactly one jump, and it has
        // landed by the end.
        Frames(70, 0, 0, "Salta");
        Assert.Equal(0f, Pos.y);
        Assert.Equal(1, Volte("play NekoTipe: Salto"));
        Frames(1);
        // One frame with Salta released re-arms the jump.
        Frames(1, 0, 0, "Salta");
        Assert.Equal(2, Volte("play NekoTipe: Salto"));
    }

    [Fact]
    public void Gattona_dimezza_la_capsula_solo_in_movimento()
    {
        Avvia("Livello");
        Frames(100);
        var capsula = Scene.Personaggio.GetComponent<CapsuleCollider>();
        Frames(5, 0, 0, "Gattona");
        Assert.Equal(1f, capsula.height);
        Frames(1, 1);
        Frames(5, 0, 0, "Gattona");
        // Height goes from 1 to 0.5 and center.y from 0.5 to 0.25. center - height/2 stays 0, so
        // the capsule's bottom keeps touching the ground.
        Assert.Equal(0.5f, capsula.height);
        Assert.Equal(0.25f, capsula.center.y);
        Frames(5);
        Assert.Equal(1f, capsula.height);
        Assert.Equal(0.5f, capsula.center.y);
    }

    [Fact]
    public void Morte_in_acqua_costa_una_vita_e_ricomincia_il_livello()
    {
        // Starting to the left leads into the water.
        Partenza(-1);
        Fino(() => Pos.y < -2);
        Frames(1);
        // The extra-life test reaches 4 after one pickup, so the level starts at 3 and this death
        // leaves 2.
        Assert.Equal(2, Scene.Manager.NumeroVite());
        Assert.True(log.IndexOf("play NekoTipe: Morte") > log.IndexOf("stop GameManager"));
        var corpo = Scene.Personaggio.GetComponent<Rigidbody>();
        Assert.False(corpo.useGravity);
        // Without gravity only the last tick's push carries the body on, so it stays near -2.
        Frames(40);
        Assert.True(Pos.y > -2.6f);
        // The first load is logged by Avvia, so a count of 2 means the first reload after death.
        Fino(() => Volte("load scene Livello") == 2);
        Assert.Equal(0.01f, Scene.Personaggio.transform.localScale.x);
        // Reloading the level keeps the lost life.
        Assert.Equal(2, Scene.Manager.NumeroVite());
    }

    [Fact]
    public void Con_zero_vite_si_ricomincia_sotto_zero_game_over()
    {
        Avvia("Livello");
        // The stick stays at -1 across every reload. With 3 lives that gives 4 deaths: 3 reloads
        // plus the first load make 4 Livello loads, then GameOver.
        Fino(() => Application.loadedLevelName == "GameOver", -1);
        var scene = log.Where(l => l.StartsWith("load scene")).ToArray();
        // Substring(11) drops the 11 characters of "load scene " to leave the scene name.
        Assert.Equal(new[] { "Livello", "Livello", "Livello", "Livello", "GameOver" }, scene.Select(l => l.Substring(11)));
        Assert.Equal(4, Volte("animator NekoTipe: Morte"));
    }

    [Fact]
    public void Vita_extra_presa_una_volta()
    {
        Partenza();
        var vita = GameObject.FindGameObjectWithTag("Vita");
        Frames(40);
        Assert.Equal(4, Scene.Manager.NumeroVite());
        // Unity's bool conversion of an object is false once it is destroyed.
        Assert.False(vita);
    }

    [Fact]
    public void Fine_livello_al_traguardo_poi_TrailerFine()
    {
        Partenza();
        Fino(() => log.Contains("play NekoTipe: Fine"), 0, 1);
        Assert.Contains("instantiate LuceLvL(Clone) at (12.00, 0.00, 12.00)", log);
        Fino(() => log.Contains("animator Fader: FadeOut"));
        Assert.True(Scene.Personaggio.transform.localScale.x <= 0.011f);
        Fino(() => Application.loadedLevelName != "Livello");
        Assert.Equal("TrailerFine", Application.loadedLevelName);
    }

    [Fact]
    public void Libero_cammina_con_la_leva_e_salta_con_Fire1()
    {
        Avvia("Libero");
        Frames(30, 1);
        Assert.True(Pos.x > 1);
        float z = Pos.z;
        Frames(30, 0, -1);
        Assert.True(Pos.z < z - 1);
        // Libero jumps with Fire1 rather than Salta, and moves along z with the vertical stick.
        Frames(1, 0, 0, "Fire1");
        Frames(10);
        Assert.True(Pos.y > 0.5f);
        Frames(60);
        Assert.Equal(0f, Pos.y);
    }

    [Fact]
    public void Trailer_il_maestro_appare_il_testo_si_scrive_Salta_va_avanti()
    {
        Avvia("Trailer");
        Frames(60);
        Assert.False(Cursor.visible);
        Assert.Contains("play Trailer: Apparizione", log);
        Assert.Equal("Telo", Scene.Telo.material.name);
        Frames(70);
        // After 130 frames the text is only partly written.
        Assert.InRange(Scene.Testo.text.Length, 1, 30);
        Assert.Contains("play Trailer: Blip", log);
        Frames(120);
        Assert.EndsWith("la luce.", Scene.Testo.text);
        Frames(1, 0, 0, "Salta");
        Assert.Contains("animator Fader: FadeOut", log);
        Frames(50);
        Assert.Equal("Livello", Application.loadedLevelName);
    }

    [Fact]
    public void Trailer_Salta_completa_il_testo_Pausa_salta_subito()
    {
        Avvia("Trailer");
        Frames(110);
        // Pressing Salta while the text is still writing completes it and does not fade out.
        Frames(1, 0, 0, "Salta");
        Assert.EndsWith("la luce.", Scene.Testo.text);
        Assert.DoesNotContain("animator Fader: FadeOut", log);
        Avvia("Trailer");
        // Pausa skips the trailer at once: Livello is loaded within 50 frames.
        Frames(1, 0, 0, "Pausa");
        Frames(50);
        Assert.Equal("Livello", Application.loadedLevelName);
    }

    [Fact]
    public void TrailerFine_musica_finale_poi_Salta_la_ferma_e_torna_al_Menu()
    {
        Avvia("TrailerFine");
        Frames(60);
        Assert.Contains("play GameManager: Musica_Finale", log);
        Frames(200);
        Frames(1, 0, 0, "Salta");
        Assert.Contains("stop GameManager", log);
        Frames(50);
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void GameOver_torna_al_Menu()
    {
        Avvia("GameOver");
        Frames(90);
        // GameOver is still shown at 90 frames, and Menu has loaded by 110.
        Assert.Equal("GameOver", Application.loadedLevelName);
        Frames(20);
        Assert.Equal("Menu", Application.loadedLevelName);
    }
}
