using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The host's part: loads the scene named on the command line, then reads one line a run of frames,
// "FRAMES [Horizontal=V] [Vertical=V] [BUTTON ...]", the buttons held for those frames.
Scene.Start(args.Length > 0 ? args[0] : "Livello");
for (string line; (line = Console.ReadLine()) != null;)
{
    var parole = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (parole.Length == 0) continue;
    float Asse(string nome) => float.Parse(parole.FirstOrDefault(p => p.StartsWith(nome + "="))?.Substring(nome.Length + 1) ?? "0", CultureInfo.InvariantCulture);
    Input.Set(Asse("Horizontal"), Asse("Vertical"), parole.Skip(1).Where(p => !p.Contains('=')).ToArray());
    for (int i = int.Parse(parole[0]); i > 0 && Application.loadedLevelName != "Menu"; i--) Engine.Frame();
    if (Application.loadedLevelName == "Menu") break;
    var stato = FormattableString.Invariant($"t={Time.time:0.00} {Application.loadedLevelName}");
    if (Scene.Personaggio) stato += FormattableString.Invariant($" pos={Scene.Personaggio.transform.position} scale={Scene.Personaggio.transform.localScale.x:0.00} height={Scene.Personaggio.GetComponent<CapsuleCollider>().height:0.00}");
    if (Scene.Personaggio && Scene.Manager) stato += $" lives={Scene.Manager.NumeroVite()}";
    if (Scene.Testo) stato += $" text=\"{Scene.Testo.text}\"";
    Console.WriteLine(stato);
}
if (Application.loadedLevelName == "Menu") Console.WriteLine("Menu reached: it is not part of these scripts, so the run ends.");
