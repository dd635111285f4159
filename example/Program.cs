/*
 * Drives the game without a screen from a text script: Main fixes the culture and data folder,
 * registers the scenes, loads scene 0 and runs one frame, then feeds each input line to Polecenie.
 * Commands fake input through Input, call component methods or set public fields by reflection, or
 * report trigger contacts to the car, and most then run frames through Klatki. After every
 * command, failed ones included, Ekran prints the active windows, texts, fields, images and the
 * errors Silnik collected.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. It builds scene 0, runs the player loop and reads commands
/// from standard input, one a line; after each it prints what the screen would show.
/// </summary>
public static class Program
{
    public static int Main(string[] argumenty)
    {
        // Both settings make numbers parse and print with a dot whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The first argument, or a dane folder beside the executable, is created if missing and
        // made the working directory, so relative file paths resolve inside it.
        string dane = Path.GetFullPath(argumenty.Length > 0 ? argumenty[0] : Path.Combine(AppContext.BaseDirectory, "dane"));
        Directory.CreateDirectory(dane);
        Directory.SetCurrentDirectory(dane);
        // As in the Unity editor: the game's files lie in the working directory.
        Application.isEditor = true;
        Application.persistentDataPath = dane;

        Sceny.Rejestruj();
        Silnik.Wczytaj(0);
        // One frame lets the new scene's objects start before the first screen is printed.
        Silnik.Klatka();
        Ekran();
        string linia;
        while (!Silnik.koniec && (linia = Console.ReadLine()) != null)
        {
            // Blank lines and lines starting with # are skipped with no echo and no screen, so a
            // script can carry comments.
            if (linia.Trim().Length == 0 || linia.StartsWith("#")) continue;
            Console.WriteLine("> " + linia);
            // A failing command prints its message after "! " and the loop goes on; for an
            // exception wrapped by a reflection call the inner message is shown.
            try { Polecenie(linia.Trim()); }
            catch (Exception e) { Console.WriteLine("! " + (e.InnerException ?? e).Message); }
            Ekran();
        }
        return 0;
    }

    /// <summary>Carries out one command.</summary>
    public static void Polecenie(string linia)
    {
        // Tokens are split on spaces, while reszta keeps everything after the first space: "wpisz
        // Nazwa my map" gives s[1] "Nazwa" and the text "my map". A missing argument throws an
        // index error that Main prints.
        string[] s = linia.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string reszta = s.Length > 1 ? linia.Substring(linia.IndexOf(' ') + 1) : "";
        switch (s[0])
        {
            case "klatki": Klatki(int.Parse(s[1])); break;
            // The argument is the rest after the target when a third token exists, else null,
            // which makes Nacisnij pick a method without parameters.
            case "nacisnij": Nacisnij(s[1], s.Length > 2 ? reszta.Substring(s[1].Length).Trim() : null); break;
            case "ustaw": Ustaw(s[1], s[2]); break;
            case "wpisz":
                // Sets the field's text directly and runs no frame; with nothing after the object
                // name the text becomes empty.
                Silnik.Szukaj(s[1]).GetComponent<InputField>().text = s.Length > 2 ? reszta.Substring(s[1].Length).Trim() : "";
                break;
            case "klawisz": Jednorazowo(Enum.Parse<KeyCode>(s[1])); break;
            case "przycisk":
                // Two tokens click the button over two frames; otherwise wcisnij holds it and any
                // other word releases it.
                if (s.Length < 3) Jednorazowo(s[1]);
                else { Input.Ustaw(s[1], s[2] == "wcisnij"); Klatki(1); }
                break;
            case "os": Input.UstawOs(s[1], Liczba(s[2])); Klatki(1); break;
            // Tilt stays set after its frame, while the scroll below lasts one frame and is then
            // reset.
            case "przechyl": Input.acceleration = new Vector3(Liczba(s[1]), 0, 0); Klatki(1); break;
            case "przewin": Input.mouseScrollDelta = new Vector2(0, Liczba(s[1])); Klatki(1); Input.mouseScrollDelta = Vector2.zero; break;
            case "mysz":
                // The position persists; a fourth word klik clicks mouse button 0, wcisnij holds
                // it, and any other word releases it.
                Input.mousePosition = new Vector3(Liczba(s[1]), Liczba(s[2]), 0);
                if (s.Length < 4) Klatki(1);
                else if (s[3] == "klik") Jednorazowo(0);
                else { Input.Ustaw(0, s[3] == "wcisnij"); Klatki(1); }
                break;
            case "dotyk": Dotyk(reszta); break;
            case "wejdz": Wyzwalacz("OnTriggerEnter", s[1]); break;
            case "wyjdz": Wyzwalacz("OnTriggerExit", s[1]); break;
            case "koniec": Silnik.koniec = true; break;
            default: throw new ArgumentException("unknown command: " + s[0]);
        }
    }

    public static void Klatki(int ile)
    {
        // Stops early once Silnik.koniec is set; ile of 0 runs no frame but still makes the check
        // below.
        for (int i = 0; i < ile && !Silnik.koniec; i++) Silnik.Klatka();
        // A scene loaded at the end of the last frame shows once its objects have started.
        if (Silnik.wczytanaWKlatce == Silnik.klatka) Silnik.Klatka();
    }

    /// <summary>
    /// Press and release fall in separate frames, so scripts see the button down in one frame and
    /// up in the next.
    /// </summary>
    static void Jednorazowo(object przycisk)
    {
        Input.Ustaw(przycisk, true);
        Klatki(1);
        Input.Ustaw(przycisk, false);
        Klatki(1);
    }

    static float Liczba(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// "faza x y [dx dy]", fingers apart by "|": the touches of the next frame. Fingers not lifted
    /// (Ended) stay where they are, until the next touch command.
    /// </summary>
    static void Dotyk(string opis)
    {
        Input.dotkniecia.Clear();
        foreach (string palec in opis.Split('|', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] p = palec.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // fingerId is the finger's order in the command, and a delta needs both dx and dy:
            // "Moved 10 20 5 0" is finger 0 at (10, 20) moving by (5, 0).
            Input.dotkniecia.Add(new Touch
            {
                fingerId = Input.dotkniecia.Count,
                phase = Enum.Parse<TouchPhase>(p[0]),
                position = new Vector2(Liczba(p[1]), Liczba(p[2])),
                deltaPosition = p.Length > 4 ? new Vector2(Liczba(p[3]), Liczba(p[4])) : Vector2.zero,
                deltaTime = Time.krok
            });
        }
        Klatki(1);
        // After the frame, Ended and Canceled fingers are dropped and the rest stay as Stationary
        // with no delta, so that finger rests at (10, 20).
        Touch[] trzymane = Input.dotkniecia.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled).ToArray();
        Input.dotkniecia.Clear();
        foreach (Touch t in trzymane) Input.dotkniecia.Add(new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary, deltaTime = t.deltaTime });
    }

    /// <summary>
    /// The first component, over scene objects and their children in Silnik.Obiekty order, whose
    /// class name equals typ; First throws if none does.
    /// </summary>
    static Component Skrypt(string typ) => Silnik.Obiekty().SelectMany(g => g.GetComponentsInChildren<Component>()).First(k => k.GetType().Name == typ);

    /// <summary>"Typ.Metoda argument": as a button's onClick calls a component's method.</summary>
    static void Nacisnij(string cel, string argument)
    {
        string[] t = cel.Split('.');
        Component skrypt = Skrypt(t[0]);
        // Only public methods match, by name and by one parameter with an argument or none
        // without; the first match is called.
        MethodInfo metoda = skrypt.GetType().GetMethods().First(m => m.Name == t[1] && m.GetParameters().Length == (argument == null ? 0 : 1));
        object[] wartosci = argument == null ? null : new[] { Wartosc(metoda.GetParameters()[0].ParameterType, argument) };
        metoda.Invoke(skrypt, wartosci);
        Klatki(1);
    }

    /// <summary>"Typ.pole wartosc": a public field set as in the inspector.</summary>
    static void Ustaw(string cel, string wartosc)
    {
        string[] t = cel.Split('.');
        Component skrypt = Skrypt(t[0]);
        // Only public fields are found, and no frame runs, so the new value is first seen by the
        // next command that runs frames.
        FieldInfo pole = skrypt.GetType().GetField(t[1]);
        pole.SetValue(skrypt, Wartosc(pole.FieldType, wartosc));
    }

    static object Wartosc(Type typ, string tekst)
    {
        // A space-split command cannot carry an empty token, so two double quotes stand for the
        // empty string.
        if (typ == typeof(string)) return tekst == "\"\"" ? "" : tekst;
        if (typ == typeof(int)) return int.Parse(tekst);
        if (typ == typeof(float)) return Liczba(tekst);
        if (typ == typeof(bool)) return bool.Parse(tekst);
        // Other types read the text as an object name: the GameObject, or its component of that
        // type, null if it has none.
        GameObject obiekt = Silnik.Szukaj(tekst) ?? throw new ArgumentException("no object " + tekst);
        if (typ == typeof(GameObject)) return obiekt;
        return obiekt.GetComponent(typ);
    }

    /// <summary>The car enters or leaves a trigger, as the physics engine would report it.</summary>
    static void Wyzwalacz(string zdarzenie, string sciezka)
    {
        GameObject auto = GameObject.FindGameObjectsWithTag("Player").First(g => g.GetComponent<Fizyka>());
        // Matches the whole path or its tail after a slash, so "Bramka" picks the first active
        // piece's Bramka.
        GameObject wyzwalacz = Silnik.Obiekty().FirstOrDefault(g => g.activeInHierarchy && (Sciezka(g.transform) == sciezka || Sciezka(g.transform).EndsWith("/" + sciezka)))
            ?? throw new ArgumentException("no trigger " + sciezka);
        auto.SendMessage(zdarzenie, wyzwalacz.GetComponent<Collider>());
        Klatki(1);
    }

    public static string Sciezka(Transform t) => t.parent ? Sciezka(t.parent) + "/" + t.name : t.name;

    /// <summary>What the screen would show: the scene, the active windows, every text and image shown.</summary>
    public static void Ekran()
    {
        Menu menu = Silnik.Obiekty().Select(o => o.GetComponent<Menu>()).FirstOrDefault(m => m);
        Edytor edytor = Silnik.Obiekty().Select(o => o.GetComponent<Edytor>()).FirstOrDefault(m => m);
        // Windows are entries of either okno array, or objects with MenuPodreczne or
        // UstawieniaCzasu; root objects are never listed.
        bool Okno(GameObject g) => (menu && menu.okno.Contains(g)) || (edytor && edytor.okno.Contains(g)) || g.GetComponent<MenuPodreczne>() || g.GetComponent<UstawieniaCzasu>();
        Console.WriteLine("[scene " + Silnik.scena + "] " + string.Join(", ", Silnik.Obiekty().Where(g => g.activeInHierarchy && g.transform.parent && Okno(g)).Select(g => g.name)));
        foreach (GameObject g in Silnik.Obiekty().Where(g => g.activeInHierarchy))
        {
            Text napis = g.GetComponent<Text>();
            // The text child of an InputField is skipped; the field's text is printed once, in
            // brackets, even when empty.
            if (napis && napis.enabled && napis.text.Length > 0 && !(g.transform.parent && g.transform.parent.GetComponent<InputField>()))
                Console.WriteLine("  " + Sciezka(g.transform) + ": " + napis.text.Replace("\n", " / "));
            InputField pole = g.GetComponent<InputField>();
            if (pole) Console.WriteLine("  " + Sciezka(g.transform) + ": [" + pole.text + "]");
        }
        // Images come after all texts; a colour other than white is appended as Color32.
        foreach (GameObject g in Silnik.Obiekty().Where(g => g.activeInHierarchy))
        {
            Image obraz = g.GetComponent<Image>();
            if (obraz && obraz.enabled)
                Console.WriteLine("  " + Sciezka(g.transform) + ": image" + (obraz.color.Equals(Color.white) ? "" : " " + (Color32)obraz.color));
        }
        // Silnik's collected errors are printed once and then cleared.
        foreach (Exception e in Silnik.bledy) Console.WriteLine("! " + e.Message);
        Silnik.bledy.Clear();
    }
}
