/*
 * Builds the three scenes in code, each builder registered with Silnik under its index: 0 menu, 1
 * editor, 2 race. Small helpers create named objects with text, image, input field or box parts.
 * Each builder wires the game's components by filling their public fields with these objects,
 * which the scripts then find by name, tag, child order or array position. Track pieces and cars
 * become prefabs through Silnik.Prefab, and the editor and the race each build their own copy of
 * the piece list from Elementy.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// The three scenes as plain objects holding the game's components, wired as the scripts look
/// them up: 0 menu, 1 editor, 2 race. Art is a blank placeholder: small plain textures and unit boxes.
/// </summary>
public static class Sceny
{
    /// <summary>
    /// Layer for mud pieces; each car's Fizyka.maska is 1 &lt;&lt; 8, that is 256, selecting only
    /// this layer.
    /// </summary>
    public const int warstwaBlota = 8;

    public static void Rejestruj()
    {
        // Index 0 is loaded at start and after a race, and 1 when an editor test ride is left
        // through Kamera.MenuPowrot.
        Silnik.Rejestruj(0, Menu);
        Silnik.Rejestruj(1, Edytor);
        Silnik.Rejestruj(2, Wyscig);
    }

    static GameObject Obiekt(string nazwa, Transform rodzic = null, bool aktywny = true)
    {
        GameObject g = new GameObject(nazwa);
        // SetParent with false keeps the local values, so positions and scales set afterwards are
        // relative to the parent.
        if (rodzic) g.transform.SetParent(rodzic, false);
        // An inactive object hides its whole subtree: children built under it stay active
        // themselves but are not active in the hierarchy until it is switched on.
        g.SetActive(aktywny);
        return g;
    }

    static Text Napis(string nazwa, Transform rodzic, string tekst = "")
    {
        Text t = Obiekt(nazwa, rodzic).AddComponent<Text>();
        t.text = tekst;
        return t;
    }

    static Image Obrazek(string nazwa, Transform rodzic)
    {
        Image i = Obiekt(nazwa, rodzic).AddComponent<Image>();
        i.sprite = new Sprite { name = nazwa };
        return i;
    }

    static InputField Pole(string nazwa, Transform rodzic)
    {
        GameObject g = Obiekt(nazwa, rodzic);
        InputField pole = g.AddComponent<InputField>();
        // The field's own child "Text" is its text component; Program.Ekran prints the field in
        // brackets and skips that child.
        pole.textComponent = Napis("Text", g.transform);
        return pole;
    }

    static Material Material(string nazwa)
    {
        // Every call makes a new material with its own 2x2 texture, so pieces built by separate
        // calls share nothing.
        return new Material(Shader.Find("Standard")) { name = nazwa, mainTexture = new Texture2D(2, 2) };
    }

    static GameObject Pudlo(string nazwa, Transform rodzic, Vector3 pozycja, Vector3 skala, Material material, bool kolider)
    {
        GameObject g = Obiekt(nazwa, rodzic);
        g.transform.localPosition = pozycja;
        g.transform.localScale = skala;
        // A renderer only with a material and a box collider only when asked, so a null material
        // gives an invisible marker.
        if (material != null) g.AddComponent<MeshRenderer>().sharedMaterials = new[] { material };
        if (kolider) g.AddComponent<BoxCollider>();
        return g;
    }

    static GameObject Wyzwalacz(string nazwa, Transform rodzic)
    {
        // A thin trigger box 1 by 0.1 by 0.1 raised 0.05; inside a piece scaled 36 it spans 36 by
        // 3.6 by 3.6 in world units.
        GameObject g = Pudlo(nazwa, rodzic, new Vector3(0, 0.05f, 0), new Vector3(1, 0.1f, 0.1f), null, true);
        g.GetComponent<BoxCollider>().isTrigger = true;
        return g;
    }

    /// <summary>
    /// One piece, authored 36 times larger than a grid cell: child 0 is its box; start/finish
    /// and checkpoint pieces have a "Punkt" and a "Bramka" trigger.
    /// </summary>
    static GameObject Element(string nazwa, Material material, string wyzwalacz = null, int warstwa = 0)
    {
        GameObject g = Obiekt(nazwa);
        // Scale 36 turns the 1 by 0.05 by 1 model into a slab 36 wide, 1.8 high and 36 deep.
        g.transform.localScale = Vector3.one * 36;
        GameObject model = Pudlo("Model", g.transform, Vector3.zero, new Vector3(1, 0.05f, 1), material, true);
        // Only the model takes the layer, so the mud layer marks the slab's collider and not the
        // triggers.
        model.layer = warstwa;
        // Names starting with x or y mark start, finish, lap and checkpoint pieces;
        // Kamera.PunktyKontrolne reads the x1 and x2 prefixes, and PowrotCheckpoint moves the car
        // to a Punkt child.
        if (nazwa.StartsWith("x") || nazwa.StartsWith("y"))
        {
            Pudlo("Punkt", g.transform, new Vector3(0, 0.06f, 0), Vector3.one, null, false);
            Wyzwalacz("Bramka", g.transform);
        }
        // An extra trigger takes the given name, such as Turbo or Slow.
        if (wyzwalacz != null) Wyzwalacz(wyzwalacz, g.transform);
        return Silnik.Prefab(g);
    }

    /// <summary>
    /// The index list that the editor and the race share: Stadion from 0, four tabs of 32 (mud
    /// 32-61); Kanion from 128, four tabs of 50 (128-177 only on 0, 317-325 never on 0).
    /// </summary>
    public static GameObject[] Elementy(Material[] kanion)
    {
        GameObject[] e = new GameObject[328];
        Material beton = Material("Beton");
        e[0] = Element("Droga", beton);
        e[1] = Element("x0Start", beton);
        e[2] = Element("x1Meta", beton);
        e[3] = Element("x2Okrazenie", beton);
        e[4] = Element("yPunkt", beton);
        e[5] = Element("TurboPas", beton, "Turbo");
        e[6] = Element("SlowPas", beton, "Slow");
        // Mud indices 32 to 36 each get a new Bloto material and the mud layer.
        for (int i = 32; i < 37; i++) e[i] = Element("Bloto" + i, Material("Bloto"), null, warstwaBlota);
        // Five concrete pieces open the third and fourth Stadion tabs: 64 to 68 and 96 to 100.
        foreach (int poczatek in new[] { 64, 96 })
            for (int i = poczatek; i < poczatek + 5; i++) e[i] = Element("Beton" + i, beton);
        e[128] = Element("Pustynia", kanion[0]);
        // The Kanion start, finish, lap and checkpoint pieces use kanion[1], the second material
        // of KanionMaterialy; the other Kanion pieces use kanion[0].
        e[129] = Element("x0Kanion", kanion[1]);
        e[130] = Element("x1Kanion", kanion[1]);
        e[131] = Element("x2Kanion", kanion[1]);
        e[132] = Element("yKanion", kanion[1]);
        // Five rock pieces open the second, third and fourth Kanion tabs, from 178, 228 and 278.
        foreach (int poczatek in new[] { 178, 228, 278 })
            for (int i = poczatek; i < poczatek + 5; i++) e[i] = Element("Skala" + i, kanion[0]);
        e[317] = Element("Most", kanion[0]);
        return e;
    }

    static Material[] KanionMaterialy()
    {
        // A new pair per call, so the editor and the race build their own canyon materials.
        return new[] { Material("PustyniaSkala"), Material("PustyniaDroga") };
    }

    // Scene 0: the menu.
    static void Menu()
    {
        GameObject kamera = Obiekt("Main Camera");
        kamera.tag = "MainCamera";
        kamera.AddComponent<Camera>();
        kamera.transform.position = new Vector3(-1, 2.48f, -8.07f);
        Obiekt("MegaStonka").AddComponent<MegaStonka>().tag = "MegaStonka";

        GameObject menuObiekt = Obiekt("Menu");
        Transform m = menuObiekt.transform;
        menuObiekt.AddComponent<AudioSource>();
        // The mail stand-in on this machine (stubs/Poczta).
        menuObiekt.AddComponent<Email>().serwer = "localhost";
        // Every window starts inactive under Menu; its array position is its index in menu.okno,
        // which Program.Ekran lists when it is active.
        GameObject[] okno = new GameObject[12];

        okno[0] = Obiekt("Glowne", m, false);
        foreach (string s in new[] { "Play", "Editor", "Paint", "Options", "Facebook", "Exit" }) Napis(s, okno[0].transform, s);
        okno[1] = Obiekt("Tryb", m, false);
        foreach (string s in new[] { "Beginner", "Normal", "Pro", "Hardcore" }) Napis(s, okno[1].transform, s);
        Napis("Wlasne", okno[1].transform, "Own");
        okno[2] = Obiekt("Typ", m, false);
        foreach (string s in new[] { "Stadion", "Kanion" }) Napis(s, okno[2].transform, s);

        okno[3] = Obiekt("Mapa", m, false);
        // Mapa holds one inactive template: a name, three hidden stars and hidden lock and access
        // images.
        Image wzor = Obiekt("Okno", okno[3].transform, false).AddComponent<Image>();
        Napis("Nazwa", wzor.transform);
        for (int i = 0; i < 3; i++) Obrazek("Gwiazda" + i, wzor.transform).enabled = false;
        Obrazek("Klodka", wzor.transform).gameObject.SetActive(false);
        Obrazek("Dostep", wzor.transform).gameObject.SetActive(false);

        okno[4] = Obiekt("Udostepnij", m, false);
        Napis("Nazwa", okno[4].transform);
        Napis("Stan", okno[4].transform);
        Pole("Autor", okno[4].transform);

        okno[5] = Obiekt("Opcje", m, false);
        Napis("Tytul", okno[5].transform, "Options");
        Napis("Dzwiek", okno[5].transform);
        Napis("Shader", okno[5].transform);
        okno[6] = Obiekt("Sterowanie", m, false);
        Napis("Nazwa", okno[6].transform);
        Obrazek("Obrazek", okno[6].transform);
        okno[7] = Obiekt("Ladowanie", m, false);
        Napis("Tekst", okno[7].transform, "Loading...");

        okno[8] = Obiekt("Malowanie", m, false);
        Transform czesci = Obiekt("Czesci", okno[8].transform).transform;
        Napis("Zrodlo", czesci, "Source");
        Obrazek("KolorZrodla", czesci);
        Napis("Obrecz", czesci, "Rim");
        Obrazek("KolorObreczy", czesci);

        okno[9] = Obiekt("Paleta", m, false);
        Transform jasnosc = Obiekt("Jasnosc", okno[9].transform).transform;
        // Nineteen red swatches with alpha i/18: 0 gives 0, 9 gives 0.5, 18 gives 1; being
        // non-white they print with their colour.
        for (int i = 0; i < 19; i++) Obrazek("Jasnosc" + i, jasnosc).color = new Color(1, 0, 0, i / 18f);
        Transform kolory = Obiekt("Kolory", okno[9].transform).transform;
        Obrazek("Tlo", kolory);
        Obrazek("Wzor", kolory);

        okno[10] = Obiekt("Powrot", m, false);
        okno[11] = Obiekt("Klient", m, false);
        Pole("Adres", okno[11].transform);
        Napis("Polacz", okno[11].transform, "Connect");

        Menu menu = menuObiekt.AddComponent<Menu>();
        menu.bundleVersion = 2;
        menu.okno = okno;
        menu.nazewnictwo = new[] { "Sound", "HD" };
        menu.sterowanieTekst = new[] { "Gamepad", "Touch pad", "Touch screen", "Tilt", "Touch arrows" };
        menu.sterowanieObrazek = new Sprite[5];
        // The five sprites take the scheme texts as names, index for index.
        for (int i = 0; i < 5; i++) menu.sterowanieObrazek[i] = new Sprite { name = menu.sterowanieTekst[i] };
        menu.materialy = new[] { Material("Budynek"), Material("Dach") };
        // Index 0 is the car template and 1 the motorbike, matching the order of menu.pojazd
        // below.
        menu.aktualnyKolor = new[] { Szablon(0), Szablon(1) };
        menu.pojazd = new[] { Pojazd("Auto", m), Pojazd("Motor", m) };
        menu.ziemia = Obiekt("Ziemia", null, false).transform;
        Pudlo("Kula", menu.ziemia, Vector3.zero, Vector3.one, Material("Ziemia"), false);
        menu.tlo = Obiekt("Tlo");
    }

    static Transform Pojazd(string nazwa, Transform rodzic)
    {
        Transform pojazd = Obiekt(nazwa, rodzic, false).transform;
        Material lakier = Material("Lakier");
        Pudlo("Nadwozie", pojazd, Vector3.zero, Vector3.one, lakier, false);
        Pudlo("Kolo", pojazd, new Vector3(1, -0.5f, 1), Vector3.one * 0.5f, lakier, false);
        return pojazd;
    }

    /// <summary>
    /// A 512x512 paint template with the key colours Menu.Dotyk matches: the car's source red
    /// (row 200 onward) and rim black (pixels 0-9); the motorbike's rim (48,255,32) at 0-9 and
    /// source black at the end of row 0.
    /// </summary>
    public static Texture2D Szablon(int pojazd)
    {
        Texture2D t = new Texture2D(512, 512);
        Color32[] p = t.GetPixels32();
        Color32 czarny = new Color32(0, 0, 0, 255);
        if (pojazd == 0)
        {
            // Pixels run row by row, index = row * 512 + column; for the car the first ten pixels
            // of row 0 turn black, and rows 150 to 249, indices 76800 to 127999, turn red.
            for (int i = 0; i < 10; i++) p[i] = czarny;
            for (int i = 150 * 512; i < 250 * 512; i++) p[i] = new Color32(255, 0, 0, 255);
        }
        else
        {
            // For the motorbike the first ten pixels of row 0 take (48,255,32), and the last
            // twelve, 500 to 511, black.
            for (int i = 0; i < 10; i++) p[i] = new Color32(48, 255, 32, 255);
            for (int i = 500; i < 512; i++) p[i] = czarny;
        }
        t.SetPixels32(p);
        t.Apply();
        return t;
    }

    // Scene 1: the editor.
    static void Edytor()
    {
        Material[] kanion = KanionMaterialy();
        GameObject kamera = Obiekt("Main Camera");
        kamera.tag = "MainCamera";
        kamera.transform.position = new Vector3(0, 10, 0);
        // Height 10 and a 90 degree pitch point the camera straight down at the grid.
        kamera.transform.rotation = Quaternion.Euler(90, 0, 0);
        kamera.AddComponent<Camera>();
        kamera.AddComponent<AudioListener>();
        Obiekt("Druga", kamera.transform).AddComponent<Camera>();
        Obiekt("MegaStonka").AddComponent<MegaStonka>().tag = "MegaStonka";
        Pudlo("SiatkaTerenu", null, Vector3.zero, Vector3.one, Material("Siatka"), false);
        // The free camera starts off; the Edytor receives its transform as kameraObiekt.
        GameObject swobodna = Obiekt("KameraSwobodna", null, false);
        swobodna.AddComponent<Camera>();
        GameObject przycisk = Obrazek("Postaw", null).gameObject;

        Transform canvas = Obiekt("Canvas").transform;
        Transform panel = Obiekt("Edytor", canvas).transform;
        Napis("AktualnyKat", panel, "0°");
        Napis("AktualnaWysokosc", panel);
        Obrazek("Kwadrat", canvas);
        // Four tabs per terrain, each an inactive child named by terrain and tab number, Stadion0
        // to Kanion3.
        Zakladki(canvas, "Stadion", 4);
        Zakladki(canvas, "Kanion", 4);

        GameObject[] okno = new GameObject[13];
        // Windows 0 to 8 sit under Canvas and start inactive.
        okno[0] = Obiekt("Edycja", canvas, false);
        for (int i = 0; i < 4; i++) Obrazek("Zakladka" + i, okno[0].transform);
        Obiekt("Alfa", okno[0].transform);
        okno[1] = Obiekt("Mapy", canvas, false);
        Napis("Tytul", okno[1].transform, "Your maps");
        Transform lista = Obiekt("Lista", okno[1].transform).transform;
        Napis("Nowa", lista, "New map");
        Napis("Naglowek", lista, "Maps:");
        Napis("Wzor", lista);
        okno[2] = Obiekt("Blad", canvas, false);
        Napis("Tekst", okno[2].transform);
        okno[3] = Obiekt("Pomoc", canvas, false);
        okno[4] = Obiekt("Okrazenia", canvas, false);
        Napis("Pytanie", okno[4].transform, "Laps:");
        Pole("Liczba", okno[4].transform);
        okno[5] = Obiekt("Ladowanie", canvas, false);
        Napis("Tekst", okno[5].transform, "Loading...");
        okno[6] = Obiekt("Wyjscie", canvas, false);
        Napis("Pytanie", okno[6].transform, "Save and exit?");
        okno[7] = Obiekt("AkcjaMapy", canvas, false);
        Napis("Otworz", okno[7].transform, "Open");
        Napis("Usun", okno[7].transform, "Delete");
        okno[8] = Obiekt("Start", canvas, false);
        Napis("Stadion", okno[8].transform, "Stadion");
        Napis("Kanion", okno[8].transform, "Kanion");
        Pole("Nazwa", okno[8].transform);

        // global:: names the game's Edytor class, not this builder method; the component lives on
        // the main camera.
        global::Edytor edytor = kamera.AddComponent<global::Edytor>();
        edytor.obiekty = Elementy(kanion);
        edytor.okno = okno;
        edytor.materialyKanion = kanion;
        edytor.przycisk = przycisk.transform;
        edytor.kameraObiekt = swobodna.transform;
    }

    /// <summary>A terrain's editor tabs: buttons named by their index in the tab, button 4 holding the tab's icon.</summary>
    static void Zakladki(Transform canvas, string teren, int ile)
    {
        Transform zakladki = Obiekt(teren, canvas).transform;
        for (int z = 0; z < ile; z++)
        {
            Transform zakladka = Obiekt(teren + z, zakladki, false).transform;
            // Only the fourth Kanion tab gets a sixth button, named 39.
            int dodatkowy = teren == "Kanion" && z == 3 ? 39 : -1;
            for (int i = 0; i < 5; i++) Obrazek(i + "", zakladka);
            if (dodatkowy >= 0) Obrazek(dodatkowy + "", zakladka);
        }
    }

    // Scene 2: the race.
    static void Wyscig()
    {
        Material[] kanion = KanionMaterialy();
        Transform canvas = Obiekt("Canvas").transform;
        // Interfejs must stay the first child of Canvas: Kamera.Start finds the timer as Czas
        // under Canvas child 0.
        Transform interfejs = Obiekt("Interfejs", canvas).transform;
        Napis("Predkosc", interfejs);
        Napis("Czas", interfejs);
        Obrazek("Strzalki", interfejs);
        Obrazek("Pedaly", interfejs);

        // The pause menu stays hidden until Kamera.Pauza shows it; Kamera.Wyjdz hides a given menu
        // and restores the time scale.
        GameObject menu = Obiekt("MenuPodreczne", canvas, false);
        Napis("Wznow", menu.transform, "Resume");
        Napis("Restart", menu.transform, "Restart");
        Napis("Wyjscie", menu.transform, "Exit");
        menu.AddComponent<MenuPodreczne>();

        // Shown by Kamera.Meta at the finish of an editor test ride, with the game paused.
        GameObject czas = Obiekt("UstawieniaCzasu", canvas, false);
        Napis("Tytul", czas.transform, "Bonus times");
        Napis("Czas", czas.transform);
        for (int i = 0; i < 9; i++) Pole("Pole" + i, czas.transform);
        Napis("Zakoncz", czas.transform, "Save");
        czas.AddComponent<UstawieniaCzasu>();

        GameObject audio = Obiekt("Audio");
        // Tagged Audio, with music playing from the start and AudioKontroler able to stop it.
        audio.tag = "Audio";
        audio.AddComponent<AudioSource>().Play();
        audio.AddComponent<AudioKontroler>();

        // The only canyon object; Kamera.Zbuduj passes its renderers to Panel.Podmiana when the
        // canyon shows in HD.
        GameObject skaly = Pudlo("Skaly", null, new Vector3(0, -50, 0), Vector3.one, kanion[0], false);

        GameObject panelObiekt = Obiekt("Panel");
        panelObiekt.AddComponent<NetworkIdentity>().netId = new NetworkInstanceId(1);
        Panel panel = panelObiekt.AddComponent<Panel>();
        PanelNetwork siec = panelObiekt.AddComponent<PanelNetwork>();
        // panel.panel leads to PanelNetwork, whose kamera field is set to the race camera below,
        // and that camera's panel leads back here.
        panel.panel = siec;
        // A fresh piece list for this scene, separate from the editor's.
        panel.stadion = Elementy(kanion);
        panel.stadionGracz = Auto("Formula");
        panel.kanionGracz = Auto("Pickup");
        panel.kanionObiekty = new[] { skaly };
        panel.kanionMaterialyHD = new[] { Material("PustyniaSkala"), Material("PustyniaDroga") };

        GameObject kamera = Obiekt("Main Camera");
        kamera.tag = "MainCamera";
        kamera.AddComponent<Camera>();
        kamera.AddComponent<AudioListener>();
        Kamera k = kamera.AddComponent<Kamera>();
        // Kamera reaches the map builder, the pause menu and the bonus-time window through these
        // fields.
        k.panel = panel;
        k.menuPodreczne = menu;
        k.ustawieniaCzasu = czas;
        siec.kamera = k;
    }

    /// <summary>
    /// A car: child 0 the model (body, then wheels 1-4), child 1 the camera point "Punkt", child 2
    /// the wheel holders; Fizyka and the five control schemes on the root.
    /// </summary>
    public static GameObject Auto(string nazwa)
    {
        GameObject auto = Obiekt(nazwa);
        // The Player tag and the Fizyka component are how Program.Wyzwalacz finds the car.
        auto.tag = "Player";
        Material lakier = Material("Lakier");
        Transform model = Obiekt("Model", auto.transform).transform;
        Pudlo("Nadwozie", model, Vector3.zero, new Vector3(2, 1, 4), lakier, false);
        for (int i = 0; i < 4; i++)
            Pudlo("Kolo" + i, model, Pozycja(i), Vector3.one * 0.5f, lakier, false);
        // Kamera.FixedUpdate follows this point, 3 above and 8 along negative z from the car's
        // origin.
        Pudlo("Punkt", auto.transform, new Vector3(0, 3, -8), Vector3.one, null, false);
        Transform kola = Obiekt("Kola", auto.transform).transform;
        for (int i = 0; i < 4; i++)
            Obiekt("Kolo" + i, kola).transform.localPosition = Pozycja(i);
        // The collider matches the 2 by 1 by 4 body.
        auto.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
        auto.AddComponent<Rigidbody>();
        Fizyka fizyka = auto.AddComponent<Fizyka>();
        fizyka.predkosc = 100;
        fizyka.zakres = 30;
        fizyka.hamulec = 2;
        fizyka.maska = 1 << warstwaBlota;
        auto.AddComponent<Joystick>();
        // All five control schemes sit on the car; Virtual gets the pad prefab built below.
        auto.AddComponent<Virtual>().pad = PadPrefab();
        auto.AddComponent<VirtualScreen>();
        auto.AddComponent<Accelerometer>();
        auto.AddComponent<VirtualArrows>();
        return Silnik.Prefab(auto);
    }

    /// <summary>
    /// i = 0 gives (-1, 0, 1.5), 1 gives (1, 0, 1.5), 2 gives (-1, 0, -1.5), 3 gives (1, 0, -1.5):
    /// even indices on negative x, the first two at positive z.
    /// </summary>
    static Vector3 Pozycja(int i) => new Vector3(i % 2 == 0 ? -1 : 1, 0, i < 2 ? 1.5f : -1.5f);

    static GameObject PadPrefab()
    {
        GameObject pad = Obiekt("Pad");
        // The Pad component sits on the Obszar image, with the Galka image beside it.
        Obrazek("Obszar", pad.transform).gameObject.AddComponent<Pad>();
        Obrazek("Galka", pad.transform);
        return Silnik.Prefab(pad);
    }
}
