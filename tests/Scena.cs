/*
 * Base class for the game's scene tests. Its constructor resets the static state that the game and
 * the stub engine keep between runs, points the working directory and persistentDataPath at a new
 * temp folder, and registers the scenes; Dispose deletes that folder. Tests then load a scene,
 * send text commands through Program.Polecenie and read objects back with the finder helpers.
 * Input, PlayerPrefs and the current directory are process-wide, so test parallelization is
 * switched off for the assembly.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh in a data folder of its own and drives the start's scenes
/// with the start's commands.
/// </summary>
public abstract class Scena : IDisposable
{
    protected readonly string dane = Path.Combine(Path.GetTempPath(), "gra-" + Guid.NewGuid().ToString("N"));

    protected Scena()
    {
        // Invariant culture makes floats written into command text use a dot, as in a cursor of
        // 764.7.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Directory.CreateDirectory(dane);
        Directory.SetCurrentDirectory(dane);
        Application.isEditor = true;
        Application.persistentDataPath = dane;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Input.Wyczysc();
        Time.timeScale = 1;
        Panel.edytor = false;
        Panel.mapaNazwa = null;
        Panel.multi = "single";
        Edytor.zaladuj = true;
        Silnik.bledy.Clear();
        NetworkServer.Reset();
        Sceny.Rejestruj();
    }

    public void Dispose()
    {
        // Moves out of the folder before deleting it, because the folder is the current directory.
        Directory.SetCurrentDirectory(Path.GetTempPath());
        Directory.Delete(dane, true);
    }

    protected void Wczytaj(int scena)
    {
        Silnik.Wczytaj(scena);
        Silnik.Klatka();
    }

    protected void Polecenia(params string[] linie)
    {
        foreach (string linia in linie) Program.Polecenie(linia);
    }

    /// <summary>
    /// Unity objects convert to false when missing, so First takes the first object that has a T
    /// and throws if none does.
    /// </summary>
    protected static T Skrypt<T>() where T : Component => Silnik.Obiekty().Select(g => g.GetComponent<T>()).First(k => k);
    protected static GameObject Obiekt(string sciezka) => Silnik.Szukaj(sciezka);
    protected static string Tekst(string sciezka) => Obiekt(sciezka).GetComponent<Text>().text;
    protected static GameObject Auto() => GameObject.FindGameObjectsWithTag("Player").First(g => g.GetComponent<Fizyka>());

    /// <summary>From the menu into the race on the map at that place of the list.</summary>
    protected void Wyscig(string teren, string typ, int mapa, string tryb = "single")
    {
        Wczytaj(0);
        // WlaczMape is pressed twice because the first press only highlights the map and the
        // second starts it.
        Polecenia("nacisnij Menu.Tryb " + tryb, "nacisnij Menu.Typ " + typ, "nacisnij Menu.MenuMap " + teren,
            "nacisnij Menu.WlaczMape Menu/Mapa/" + mapa, "nacisnij Menu.WlaczMape Menu/Mapa/" + mapa, "klatki 1");
        Assert.Equal(2, Silnik.scena);
    }

    protected void BezBledow()
    {
        Assert.Empty(Silnik.bledy);
    }
}
